using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CoreMain
{
    /// <summary>
    /// How a vial position is taken: not at all, by one run-table row, by several rows, or (on a
    /// card-based sampler) by a whole card.
    /// </summary>
    public enum VialSelection
    {
        None,
        Single,
        Multi,
        CardAsSample
    }

    /// <summary>
    /// One position of a plate in the vial dialog. Its fill colour shows the selection; the
    /// run-table row that took it is kept in RowInRuntable (-1 for none).
    /// </summary>
    public abstract class SHVialControl : Control
    {
        private VialSelection selected = VialSelection.None;
        private Color freeColor = Color.White;
        private Color singleColor = Color.LimeGreen;
        private Color multiColor = Color.Orange;
        private Color cardColor = Color.SteelBlue;

        protected SHVialControl()
        {
            RowInRuntable = -1;
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.Transparent;
        }

        public int RowInRuntable { get; set; }

        public VialSelection Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                Invalidate();
            }
        }

        /// <summary>The colours of a card-based sampler's spots.</summary>
        public void SetDBSAColors()
        {
            freeColor = Color.WhiteSmoke;
            singleColor = Color.IndianRed;
            multiColor = Color.DarkRed;
            cardColor = Color.SteelBlue;
            Invalidate();
        }

        protected Color FillColor
        {
            get
            {
                switch (selected)
                {
                    case VialSelection.Single: return singleColor;
                    case VialSelection.Multi: return multiColor;
                    case VialSelection.CardAsSample: return cardColor;
                    default: return freeColor;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            var bounds = new Rectangle(0, 0, Width - 1, Height - 1);
            using (var brush = new SolidBrush(FillColor))
                FillShape(e.Graphics, brush, bounds);
            DrawShape(e.Graphics, Pens.DimGray, bounds);
        }

        protected abstract void FillShape(Graphics g, Brush brush, Rectangle bounds);
        protected abstract void DrawShape(Graphics g, Pen pen, Rectangle bounds);
    }

    /// <summary>A round vial position.</summary>
    public class RoundVialControl : SHVialControl
    {
        protected override void FillShape(Graphics g, Brush brush, Rectangle bounds) { g.FillEllipse(brush, bounds); }
        protected override void DrawShape(Graphics g, Pen pen, Rectangle bounds) { g.DrawEllipse(pen, bounds); }
    }

    /// <summary>A rectangular vial position (also a card-based sampler's spot).</summary>
    public class RectVialControl : SHVialControl
    {
        protected override void FillShape(Graphics g, Brush brush, Rectangle bounds) { g.FillRectangle(brush, bounds); }
        protected override void DrawShape(Graphics g, Pen pen, Rectangle bounds) { g.DrawRectangle(pen, bounds); }
    }
}
