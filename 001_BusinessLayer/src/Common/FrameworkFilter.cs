namespace BusinessLayer.Common.FrameworkFilter
{
    /// <summary>
    /// The namespace that the result-file dialog imports; it holds the extension that dialog lists.
    /// </summary>
    public static class ResultFileFilter
    {
        public const string Pattern = "*" + Utils.RESULT_EXT;
    }
}
