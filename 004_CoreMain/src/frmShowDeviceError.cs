/*
 * Reports a device error in a small dialog owned by the main window. Callers set DeviceName and
 * DetailedStatus before showing it, and Load builds the message from them. When the dialog loses
 * focus it moves near the main window's lower-right corner and takes focus again.
 */
using System;
using C1.Win.C1Ribbon;
using System.Windows.Forms;
using System.Drawing;
using CustomUIControls;
using System.ComponentModel;
using BusinessLayer;

namespace CoreMain
{
    /// <summary>
    /// Description of frmShowDeviceError.
    /// </summary>
    public partial class frmShowDeviceError : C1RibbonForm
    {
		/// <summary>
		/// Load reads these two values only once, so set them before the form is shown.
		/// </summary>
		public string DeviceName { get; set; }
		public string DetailedStatus { get; set; }
		public Bitmap DevIcon { get; set; }
		
		public frmShowDeviceError()
		{
			InitializeComponent();
		}
		
		void FrmShowDeviceErrorLoad(object sender, EventArgs e)
		{
			Owner = frmCoreMain.Instance;
			// For example, "Scanner" and "Timeout" show "Scanner has reported an error." with
			// "Timeout" on the next line.
			lblDeviceError.Text = string.Format("{0} has reported an error.\n{1}",DeviceName,DetailedStatus);  
			PicBox.Image = ImageCollection.Error.ToBitmap();
			Focus();
			TopLevel = true;
		}

		void ButOkClick(object sender, EventArgs e)
		{
			Close();
		}

        void FrmShowDeviceErrorLeave(object sender, EventArgs e)
        {
            try
			{
				// The position uses only the main window's width and height and keeps a 10-pixel
				// margin from the right and bottom.
				Location = new Point(frmCoreMain.Instance.Width - Width - 10, frmCoreMain.Instance.Height - Height - 10);
				BringToFront();
				Focus();				
			}
			catch(Exception ex)
			{
				// The error is logged and shown to the user instead of being thrown out of the
				// event handler.
				ErrorLog.WriteErrorToFile(ex);
				SHMessageBox.Show(ex.Message,FormFactory.PrjName,SHMessageBox.MessageBoxButtons.OK,SHMessageBox.MessageBoxIcons.Info);
			}
        }
    }
}
