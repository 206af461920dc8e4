// Stand-in for the Mono.Nat library and the UPnP router it talks to, which are not here. It holds
// only the members that SFTPServer's UPNPManager calls. Discovery finds one router at once; that
// router keeps a real table of TCP port mappings in memory for the life of the process, and
// its external address is this machine's own address. It sends no UPnP traffic.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Mono.Nat
{
    public enum Protocol
    {
        Tcp
    }

    public class Mapping
    {
        public Mapping(Protocol protocol, int privatePort, int publicPort)
        {
            Protocol = protocol;
            PrivatePort = privatePort;
            PublicPort = publicPort;
        }

        public Protocol Protocol { get; private set; }
        public int PrivatePort { get; private set; }
        public int PublicPort { get; private set; }
        public string Description { get; set; }
    }

    public class MappingException : Exception
    {
        public MappingException(string message) : base(message)
        {
        }
    }

    public interface INatDevice
    {
        void CreatePortMap(Mapping mapping);
        void DeletePortMap(Mapping mapping);
        Mapping GetSpecificMapping(Protocol protocol, int publicPort);
        IPAddress GetExternalIP();
    }

    public class DeviceEventArgs : EventArgs
    {
        public DeviceEventArgs(INatDevice device)
        {
            Device = device;
        }

        public INatDevice Device { get; private set; }
    }

    public static class NatUtility
    {
        private static readonly INatDevice router = new LocalRouter();

        public static event EventHandler<DeviceEventArgs> DeviceFound;

        public static void StartDiscovery()
        {
            EventHandler<DeviceEventArgs> handler = DeviceFound;
            if (handler != null)
            {
                handler(null, new DeviceEventArgs(router));
            }
        }

        public static void StopDiscovery()
        {
        }
    }

    /// <summary>
    /// The one router that discovery finds: a mapping table keyed by protocol and public port.
    /// </summary>
    internal class LocalRouter : INatDevice
    {
        private readonly Dictionary<string, Mapping> mappings = new Dictionary<string, Mapping>();

        private static string key(Protocol protocol, int publicPort)
        {
            return protocol + ":" + publicPort;
        }

        public void CreatePortMap(Mapping mapping)
        {
            lock (mappings)
            {
                if (mappings.ContainsKey(key(mapping.Protocol, mapping.PublicPort)))
                {
                    throw new MappingException("ConflictInMappingEntry");
                }
                mappings[key(mapping.Protocol, mapping.PublicPort)] = mapping;
            }
        }

        public void DeletePortMap(Mapping mapping)
        {
            lock (mappings)
            {
                if (!mappings.Remove(key(mapping.Protocol, mapping.PublicPort)))
                {
                    throw new MappingException("NoSuchEntryInArray");
                }
            }
        }

        public Mapping GetSpecificMapping(Protocol protocol, int publicPort)
        {
            lock (mappings)
            {
                Mapping mapping;
                if (!mappings.TryGetValue(key(protocol, publicPort), out mapping))
                {
                    throw new MappingException("NoSuchEntryInArray");
                }
                return mapping;
            }
        }

        public IPAddress GetExternalIP()
        {
            IPAddress address = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            return address ?? IPAddress.Loopback;
        }
    }
}
