namespace C1.Util.Licensing
{
    /// <summary>
    /// Describes the state of a license.
    /// </summary>
    internal enum LicenseStatus
    {
        /// <summary>
        /// The license is valid.
        /// </summary>
        Valid,
        /// <summary>
        /// The license has expired.
        /// </summary>
        Expired,
        /// <summary>
        /// The license is not valid.
        /// </summary>
        Invalid
    }
}
