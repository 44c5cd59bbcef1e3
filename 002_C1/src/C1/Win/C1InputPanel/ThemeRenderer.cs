/*
 * Hands out one renderer per VisualStyle and serves the images that draw panel items in that
 * style. GetRenderer creates a renderer the first time a style is requested and keeps it in a
 * static array indexed by the style's numeric value. Each renderer loads a PNG resource named from
 * its style and a PanelItem name, then caches it under the item name. Getters with a state pass
 * that image, the state index and the number of states to InputUtil.ExtractImageH or
 * ExtractImageV. Getters without a state return the cached image as loaded.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Collections.Generic;

#endregion

#pragma warning disable 1591

namespace C1.Win.C1InputPanel
{
	/// <summary>
	/// Supplies the cached theme images used to draw panel items in a visual style.
	/// </summary>
	internal class ThemeRenderer
	{
		//------------------------------------------------------------------------
		#region ** fields

		private static ThemeRenderer[] instances = new ThemeRenderer[StateCount(typeof(VisualStyle))];
		/// <summary>
		/// Enum.GetNames lists names sorted by value, and PanelItem runs from 0 to 47 without gaps,
		/// so itemNames[(int)item] is the name of item. For example, PanelItem.DayCell (7) gives
		/// "DayCell".
		/// </summary>
		private static string[] itemNames = Enum.GetNames(typeof(PanelItem));

		/// <summary>
		/// Each count is the number of names in a state enum and goes to the extractor with the
		/// state index; CheckBoxState has twelve names and RadioButtonState eight. Several counts
		/// serve two items: textAreaStateCount covers the combo box and text box text areas,
		/// monthYearButtonStateCount covers the month and year buttons, and the scroll bar and
		/// slider thumb counts cover both orientations. Each paired strip must therefore hold the
		/// same number of states as its partner.
		/// </summary>
		private static int checkBoxStateCount = StateCount(typeof(System.Windows.Forms.VisualStyles.CheckBoxState));
		private static int comboBoxDropDownStateCount = StateCount(typeof(ComboBoxDropDownState));
		private static int datePickerDropDownArrowStateCount = StateCount(typeof(DatePickerDropDownArrowState));
		private static int dayCellStateCount = StateCount(typeof(DayCellState));
		private static int dropDownArrowStateCount = StateCount(typeof(DropDownArrowState));
		private static int gripPanelStyleCount = StateCount(typeof(GripPanelStyle));
		private static int groupCollapsedStateCount = StateCount(typeof(GroupCollapsedState));
		private static int imageCellStyleCount = StateCount(typeof(ImageCellStyle));
		private static int monthYearButtonStateCount = StateCount(typeof(MonthYearButtonState));
		private static int progressBarProgressStateCount = StateCount(typeof(ProgressBarProgressState));
		private static int radioButtonStateCount = StateCount(typeof(System.Windows.Forms.VisualStyles.RadioButtonState));
		private static int scrollBarArrowStateCount = StateCount(typeof(ScrollBarArrowState));
		private static int scrollBarButtonStateCount = StateCount(typeof(ScrollBarButtonState));
		private static int scrollBarGripperStateCount = StateCount(typeof(ScrollBarGripperState));
		private static int scrollBarThumbStateCount = StateCount(typeof(ScrollBarThumbState));
		private static int scrollBarTrackStateCount = StateCount(typeof(ScrollBarTrackState));
		private static int sliderButtonStateCount = StateCount(typeof(SliderButtonState));
		private static int sliderThumbStateCount = StateCount(typeof(SliderThumbState));
		private static int spinUpDownArrowStateCount = StateCount(typeof(SpinUpDownArrowState));
		private static int spinUpDownButtonStateCount = StateCount(typeof(SpinUpDownButtonState));
		private static int splitButtonStateCount = StateCount(typeof(SplitButtonState));
		private static int splitDropDownStateCount = StateCount(typeof(SplitDropDownState));
		private static int splitOuterStateCount = StateCount(typeof(SplitOuterState));
		private static int subMenuArrowStateCount = StateCount(typeof(SubMenuArrowState));
		private static int textAreaStateCount = StateCount(typeof(TextAreaState));
		private static int toggleButtonStateCount = StateCount(typeof(ToggleButtonState));
		private static int toolBarButtonStateCount = StateCount(typeof(ToolBarButtonState));

		/// <summary>
		/// Keyed by the bare item name without the style prefix, which is enough because every
		/// renderer owns its own cache.
		/// </summary>
		private Dictionary<string, Image> imageCache;
		private VisualStyle style;
		private string resourcePrefix;

		#endregion

		//------------------------------------------------------------------------
		#region ** constructor

		private ThemeRenderer(VisualStyle visualStyle)
		{
			style = visualStyle;
			// The trailing dot joins the style name to the item name when GetImage builds the
			// resource name, so a style named S looks up S.CheckBox.png for the check box.
			resourcePrefix = visualStyle.ToString() + ".";
			imageCache = new Dictionary<string, Image>();
		}

		#endregion

		//------------------------------------------------------------------------
		#region ** methods

		internal static
		ThemeRenderer GetRenderer(VisualStyle visualStyle)
		{
			// The array is sized by the number of VisualStyle names and indexed by the numeric
			// value, so VisualStyle values must run from zero without gaps. A value outside that
			// range throws IndexOutOfRangeException.
			ThemeRenderer renderer = instances[(int)visualStyle];
			// Renderers are created only when first requested. Later calls for the same style
			// return the same instance, so they share its cached images.
			if (renderer == null)
			{
				renderer = new ThemeRenderer(visualStyle);
				instances[(int)visualStyle] = renderer;
			}
			return renderer;
		}

		/// <summary>
		/// Counts names, not distinct values, so an enum with two names for one value would report
		/// one state too many.
		/// </summary>
		private static
		int StateCount(Type enumType)
		{
			return Enum.GetNames(enumType).Length;
		}

		private
		Image GetImage(string name)
		{
			Image image = null;
			// On a miss the resource is loaded once and whatever InputUtil.GetImageFromResource
			// returns is stored, so later requests for the same name get that same Image object
			// without reading the resource again.
			if (!imageCache.TryGetValue(name, out image))
			{
				image = InputUtil.GetImageFromResource(resourcePrefix + name + ".png");
				imageCache.Add(name, image);
			}
			// Stateless getters hand out this shared cached instance, so disposing it would affect
			// every later draw in this style.
			return image;
		}

		private
		Image GetImage(PanelItem item)
		{
			// Turns the item into its resource name through itemNames; for example,
			// PanelItem.ScrollBarHThumb looks up "ScrollBarHThumb".
			return GetImage(itemNames[(int)item]);
		}

		internal Image GetCalendarHeaderImage()
		{
			// Returns the cached resource as loaded, with no extraction.
			return GetImage(PanelItem.CalendarHeader);
		}

		internal Image GetCheckBoxImage(int state)
		{
			// The state arrives as a plain int chosen by the caller, while the count still comes
			// from System.Windows.Forms.VisualStyles.CheckBoxState.
			return InputUtil.ExtractImageH(GetImage(PanelItem.CheckBox), state, checkBoxStateCount);
		}

		internal Image GetComboBoxDropDownImage(ComboBoxDropDownState state)
		{
			// Casting the enum to int makes the state's numeric value its index, so these state
			// enums are expected to run from zero, like the name counts that go with them.
			return InputUtil.ExtractImageH(GetImage(PanelItem.ComboBoxDropDown), (int)state, comboBoxDropDownStateCount);
		}

		internal Image GetComboBoxItemHotImage()
		{
			return GetImage(PanelItem.ComboBoxItemSelection);
		}

		internal Image GetComboBoxPopupBackground()
		{
			return GetImage(PanelItem.ComboBoxPopupBackground);
		}

		internal Image GetComboBoxTextAreaImage(TextAreaState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ComboBoxTextArea), (int)state, textAreaStateCount);
		}

		internal Image GetDatePickerArrowImage(DatePickerDropDownArrowState state)
		{
			// Whether a getter calls ExtractImageH or ExtractImageV is fixed per item and does not
			// follow from the item's name, so keep the existing call when adding or changing a
			// getter.
			return InputUtil.ExtractImageV(GetImage(PanelItem.DatePickerDropDownArrow), (int)state, datePickerDropDownArrowStateCount);
		}

		internal Image GetDayCellImage(DayCellState state)
		{
			return InputUtil.ExtractImageV(GetImage(PanelItem.DayCell), (int)state, dayCellStateCount);
		}

		internal Image GetDropDownArrowImage(DropDownArrowState state)
		{
			return InputUtil.ExtractImageV(GetImage(PanelItem.DropDownArrow), (int)state, dropDownArrowStateCount);
		}

		internal Image GetGroupCollapsedImage(GroupCollapsedState state)
		{
			return InputUtil.ExtractImageV(GetImage(PanelItem.GroupCollapsed), (int)state, groupCollapsedStateCount);
		}

		internal Image GetGroupHeaderImage()
		{
			return GetImage(PanelItem.GroupHeader);
		}

		internal Image GetImageCellImage(ImageCellStyle cellStyle)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ImageCell), (int)cellStyle, imageCellStyleCount);
		}

		internal Image GetMenuGroupHeaderImage()
		{
			return GetImage(PanelItem.MenuGroupHeader);
		}

		internal Image GetMenuPopupBackground()
		{
			return GetImage(PanelItem.MenuPopupBackground);
		}

		internal Image GetMenuSeparatorImage()
		{
			return GetImage(PanelItem.MenuSeparator);
		}

		internal Image GetMonthButtonImage(MonthYearButtonState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.MonthButton), (int)state, monthYearButtonStateCount);
		}

		internal Image GetGripPanelImage(GripPanelStyle gripStyle)
		{
			return InputUtil.ExtractImageV(GetImage(PanelItem.PopupGripPanel), (int)gripStyle, gripPanelStyleCount);
		}

		internal Image GetGripHandleImage()
		{
			return GetImage(PanelItem.PopupResizeGripper);
		}

		internal Image GetProgressBarBackground()
		{
			return GetImage(PanelItem.ProgressBar);
		}

		internal Image GetProgressImage(ProgressBarProgressState state)
		{
			return InputUtil.ExtractImageV(GetImage(PanelItem.ProgressBarProgress), (int)state, progressBarProgressStateCount);
		}

		internal Image GetRadioButtonImage(int state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.RadioButton), state, radioButtonStateCount);
		}

		internal Image GetHScrollArrowImage(ScrollBarArrowState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ScrollBarHArrow), (int)state, scrollBarArrowStateCount);
		}

		internal Image GetHScrollButtonImage(ScrollBarButtonState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ScrollBarHButton), (int)state, scrollBarButtonStateCount);
		}

		internal Image GetHGripperImage(ScrollBarGripperState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ScrollBarHGripper), (int)state, scrollBarGripperStateCount);
		}

		internal Image GetHScrollThumbImage(ScrollBarThumbState state)
		{
			return InputUtil.ExtractImageV(GetImage(PanelItem.ScrollBarHThumb), (int)state, scrollBarThumbStateCount);
		}

		internal Image GetHScrollTrackImage(ScrollBarTrackState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ScrollBarHTrack), (int)state, scrollBarTrackStateCount);
		}

		internal Image GetVScrollArrowImage(ScrollBarArrowState state)
		{
			return InputUtil.ExtractImageV(GetImage(PanelItem.ScrollBarVArrow), (int)state, scrollBarArrowStateCount);
		}

		internal Image GetVScrollButtonImage(ScrollBarButtonState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ScrollBarVButton), (int)state, scrollBarButtonStateCount);
		}

		internal Image GetVGripperImage(ScrollBarGripperState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ScrollBarVGripper), (int)state, scrollBarGripperStateCount);
		}

		internal Image GetVScrollThumbImage(ScrollBarThumbState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ScrollBarVThumb), (int)state, scrollBarThumbStateCount);
		}

		internal Image GetVScrollTrackImage(ScrollBarTrackState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ScrollBarVTrack), (int)state, scrollBarTrackStateCount);
		}

		internal Image GetSliderButtonImage(SliderButtonState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.SliderButton), (int)state, sliderButtonStateCount);
		}

		internal Image GetHorizontalSliderThumb(SliderThumbState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.SliderHThumb), (int)state, sliderThumbStateCount);
		}

		internal Image GetSliderHorizontalTick()
		{
			return GetImage(PanelItem.SliderHTick);
		}

		internal Image GetHorizontalSliderTrack()
		{
			return GetImage(PanelItem.SliderHTrack);
		}

		internal Image GetVerticalSliderThumb(SliderThumbState state)
		{
			// Shares sliderThumbStateCount with the horizontal thumb but slices its own strip.
			return InputUtil.ExtractImageV(GetImage(PanelItem.SliderVThumb), (int)state, sliderThumbStateCount);
		}

		internal Image GetSliderVerticalTick()
		{
			return GetImage(PanelItem.SliderVTick);
		}

		internal Image GetVerticalSliderTrack()
		{
			return GetImage(PanelItem.SliderVTrack);
		}

		internal Image GetSpinArrowImage(SpinUpDownArrowState state)
		{
			return InputUtil.ExtractImageV(GetImage(PanelItem.SpinUpDownArrow), (int)state, spinUpDownArrowStateCount);
		}

		internal Image GetSpinButtonImage(SpinUpDownButtonState state)
		{
			return InputUtil.ExtractImageV(GetImage(PanelItem.SpinUpDownButton), (int)state, spinUpDownButtonStateCount);
		}

		internal Image GetSplitButtonImage(SplitButtonState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.SplitButton), (int)state, splitButtonStateCount);
		}

		internal Image GetSplitDropDownImage(SplitDropDownState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.SplitDropDown), (int)state, splitDropDownStateCount);
		}

		internal Image GetSplitOuterImage(SplitOuterState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.SplitOuter), (int)state, splitOuterStateCount);
		}

		internal Image GetSubMenuArrowImage(SubMenuArrowState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.SubMenuArrow), (int)state, subMenuArrowStateCount);
		}

		internal Image GetTextBoxAreaImage(TextAreaState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.TextBoxTextArea), (int)state, textAreaStateCount);
		}

		internal Image GetToggleButtonImage(ToggleButtonState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ToggleButton), (int)state, toggleButtonStateCount);
		}

		internal Image GetToolBarButtonImage(ToolBarButtonState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.ToolBarButton), (int)state, toolBarButtonStateCount);
		}

		internal Image GetYearButtonImage(MonthYearButtonState state)
		{
			return InputUtil.ExtractImageH(GetImage(PanelItem.YearButton), (int)state, monthYearButtonStateCount);
		}

		#endregion

		//------------------------------------------------------------------------
		#region ** nested types

		private enum PanelItem
		{
			/// <summary>
			/// Each name doubles as a resource file name under every style prefix, and each value
			/// must equal its position because GetImage(PanelItem) indexes the name array by value.
			/// A new member needs the next number and a matching PNG for every style.
			/// </summary>
			CalendarHeader = 0,
			CheckBox = 1,
			ComboBoxDropDown = 2,
			ComboBoxItemSelection = 3,
			ComboBoxPopupBackground = 4,
			ComboBoxTextArea = 5,
			DatePickerDropDownArrow = 6,
			DayCell = 7,
			DropDownArrow = 8,
			GroupCollapsed = 9,
			GroupHeader = 10,
			ImageCell = 11,
			MenuGroupHeader = 12,
			MenuPopupBackground = 13,
			MenuSeparator = 14,
			MonthButton = 15,
			PopupGripPanel = 16,
			PopupResizeGripper = 17,
			ProgressBar = 18,
			ProgressBarProgress = 19,
			RadioButton = 20,
			ScrollBarHArrow = 21,
			ScrollBarHButton = 22,
			ScrollBarHGripper = 23,
			ScrollBarHThumb = 24,
			ScrollBarHTrack = 25,
			ScrollBarVArrow = 26,
			ScrollBarVButton = 27,
			ScrollBarVGripper = 28,
			ScrollBarVThumb = 29,
			ScrollBarVTrack = 30,
			SliderButton = 31,
			SliderHThumb = 32,
			SliderHTick = 33,
			SliderHTrack = 34,
			SliderVThumb = 35,
			SliderVTick = 36,
			SliderVTrack = 37,
			SpinUpDownArrow = 38,
			SpinUpDownButton = 39,
			SplitButton = 40,
			SplitDropDown = 41,
			SplitOuter = 42,
			SubMenuArrow = 43,
			TextBoxTextArea = 44,
			ToggleButton = 45,
			ToolBarButton = 46,
			YearButton = 47,
		}

		#endregion
	}
}
