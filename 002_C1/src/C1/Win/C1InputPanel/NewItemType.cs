/*
 * Lists twenty-one element kinds, in alphabetical order from InputButton at 0 to InputTrackBar at
 * 20, that GetEditorNewItemTypes hands to an editor; values are positional, so inserting a member
 * shifts every later one.
 */
#region


#endregion

namespace C1.Win.C1InputPanel {
    #region NewElementType

    internal enum NewItemType {
        InputButton,
        InputCheckBox,
        InputComboBox,
        InputControlHost,
        InputDataNavigator,
        InputDatePicker,
        InputGroupHeader,
        InputHtmlLabel,
        InputImage,
        InputLabel,
        InputMaskedTextBox,
        InputMenu,
        InputNumericBox,
        InputOption,
        InputProgressBar,
        InputRadioButton,
        InputSeparator,
        InputSplitButton,
        InputTextBox,
        InputTimePicker,
        InputTrackBar
    }

    #endregion
}
