using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Microsoft.Win32;
using Xunit;
using Command = Bootstrap.Command;
using Control = Bootstrap.Control;
using BootstrapPlugin = Bootstrap.BootstrapPlugin;
using TelemetryController = talnenia.Controller.TelemetryController;
using talnenia.Common;

namespace tests.Bootstrap
{
    // Command keeps its state in statics, so these tests share one class and run in turn.
    public class CommandTests : IDisposable
    {
        /// <summary>
        /// Ends with a backslash, so appending a product name gives its subkey, for example
        /// ...\Uninstall\SM 2020.
        /// </summary>
        const string Uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\";
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder under the
        /// temp path.
        /// </summary>
        readonly string temp = Path.Combine(Path.GetTempPath(), "bootstrap-" + Guid.NewGuid().ToString("N"));

        public CommandTests()
        {
            Directory.CreateDirectory(temp);
            // Command keeps these in statics; resetting them here stops one test's mode, log file
            // or locale from leaking into the next.
            Command.Mode = "NONE";
            Command.LogFile = Path.Combine(temp, "bootstrap.log");
            Command.Locale = null;
        }

        public void Dispose()
        {
            // The tests write under HKLM, which needs an elevated process; the Default view
            // matches the view the tests write with.
            using (var lm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            {
                // With throwOnMissingSubKey false, a key a test never created is skipped without
                // an exception.
                foreach (var key in new[] { Uninstall + "Selsarex Utilities", Uninstall + "SM 2020", Uninstall + "Other Tool", Control.EntinfKey })
                    lm.DeleteSubKeyTree(key, false);
                // Drop the parents the tests created, when nothing else is in them.
                foreach (var key in new[] { @"SOFTWARE\Selsarex\SelsarexUtility", @"SOFTWARE\Selsarex", Uninstall.TrimEnd('\\'), @"SOFTWARE\Microsoft\Windows\CurrentVersion", @"SOFTWARE\Microsoft\Windows", @"SOFTWARE\Microsoft" })
                    using (var k = lm.OpenSubKey(key))
                        if (k != null && k.SubKeyCount == 0 && k.ValueCount == 0) { k.Close(); lm.DeleteSubKey(key); }
            }
            // Recursive, because tests leave subfolders such as Payload and hash.
            Directory.Delete(temp, true);
        }

        /// <summary>
        /// Console.Out is restored even when the constructor throws; the exception then propagates
        /// and command is never assigned.
        /// </summary>
        static string Run(Func<Command> create, out Command command)
        {
            var output = new StringWriter();
            var previous = Console.Out;
            Console.SetOut(output);
            try { command = create(); } finally { Console.SetOut(previous); }
            return output.ToString();
        }

        [Theory]
        [InlineData("-n")]        // no mode chosen
        [InlineData("-a", "-l")]  // value missing: the mode chosen before is dropped
        public void Help_IsPrinted_WithoutModeOrValue(params string[] args)
        {
            Assert.Contains("Usage:", Run(() => new Command(args), out _));
            // The constructor set "NONE", so this shows the parse chose no mode.
            Assert.Equal("NONE", Command.Mode);
        }

        [Fact]
        public void InvalidTarget_KeepsInstallationTarget()
        {
            Command.InstallationTarget = Path.Combine(temp, "default");
            // A relative target is rejected with the usage text.
            Assert.Contains("Usage:", Run(() => new Command(new[] { "--target", "relative/dir" }), out _));
            // The rejected value does not replace the target set before it.
            Assert.Equal(Path.Combine(temp, "default"), Command.InstallationTarget);
        }

        [Fact]
        public void TestHashing_HashesTopLevelFiles_AndLogsTimings()
        {
            var dir = Directory.CreateDirectory(Path.Combine(temp, "hash")).FullName;
            File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
            File.WriteAllText(Path.Combine(dir, "b.txt"), "b");
            // The file under sub must not be counted: "2 Files" means only top-level files are
            // hashed.
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            File.WriteAllText(Path.Combine(dir, "sub", "c.txt"), "c");

            Assert.DoesNotContain("Usage:", Run(() => new Command(new[] { "--testhashing", dir }), out _));

            Assert.Equal("HANDLED", Command.Mode);
            var log = File.ReadAllText(Command.LogFile);
            foreach (var alg in new[] { "SHA1", "SHA256", "MD5" })
                Assert.Contains($"Preparing {alg} Hash Test Of Folder {dir}, 2 Files", log);
            // One timing line per algorithm, so three; the total line must not contain this
            // bracketed form.
            Assert.Equal(3, log.Split('\n').Count(l => l.Contains("]: Execution Time: ")));
            Assert.Contains("Total Execution Time: ", log);
        }

        [Fact]
        public void Audit_FindsThisMakersProductsInUninstallEntries()
        {
            // Passes only on a machine where none of this maker's products are already registered.
            Run(() => new Command(new[] { "-a" }), out _);
            Assert.Empty(Command.DetectedProductsList);   // Process prints "No Supported Products ..."

            using (var lm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            {
                using (var sm = lm.CreateSubKey(Uninstall + "SM 2020"))
                {
                    sm.SetValue("DisplayName", "Selsarex SM");
                    sm.SetValue("DisplayVersion", "20.1.0.5");
                    sm.SetValue("Publisher", "Selsarex");
                }
                // A different publisher, so this entry must not be detected.
                using (var other = lm.CreateSubKey(Uninstall + "Other Tool"))
                    other.SetValue("Publisher", "Someone Else");
            }

            Run(() => new Command(new[] { "-a" }), out _);
            var p = Assert.Single(Command.DetectedProductsList);
            Assert.Equal("Selsarex SM", p.Name);
            Assert.Equal("20.1.0.5", p.Version.ToString());
            // The seeded entry has no InstallLocation value.
            Assert.Null(p.InstallLocation);
            Assert.Contains("20.1.0.5", p.RegistryXML);
        }

        [Fact]
        public void SilentInstall_ThenInstalled_Upgrade_Uninstall()
        {
            var payload = Directory.CreateDirectory(Path.Combine(temp, "Payload")).FullName;
            File.WriteAllText(Path.Combine(payload, "NUP.exe"), "v1");
            Directory.CreateDirectory(Path.Combine(payload, "data"));
            File.WriteAllText(Path.Combine(payload, "data", "x.db"), "db");
            Control.PayloadFolder = payload;
            var target = Path.Combine(temp, "Selsarex Utilities");
            Command.Brand = new BootstrapPlugin("Branding").invoke_Branding_Initialize();

            Run(() => new Command(new[] { "-t", target }), out var first);
            Assert.Equal("INSTALL", Command.Mode);
            Assert.Equal(target, Command.InstallationTarget);
            Assert.DoesNotContain(Command.DetectedProductsList, p => p.Name.Contains("Selsarex Utilities"));
            Assert.False(first.ThisBrandAlreadyInstalled());

            // Install copies the payload tree, subfolders included, into the target.
            Assert.True(new Control().Install(false, Command.InstallationTarget));
            Assert.Equal("v1", File.ReadAllText(Path.Combine(target, "NUP.exe")));
            Assert.Equal("db", File.ReadAllText(Path.Combine(target, "data", "x.db")));

            // Rescan after the install: the entry Install wrote carries the target and this
            // assembly's version.
            Run(() => new Command(new[] { "-u" }), out var second);
            var installed = Assert.Single(Command.DetectedProductsList, p => p.Name.Contains("Selsarex Utilities"));
            Assert.Equal(target, installed.InstallLocation);
            Assert.Equal(typeof(Command).Assembly.GetName().Version.ToString(), installed.Version.ToString());
            Assert.True(second.ThisBrandAlreadyInstalled());

            // Changing the payload shows that Upgrade copies over the installed files.
            File.WriteAllText(Path.Combine(payload, "NUP.exe"), "v2");
            Assert.True(new Control().Upgrade(false));
            Assert.Equal("v2", File.ReadAllText(Path.Combine(target, "NUP.exe")));

            Run(() => new Command(new[] { "-x" }), out var third);
            Assert.True(new Control().Uninstall(false));
            // Uninstall removes the whole target folder here, because it held only installed
            // files.
            Assert.False(Directory.Exists(target));
            Assert.False(third.ThisBrandAlreadyInstalled());

            Run(() => new Command(new[] { "-u" }), out _);
            Assert.DoesNotContain(Command.DetectedProductsList, p => p.Name.Contains("Selsarex Utilities"));
            Assert.False(new Control().Upgrade(true));   // Not installed: nothing to upgrade
            Assert.False(Directory.Exists(target));
        }

        [Fact]
        public void SilentInstallWithLaunch_PutsTheAppsExeWhereTheLaunchLooks()
        {
            // The payload is the app's build output; -r starts SystemMechanicExecutableName from the target.
            var payload = Directory.CreateDirectory(Path.Combine(temp, "Payload")).FullName;
            // The app's own assembly is the payload, so its real file name ends up in the target.
            var app = typeof(global::SystemMechanic.AppUtils).Assembly.Location;
            File.Copy(app, Path.Combine(payload, Path.GetFileName(app)));
            Control.PayloadFolder = payload;
            Command.Brand = new BootstrapPlugin("Branding").invoke_Branding_Initialize();

            Run(() => new Command(new[] { "-t", Path.Combine(temp, "Selsarex Utilities"), "-r" }), out _);
            Assert.True(Command.AutoLaunchOverride);
            Assert.True(new Control().Install(false, Command.InstallationTarget));

            var launched = Path.Combine(Command.InstallationTarget, TalneniaFolderPaths.SystemMechanicExecutableName);
            Assert.True(File.Exists(launched));
            // The started app finds its running instance by this process name (AppUtils).
            Assert.Equal(CommonConstants.ApplicationName, Path.GetFileNameWithoutExtension(launched));
        }

        [Fact]
        public void SilentUninstall_KeepsAFileTheInstallDidNotPutThere()
        {
            var payload = Directory.CreateDirectory(Path.Combine(temp, "Payload")).FullName;
            File.WriteAllText(Path.Combine(payload, "app.exe"), "app");
            Directory.CreateDirectory(Path.Combine(payload, "data"));
            File.WriteAllText(Path.Combine(payload, "data", "x.db"), "db");
            Control.PayloadFolder = payload;
            var target = Directory.CreateDirectory(Path.Combine(temp, "mine")).FullName;
            File.WriteAllText(Path.Combine(target, "notes.txt"), "mine");
            Command.Brand = new BootstrapPlugin("Branding").invoke_Branding_Initialize();

            Run(() => new Command(new[] { "-t", target }), out _);
            Assert.True(new Control().Install(false, Command.InstallationTarget));
            Run(() => new Command(new[] { "-x" }), out _);
            Assert.True(new Control().Uninstall(false));

            Assert.Equal("mine", File.ReadAllText(Path.Combine(target, "notes.txt")));
            // The installed data folder is gone as well; only the file placed before the install
            // remains.
            Assert.Equal(new[] { Path.Combine(target, "notes.txt") }, Directory.GetFileSystemEntries(target));
        }

        [Fact]
        public void Detection_KeepsTheInstalledProductsLanguage()
        {
            using (var lm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Default))
            using (var su = lm.CreateSubKey(Uninstall + "Selsarex Utilities"))
            {
                su.SetValue("DisplayName", "Selsarex Utilities");
                su.SetValue("Publisher", "Selsarex");
                su.SetValue("InstallLanguage", "de-de");
            }

            // The cleanup plugin must exist before Activate_Plugins, which sets Locale from the
            // detected product.
            Command.InitializeCleanupPlugin();
            Assert.True(Command.Activate_Plugins(false));
            // The registry value's casing is kept as "de-de", not normalized to "de-DE".
            Assert.Equal("de-de", Command.Locale.RegistryCode);
        }

        [Theory]
        [InlineData("", "iv")]          // invariant culture has no language
        [InlineData("pt-BR", "pt-BR")]
        [InlineData("de-DE", "de")]
        public void TelemetryLanguage_FromCulture(string culture, string expected)
        {
            var previous = Thread.CurrentThread.CurrentCulture;
            // new CultureInfo("") is the invariant culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            try
            {
                // Cleared first, so a value left by an earlier test cannot make the assertion
                // pass.
                TelemetryController.installEvent.InstallLang = null;
                Command.SetLanguageForTelemetry();
                Assert.Equal(expected, TelemetryController.installEvent.InstallLang);
            }
            finally { Thread.CurrentThread.CurrentCulture = previous; }
        }

        [Fact]
        public void ConflictText_ComesFromTheLocale()
        {
            Command.InitializeLocale();
            // GetString returns the text with its {ConflictingProduct} placeholder still in place.
            Assert.Contains("{ConflictingProduct}", Command.Locale.GetString("ConflictTitle_TextBlock1"));
        }
    }
}
