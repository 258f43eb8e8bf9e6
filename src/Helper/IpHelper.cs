/*
 * Resolves and checks network addresses: it turns host names into IP strings or IPAddress objects,
 * tests whether a literal is IPv4 or IPv6, matches an address against the local machine's, pings
 * and TCP-probes a host, and splits a server URL into host, port and first path segment. Most
 * lookups go through Dns.GetHostEntry and swallow any exception, so the caller gets the input
 * back, null, an empty string or false instead. VerifyAddress writes some failure texts into the
 * shared static LastReason, and CheckAddressAndPort reaches it through the overload that discards
 * the reason.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Helper
{
    class IpHelper
    {
        /// <summary>
        /// Shared by all callers; VerifyAddress clears it only after its null/empty check, and sets
        /// it for a blank host or a PingException but not for the null-input or timeout cases.
        /// </summary>
        public static string LastReason = string.Empty;

        public static string GetFullyQualifiedName(string MfpAddress)
        {
            try
            {
                var hostEntry = Dns.GetHostEntry(MfpAddress);
                if (hostEntry != null && !string.IsNullOrEmpty(hostEntry.HostName))
                {
                    // On a failed lookup or an empty name the input comes back unchanged, so
                    // callers cannot tell whether resolution happened.
                    return hostEntry.HostName.ToLower();
                }
            }
            catch (Exception)
            {
            }

            return MfpAddress;
        }

        public static string GetIPv4Address(string address)
        {
            return GetIpAddressString(address, AddressFamily.InterNetwork);
        }

        public static IPAddress GetIpAddress(string address)
        {
            IPAddress ip;
            if (IPAddress.TryParse(address, out ip))
            {
                return ip;
            }
            try
            {
                // A non-literal goes to DNS and the first address wins, whatever its family; an
                // empty list makes First throw, which ends in the null return.
                return Dns.GetHostEntry(address).AddressList.First();
            }
            catch (Exception)
            {
            }

            return null;
        }

        public static bool IsIPv4(string ipAddress)
        {
            IPAddress ip;

            if (IPAddress.TryParse(ipAddress, out ip)
                && ip.AddressFamily == AddressFamily.InterNetwork)
            {
                return true;
            }
            return false;
        }

        public static bool IsIPv6(string ipAddress)
        {
            IPAddress ip;

            if (IPAddress.TryParse(ipAddress, out ip)
                && ip.AddressFamily == AddressFamily.InterNetworkV6)
            {
                return true;
            }
            return false;
        }

        public static bool IsIp(string address, AddressFamily addressFamily)
        {
            if (addressFamily == AddressFamily.InterNetwork)
            {
                return IsIPv4(address);
            }
            // Any family other than InterNetwork is treated as IPv6.
            return IsIPv6(address);
        }

        public static string GetIpAddressString(string address, AddressFamily addressFamily)
        {
            if (IsIp(address, addressFamily))
            {
                return address;
            }
            try
            {
                var hostEntry = Dns.GetHostEntry(address);
                if (hostEntry != null
                    && hostEntry.AddressList.Count() > 0)
                {
                    foreach (var item in hostEntry.AddressList)
                    {
                        if (item.AddressFamily == addressFamily)
                        {
                            return item.ToString();
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            return string.Empty;
        }

        public static bool IsLocalMachine(string address)

        {
            try
            {
                var hostEntry = Dns.GetHostEntry(Environment.MachineName);
                if (hostEntry != null && hostEntry.AddressList.Count() > 0)
                {
                    foreach (var item in hostEntry.AddressList)
                    {
                        // Compares text exactly, so a host name or a differently written form of
                        // the same address does not match.
                        if (item.ToString().Equals(address))
                            return true;
                    }
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        public static bool CheckAddressAndPort(string serverAddress, int port)
        {
            try
            {
                // The ping must succeed first, so a host that answers on the port but not to ping
                // is reported false.
                if (!VerifyAddress(serverAddress))
                    return false;

                // A refused or failed Connect throws into the catch; a successful connection is
                // closed at once.
                using (var client = new TcpClient())
                    client.Connect(serverAddress, port);
            }
            catch (Exception) // Port is closed.
            {
                return false;
            }

            return true;
        }

        public static bool VerifyAddress(string deviceAddress)
        {
            string reason;
            return VerifyAddress(deviceAddress, out reason);
        }

        public static bool VerifyAddress(string deviceAddress, out string reason)
        {
            reason = string.Empty;
            if (string.IsNullOrEmpty(deviceAddress))
            {
                reason = "Device address is null";
                return false;
            }
            var values = deviceAddress.Split(':');
            if (values.Length == 2)
            {
                deviceAddress = values[0];
            }

            LastReason = string.Empty;
            if (string.IsNullOrEmpty(deviceAddress))
            {
                reason = SetReason("blank address");
                return false;
            }

            try
            {
                using (Ping ping = new Ping())
                {
                    // Waits up to 2000 ms; any status other than Success is reported as "timeout".
                    if (ping.Send(deviceAddress, 2000).Status == IPStatus.Success)
                    {
                        return true;
                    }
                }
                reason = "timeout";
            }
            catch (PingException ex)
            {
                reason = SetReason(ex.InnerException.Message);
            }

            return false;
        }

        private static string SetReason(string reason)
        {
            LastReason = reason;
            return reason;
        }

        public static bool ExtractServerAddressAndPort(
            string serverUrl, out string address, out int port,
            int defaultPort, out string virtualApp, string defaultVirtualApp)
        {
            address = string.Empty;
            port = defaultPort;
            virtualApp = defaultVirtualApp;
            // Should be of the form http://hostname:port
            var values = serverUrl.Split('/');
            if (values.Length < 3)
            {
                return false;
            }
            var deviceAddressPort = values[2].Split(':');
            address = deviceAddressPort[0];
            if (deviceAddressPort.Length > 1)
            {
                // A non-numeric port leaves port at 0, so "host:abc" makes the method return
                // false.
                int.TryParse(deviceAddressPort[1], out port);
            }

            if (values.Length > 3)
            {
                virtualApp = values[3];
            }

            return (!string.IsNullOrEmpty(address) && port > 0);
        }
    }
}
