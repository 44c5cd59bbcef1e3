/*
 * Keeps one brush per border edge (left, top, right, bottom) and exposes each as a Color through
 * TextStyle.ToColor and TextStyle.ToBrush. A setter replaces a brush only when the color actually
 * changes, then calls Refresh on the owning TextStyle if one is attached. DrawEdges fills each
 * edge as a four-point polygon between the outer bounds and the deflated inner rectangle, so
 * adjacent edges meet on diagonal joins. Clone produces a detached copy, and Equals compares the
 * four colors.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Brushes.Framework
{
    #region BorderFill

    // colors used to paint the four edges of a border; changes notify the owner style.
    [TypeConverter(typeof(FourColorConverter))]
    internal class BorderFill
    {
        /// <summary>
        /// May be null when built with the parameterless constructor; NotifyOwner then does
        /// nothing.
        /// </summary>
        private TextStyle _owner;
        private Brush _left;
        private Brush _right;
        private Brush _top;
        private Brush _bottom;

        public BorderFill(TextStyle owner)
        {
            _owner = owner;
        }
        public BorderFill() : this((TextStyle)null)
        {
        }

        // gets/sets the color of the left edge.
        public Color LeftColor
        {
            get { return TextStyle.ToColor(_left); }
            set
            {
                // Comparing through the getter means assigning the current color again leaves the
                // brush alone and triggers no Refresh.
                if (value != this.LeftColor)
                {
                    _left = TextStyle.ToBrush(value);
                    this.NotifyOwner();
                }
            }
        }

        // gets/sets the color of the top edge.
        public Color TopColor
        {
            get { return TextStyle.ToColor(_top); }
            set
            {
                if (value != this.TopColor)
                {
                    _top = TextStyle.ToBrush(value);
                    this.NotifyOwner();
                }
            }
        }

        // gets/sets the color of the right edge.
        public Color RightColor
        {
            get { return TextStyle.ToColor(_right); }
            set
            {
                if (value != this.RightColor)
                {
                    _right = TextStyle.ToBrush(value);
                    this.NotifyOwner();
                }
            }
        }

        // gets/sets the color of the bottom edge.
        public Color BottomColor
        {
            get { return TextStyle.ToColor(_bottom); }
            set
            {
                if (value != this.BottomColor)
                {
                    _bottom = TextStyle.ToBrush(value);
                    this.NotifyOwner();
                }
            }
        }

        // gets whether no edge has a color.
        public bool IsEmpty
        {
            // A null brush is what DrawEdges treats as an unpainted edge.
            get { return _left == null && _right == null && _top == null && _bottom == null; }
        }

        // creates a copy that is not attached to any owner.
        public BorderFill Clone()
        {
            // MemberwiseClone is shallow, so the clone holds the same brush references as this
            // instance.
            BorderFill clone = (BorderFill)this.MemberwiseClone();
            // Detaching keeps the clone's setters from refreshing the original's owner.
            clone.Owner = null;
            return clone;
        }

        public override bool Equals(object obj)
        {
            BorderFill other = obj as BorderFill;
            if (other == null)
            {
                return false;
            }
            // Only the four colors are compared, so fills with different owners can still be
            // equal.
            return this.LeftColor.Equals(other.LeftColor) &&
                this.TopColor.Equals(other.TopColor) &&
                this.RightColor.Equals(other.RightColor) &&
                this.BottomColor.Equals(other.BottomColor);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // paints each colored edge between the outer bounds and the bounds deflated by the border,
        // skipping edges that meet a rounded corner.
        internal void DrawEdges(Graphics g, Rectangle bounds, Corners corners, Thickness border)
        {
            // Inner corner points come from this rectangle. For example, bounds (0,0,100,50) with
            // an inner rectangle at (2,2) make the left polygon (0,0),(2,2),(2,inner
            // bottom),(0,50).
            Rectangle inner = border.Deflate(bounds);
            // Left edge: painted only when it has a brush, a positive width, and both left corners
            // are zero (not rounded).
            if (_left != null && border.Left > 0 && corners.LeftTop == 0 && corners.LeftBottom == 0)
            {
                g.FillPolygon(_left, new Point[]
                {
                    bounds.Location,
                    inner.Location,
                    new Point(inner.X, inner.Bottom),
                    new Point(bounds.X, bounds.Bottom)
                });
            }
            // Top edge: runs from the outer top side to the inner top side, skipped if either top
            // corner is nonzero.
            if (_top != null && border.Top > 0 && corners.LeftTop == 0 && corners.RightTop == 0)
            {
                g.FillPolygon(_top, new Point[]
                {
                    bounds.Location,
                    new Point(bounds.Right, bounds.Y),
                    new Point(inner.Right, inner.Y),
                    inner.Location
                });
            }
            // Right edge: needs both right corners to be zero.
            if (_right != null && border.Right > 0 && corners.RightTop == 0 && corners.RightBottom == 0)
            {
                g.FillPolygon(_right, new Point[]
                {
                    new Point(inner.Right, inner.Y),
                    new Point(bounds.Right, bounds.Y),
                    new Point(bounds.Right, bounds.Bottom),
                    new Point(inner.Right, inner.Bottom)
                });
            }
            // Bottom edge: needs both bottom corners to be zero.
            if (_bottom != null && border.Bottom > 0 && corners.LeftBottom == 0 && corners.RightBottom == 0)
            {
                g.FillPolygon(_bottom, new Point[]
                {
                    new Point(inner.X, inner.Bottom),
                    new Point(inner.Right, inner.Bottom),
                    new Point(bounds.Right, bounds.Bottom),
                    new Point(bounds.X, bounds.Bottom)
                });
            }
        }

        // gets/sets the style that owns this border fill.
        internal TextStyle Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Called only after a color actually changes, so an unchanged assignment never causes a
        /// refresh.
        /// </summary>
        private void NotifyOwner()
        {
            if (_owner != null)
            {
                _owner.Refresh();
            }
        }
    }

    #endregion
}
