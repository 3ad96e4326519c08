// Stand-in for the LAN scanner library (netscan, not served by any registry):
// a host found on the local network, with the members its callers read.
namespace netscan
{
    public class LANHost
    {
        public string mac;
        public string ip;
        public string vendor;
    }
}
