namespace CoreMain
{
    /// <summary>
    /// Shared constants of the main program.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Joins a device GUID and its instance number in the keys of
        /// Utils.GetConfiguredDriversWithInstances ("GUID?????1").
        /// </summary>
        public const string DeviceInstanceSeperator = "?????";
    }
}
