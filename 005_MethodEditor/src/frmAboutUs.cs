using BusinessLayer;
using CustomUIControls;

namespace MethodEditor
{
    /// <summary>
    /// Shows the program's name and version and the installed drivers with their versions.
    /// </summary>
    public class frmAboutUs : SHAboutForm
    {
        public frmAboutUs()
            : base(FormFactory.PrjName, GeneralFunctions.GetAllDriverNameAndVersion())
        {
            Name = "frmAboutUs";
        }
    }
}
