/*
 * Event data carrying a row index fixed at construction. Nothing checks its range, so a negative
 * index passes through unchanged.
 */
namespace C1.Win.C1InputPanel
{
    using global::System;

    public class InputNavigatorEditingEventArgs : EventArgs
    {
        private int rowIndex;
        
        public InputNavigatorEditingEventArgs(int rowIndex)
        {
            this.rowIndex = rowIndex;
        }

        public int RowIndex
        {
            get
            {
                return this.rowIndex;
            }
        }
    }
}
