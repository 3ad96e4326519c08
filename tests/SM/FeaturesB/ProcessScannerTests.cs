using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using netscan;
using SystemMechanic.Tools.ViewModels;
using talnenia.SDKModels;
using Xunit;

namespace tests.SM
{
    public class ProcessScannerTests
    {
        [Fact]
        public void ProcessScanner_ListsTheAnalysedProcessesAndEndsOneOnlyWhenConfirmed()
        {
            var sleeper = Process.Start("sleep", "60");
            try
            {
                var scanner = new ProcessScannerViewModel(null, new EventAggregator());
                // What the scan (PerformToolAction) hands over; its progress handlers name WPF.
                scanner.PAToolResult = new ProcessAnalyzerToolModel(Paths.DataFileCachePath).Analyze();
                Assert.NotNull(scanner.AllProcesses.FindItem(sleeper.Id));

                scanner.TerminateProcessClicked(sleeper.Id);
                Assert.True(scanner.ShowConfirmTerminationDialog);
                scanner.TerminateProcessCommand.Execute("no");
                Assert.False(sleeper.HasExited);

                scanner.TerminateProcessClicked(sleeper.Id);
                scanner.TerminateProcessCommand.Execute("ok");
                Assert.True(sleeper.WaitForExit(5000));
                Assert.Null(scanner.AllProcesses.FindItem(sleeper.Id));
                Assert.False(scanner.ShowConfirmTerminationDialog);
            }
            finally
            {
                if (!sleeper.HasExited) sleeper.Kill();
            }
        }

        [Fact]
        public void LanHosts_PortsGoToTheHostWithThatAddress()
        {
            var hosts = new LANHostList
            {
                LANHostModel.FromRawData(new LANHost { ip = "10.0.0.2", mac = "00-11-22-33-44-55" }),
                LANHostModel.FromRawData(new LANHost { ip = "fe80::1" }),
            };
            hosts.SetPorts("FE80::1", new List<LANPort> { new LANPort { port_no = 8080, service = "http" }, null });

            Assert.False(hosts[0].PortsVisible);
            Assert.Equal(new[] { 8080 }, hosts[1].Ports.Select(p => p.Port));
        }
    }
}
