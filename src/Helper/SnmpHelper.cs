/*
 * Wraps SharpSnmpLib's Messenger to read and write single values on a device's SNMP agent at UDP
 * port 161, either over v1 with a community string or over v3 with user-based security. The v1
 * methods catch every exception, report it through MessageHandler with a code of LocationBase plus
 * a per-site offset, and return false or an empty string. The v3 methods have no try/catch, so
 * network errors reach the caller; they also throw ErrorException when the agent answers with a
 * decryption or authentication report. Each v3 method sends a discovery request first and builds
 * its real request from that report. The TripleSet pair writes three values to a fixed table,
 * trying the row ending in 31 before the row ending in 6. GetProtocols picks v3 protocols from a
 * text setting, and TestSNMP probes which versions answer.
 */
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using Lextm.SharpSnmpLib.Security;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace Helper
{
    // Caution: SnmpHelper does not have have WriteMacAddress or WriteSerial functions, use specific plugins for those functions
    internal class SnmpHelper
    {
        /// <summary>
        /// None matches no case in the v3 switches, so the authentication provider stays null.
        /// </summary>
        public enum AuthenticationProtocol
        {
            MD5, SHA1, None
        }
        /// <summary>
        /// None leaves the privacy provider null, and that null is passed unchanged into the v3
        /// request message.
        /// </summary>
        public enum PrivacyProtocol
        {
            DES, AES128, None
        }
        /// <summary>
        /// Stays null until a caller assigns a logger.
        /// </summary>
        static Logger messageHandler = null;
        /// <summary>
        /// When nothing is assigned, the getter returns the no-op LocalMessageHandler, so every
        /// call site can invoke MessageHandler without a null check and unset output is simply
        /// discarded.
        /// </summary>
        public static Logger MessageHandler
        {
            get
            {
                if (messageHandler == null)
                    return LocalMessageHandler;
                else
                    return messageHandler;
            }
            set { messageHandler = value; }
        }
        /// <summary>
        /// Reported codes are this base plus an offset per call site: 1 and 19 in TripleSet, 2 in
        /// SetString, 3 in SetInteger32, 4 in GetStringValue and 5 in TestSNMP. For example, a
        /// failed SetString reports 5002.
        /// </summary>
        static int LocationBase = 5000;
        /// <summary>
        /// Default sink that ignores every code and message.
        /// </summary>
        static void LocalMessageHandler(int locationId, string message)
        {
        }

        /// <summary>
        /// Sends one v1 Set holding three varbinds: integer 2225 to column 1, adminPassword to
        /// column 8 and value to column 2, all on the row ending in 31. Only an ErrorException from
        /// this first attempt leads to the retry on row 6. Any other exception is reported as 5001
        /// and returns false with no retry. The ErrorException catch must stay ahead of the general
        /// one, because C# rejects a specific catch placed after a catch of Exception.
        /// </summary>
        public static bool TripleSet(IPAddress ipAddress, string community, string adminPassword, string value, int timeoutSeconds)
        {
            try
            {
                Messenger.Set(VersionCode.V1,
                    new IPEndPoint(ipAddress, 161),
                    new OctetString(community),
                    new List<Variable>()
                    {
                        new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.1.31"), new Integer32(2225)),//authenticate
                        new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.8.31"), new OctetString(adminPassword)),
                        new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.2.31"), new OctetString(value))
                    },
                    timeoutSeconds * 1000);
                return true;
            }
            catch (ErrorException)
            {
                // Same three varbinds on the row ending in 6. If this also fails, the error is
                // reported as 5019 and control falls through to return false.
                try
                {
                    Messenger.Set(VersionCode.V1,
                        new IPEndPoint(ipAddress, 161),
                        new OctetString(community),
                        new List<Variable>()
                        {
                            new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.1.6"), new Integer32(2225)),//authenticate
                            new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.8.6"), new OctetString(adminPassword)),
                            new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.2.6"), new OctetString(value))
                        },
                        timeoutSeconds * 1000);
                    return true;
                }
                catch(Exception ex2)
                {
                    MessageHandler(LocationBase + 19, ex2.Message);
                }
            }
            catch (Exception ex)
            {
                MessageHandler(LocationBase + 1, ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Writes one OctetString to the given OID in a single v1 Set, waiting timeoutSeconds ×
        /// 1000 ms, so 5 becomes 5000. Any failure is reported as 5002 and returns false.
        /// </summary>
        public static bool SetString(IPAddress ipAddress, string community, string adminPassword, string mib, string value, int timeoutSeconds)
        {
            try
            {
                Messenger.Set(VersionCode.V1,
                    new IPEndPoint(ipAddress, 161),
                    new OctetString(community),
                    new List<Variable>()
                    {
                        new Variable(new ObjectIdentifier(mib), new OctetString(value))
                    },
                    timeoutSeconds*1000);
                return true;
            }
            catch (Exception ex)
            {
                MessageHandler(LocationBase + 2, ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Same as SetString but sends an Integer32. Failures are reported as 5003.
        /// </summary>
        public static bool SetInteger32(IPAddress ipAddress, string community, string adminPassword, string mib, int value, int timeoutSeconds)
        {
            try
            {
                Messenger.Set(VersionCode.V1,
                    new IPEndPoint(ipAddress, 161),
                    new OctetString(community),
                    new List<Variable>()
                    {
                        new Variable(new ObjectIdentifier(mib), new Integer32(value))
                    },
                    timeoutSeconds * 1000);
                return true;
            }
            catch (Exception ex)
            {
                MessageHandler(LocationBase + 3, ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Sends a v1 Get for one OID and returns the text form of the first variable in the reply.
        /// Any exception, a timeout included, is reported as 5004 and yields an empty string.
        /// Callers therefore cannot tell a failure apart from a genuinely empty value.
        /// </summary>
        public static string GetStringValue(IPAddress ipAddress, string community, string mib, int timeoutSeconds)
        {
            try
            {
                return Messenger.Get(VersionCode.V1,
                    new IPEndPoint(ipAddress, 161),
                    new OctetString(community),
                    new List<Variable> { new Variable(new ObjectIdentifier(mib)) }, timeoutSeconds * 1000).First().Data.ToString();
            }
            catch (Exception ex)
            {
                MessageHandler(LocationBase + 4, ex.Message);
            }
            return string.Empty;
        }
        public static string GetStringValueV3(IPAddress deviceAddress,
            string username, string authPassword, AuthenticationProtocol authenticationProtocol,
            string privacyPassword, PrivacyProtocol privacyProtocol,
            string oid, int timeoutSeconds)
        {
            // The timeout is in milliseconds here; it applies to both the discovery request and
            // the actual request.
            var timeout = timeoutSeconds * 1000;
            var endpoint = new IPEndPoint(deviceAddress, 161);
            var result = string.Empty;

            // If the agent does not answer discovery, the exception is thrown here, before any
            // credentials are used.
            var report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(timeout, endpoint); // needed or there will be decryption errors everytime

            // The authentication provider is built first because both privacy providers take it as
            // a constructor argument.
            IAuthenticationProvider auth = null;
            switch (authenticationProtocol)
            {
                case AuthenticationProtocol.MD5:
                    auth = new MD5AuthenticationProvider(new OctetString(authPassword));
                    break;
                case AuthenticationProtocol.SHA1:
                    auth = new SHA1AuthenticationProvider(new OctetString(authPassword));
                    break;
                default:
                    break;
            }
            IPrivacyProvider priv = null;
            switch (privacyProtocol)
            {
                case PrivacyProtocol.DES:
                    priv = new DESPrivacyProvider(new OctetString(privacyPassword), auth); break;
                case PrivacyProtocol.AES128:
                    priv = new AESPrivacyProvider(new OctetString(privacyPassword), auth); break;
                default:
                    break;
            }

            // Takes fresh message and request IDs from Messenger. The discovery report supplies
            // the agent's security parameters for this exchange.
            var messageV3 = new GetRequestMessage(VersionCode.V3,
                Messenger.NextMessageId,
                Messenger.NextRequestId,
                new OctetString(username),
                new List<Variable> { new Variable(new ObjectIdentifier(oid)) },
                priv,
                Messenger.MaxMessageSize,
                report).GetResponse(timeout, endpoint);

            var variablesV3 = messageV3.Pdu();
            // A non-zero error status gives the same empty string as a missing value.
            if (variablesV3.ErrorStatus.ToInt32() != 0)
                return string.Empty;

            // A lone variable may be a report rather than data. The library's report OIDs for
            // decryption failure, authentication failure or unknown user are turned into thrown
            // ErrorExceptions.
            if (variablesV3.Variables.Count == 1)
            {
                var variable = variablesV3.Variables[0];
                if (variable.Id.Equals(Messenger.DecryptionError))
                    throw ErrorException.Create("Decryption Error", deviceAddress, messageV3);

                // varify the report message is from the agent
                if (variable.Id.Equals(Messenger.AuthenticationFailure)
                    || variable.Id.Equals(Messenger.UnknownSecurityName))
                    throw ErrorException.Create("Authentication Error", deviceAddress, messageV3);
            }
            // Concatenates the text of every returned variable. With one OID requested, this is
            // normally just that value.
            foreach (var variable in variablesV3.Variables)
            {
                result += variable.Data.ToString();
            }
            return result;
        }

        /// <summary>
        /// Same discovery and provider steps as GetStringValueV3, but it sends a Set of one
        /// OctetString. The Set waits a fixed 60000 ms; timeoutSeconds only limits the discovery
        /// request.
        /// </summary>
        public static bool SetStringV3(IPAddress deviceAddress,
            string username, string authenticationPassword, AuthenticationProtocol authenticationProtocol,
            string privacyPassword, PrivacyProtocol privacyProtocol,
            string oid, string value, int timeoutSeconds)
        {
            var timeout = timeoutSeconds * 1000;
            var endpoint = new IPEndPoint(deviceAddress, 161);

            var report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(timeout, endpoint); // needed or there will be decryption errors everytime

            IAuthenticationProvider auth = null;
            switch (authenticationProtocol)
            {
                case AuthenticationProtocol.MD5:
                    auth = new MD5AuthenticationProvider(new OctetString(authenticationPassword));
                    break;
                case AuthenticationProtocol.SHA1:
                    auth = new SHA1AuthenticationProvider(new OctetString(authenticationPassword));
                    break;
                default:
                    break;
            }
            IPrivacyProvider priv = null;
            switch (privacyProtocol)
            {
                case PrivacyProtocol.DES:
                    priv = new DESPrivacyProvider(new OctetString(privacyPassword), auth); break;
                case PrivacyProtocol.AES128:
                    priv = new AESPrivacyProvider(new OctetString(privacyPassword), auth); break;
                default:
                    break;
            }

            var messageV3 = new SetRequestMessage(VersionCode.V3,
                Messenger.NextMessageId,
                Messenger.NextRequestId,
                new OctetString(username),
                new List<Variable>
                    {
                        new Variable(new ObjectIdentifier(oid), new OctetString(value))
                    },
                priv,
                Messenger.MaxMessageSize,
                report).GetResponse(60000, endpoint);

            var variablesV3 = messageV3.Pdu();
            // A non-zero error status returns false. Report OIDs throw, and any other reply counts
            // as success.
            if (variablesV3.ErrorStatus.ToInt32() != 0)
                return false;

            if (variablesV3.Variables.Count == 1)
            {
                var variable = variablesV3.Variables[0];
                if (variable.Id.Equals(Messenger.DecryptionError))
                    throw ErrorException.Create("Decryption Error", deviceAddress, messageV3);

                // varify the report message is from the agent
                if (variable.Id.Equals(Messenger.AuthenticationFailure)
                    || variable.Id.Equals(Messenger.UnknownSecurityName))
                    throw ErrorException.Create("Authentication Error", deviceAddress, messageV3);

            }
            return true;
        }
        /// <summary>
        /// Sends the same three varbinds as TripleSet in one v3 Set, first on the row ending in 31.
        /// Unlike the v1 version, the fallback is triggered by a non-zero error status, not by an
        /// exception, and network exceptions are not caught. Both Sets wait a fixed 60000 ms.
        /// </summary>
        public static bool TripleSetV3(IPAddress deviceAddress,
            string adminPassword,
            string username, string authPassword, AuthenticationProtocol authProtocol,
            string privacyPassword, PrivacyProtocol privProtocol,
            string value, int timeoutSeconds)
        {
            var timeout = timeoutSeconds * 1000;
            var endpoint = new IPEndPoint(deviceAddress, 161);

            var report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(timeout, endpoint); // needed or there will be decryption errors everytime

            IAuthenticationProvider auth = null;
            switch (authProtocol)
            {
                case AuthenticationProtocol.MD5:
                    auth = new MD5AuthenticationProvider(new OctetString(authPassword));
                    break;
                case AuthenticationProtocol.SHA1:
                    auth = new SHA1AuthenticationProvider(new OctetString(authPassword));
                    break;
                default:
                    break;
            }
            IPrivacyProvider priv = null;
            switch (privProtocol)
            {
                case PrivacyProtocol.DES:
                    priv = new DESPrivacyProvider(new OctetString(privacyPassword), auth); break;
                case PrivacyProtocol.AES128:
                    priv = new AESPrivacyProvider(new OctetString(privacyPassword), auth); break;
                default:
                    break;
            }
            var messageV3 = new SetRequestMessage(VersionCode.V3,
                Messenger.NextMessageId,
                Messenger.NextRequestId,
                new OctetString(username),
                new List<Variable>
                {
                    new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.1.31"), new Integer32(2225)),//authenticate
                    new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.8.31"), new OctetString(adminPassword)),
                    new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.2.31"), new OctetString(value))
                },
                priv,
                Messenger.MaxMessageSize,
                report).GetResponse(60000, endpoint);
            var variablesV3 = messageV3.Pdu();
            if (variablesV3.ErrorStatus.ToInt32() != 0)
            {
                // The retry reuses the same discovery report and providers but draws new message
                // and request IDs. A second non-zero error status returns false.
                messageV3 = new SetRequestMessage(VersionCode.V3,
                Messenger.NextMessageId,
                Messenger.NextRequestId,
                new OctetString(username),
                new List<Variable>
                {
                    new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.1.6"), new Integer32(2225)),//authenticate
                    new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.8.6"), new OctetString(adminPassword)),
                    new Variable(new ObjectIdentifier("1.3.6.1.4.1.253.8.74.7.2.1.2.6"), new OctetString(value))
                },
                priv,
                Messenger.MaxMessageSize,
                report).GetResponse(60000, endpoint);
                variablesV3 = messageV3.Pdu();
                if (variablesV3.ErrorStatus.ToInt32() != 0)
                    return false;
            }

            // These report checks apply to whichever response arrived last, whether from the first
            // attempt or the retry.
            if (variablesV3.Variables.Count == 1)
            {
                var variable = variablesV3.Variables[0];
                if (variable.Id.Equals(Messenger.DecryptionError))
                    throw ErrorException.Create("Decryption Error", deviceAddress, messageV3);

                // varify the report message is from the agent
                if (variable.Id.Equals(Messenger.AuthenticationFailure)
                    || variable.Id.Equals(Messenger.UnknownSecurityName))
                    throw ErrorException.Create("Authentication Error", deviceAddress, messageV3);
            }
            return true;
        }

        /// <summary>
        /// Same flow as SetStringV3 with an Integer32 value. It returns false on an error status,
        /// throws on report OIDs and otherwise returns true.
        /// </summary>
        public static bool SetInteger32V3(IPAddress deviceAddress,
            string username, string authenticationPassword, AuthenticationProtocol authenticationProtocol,
            string privacyPassword, PrivacyProtocol privacyProtocol,
            string oid, int value, int timeoutSeconds)
        {
            var timeout = timeoutSeconds * 1000;
            var endpoint = new IPEndPoint(deviceAddress, 161);

            var report = Messenger.GetNextDiscovery(SnmpType.GetRequestPdu).GetResponse(timeout, endpoint); // needed or there will be decryption errors everytime

            IAuthenticationProvider auth = null;
            switch (authenticationProtocol)
            {
                case AuthenticationProtocol.MD5:
                    auth = new MD5AuthenticationProvider(new OctetString(authenticationPassword));
                    break;
                case AuthenticationProtocol.SHA1:
                    auth = new SHA1AuthenticationProvider(new OctetString(authenticationPassword));
                    break;
                default:
                    break;
            }
            IPrivacyProvider priv = null;
            switch (privacyProtocol)
            {
                case PrivacyProtocol.DES:
                    priv = new DESPrivacyProvider(new OctetString(privacyPassword), auth); break;
                case PrivacyProtocol.AES128:
                    priv = new AESPrivacyProvider(new OctetString(privacyPassword), auth); break;
                default:
                    break;
            }

            var messageV3 = new SetRequestMessage(VersionCode.V3,
                Messenger.NextMessageId,
                Messenger.NextRequestId,
                new OctetString(username),
                new List<Variable>
                    {
                        new Variable(new ObjectIdentifier(oid), new Integer32(value))
                    },
                priv,
                Messenger.MaxMessageSize,
                report).GetResponse(60000, endpoint);

            var variablesV3 = messageV3.Pdu();
            if (variablesV3.ErrorStatus.ToInt32() != 0)
                return false;
            if (variablesV3.Variables.Count == 1)
            {
                var variable = variablesV3.Variables[0];
                if (variable.Id.Equals(Messenger.DecryptionError))
                    throw ErrorException.Create("Decryption Error", deviceAddress, messageV3);

                // varify the report message is from the agent
                if (variable.Id.Equals(Messenger.AuthenticationFailure)
                    || variable.Id.Equals(Messenger.UnknownSecurityName))
                    throw ErrorException.Create("Authentication Error", deviceAddress, messageV3);

            }
            return true;
        }
        /// <summary>
        /// string.Contains is an ordinal, case-sensitive match. "MD5_DES" gives MD5 with DES, while
        /// "SHA1_AES", "md5" or an empty string all give SHA1 with AES128. A null argument throws a
        /// NullReferenceException, and the None members are never returned.
        /// </summary>
        internal static void GetProtocols(string snmpV3Security, out AuthenticationProtocol authenticationProtocol, out PrivacyProtocol privacyProtocol)
        {
            if (snmpV3Security.Contains("MD5"))
            {
                authenticationProtocol = AuthenticationProtocol.MD5;
                privacyProtocol = PrivacyProtocol.DES;
            }
            else
            {
                authenticationProtocol = AuthenticationProtocol.SHA1;
                privacyProtocol = PrivacyProtocol.AES128;
            }
        }

        /// <summary>
        /// Probes one fixed OID, first with a v1 Get and then with a v3 Get using MD5 and DES, each
        /// with a 5-second timeout. The possible results are "V2", " V3" (with a leading space when
        /// only v3 answers), "V2 V3" or "SNMP is not responding".
        /// </summary>
        internal static string TestSNMP(IPAddress ipAddress, string getCommunity, string username, string authPassword, string privPassword)
        {
            string Result = string.Empty;


            // GetStringValue already catches and reports its own errors as 5004, so an empty
            // result here covers both no answer and an empty value.
            if(!string.IsNullOrEmpty(SnmpHelper.GetStringValue(ipAddress, getCommunity, "1.3.6.1.2.1.43.5.1.1.17.1", 5)))
            {
                Result = "V2";
            }
            // GetStringValueV3 can throw on a timeout or a report. Such errors are reported as
            // 5005, and the probe then continues as if v3 gave nothing.
            try
            {
                if (!string.IsNullOrEmpty(SnmpHelper.GetStringValueV3(ipAddress, username, authPassword, SnmpHelper.AuthenticationProtocol.MD5, privPassword, SnmpHelper.PrivacyProtocol.DES, "1.3.6.1.2.1.43.5.1.1.17.1", 5)))
                {
                    Result += " V3";
                }
            }
            catch (Exception ex)
            {
                MessageHandler(LocationBase + 5, ex.Message);
            }
            if (string.IsNullOrEmpty(Result))
            {
                Result = "SNMP is not responding";
            }
            return Result;
        }
    }
}
