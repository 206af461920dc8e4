using System;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using Mono.Nat;

namespace SFTPServer
{
    /// <summary>
    /// Checks, maps and unmaps TCP ports on the router through UPnP (Mono.Nat). Every call finds
    /// the router anew, waiting one second for each of tryFor tries before it gives up.
    /// </summary>
    class UPNPManager
    {
        ErrorLogger el = new ErrorLogger();

        private INatDevice findRouter(int tryFor)
        {
            INatDevice router = null;
            ManualResetEvent found = new ManualResetEvent(false);
            EventHandler<DeviceEventArgs> deviceFound = (sender, e) =>
            {
                router = e.Device;
                found.Set();
            };

            NatUtility.DeviceFound += deviceFound;
            NatUtility.StartDiscovery();
            found.WaitOne(tryFor * 1000);
            NatUtility.StopDiscovery();
            NatUtility.DeviceFound -= deviceFound;

            if (router == null)
            {
                el.WriteError("Error: UPNPManager: No UPnP router found after " + tryFor.ToString() + " tries.");
            }
            return router;
        }

        /// <summary>
        /// The texts are the ones MainScreen reads: " not mapped." at the end allows mapping, and
        /// the mapping's description allows unmapping.
        /// </summary>
        public string checkPort(int port, int tryFor)
        {
            INatDevice router = findRouter(tryFor);
            if (router == null)
            {
                return "No UPnP router found.";
            }

            try
            {
                Mapping mapping = router.GetSpecificMapping(Protocol.Tcp, port);
                return "Port " + port.ToString() + " mapped to \"" + mapping.Description + "\".";
            }
            catch (MappingException)
            {
                return "Port " + port.ToString() + " not mapped.";
            }
            catch (Exception exp)
            {
                el.WriteError("Error: checkPort: " + exp.Message);
                return "Unable to check port " + port.ToString() + " on your router.";
            }
        }

        public bool openPort(int port, string description, int tryFor)
        {
            return changePortMap(port, description, tryFor, true);
        }

        public bool closePort(int port, string description, int tryFor)
        {
            return changePortMap(port, description, tryFor, false);
        }

        /// <summary>
        /// Creates or deletes the mapping of TCP port to the same port of this machine. False when
        /// no router is found or the router refuses.
        /// </summary>
        private bool changePortMap(int port, string description, int tryFor, bool create)
        {
            INatDevice router = findRouter(tryFor);
            if (router == null)
            {
                return false;
            }

            try
            {
                Mapping mapping = new Mapping(Protocol.Tcp, port, port);
                mapping.Description = description;
                if (create)
                {
                    router.CreatePortMap(mapping);
                }
                else
                {
                    router.DeletePortMap(mapping);
                }
                return true;
            }
            catch (Exception exp)
            {
                el.WriteError("Error: " + (create ? "openPort" : "closePort") + ": " + exp.Message);
                return false;
            }
        }

        /// <summary>
        /// The IPv4 address of the interface that is up and has a gateway, or "" when there is none.
        /// </summary>
        public string getInternalIPAddress()
        {
            foreach (NetworkInterface n in NetworkInterface.GetAllNetworkInterfaces())
            {
                IPInterfaceProperties properties = n.GetIPProperties();
                if (n.OperationalStatus == OperationalStatus.Up && properties.GatewayAddresses.Count > 0)
                {
                    foreach (UnicastIPAddressInformation address in properties.UnicastAddresses)
                    {
                        if (address.Address.AddressFamily == AddressFamily.InterNetwork)
                        {
                            return address.Address.ToString();
                        }
                    }
                }
            }
            el.WriteError("Error: getInternalIPAddress: No active network interface found.");
            return "";
        }

        public string getExternalIPAddress(int tryFor)
        {
            INatDevice router = findRouter(tryFor);
            if (router == null)
            {
                return "No UPnP router found";
            }

            try
            {
                return router.GetExternalIP().ToString();
            }
            catch (Exception exp)
            {
                el.WriteError("Error: getExternalIPAddress: " + exp.Message);
                return "Unknown";
            }
        }
    }
}
