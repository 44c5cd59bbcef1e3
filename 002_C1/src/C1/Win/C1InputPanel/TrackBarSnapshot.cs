using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Plain holder of three strings, a position and three flags.
	/// </summary>
	internal class TrackBarSnapshot
	{
		private int _borderWidth;
		private bool _blockBlurColor;
		private bool _blockValueChanged;
		private bool _useBlurColor;
		private string _blurColor = string.Empty;
		private string _hoverColor = string.Empty;
		private string _mouseDownColor = string.Empty;

		internal TrackBarSnapshot()
		{
		}

		internal string GetPrimaryText()
		{
			return this._blurColor;
		}

		internal void SetPrimaryText(string A_0)
		{
			this._blurColor = A_0;
		}

		internal string GetSecondaryText()
		{
			return this._hoverColor;
		}

		internal void SetSecondaryText(string A_0)
		{
			this._hoverColor = A_0;
		}

		internal string GetTertiaryText()
		{
			return this._mouseDownColor;
		}

		internal void SetTertiaryText(string A_0)
		{
			this._mouseDownColor = A_0;
		}

		internal int GetPosition()
		{
			return this._borderWidth;
		}

		internal void SetPosition(int A_0)
		{
			this._borderWidth = A_0;
		}

		internal bool IsRetained()
		{
			return this._blockBlurColor;
		}

		internal void SetIsRetained(bool A_0)
		{
			this._blockBlurColor = A_0;
		}

		internal bool IsSelected()
		{
			return this._blockValueChanged;
		}

		internal void SetIsSelected(bool A_0)
		{
			this._blockValueChanged = A_0;
		}

		internal bool IsEnabled()
		{
			return this._useBlurColor;
		}

		internal void SetIsEnabled(bool A_0)
		{
			this._useBlurColor = A_0;
		}

		/// <summary>
		/// Empties the strings and clears the selected flag. The retained flag is cleared only when
		/// A_1 is false. Position and enabled come from the formatter.
		/// </summary>
		internal void CopyFrom(NumberFormatter A_0, bool A_1)
		{
			_blurColor = string.Empty;
			_hoverColor = string.Empty;
			_mouseDownColor = string.Empty;

			if (!A_1)
			{
				this._blockBlurColor = false;
			}

			this._blockValueChanged = false;
			this._borderWidth = A_0.ScaleShift();
			this._useBlurColor = A_0.ScientificFlag();
		}
	}
}
