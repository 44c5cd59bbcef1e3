using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;

namespace BusinessLayer
{
    /// <summary>
    /// Finds the running processes of a program by its process name. Under Mono every managed
    /// program's process is named after the runtime (mono-sgen), so there the program the runtime
    /// was started with (/proc/&lt;id&gt;/cmdline: mono [options] Program.exe ...) is matched too.
    /// </summary>
    public static class RunningProcesses
    {
        public static Process[] GetProcessesByName(string processName)
        {
            Process[] processes = Process.GetProcessesByName(processName);
            if (processes.Length > 0 || Type.GetType("Mono.Runtime") == null || !Directory.Exists("/proc"))
                return processes;

            var found = new List<Process>();
            foreach (string folder in Directory.GetDirectories("/proc"))
            {
                int id;
                if (!int.TryParse(Path.GetFileName(folder), out id))
                    continue;
                try
                {
                    string[] args = File.ReadAllText(Path.Combine(folder, "cmdline")).Split('\0');
                    if (args.Length < 2 || !Path.GetFileName(args[0]).StartsWith("mono", StringComparison.Ordinal))
                        continue;
                    foreach (string arg in args)
                    {
                        if (arg == args[0] || arg.StartsWith("-", StringComparison.Ordinal))
                            continue;
                        if (string.Equals(Path.GetFileName(arg), processName + ".exe", StringComparison.OrdinalIgnoreCase))
                            found.Add(Process.GetProcessById(id));
                        break;
                    }
                }
                catch (Exception)
                {
                    // The process ended meanwhile, or its command line cannot be read.
                }
            }
            return found.ToArray();
        }
    }
}
