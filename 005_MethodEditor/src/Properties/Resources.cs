namespace MethodEditor.Properties
{
    /// <summary>
    /// The program's own strings.
    /// </summary>
    internal static class Resources
    {
        internal static string AppName
        {
            get { return "Method Editor"; }
        }
    }
}
