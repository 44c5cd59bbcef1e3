using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Drawing2D;


namespace Brushes.Framework
{
	#region ** GradientFill Class

	/// <summary>
	/// Wraps a cached brush built from style, colors, center and blend. The brush is rebuilt lazily
	/// by GetBrush. _owned marks a brush created here, which is the only kind Reset disposes.
	/// </summary>
	internal class GradientFill
	{
        // fields -------------------------------------------------------------
        private Brush _brush;
        private Placement _mode;
        private bool _gammaCorrection = true;
        private Color _startColor = Color.Transparent;
        private Color _endColor = Color.Transparent;
        private Point _center = new Point(50, 50);
        private Blend _blend;
        private bool _owned;

        // ** object model

        // gets/sets the gradient style.
        public Placement Style
        {
            get { return _mode; }
            set
            {
                // The equality guard keeps repeated assignment of the same value from discarding
                // the cached brush.
                if (_mode != value)
                {
                    _mode = value;
                    this.Reset();
                }
            }
        }

        // gets/sets whether gamma correction should be used by the brush.
        public bool GammaCorrection
        {
            get { return _gammaCorrection; }
            set
            {
                if (_gammaCorrection != value)
                {
                    _gammaCorrection = value;
                    this.Reset();
                }
            }
        }

        // gets/sets the starting color of the gradient. 
        public Color StartColor
        {
            get { return _startColor; }
            set
            {
                if (_startColor != value)
                {
                    _startColor = value; 
                    this.Reset(); 
                }
            }
        }

        // gets/sets the ending color of the gradient. 
        public Color EndColor
        {
            get { return _endColor; }
            set
            {
                if (_endColor != value)
                {
                    _endColor = value; 
                    this.Reset(); 
                }
            }
        }

        // gets/sets the optional blend applied to the gradient brush
        public Blend Blend
        {
            get { return _blend; }
            set
            {
                if (_blend != value)
                {
                    _blend = value;
                    this.Reset();
                }
            }
        }
        // gets/sets the relative location of the center of the Radial gradient displayed in the control.
        public Point CenterPoint
        {
            get { return _center; }
            set 
            {
                // The center is only read for Center gradients, so a cached brush of any other
                // style stays valid.
                if (_center != value)
                {
                    _center = value;
                    if (this.Style == Placement.Center)
                        this.Reset();
                }
            }
        }

        // gets/sets the brush to use as the starting point for generating a gradient brush.
        // a brush assigned here is not owned and is returned as is by GetBrush.
        public Brush Brush
        {
            get { return _brush; }
            set
            {
                // Reset runs first so that an owned brush is disposed before the field is
                // overwritten. When value is null, this call alone clears the fill.
                this.Reset();
                if (value != null)
                {
                    _brush = value;
                    // A caller's brush is never disposed here; its lifetime stays with the caller.
                    _owned = false;
                    // The field is set directly rather than through Style, which would call Reset
                    // and drop the brush just stored.
                    _mode = Placement.Auto; // no effect on brush
                    SolidBrush solid = value as SolidBrush;
                    // Only a SolidBrush yields a usable start color. For any other brush,
                    // StartColor reads as Transparent.
                    _startColor = (solid != null) ? solid.Color : Color.Transparent;
                    _endColor = Color.Transparent;
                }
            }
        }

        // gets a brush object based on this GradientFill, with the current
        // ARGB values, automatically reconstructs the brush only if
        // necessary, and returns the brush.
        public Brush GetBrush(Rectangle target)
        {
            // no brush if target is too small
            if (target.Width < 1 || target.Height < 1)
                return null;

            // create gradients slightly larger to avoid seams
            target.Inflate(1, 1);

            // check if brush needs to be rebuilt
            if (_brush != null)
            {
                // argb brushes or brushes that are not ours 
                // are accepted as is
                if (!_owned ||
                    _brush is SolidBrush)
                {
                    // A brush that is not owned, or a solid brush, fits any rectangle, so it is
                    // returned without checking size.
                    return _brush;
                }
                // linear brush that already has the right shape
                LinearGradientBrush linear = _brush as LinearGradientBrush;
                // The cached shape is compared with the already inflated target. A 10x10 target at
                // (0,0) matches a brush built on (-1,-1,12,12).
                if (linear != null && linear.Rectangle == (RectangleF)target)
                {
                    return _brush;
                }
                // region brush that already has the right shape
                PathGradientBrush region = _brush as PathGradientBrush;
                if (region != null && region.Rectangle == (RectangleF)target)
                {
                    return _brush;
                }
                // new parameters, need a new brush
                this.Reset();
            }

            // can't create gradient brush if not enough info is provided 
            if (_startColor == Color.Transparent)
            {
                // With no start color, only a gradient that has an end color can produce
                // something. Equality with Color.Transparent also compares known-color state, so a
                // zero-alpha color made from ARGB values does not count as missing.
                if (_mode == Placement.Auto || _endColor == Color.Transparent)
                {
                    return null;
                }
            }

            // simple cases: one solid color
            if (_mode == Placement.Auto)
            {
                // Auto always means a solid fill of the start color; the end color and the blend
                // are ignored.
                _brush = new SolidBrush(_startColor);
                _owned = true;
                return _brush;
            }

            // complex cases: linear or radial gradient:

            // radial uses region brushes
            if (_mode == Placement.Center)
            {
                // region brushes allow us to move the center
                GraphicsPath path = new GraphicsPath();
                Rectangle r = target;
                // Growing the ellipse by a quarter per side makes it cover the rectangle's
                // corners. For a 100x80 target, the 150x120 ellipse has the same centre.
                r.Inflate(target.Width / 4, target.Height / 4);
                path.AddEllipse(r);

                // create brush
                PathGradientBrush brush = new PathGradientBrush(path);
                // The path is not used after the brush is constructed, so it is released straight
                // away.
                path.Dispose();
                // Colors run from the end color at the centre out to the start color at the edge.
                brush.CenterColor = _endColor;
                brush.SurroundColors = new Color[] { _startColor };

                // select radial brush center
                brush.CenterPoint = new Point(
                    target.Left + (int)(_center.X * target.Width / 100f),
                    target.Top + (int)(_center.Y * target.Height / 100f));

                // apply custom blend
                if (_blend != null)
                {
                    // The blend object is shared, not copied. Later edits to the same Blend
                    // instance go unnoticed, because the Blend setter only reacts to a different
                    // reference.
                    brush.Blend = _blend;
                }

                // done
                _brush = brush;
                _owned = true;
                return _brush;
            }

            // prepare to create linear brushes
            float angle = 0;
            // Any style not listed keeps angle 0, the same as Top.
            switch (_mode)
            {
                case Placement.Top:
                    angle = 0;
                    break;
                case Placement.Bottom:
                    angle = 90;
                    break;
                case Placement.Right:
                    angle = 135;
                    break;
                case Placement.Left:
                    angle = 45;
                    break;
            }

            // create brush with the specified mode
            LinearGradientBrush brush2 = new LinearGradientBrush(
                target, _startColor, _endColor, angle);

            // apply gamma correction and custom blend
            brush2.GammaCorrection = _gammaCorrection;
            if (_blend != null)
            {
                brush2.Blend = _blend;
            }

            // done
            _brush = brush2;
            _owned = true;
            return _brush;
        }

        // create a copy of this brush (to get around copy by ref behavior)
        public GradientFill Clone()
        {
            // MemberwiseClone shares the brush reference. An owned brush is dropped from the clone
            // so that only one instance disposes it, and the clone builds its own. A caller's
            // brush stays shared.
            GradientFill clone = (GradientFill)this.MemberwiseClone();
            if (_owned)
            {
                clone._owned = false;
                clone._brush = null;
            }
            return clone;
        }

        // ** implementation

        // reset the brush associated with this gradient
        private void Reset()
        {
            if (_brush != null && _owned)
            {
                // Only owned brushes are disposed; a brush supplied through Brush belongs to the
                // caller.
                _brush.Dispose();
            }
            _brush = null;
            _owned = false;
        }
	}

    #endregion

    #region BlendConverter

    /// <summary>
    /// Lets designers edit a Blend as text of the form "p1,f1;p2,f2;...". For example,
    /// "0,0;0.5,1;1,1" gives three points.
    /// </summary>
    internal class BlendConverter : TypeConverter
    {
        // allow string conversion
        public override bool CanConvertFrom(ITypeDescriptorContext ctx, Type t)
        {
            return t == typeof(string);
        }
        public override bool CanConvertTo(ITypeDescriptorContext ctx, Type t)
        {
            return t == typeof(string);
        }
        public override object ConvertTo(
            ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object val, Type t)
        {
            Blend blend = val as Blend;
            if (blend != null && t == typeof(string))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                // Positions and factors are paired by index, using the length of Factors.
                for (int i = 0; i < blend.Factors.Length; i++)
                {
                    // Invariant culture keeps '.' as the decimal mark, so it never collides with
                    // the ',' separator. "0.##" rounds to two places, so 0.333 is written as 0.33.
                    sb.AppendFormat(
                        System.Globalization.CultureInfo.InvariantCulture, 
                        "{0}{1:0.##},{2:0.##}", 
                        (i == 0) ? string.Empty : ";", blend.Positions[i], blend.Factors[i]);
                }
                return sb.ToString();
            }
            return base.ConvertTo(ctx, ci, val, t);
        }
        public override object ConvertFrom(
            ITypeDescriptorContext ctx, System.Globalization.CultureInfo ci, object val)
        {
            Blend blend = null;
            string s = val as string;
            // Null, empty or blank input converts to a null Blend rather than throwing.
            if (s != null)
                s = s.Trim();
            if (!string.IsNullOrEmpty(s))
            {
                string[] items = s.Split(';');
                int count = items.Length;
                if (count > 0)
                {
                    float[] positions = new float[count];
                    float[] factors = new float[count];
                    for (int i = 0; i < count; i++)
                    {
                        // Each item must be exactly one position and one factor. A comma used as a
                        // decimal mark splits into three parts and is rejected.
                        string[] factors_positions = items[i].Split(',');
                        if (factors_positions.Length != 2)
                            throw new ArgumentException(
                                "Invalid Blend string: format is 'p1,f1;p2,f2;...' where p are positions and f are factors between 0 and 1.");

                        if (!float.TryParse(
                                factors_positions[0],
                                System.Globalization.NumberStyles.Any,
                                System.Globalization.CultureInfo.InvariantCulture,
                                out positions[i])
                            || !float.TryParse(
                                factors_positions[1],
                                System.Globalization.NumberStyles.Any,
                                System.Globalization.CultureInfo.InvariantCulture,
                                out factors[i]))
                        {
                            throw new ArgumentException("Invalid Blend string: can't parse float values.");
                        }
                    }

                    // is it OK?
                    if (positions[0] != 0 || positions[count - 1] != 1)
                    {
                        throw new ArgumentException("Invalid Blend string: first position must be 0, last must be 1.");
                    }
                    for (int i = 0; i < count; i++)
                    {
                        if (factors[i] < 0 || factors[i] > 1 || positions[i] < 0 || positions[i] > 1)
                        {
                            throw new ArgumentException("Invalid Blend string: positions and factors must be between 0 and 1.");
                        }
                        // Equal neighbouring positions pass this check; only a decrease is
                        // rejected.
                        if (i > 0 && positions[i] < positions[i - 1])
                        {
                            throw new ArgumentException("Invalid Blend string: positions are not strictly ascending.");
                        }
                    }

                    // done
                    blend = new Blend(count);
                    blend.Positions = positions;
                    blend.Factors = factors;
                }
            }

            // done
            return blend;
        }
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext ctx)
        {
            // Blend is only built from its string form, never from sub-property values.
            return false;
        }
    }


    #endregion
}
