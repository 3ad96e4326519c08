using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using talnenia.Common;
using talnenia.Controller;
using Xunit;

namespace tests.Talnenia
{
    [Collection("Talnenia")]
    public class JoinsTests
    {
        [Fact]
        public void MachineIdFromTheCommandLineIsUsedAndNotSaved()
        {
            // The 64-bit view reads the same key whatever the bitness of the test process.
            using (var hklm = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64))
            {
                // Clearing the default value means any ID found can only come from MachineID.
                using (var key = hklm.CreateSubKey(ApplicationConstants.AppRegistryRootPath))
                    key.DeleteValue("", false);
                // Set as if parsed from the command line; reset in finally so later tests in the
                // collection see none.
                Controller.MachineID = "MACHINE-FROM-ARGS";
                try
                {
                    // What the licence requests send (EntitlementController.ValidateLicense, ActivateLicense, ...).
                    var id = typeof(Utils).GetMethod("GetMachineID", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
                    Assert.Equal("MACHINE-FROM-ARGS", id);
                    // An ID taken from the command line must not be written to the registry.
                    using (var key = hklm.OpenSubKey(ApplicationConstants.AppRegistryRootPath))
                        Assert.Null(key.GetValue(""));
                }
                finally { Controller.MachineID = ""; }
            }
        }

        [Fact]
        public void FirstUpdateDownloadCreatesTheUpdaterFolder()
        {
            // The folder must be absent, so only the download can have created it.
            Assert.False(Directory.Exists(TalneniaFolderPaths.UpdaterFolder));
            // Port 0 lets the OS pick a free port; the listener is stopped so HttpListener can
            // bind it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            string prefix = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            using (var server = new HttpListener())
            {
                server.Prefixes.Add(prefix);
                server.Start();
                // One HEAD (is it newer?) and one GET (the download), as UpdaterUtil asks.
                var serving = new Thread(() =>
                {
                    for (int i = 0; i < 2; i++)
                    {
                        var context = server.GetContext();
                        byte[] body = { 1, 2, 3 };
                        context.Response.AddHeader("Last-Modified", DateTime.UtcNow.ToString("R"));
                        context.Response.ContentLength64 = body.Length;
                        if (context.Request.HttpMethod == "GET")
                            context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                });
                serving.Start();

                // Relocator.InstallUpdates starts with this download.
                Assert.True(UpdaterUtil.DownloadUpdate(prefix + "updater.exe"));
                // Both requests must have been served; the join is bounded at 10 s.
                Assert.True(serving.Join(10000));
            }
            // The body is saved under the updater file name, whatever name the URL ends in.
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(TalneniaFolderPaths.UpdaterFolder, SmartUpdaterConstants.talneniaUpdaterFile)));
        }

        [Fact]
        public void AutomationFilesGoToTheTestingFolderUnderAppData()
        {
            // Attaching any view creates the Testing folder under AppData.
            AutomationController.GetInstance().AttachView(new object(), "JoinsView");
            Assert.True(Directory.Exists(Path.Combine(TalneniaFolderPaths.AppDataFolder, "Testing")));
        }
    }
}
