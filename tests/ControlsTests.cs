/*
 * Checks the message box and the input panel from the outside. The message box test passes a
 * Dialogs callback that reads the shown form's visible button captions and its icon, then presses
 * No. The input panel test docks a panel into a plain form and compares the laid-out size with the
 * form's client area.
 */
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1InputPanel;
using CoreSuite.Tests.Support;
using CustomUIControls;
using Xunit;

namespace CoreSuite.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void MessageBoxShowsTextButtonsAndIconAndReturnsThePressedButton()
        {
            // Both locals are filled inside the callback and asserted only after the using block,
            // once Show has returned.
            string[] captions = null;
            bool hasIcon = false;
            using (var dialogs = new Dialogs(f =>
            {
                captions = new[] { "btnFirst", "btnSecond", "btnThird" }.Select(n => Ui.Field<SHButton>(f, n)).Where(b => b.Visible).Select(b => b.Text).ToArray();
                hasIcon = Ui.Field<PictureBox>(f, "PicBox").Image != null;
                Ui.Click(f, "No");
            }))
            {
                DialogResult result = SHMessageBox.Show("Save the run table?", "Runs", SHMessageBox.MessageBoxButtons.YesNoCancel, SHMessageBox.MessageBoxIcons.QuestionQuestion);
                Assert.Equal(DialogResult.No, result);
                Assert.Equal(new[] { "Save the run table?" }, dialogs.Said);
            }
            // YesNoCancel is expected to leave all three buttons visible, so the Where on Visible
            // drops none of btnFirst to btnThird.
            Assert.Equal(new[] { "&Yes", "&No", "&Cancel" }, captions);
            Assert.True(hasIcon);

            // Show with only text and caption is expected to give DialogResult.OK when its Ok
            // button is pressed.
            using (new Dialogs(Dialogs.Press("Ok")))
                Assert.Equal(DialogResult.OK, SHMessageBox.Show("Done.", "Runs"));
        }

        [Fact]
        public void InputPanelIsLaidOutAndShownOnAForm()
        {
            using (var form = new Form { ClientSize = new System.Drawing.Size(300, 200) })
            {
                var panel = new C1InputPanel { Dock = DockStyle.Fill };
                form.Controls.Add(panel);
                form.Show();
                // Layout is forced before Size is compared so that Dock = Fill has taken effect.
                // With ClientSize 300x200, the panel must also be 300x200.
                form.PerformLayout();
                Ui.Pump();
                panel.Refresh();

                Assert.True(panel.Visible);
                Assert.Equal(form.ClientSize, panel.Size);
            }
        }
    }
}
