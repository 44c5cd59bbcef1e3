/*
 * Declares internal enumerations whose members name element styles for the input panel core, the
 * calendar and the combo box, the states of a combo box drop-down, and a public content alignment
 * hidden from editor browsing through EditorBrowsableState.Never.
 */
namespace C1.Win.C1InputPanel
{
    #region Usings
    #endregion

    #region style enums

    /// <summary>
    /// No member has an explicit value, so each takes its position from 0 in declaration order;
    /// inserting or reordering members renumbers every later one, which matters wherever these
    /// values are stored, compared as numbers or used as indexes.
    /// </summary>
    internal enum CoreStyles
    {
        #region Element styles

        ButtonImageCell,
        ButtonInner,
        ButtonTextCell,
        CheckRadio,
        CheckRadioLeft,
        CheckRadioRight,
        CheckRadioTop,
        DropDownDateArrow,
        DropDownDateElement,
        ErrorFrame,
        ImageCell,
        ImageElement,
        InnerText,
        InnerPanel,
        InputImage,
        InputLabel,
        InputPanel,
        InputSeparator,
        OuterElement,
        TopAlignedElement,
        CenterAlignedElement,
        OuterText,
        ProgressBar,
        ProgressBarElement,
        ProgressBarProgress,
        SpinUpArrow,
        SpinDownArrow,
        SpinUpButton,
        SpinDownButton,
        TextBoxElement,
        UpDownTextBoxElement,
        UpDownTextBoxElementNoUpDown,
        UpDownTextBox

        #endregion Element styles

    }

    internal enum CalendarStyles
    {
        #region Element styles

        Day,
        DayTrail,
        DayToday,
        DayCell,
        DayCellFocused,
        DayCellSelected,
        Header,
        DayHeader,
        MonthCaption,
        PrevMonth,
        NextMonth,
        PrevYear,
        NextYear,
        BottomCell,
        TodayDemo,
        PaneGrid

        #endregion Element styles

    }

    /// <summary>
    /// Normal is 0, the value a field of this type holds before anything sets it.
    /// </summary>
    internal enum ComboBoxDropDownState
    {
        Normal,
        Hot,
        EditorHot,
        Pressed,
        Disabled
    }

    internal enum ComboBoxStyles
    {
        #region Element styles

        TextArea,
        TextCell,
        DockPanel,
        DropDownArrow,
        DropDownCell,
        DropDownEditable,
        DropDownNotEditable,
        OptionElement,
        OptionTextCell,
        OptionText,
        OptionOuter,
        GripHandle,
        GripPanel,
        GripTopPanel,
        Pane

        #endregion Element styles

    }

    // NOTE: FOR INTERNAL USE ONLY!
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public enum ContentAlignment
    {
        /// <summary>
        /// NotSet is 0, so a default-initialized ContentAlignment reads as NotSet rather than as a
        /// real alignment.
        /// </summary>
        NotSet,
        Near,
        Far,
        Center,
        Spread
    }

	#endregion
}
