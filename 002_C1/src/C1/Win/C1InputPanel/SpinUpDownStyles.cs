/*
 * Spin control states: arrow states pair up or down with normal, hot or disabled, and button
 * states pair it with hot, editor-hot or pressed.
 */
namespace C1.Win.C1InputPanel {
    #region NavigatorItemsDrawing

    #region Drawing enums

    internal enum SpinUpDownArrowState {
        // SpinUpDownStates
        UpNormal,
        UpHot,
        UpDisabled,
        DownNormal,
        DownHot,
        DownDisabled,
    }

    internal enum SpinUpDownButtonState {
        // SpinUpDownButtonSubStates
        UpHot,
        UpEditorHot,
        UpPressed,
        DownHot,
        DownEditorHot,
        DownPressed
    }

    #endregion

    #endregion
}
