using BusinessLayer;
using CustomUIControls;

namespace CoreConfig
{
    /// <summary>
    /// Shows the program's name and version and the installed drivers with their versions.
    /// </summary>
    public class frmAboutUsConfig : SHAboutForm
    {
        public frmAboutUsConfig()
            : base(FormFactory.PrjName, GeneralFunctions.GetAllDriverNameAndVersion())
        {
            Name = "frmAboutUsConfig";
        }
    }
}
