/*
 * Eight single-bit flags plus None that combine by bitwise OR, so Flag1 | Flag4 gives 5.
 */
#region

using System;

#endregion

namespace C1.Win.C1InputPanel {
    #region DisplayFlags

    [Flags]
    internal enum DisplayFlags {
        None = 0,
        Flag1 = 1,
        Flag2 = 2,
        Flag4 = 4,
        Flag8 = 8,
        Flag16 = 16,
        Flag32 = 32,
        Flag64 = 64,
        Flag128 = 128,
    }

    #endregion
}
