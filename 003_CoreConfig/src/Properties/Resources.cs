namespace CoreConfig.Properties
{
    /// <summary>
    /// The program's own strings.
    /// </summary>
    internal static class Resources
    {
        internal static string AppName
        {
            get { return "System Configuration"; }
        }
    }
}
