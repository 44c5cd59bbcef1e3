// Example installer host: does the part of the Windows installer that Mono's installutil lacks
// (it leaves Installer.Context null). For each [RunInstaller(true)] class in an assembly it sets
// an InstallContext carrying assemblypath, then calls Install.
// Usage: InstallerHost <assembly holding the installer> <installed assembly path>
using System;
using System.Collections;
using System.ComponentModel;
using System.Configuration.Install;
using System.IO;
using System.Reflection;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 2)
        {
            Console.Error.WriteLine("Usage: InstallerHost <installer assembly> <installed assembly path>");
            return 2;
        }
        string installedPath = Path.GetFullPath(args[1]);
        foreach (Type type in Assembly.LoadFrom(Path.GetFullPath(args[0])).GetTypes())
        {
            var runInstaller = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
            if (!typeof(Installer).IsAssignableFrom(type) || runInstaller == null || !runInstaller.RunInstaller)
                continue;
            var installer = (Installer)Activator.CreateInstance(type);
            // Mono's InstallContext does not parse its command line, so the parameter is set too.
            installer.Context = new InstallContext(null, new[] { "/assemblypath=" + installedPath });
            installer.Context.Parameters["assemblypath"] = installedPath;
            installer.Install(new Hashtable());
            Console.WriteLine(type.FullName + ": installed " + installedPath);
        }
        return 0;
    }
}
