/*
 * Adds small extension methods: a case-insensitive ordinal string equality test, and DataTable
 * column helpers that check whether a named column exists before they remove it, add it or set its
 * caption. Because of that check, none of them fails when the column is absent or already present.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BusinessLayer
{
    /// <summary>
    /// A Collection of extensions written 
    /// for core library. 
    /// 
    /// Contains extensions for 
    /// String, DataTable
    /// </summary>
    public static class CoreExtensions
    {

        public static bool Is(this String thisString, String other)
        {
            // String.Compare puts null before every string and treats two nulls as equal. So
            // "a".Is(null) is false, and a null string compared with null is true without
            // throwing.
            return String.Compare(thisString, other, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static void RemoveColumn(this DataTable dataTable, String columnName)
        {
            // The Contains check makes removing an absent column a no-op.
            if (dataTable.Columns.Contains(columnName))
                dataTable.Columns.Remove(columnName);
        }
        public static void ChangeColumnCaption(this DataTable dataTable, String columnName, String caption)
        {
            if (dataTable.Columns.Contains(columnName))
                dataTable.Columns[columnName].Caption = caption;
        }
        public static void AddColumnIfNotExists(this DataTable dataTable, String columnName)
        {
            // Columns.Add(name) creates a column of type String.
            if (!dataTable.Columns.Contains(columnName))
                dataTable.Columns.Add(columnName);
        }
    }
}
