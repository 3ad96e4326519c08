using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Win32;

namespace Bootstrap
{
    /// <summary>
    /// The installer engine. The product's files are the payload folder carried beside the
    /// bootstrap; install copies them to the target and registers the product in the uninstall
    /// entries (read back by the Cleanup audit) and the brand in the entinf key (read back by
    /// Command).
    /// </summary>
    class Control
    {
        public const String EntinfKey = @"SOFTWARE\Selsarex\SelsarexUtility\entinf";

        /// <summary>
        /// The product's files: the application's build output, shipped beside the bootstrap.
        /// </summary>
        public static String PayloadFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Payload");

        public event EventHandler<InstallerCommon.ControlEventArgs> ControlEvent;

        public InstallerCommon.InstallTools InstallTools = new InstallerCommon.InstallTools();

        private static String UninstallEntryKey
        {
            get { return Cleanup.CleanupControl.UninstallKey + @"\" + Command.ProductName; }
        }

        private void Report(String text, int progress, Boolean complete = false)
        {
            ControlEvent?.Invoke(this, new InstallerCommon.ControlEventArgs(text, progress, 6, complete));
        }

        public void PrintHelp(String[] args)
        {
            if (args.Length > 0)
            {
                Console.WriteLine("Arguments: " + String.Join(" ", args));
            }

            Console.WriteLine("Usage: Bootstrap [mode] [options]");
            Console.WriteLine("  (no arguments)            open the setup window");
            Console.WriteLine("  -i, --install             install silently");
            Console.WriteLine("  -t, --target <folder>     install silently to <folder>");
            Console.WriteLine("  -u, --upgrade             upgrade the installed product silently");
            Console.WriteLine("  -x, --uninstall           uninstall silently");
            Console.WriteLine("  -a, --audit               list the installed products");
            Console.WriteLine("  --auditpath <folder>      compare <folder> with the product's files");
            Console.WriteLine("  -g, --gui                 run the mode in the setup window");
            Console.WriteLine("  -r, --launch              start the product afterwards");
            Console.WriteLine("  -k, --key <key>           activation key to register");
            Console.WriteLine("  -l, --log <file>          log file");
            Console.WriteLine("  --language <code>         language");
            Console.WriteLine("  --testhashing <folder>    time the hashing of the folder's files");
            Console.WriteLine("  -n, --noreboot  -s, --shutdown  -d, --debug  --uninstallp360");
        }

        /// <summary>
        /// Prints, for each file of the payload, whether the installed copy under path is the same.
        /// </summary>
        public void Audit(String path)
        {
            String payload = Path.GetFullPath(PayloadFolder).TrimEnd(Path.DirectorySeparatorChar);
            foreach (String file in Directory.GetFiles(payload, "*", SearchOption.AllDirectories))
            {
                String relative = file.Substring(payload.Length + 1);
                String installed = Path.Combine(path, relative);
                String state = !File.Exists(installed) ? "MISSING"
                    : STDHash.STDHashingControl.HashOfFile(installed, "SHA256") == STDHash.STDHashingControl.HashOfFile(file, "SHA256") ? "OK" : "CHANGED";
                Console.WriteLine(String.Format("{0} {1}", state, relative));
            }
        }

        /// <summary>
        /// Copies the payload to target and registers the product there. A fresh install (upgrade
        /// false) also registers the brand; an upgrade keeps the brand that is registered.
        /// </summary>
        public Boolean Install(Boolean upgrade, String target)
        {
            try
            {
                Report(String.Format("{0} {1} To {2}", upgrade ? "Upgrading" : "Installing", Command.ProductName, target), 0);

                String payload = Path.GetFullPath(PayloadFolder).TrimEnd(Path.DirectorySeparatorChar);
                String[] files = Directory.GetFiles(payload, "*", SearchOption.AllDirectories);
                for (int i = 0; i < files.Length; i++)
                {
                    String destination = Path.Combine(target, files[i].Substring(payload.Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(destination));
                    File.Copy(files[i], destination, true);
                    Report("Copied " + destination, (i + 1) * 90 / files.Length);
                }

                using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
                using (RegistryKey entry = localKey.CreateSubKey(UninstallEntryKey))
                {
                    InstallerCommon.Locale locale = Command.Locale ?? new BootstrapPlugin("Locale").invoke_Locale_Initialize();
                    entry.SetValue("DisplayName", Command.ProductName);
                    entry.SetValue("DisplayVersion", Assembly.GetExecutingAssembly().GetName().Version.ToString());
                    entry.SetValue("Publisher", talnenia.Common.CommonConstants.CompanyName);
                    entry.SetValue("InstallLocation", target);
                    entry.SetValue("InstallLanguage", locale.RegistryCode);
                }

                if (!upgrade)
                {
                    RegisterBrand();
                }

                Report(String.Format("{0} Complete", upgrade ? "Upgrade" : "Install"), 100, true);
                return true;
            }
            catch (Exception ex)
            {
                Report(String.Format("{0} Failed: {1}", upgrade ? "Upgrade" : "Install", ex.Message), 100, true);
                return false;
            }
        }

        /// <summary>
        /// Installs the payload over the installed product, registering the brand when asked.
        /// </summary>
        public Boolean Upgrade(Boolean registerBrand)
        {
            String target = InstalledLocation();
            if (target == null)
            {
                Report("Upgrade Cannot Continue, Application Is Not Installed", 100, true);
                return false;
            }

            Boolean upgraded = Install(true, target);
            if (upgraded && registerBrand)
            {
                RegisterBrand();
            }

            return upgraded;
        }

        /// <summary>
        /// Removes the installed files (the payload's files under the target) and the folders this
        /// leaves empty, the product's uninstall entry, and the brand unless keepBrand. Files that
        /// cannot be deleted now go to InstallTools.DeleteFilesList.
        /// </summary>
        public Boolean Uninstall(Boolean keepBrand)
        {
            String target = InstalledLocation();
            Report(String.Format("Uninstalling {0} From {1}", Command.ProductName, target), 0);

            if (target != null && Directory.Exists(target))
            {
                String payload = Path.GetFullPath(PayloadFolder).TrimEnd(Path.DirectorySeparatorChar);
                foreach (String file in Directory.GetFiles(payload, "*", SearchOption.AllDirectories).Select(f => Path.Combine(target, f.Substring(payload.Length + 1))).Where(File.Exists))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (Exception)
                    {
                        InstallerCommon.InstallTools.DeleteFilesList.Add(file);
                    }
                }

                // The payload's folders, deepest first, then the target itself.
                foreach (String folder in Directory.GetDirectories(payload, "*", SearchOption.AllDirectories).Select(d => Path.Combine(target, d.Substring(payload.Length + 1))).OrderByDescending(d => d.Length).Concat(new[] { target }))
                {
                    if (Directory.Exists(folder) && Directory.GetFileSystemEntries(folder).Length == 0)
                    {
                        Directory.Delete(folder);
                    }
                }
            }

            using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            {
                localKey.DeleteSubKeyTree(UninstallEntryKey, false);
                if (!keepBrand)
                {
                    localKey.DeleteSubKeyTree(EntinfKey, false);
                }
            }

            Report("Uninstall Complete", 100, true);
            return true;
        }

        private static String InstalledLocation()
        {
            using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            using (RegistryKey entry = localKey.OpenSubKey(UninstallEntryKey))
            {
                return entry?.GetValue("InstallLocation") as String;
            }
        }

        /// <summary>
        /// Writes the brand to entinf (read by the telemetry) and to entinf\ProductID (read by
        /// Command.ThisBrandAlreadyInstalled).
        /// </summary>
        private static void RegisterBrand()
        {
            using (RegistryKey localKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            using (RegistryKey entinf = localKey.CreateSubKey(EntinfKey))
            using (RegistryKey brandKey = entinf.CreateSubKey(Command.Brand.ProductID))
            {
                foreach (RegistryKey key in new[] { entinf, brandKey })
                {
                    key.SetValue("epi", Command.Brand.ProductID);
                    key.SetValue("eeci", Command.Brand.EcommID);
                    key.SetValue("ebi", Command.Brand.ShortName);
                    key.SetValue("eak", Command.InitializationKey ?? "");
                }
            }
        }
    }
}
