/*
 * Sets up an image item from a theme's cloned image element style, then applies the provider's
 * alignment, scaling and size to it.
 */
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	internal class StyleApplier : ImageItem
	{
		IImageLayoutProvider _parent;

		internal StyleApplier( IImageLayoutProvider parent )
		{
			_parent = parent;
		}

		internal void Apply( VisualStyleTheme theme )
		{
			SetStyle( theme.GetCoreStyle( CoreStyles.ImageElement ).Clone() );
			Style.BackgroundAlign( (ImageAlignment)_parent.ImageAlignment() );
			Style.BackgroundLayout( (ImageLayout2)_parent.ImageScaling() );

			SetSize( _parent.ImageSize() );
		}


	}
}
