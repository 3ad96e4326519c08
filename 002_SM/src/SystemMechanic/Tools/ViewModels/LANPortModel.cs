/*
 * Wraps one raw scanned port as a bindable item that carries its number, service, banner and
 * suspect flag, plus a command that opens it in a web browser. The constructor copies the raw
 * fields through the property setters. It also keeps the owning host's IP privately, because the
 * command needs an address to build its URL and the IP arrives as a separate argument. FromRawData
 * is the factory that LANHostList.SetPorts calls, passing the matching host's IP.
 */
using Microsoft.Practices.Prism.Commands;
using SMCommon;
using System.Windows.Input;

#region Typedefs

using LANPort = netscan.LANPort;

#endregion

namespace SystemMechanic.Tools.ViewModels
{
    public class LANPortModel : BindableBase
    {
        #region Member Declarations

        /// <summary>
        /// Parent IP that owns this port
        /// </summary>
        private string _ip;

        #endregion Member Declarations

        #region Public Properties

        /// <summary>
        /// Port number
        /// </summary>
        private int _port;

        /// <summary>
        /// Name of service on port
        /// </summary>
        private string _service;

        /// <summary>
        /// the port banner if available
        /// </summary>
        private string _banner;

        /// <summary>
        /// true if this port was flagged as suspect
        /// </summary>
        private bool _flagged;

        public ICommand OpenInBrowserCommand { get; set; }

        public int Port
        {
            get { return _port; }
            set { SetProperty(ref _port, value); }
        }

        public string Service
        {
            get { return _service; }
            set { SetProperty(ref _service, value); }
        }

        public string Banner
        {
            get { return _banner; }
            set { SetProperty(ref _banner, value); }
        }

        public bool Flagged
        {
            get { return _flagged; }
            set { SetProperty(ref _flagged, value); }
        }

        #endregion Public Properties

        #region Public Methods

        public static LANPortModel FromRawData(LANPort port, string ip)
        {
            return new LANPortModel(port, ip);
        }

        #endregion Public Methods

        #region Object Life Support

        public LANPortModel(LANPort port, string ip)
        {
            // Kept in the field rather than a property, because only OnOpenInBrowser reads it.
            _ip = ip;
            Port = port.port_no;
            Service = port.service;
            Banner = port.banner;
            Flagged = port.flagged;

            // Created once per instance, so each port row has a working command as soon as it is
            // constructed.
            OpenInBrowserCommand = new DelegateCommand(OnOpenInBrowser);
        }

        #endregion Object Life Support

        #region Local Helper Methods

        private void OnOpenInBrowser()
        {
            //
            // Create url from ip & port
            //
            string url = $"http://{_ip}:{Port}";
            talnenia.Common.CommonUtil.StartBrowserProcess(url, talnenia.Common.WebBrowsers.Default);
        }

        #endregion Local Helper Methods
    }
}
