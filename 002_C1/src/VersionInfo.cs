/*
 * Holds the version string as a constant, copied into referencing code at compile time.
 */
using System;

internal static class VersionInfo
{
    internal const string Version = "4.0.20123.156";
}
