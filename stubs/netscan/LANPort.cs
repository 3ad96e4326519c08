// Stand-in for the LAN scanner library (netscan, not served by any registry):
// an open port of a LAN host, with the members its callers read.
namespace netscan
{
    public class LANPort
    {
        public int port_no;
        public string service;
        public string banner;
        public bool flagged;
    }
}
