/*
 * A plain holder of three strings, a number and three flags, each behind a get and set method pair
 * with no checks. CopyFrom is the only method that changes several at once, resetting the state
 * and loading two values from a NumberFormatter.
 */
using Brushes.Framework;

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Each accessor pair reads and writes the single field named in its body; IsRetained and
	/// SetIsRetained, for example, use _blockBlurColor.
	/// </summary>
	internal class TrackBarSnapshot
	{
		private int _borderWidth;
		private bool _blockBlurColor;
		private bool _blockValueChanged;
		private bool _useBlurColor;
		/// <summary>
		/// The strings start empty rather than null, so the text getters return an empty string
		/// before any set.
		/// </summary>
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

		internal void SetPrimaryText(string value)
		{
			this._blurColor = value;
		}

		internal string GetSecondaryText()
		{
			return this._hoverColor;
		}

		internal void SetSecondaryText(string value)
		{
			this._hoverColor = value;
		}

		internal string GetTertiaryText()
		{
			return this._mouseDownColor;
		}

		internal void SetTertiaryText(string value)
		{
			this._mouseDownColor = value;
		}

		internal int GetPosition()
		{
			return this._borderWidth;
		}

		internal void SetPosition(int value)
		{
			this._borderWidth = value;
		}

		internal bool IsRetained()
		{
			return this._blockBlurColor;
		}

		internal void SetIsRetained(bool value)
		{
			this._blockBlurColor = value;
		}

		internal bool IsSelected()
		{
			return this._blockValueChanged;
		}

		internal void SetIsSelected(bool value)
		{
			this._blockValueChanged = value;
		}

		internal bool IsEnabled()
		{
			return this._useBlurColor;
		}

		internal void SetIsEnabled(bool value)
		{
			this._useBlurColor = value;
		}

		/// <summary>
		/// Empties the strings and clears the selected flag. The retained flag is cleared only when
		/// keepRetained is false. Position and enabled come from the formatter.
		/// </summary>
		internal void CopyFrom(NumberFormatter formatter, bool keepRetained)
		{
			_blurColor = string.Empty;
			_hoverColor = string.Empty;
			_mouseDownColor = string.Empty;

			if (!keepRetained)
			{
				this._blockBlurColor = false;
			}

			this._blockValueChanged = false;
			// Both reads go through formatter, so a null formatter throws here after the strings
			// and flags have already been reset.
			this._borderWidth = formatter.ScaleShift();
			this._useBlurColor = formatter.ScientificFlag();
		}
	}
}
