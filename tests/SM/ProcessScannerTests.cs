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
        public void ProcessScanner_ListsTheAnalysedProcessesAndDropsOneOnlyOnceConfirmedAndEnded()
        {
            // The "true" command exits at once, so after the wait this id names a process that has
            // already ended.
            var ended = Process.Start("true");
            ended.WaitForExit();
            int running = Process.GetCurrentProcess().Id;
            // What the scan (PerformToolAction) hands over; its progress handlers name WPF.
            var result = new ProcessAnalyzerToolResult();
            // A running process in the full list and an ended one among the deceptors; only the
            // ended one is ever offered for termination.
            result.ProcessList.Add(new PAProcessItem { ProcessID = running });
            result.DeceptorsList.Add(new PAProcessItem { ProcessID = ended.Id });
            var scanner = new ProcessScannerViewModel(null, new EventAggregator());
            scanner.PAToolResult = result;
            Assert.NotNull(scanner.AllProcesses.FindItem(running));

            scanner.TerminateProcessClicked(ended.Id);
            Assert.True(scanner.ShowConfirmTerminationDialog);
            // "no" declines: the dialog closes and the entry stays listed.
            scanner.TerminateProcessCommand.Execute("no");
            Assert.False(scanner.ShowConfirmTerminationDialog);
            Assert.NotNull(scanner.MaliciousProcesses.FindItem(ended.Id));

            scanner.TerminateProcessClicked(ended.Id);
            scanner.TerminateProcessCommand.Execute("ok");
            Assert.Null(scanner.MaliciousProcesses.FindItem(ended.Id));
        }

        [Fact]
        public void LanHosts_PortsGoToTheHostWithThatAddress()
        {
            var hosts = new LANHostList
            {
                LANHostModel.FromRawData(new LANHost { ip = "10.0.0.2", mac = "00-11-22-33-44-55" }),
                LANHostModel.FromRawData(new LANHost { ip = "fe80::1" }),
            };
            // The address matches whatever its letter case ("FE80::1" finds "fe80::1"), and the
            // null port is dropped, leaving only 8080.
            hosts.SetPorts("FE80::1", new List<LANPort> { new LANPort { port_no = 8080, service = "http" }, null });

            // The other host got no ports, so its port list stays hidden.
            Assert.False(hosts[0].PortsVisible);
            Assert.Equal(new[] { 8080 }, hosts[1].Ports.Select(p => p.Port));
        }
    }
}
