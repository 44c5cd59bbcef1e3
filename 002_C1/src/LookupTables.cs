using System.Collections.Generic;

/// <summary>
/// Shared lookup tables for keyword parsing.
/// </summary>
internal class LookupTables
{
    /// <summary>
    /// Not initialized here; each stays null until assigned elsewhere.
    /// </summary>
    internal static Dictionary<string, int> TagKeys;
    internal static Dictionary<string, int> AttributeKeys;
    internal static Dictionary<string, int> ColorKeys;
    internal static Dictionary<string, int> UnitKeys;
}
