using System;
using System.Drawing;
using System.Windows.Forms;

namespace CoreMain
{
    /// <summary>
    /// A small borderless window beside the vial dialog that shows a card moving down, as a hint
    /// for the card-based sampler.
    /// </summary>
    public class frmCardAni : Form
    {
        private readonly Timer timer = new Timer { Interval = 100 };
        private readonly Panel card = new Panel { BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, Size = new Size(40, 60) };

        public frmCardAni()
        {
            Name = "frmCardAni";
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            BackColor = Color.FromArgb(234, 241, 250);
            Controls.Add(card);
            timer.Tick += TimerTick;
            FormClosed += delegate { timer.Stop(); };
        }

        /// <summary>Places the window along the right edge of the given bounds and starts the animation.</summary>
        public void startAnimation(int left, int top, int height, int width)
        {
            Bounds = new Rectangle(left + width, top, 80, height);
            card.Location = new Point(20, 0);
            timer.Start();
        }

        private void TimerTick(object sender, EventArgs e)
        {
            int y = card.Top + 5;
            card.Top = y + card.Height > ClientSize.Height ? 0 : y;
        }
    }
}
