/*
 * Turns raw network-scan host records into bindable view models and attaches port results to them
 * later. LANHostModel.FromRawData builds a host with its MAC, IP and vendor but no ports. When a
 * port scan for an address returns, LANHostList.SetPorts finds the host by IP and replaces its
 * Ports with LANPortModel items built from the raw ports. Setting Ports also notifies the two
 * derived properties, so a bound view updates the port count and visibility together.
 */
using SMCommon;
using System.Collections.Generic;

#region Typedefs

using LANHost = netscan.LANHost;
using LANPort = netscan.LANPort;

#endregion

namespace SystemMechanic.Tools.ViewModels
{
    public class LANHostList : List<LANHostModel>
    {
        /// <summary>
        /// Sets the Ports for the specified host
        /// </summary>
        /// <param name="host"></param>
        /// <param name="ports"></param>
        public void SetPorts(string host, List<LANPort> ports)
        {
            // Every host whose IP matches is updated, not just the first, and each one gets its
            // own newly built port list.
            foreach (LANHostModel ptrHost in this)
            {
                if (ptrHost.IP.Equals(host, System.StringComparison.OrdinalIgnoreCase))
                {
                    var portModels = new List<LANPortModel>();
                    foreach (LANPort ptrPort in ports)
                    {
                        // Null entries are skipped, so three raw ports with one null among them
                        // give a PortCount of 2.
                        if (ptrPort != null)
                            portModels.Add(LANPortModel.FromRawData(ptrPort, ptrHost.IP));
                    }
                    ptrHost.Ports = portModels;
                }
            }
        }
    }

    public class LANHostModel : BindableBase
    {
        private string _MAC, _ip_address, _Vendor;

        private List<LANPortModel> _Ports = null;

        #region Public Properties

        public string MAC
        {
            get { return _MAC; }
            set { SetProperty(ref _MAC, value); }
        }

        public string IP
        {
            get { return _ip_address; }
            set { SetProperty(ref _ip_address, value); }
        }

        public string Vendor
        {
            get { return _Vendor; }
            set { SetProperty(ref _Vendor, value); }
        }

        /// <summary>
        /// _Ports stays null until ports are set, so this reports 0 instead of throwing.
        /// </summary>
        public int PortCount => _Ports?.Count ?? 0;

        /// <summary>
        /// False both before any ports are set and when an empty list is set.
        /// </summary>
        public bool PortsVisible => _Ports != null && _Ports.Count > 0;

        public List<LANPortModel> Ports
        {
            get { return _Ports; }
            set
            {
                SetProperty(ref _Ports, value);
                // PortCount and PortsVisible have no setters and are computed from _Ports, so no
                // change notice is raised for them unless it is raised here after the list is
                // replaced.
                OnPropertyChanged(() => PortCount);
                OnPropertyChanged(() => PortsVisible);
            }
        }

        #endregion Public Properties

        #region Public Methods

        public static LANHostModel FromRawData(LANHost host)
        {
            return new LANHostModel
            {
                MAC = host.mac,
                IP = host.ip,
                Vendor = host.vendor,
            };
        }

        #endregion Public Methods
    }
}
