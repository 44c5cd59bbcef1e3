using BusinessLayer;
using CustomUIControls;

namespace CoreMain
{
    /// <summary>
    /// Shows the program's name and version and the installed drivers with their versions.
    /// </summary>
    public class FrmAboutUs : SHAboutForm
    {
        public FrmAboutUs()
            : base(FormFactory.PrjName, GeneralFunctions.GetAllDriverNameAndVersion())
        {
            Name = "FrmAboutUs";
        }
    }
}
