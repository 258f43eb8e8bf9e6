/*
 * Configures and reads back the authentication settings of a network device over SNMP, in a v2c
 * flavour that uses community strings and a v3 flavour that uses a username with authentication
 * and privacy passwords. Registration reads a protocol value and may enable it, then resolves the
 * web server to an IPv4 address, writes the address, port and URL path, switches the
 * authentication protocol, and finally applies optional settings whose failures are only logged.
 * Unregistration clears and reverts the same settings, and the detail readers gather the device's
 * current values into an Authority object. Each registration, unregistration and detail method
 * first points the shared static Helper.SnmpHelper.MessageHandler at the caller's logger, and
 * reports problems through numbered logger codes.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;

namespace AuthorityHelper
{
    /// <summary>
    /// Holds only static members, so the device address, credentials and logger travel as
    /// parameters on every call, and the one piece of state shared between calls is the
    /// SnmpHelper.MessageHandler assignment.
    /// </summary>
    internal class AuthorityRegistrationHelper
    {
        /// <summary>
        /// Device object identifiers used by the methods below; each is passed as-is to the
        /// SnmpHelper get and set calls, or embedded in an "OI=...:OV=...:" pair for TripleSet.
        /// </summary>
        private const string AuWCPProtOID = "1.3.6.1.4.1.253.8.74.6.2.1.7.6.157.120.300";

        private const string AuNWCPProtOID = "1.3.6.1.4.1.253.8.74.6.2.1.9.6.101.136.1";

        private const string AuXSAProtOID = "1.3.6.1.4.1.253.8.74.6.2.1.7.31.101.143.9";

        private const string AuDNSAddressOID = "1.3.6.1.4.1.253.8.74.6.2.1.9.6.157.113.300";

        private const string AuIPAddressOID = "1.3.6.1.4.1.253.8.74.6.2.1.9.6.157.114.300";

        private const string AuServerPathOID = "1.3.6.1.4.1.253.8.74.6.2.1.9.6.157.118.300";

        private const string AuDefaultPromptOID = "1.3.6.1.4.1.253.8.74.6.2.1.9.6.157.128.1";

        private const string AuDefaultTitleOID = "1.3.6.1.4.1.253.8.74.6.2.1.9.6.157.128.2";

        private const string AuLocalLogonOID = "1.3.6.1.4.1.253.8.74.6.2.1.7.6.157.143.5";

        private const string AuAcctngCodesOID = "1.3.6.1.4.1.253.8.74.6.2.1.7.6.157.143.6";

        private const string ResetDeviceOID = "1.3.6.1.2.1.43.5.1.1.3.1";

        private const string PowerLevelOID = "1.3.6.1.4.1.253.8.53.13.2.1.6.1.111.6";

        /// <summary>
        /// Fallback title written during registration when the AuthenticationTitle app setting is
        /// missing or the key lookup fails.
        /// </summary>
        private const string AuthenticationTitle = "Normenex Authentication";

        /// <summary>
        /// Steps up to and including the protocol switch are required: any failure there logs and
        /// returns false at once, leaving earlier writes in place on the device. The steps after it
        /// only log, so true means the required steps succeeded.
        /// </summary>
        public static bool RegisterAuthentication(IPAddress ipAddress,
            string adminPassword, string getCommunity, string setCommunity,
            string webServerAddress, int webServerPort,
            string applicationUrlPath, int timeoutSeconds,
            Helper.Logger logger)
        {
            // Error codes are this base plus a per-step offset, e.g. 1200 + 62 = 1262 for the
            // failed first read and 1200 + 1 = 1201 for a failed name resolution; the catch block
            // logs the bare 1200.
            int defaultError = 1200;

            // MessageHandler is static, so this assignment sends SnmpHelper's own messages to this
            // caller's logger until some other method assigns it again.
            Helper.SnmpHelper.MessageHandler = logger;
            try
            {
                // This first read also acts as a connectivity check: a null or empty reply means
                // the device cannot be read with getCommunity, and the method stops before it
                // writes anything.
                string value = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuXSAProtOID, timeoutSeconds);
                if (string.IsNullOrEmpty(value))
                {
                    logger(defaultError + 62, "Unable to retrieve data via SNMP V2c");
                    return (false);
                }
                // Only the exact string "2" triggers the enable step; any other non-empty reply
                // leaves this setting as it is.
                if (value.Equals("2"))
                {
                    // Writing the string "enable" is tried first; only when the device rejects it
                    // does the code fall back to TripleSet, and only when both fail does
                    // registration abort with 1264.
                    if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuXSAProtOID, "enable", timeoutSeconds))
                    {
                        // Builds the colon-terminated pair TripleSet expects, e.g.
                        // "OI=<AuXSAProtOID>:OV=1:".
                        string oidValuePair = string.Format("OI={0}:OV=1:", AuXSAProtOID);
                        if (!Helper.SnmpHelper.TripleSet(ipAddress, setCommunity, adminPassword, oidValuePair, timeoutSeconds))
                        {
                            logger(defaultError + 64, "Unable to enable XSA");
                            return (false);
                        }
                    }
                }
                // The name is resolved to an InterNetwork (IPv4) address string and then parsed; a
                // null result means resolution or parsing failed and is logged as 1201.
                IPAddress ip = Helper.IpHelper.GetIpAddress(Helper.IpHelper.GetIpAddressString(webServerAddress, AddressFamily.InterNetwork));
                if (ip == null)
                {
                    logger(defaultError + 1, string.Format("Could not resolve address {0}", webServerAddress));
                    return (false);
                }

                string oidValue = string.Format("{0}.{1}", ip.ToString(), webServerPort.ToString());
                if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuIPAddressOID, oidValue, timeoutSeconds))
                {
                    logger(defaultError + 2, "Unable to set server address and port");
                    return (false);
                }

                // The path is written exactly as supplied; if this step fails, the address and
                // port written just before stay on the device.
                if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuServerPathOID, applicationUrlPath, timeoutSeconds))
                {
                    logger(defaultError + 3, "Unable to set application url path");
                    return (false);
                }


                // A non-empty read of AuNWCPProtOID selects the string form of the protocol
                // switch, and "secure" is written only when the current value differs. The
                // comparison here is case-sensitive, while GetAuthenticationDetails lowercases
                // before comparing.
                value = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuNWCPProtOID, timeoutSeconds);
                if (!string.IsNullOrEmpty(value))
                {
                    if (!value.Equals("secure"))
                    {
                        if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuNWCPProtOID, "secure", timeoutSeconds))
                        {
                            logger(defaultError + 4, "Unable to change authentication protocol.");
                            return (false);
                        }
                    }
                }
                else if (!string.IsNullOrEmpty(Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuWCPProtOID, timeoutSeconds)))
                {
                    // Reached only when the AuNWCPProtOID read came back empty and the
                    // AuWCPProtOID read did not; the integer 1 is written instead of a string.
                    // When both reads are empty, no protocol is changed and registration
                    // continues.
                    if (!Helper.SnmpHelper.SetInteger32(ipAddress, setCommunity, adminPassword, AuWCPProtOID, 1, timeoutSeconds))
                    {
                        logger(defaultError + 6, "Unable to change authentication protocol.");
                        return (false);
                    }
                }

                //Enable local logon
                if (!Helper.SnmpHelper.TripleSet(ipAddress, setCommunity, adminPassword, "SA=LocalLogon:VL=true:", timeoutSeconds))
                {
                    // Logged as 1207 and not fatal; this step and every later one only log on
                    // failure, so true is still returned if all of them fail.
                    logger(defaultError + 7, "Unable to change local logon. This setting is not supported on some devices");
                }
                //Disable embedded checkbox
                if (!Helper.SnmpHelper.TripleSet(ipAddress, setCommunity, adminPassword, "OI=1.3.6.1.4.1.253.8.74.6.2.1.7.6.157.143.15:OV=2:", timeoutSeconds))
                {
                    // This OID is written as a literal instead of through a constant; registration
                    // writes OV=2 and unregistration writes OV=1 to the same OID. A failure is
                    // logged as 1279.
                    logger(defaultError + 79, "Unable to disable embedded checkbox");
                }

                //Set the authentication title.  This should be able to be configured by the user
                string authTitle = GetAppSettingString("AuthenticationTitle", AuthenticationTitle);
                // authTitle comes from the AuthenticationTitle app setting, or from the
                // AuthenticationTitle constant when the setting cannot be read; a failed write is
                // logged as 1271.
                if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuDefaultTitleOID, authTitle, timeoutSeconds))
                {
                    logger(defaultError + 71, "Unable to set authentication title.");
                }

                //Set the authentication prompt.  This should be able to be configured by the user
                string authPrompt = GetAppSettingString("AuthenticationPrompt", "Please swipe your card or select alternate login");
                // The prompt follows the same configuration fallback as the title, with an inline
                // default string; a failed write is logged as 1272.
                if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuDefaultPromptOID, authPrompt, timeoutSeconds))
                {
                    logger(defaultError + 72, "Unable to set authentication prompt.");
                }

                //Enable GetAccountingCodesFromServer
                if (!Helper.SnmpHelper.TripleSet(ipAddress, setCommunity, adminPassword, "SA=GetAccountingCodesFromServer:VL=true:", timeoutSeconds))
                {
                    // Logged as 1208 and not fatal.
                    logger(defaultError + 8, "Unable to change accounting codes from server. This setting is not supported on some devices");
                }
                // Reached only after every required step succeeded; the optional steps above may
                // still have failed, and those failures show up only in the log.
                return (true);
            }
            catch (Exception ex)
            {
                // Any exception thrown by the helpers is logged under the bare base code with its
                // message, and execution falls through to return false.
                logger(defaultError, ex.Message);
            }
            return (false);
        }

        /// <summary>
        /// Returns defaultValue for a null or empty key. For a key that is absent, AppSettings.Get
        /// returns null and calling ToString on it throws; the empty catch swallows that exception,
        /// and because the assignment never completed, result still holds defaultValue. Any other
        /// configuration read error ends the same way.
        /// </summary>
        public static string GetAppSettingString(string key, string defaultValue)
        {
            string result = defaultValue;
            if (string.IsNullOrEmpty(key))
                return result;
            try
            {
                result = ConfigurationManager.AppSettings.Get(key).ToString();
                if (result == null)
                {
                    result = defaultValue;
                }
            }
            catch (Exception)
            { }
            return (result);
        }

        /// <summary>
        /// Version of register authentication that uses SNMP V3
        /// </summary>
        public static bool RegisterAuthenticationV3(IPAddress ipAddress,
                string adminPassword, string snmpUsername, string snmpSecurity,
                string snmpAuthenticationPassword, string snmpPrivacyPassword,
                string webServerAddress, int webServerPort,
                string applicationUrlPath, int timeoutSeconds,
                Helper.Logger logger)
        {
            // Same base code and offsets as the v2c method, so the numbers in the log mean the
            // same step whichever SNMP version was used.
            int defaultError = 1200;

            Helper.SnmpHelper.MessageHandler = logger;
            try
            {
                Helper.SnmpHelper.AuthenticationProtocol selectedAuthProtocol;
                Helper.SnmpHelper.PrivacyProtocol selectedPrivProtocol;
                // Turns the snmpSecurity string into the authentication and privacy protocol
                // values that every V3 call below uses; because this runs inside the try, an
                // exception here is logged as 1200.
                Helper.SnmpHelper.GetProtocols(snmpSecurity, out selectedAuthProtocol, out selectedPrivProtocol);

                // Same connectivity check as the v2c path, logged as 1262 when the reply is null
                // or empty.
                string value = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                    snmpPrivacyPassword, selectedPrivProtocol, AuXSAProtOID, timeoutSeconds);
                if (string.IsNullOrEmpty(value))
                {
                    logger(defaultError + 62, "Unable to retrieve data via SNMP V3");
                    return (false);
                }
                if (value.Equals("2"))
                {
                    // SetStringV3 takes no admin password, whereas TripleSetV3 below takes
                    // adminPassword as its second argument ahead of the SNMP credentials; keep
                    // that argument order when editing these calls.
                    if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol,
                        AuXSAProtOID, "enable", timeoutSeconds))
                    {
                        string oidValuePair = string.Format("OI={0}:OV=1:", AuXSAProtOID);
                        // This fallback runs only when the string write "enable" was rejected;
                        // when both fail, registration aborts with 1264.
                        if (!Helper.SnmpHelper.TripleSetV3(ipAddress, adminPassword,
                            snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                            snmpPrivacyPassword, selectedPrivProtocol, 
                            oidValuePair, timeoutSeconds))
                        {
                            logger(defaultError + 64, "Unable to enable XSA");
                            return (false);
                        }
                    }
                }
                // Same IPv4-only resolution as the v2c path; a null result aborts with 1201.
                IPAddress ip = Helper.IpHelper.GetIpAddress(Helper.IpHelper.GetIpAddressString(webServerAddress, AddressFamily.InterNetwork));
                if (ip == null)
                {
                    logger(defaultError + 1, string.Format("Could not resolve address {0}", webServerAddress));
                    return (false);
                }

                string address = string.Format("{0}.{1}", ip.ToString(), webServerPort.ToString());
                if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                    snmpPrivacyPassword, selectedPrivProtocol,
                    AuIPAddressOID, address, timeoutSeconds))
                {
                    logger(defaultError + 2, "Unable to set server address and port");
                    return (false);
                }

                // A failure here aborts with 1203, leaving the address and port already written.
                if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                    snmpPrivacyPassword, selectedPrivProtocol,
                    AuServerPathOID, applicationUrlPath, timeoutSeconds))
                {
                    logger(defaultError + 3, "Unable to set application url path");
                    return (false);
                }

                //For 7.1 and above devices
                value = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                                    snmpPrivacyPassword, selectedPrivProtocol, AuNWCPProtOID, timeoutSeconds);
                // A non-empty AuNWCPProtOID read selects the string branch, and "secure" is
                // written only when the value differs, using a case-sensitive comparison.
                if (!string.IsNullOrEmpty(value))
                {
                    if (!value.Equals("secure"))
                    {
                        if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                                snmpPrivacyPassword, selectedPrivProtocol, AuNWCPProtOID, "secure", timeoutSeconds))
                        {
                            logger(defaultError + 4, "Unable to change authentication protocol.");
                            return (false);
                        }
                    }
                }
                //For devices older than 7.1
                else if (!string.IsNullOrEmpty(Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                                snmpPrivacyPassword, selectedPrivProtocol, AuWCPProtOID, timeoutSeconds)))
                {
                    // Used only when the first protocol read was empty and this one was not;
                    // writes integer 1 and aborts with 1206 on failure. When both reads are empty,
                    // nothing is written and registration continues.
                    if (!Helper.SnmpHelper.SetInteger32V3(ipAddress, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                                snmpPrivacyPassword, selectedPrivProtocol, AuWCPProtOID, 1, timeoutSeconds))
                    {
                        logger(defaultError + 6, "Unable to change authentication protocol.");
                        return (false);
                    }
                }

                //Enable local logon
                if (!Helper.SnmpHelper.TripleSetV3(ipAddress, adminPassword, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol, "SA=LocalLogon:VL=true:", timeoutSeconds))
                {
                    // Not fatal; from here on each failure is only logged, and the method still
                    // returns true.
                    logger(defaultError + 7, "Unable to change local logon. This setting is not supported on some devices");
                }
                //Disable embedded checkbox
                if (!Helper.SnmpHelper.TripleSetV3(ipAddress, adminPassword, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol, "OI=1.3.6.1.4.1.253.8.74.6.2.1.7.6.157.143.15:OV=2:", timeoutSeconds))
                {
                    // Writes OV=2 to the same literal OID that unregistration sets to OV=1; a
                    // failure is logged as 1279.
                    logger(defaultError + 79, "Unable to disable embedded checkbox");
                }

                //Set the authentication title.  This should be able to be configured by the user
                string authTitle = GetAppSettingString("AuthenticationTitle", AuthenticationTitle);
                // The title comes from configuration with the constant as fallback; a failure is
                // logged as 1271 and is not fatal.
                if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol, AuDefaultTitleOID, authTitle, timeoutSeconds))
                {
                    logger(defaultError + 71, "Unable to set authentication title.");
                }

                //Set the authentication prompt.  This should be able to be configured by the user
                string authPrompt = GetAppSettingString("AuthenticationPrompt", "Please swipe your card or select alternate login");
                // A failure is logged as 1272 and is not fatal.
                if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol, AuDefaultPromptOID, authPrompt, timeoutSeconds))
                {
                    logger(defaultError + 72, "Unable to set authentication prompt.");
                }

                //Enable GetAccountingCodesFromServer
                if (!Helper.SnmpHelper.TripleSetV3(ipAddress, adminPassword, snmpUsername, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol, "SA=GetAccountingCodesFromServer:VL=true:", timeoutSeconds))
                {
                    // Logged as 1208 and not fatal.
                    logger(defaultError + 8, "Unable to change accounting codes from server. This setting is not supported on some devices");
                }

                // True means the XSA check, the address and path writes and the protocol switch
                // all succeeded.
                return (true);
            }
            catch (Exception ex)
            {
                // The exception message is logged under the bare code 1200, and control falls
                // through to return false.
                logger(defaultError, ex.Message);
            }
            return (false);
        }

        /// <summary>
        /// Runs the optional clean-ups first (local logon, embedded checkbox, title, prompt,
        /// accounting codes, XSA reset), then the protocol switch, which is the only step that can
        /// return false apart from an exception, and finally clears the server address and path.
        /// The two clears run only when the protocol step did not fail.
        /// </summary>
        public static bool UnregisterAuthentication(IPAddress ipAddress,
                    string adminPassword, string getCommunity, string setCommunity, 
                    int timeoutSeconds, Helper.Logger logger)
        {
            // Uses its own base, so offsets give codes such as 1101 + 31 = 1132 for the
            // local-logon failure and 1101 + 35 = 1136 for the protocol failure.
            int defaultError = 1101;

            Helper.SnmpHelper.MessageHandler = logger;
            try
            {
                //Disable local logon
                if (!Helper.SnmpHelper.TripleSet(ipAddress, setCommunity, adminPassword, "SA=LocalLogon:VL=false:", timeoutSeconds))
                {
                    // When the named "SA=LocalLogon:VL=false:" form is rejected, the same setting
                    // is retried by OID in the OI/OV form, and 1132 is logged only when both
                    // attempts fail.
                    if (!Helper.SnmpHelper.TripleSet(ipAddress, setCommunity, adminPassword, string.Format("OI={0}:OV=2:", AuLocalLogonOID), timeoutSeconds))
                    {
                        logger(defaultError + 31, "Unable to change local logon. This setting is not supported on some devices");
                    }
                }
                //Enable embedded checkbox
                if (!Helper.SnmpHelper.TripleSet(ipAddress, setCommunity, adminPassword, "OI=1.3.6.1.4.1.253.8.74.6.2.1.7.6.157.143.15:OV=1:", timeoutSeconds))
                {
                    // OV=1 here is the counterpart of the OV=2 written during registration; a
                    // failure is logged as 1180 and is not fatal.
                    logger(defaultError + 79, "Unable to enable embedded checkbox");
                }

                //Clear the authentication title
                if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuDefaultTitleOID, "", timeoutSeconds))
                {
                    // Writing an empty string clears the title; a failure is logged as 1133.
                    logger(defaultError + 32, "Unable to change authentication title.");
                }

                //Clear the authentication prompt
                if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuDefaultPromptOID, "", timeoutSeconds))
                {
                    // Clears the prompt the same way; a failure is logged as 1134.
                    logger(defaultError + 33, "Unable to change authentication prompt.");
                }

                //Disable GetAccountingCodesFromServer 
                if (!Helper.SnmpHelper.TripleSet(ipAddress, setCommunity, adminPassword, "SA=GetAccountingCodesFromServer:VL=false:", timeoutSeconds))
                {
                    // A failure is logged as 1135 and is not fatal.
                    logger(defaultError + 34, "Unable to change accounting codes from server. This setting is not supported on some devices");
                }

                // Reset the XSA
                string value = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuXSAProtOID, timeoutSeconds);
                // OV=2 is written only when the read returns exactly "1"; registration acted on
                // "2", so these two readings are the ones the two flows move between. A failure is
                // logged as 1166 and is not fatal.
                if (value.Equals("1"))
                {
                    string oidValuePair = string.Format("OI={0}:OV=2:", AuXSAProtOID);
                    if (!Helper.SnmpHelper.TripleSet(ipAddress, setCommunity, adminPassword, oidValuePair, timeoutSeconds))
                    {
                        logger(defaultError + 65, "Unable to disable XSA");
                    }
                }

                //For 7.1 and above devices
                if (!string.IsNullOrEmpty(Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuNWCPProtOID, timeoutSeconds)))
                {
                    // Three reads are tried in turn, and the first non-empty one decides the
                    // write: AuNWCPProtOID is set to "local", otherwise AuXSAProtOID is set to
                    // "disable", otherwise AuWCPProtOID gets integer 2. When all three reads are
                    // empty, nothing is written and the method goes on to clear the address.
                    if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuNWCPProtOID, "local", timeoutSeconds))
                    {
                        logger(defaultError + 35, "Unable to change authentication protocol.");
                        return (false);
                    }
                }
                //Disable XsaProtocol
                else if (!string.IsNullOrEmpty(Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuXSAProtOID, timeoutSeconds)))
                {
                    // Reached only when the AuNWCPProtOID read was empty; a failure returns false
                    // with 1137.
                    if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuXSAProtOID, "disable", timeoutSeconds))
                    {
                        logger(defaultError + 36, "Unable to change authentication protocol.");
                        return (false);
                    }
                }
                //For devices older than 7.1
                else if (!string.IsNullOrEmpty(Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuWCPProtOID, timeoutSeconds)))
                {
                    // Integer 2 is the counterpart of the 1 written during registration; a failure
                    // returns false with 1106.
                    if (!Helper.SnmpHelper.SetInteger32(ipAddress, setCommunity, adminPassword, AuWCPProtOID, 2, timeoutSeconds))
                    {
                        logger(defaultError + 5, "Unable to change authentication protocol.");
                        return (false);
                    }
                }

                // "0.0.0.0.0" keeps the dotted address-and-port layout used during registration,
                // with every part zero; a failure is logged as 1143 and is not fatal.
                if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuIPAddressOID, "0.0.0.0.0", timeoutSeconds))
                {
                    logger(defaultError + 42, "Unable to clear server address and port");
                }

                // A failure is logged as 1144 and is not fatal.
                if (!Helper.SnmpHelper.SetString(ipAddress, setCommunity, adminPassword, AuServerPathOID, string.Empty, timeoutSeconds))
                {
                    logger(defaultError + 43, "Unable to clear server path");
                }
                // True even when some of the optional clean-ups above failed and were only logged.
                return (true);
            }
            catch (Exception ex)
            {
                // Exceptions are logged under the bare base 1101, and control falls through to
                // return false.
                logger(defaultError, ex.Message);
            }
            return (false);
        }

        /// <summary>
        /// Version of Unregister Authentication that uses SNMP V3
        /// </summary>
        public static bool UnregisterAuthenticationV3(IPAddress ipAddress,
                    string adminPassword, string snmpV3Username, string snmpV3Security, string snmpAuthenticationPassword, string snmpPrivacyPassword,
                    int timeoutSeconds, Helper.Logger logger)
        {
            // Same base and offsets as the v2c unregistration, so log codes match between the two
            // versions.
            int defaultError = 1101;

            Helper.SnmpHelper.MessageHandler = logger;
            Helper.SnmpHelper.AuthenticationProtocol selectedAuthProtocol;
            Helper.SnmpHelper.PrivacyProtocol selectedPrivProtocol;
            // This runs before the try, so an exception from GetProtocols reaches the caller
            // instead of being logged as 1101.
            Helper.SnmpHelper.GetProtocols(snmpV3Security, out selectedAuthProtocol, out selectedPrivProtocol);
            try
            {
                //Disable local logon
                if (!Helper.SnmpHelper.TripleSetV3(ipAddress, adminPassword, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                                    snmpPrivacyPassword, selectedPrivProtocol, "SA=LocalLogon:VL=false:", timeoutSeconds))
                {
                    // Fallback to the OI/OV form for local logon when the named form is rejected;
                    // 1132 is logged only when both attempts fail.
                    if (!Helper.SnmpHelper.TripleSetV3(ipAddress, adminPassword, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                                    snmpPrivacyPassword, selectedPrivProtocol, string.Format("OI={0}:OV=2:", AuLocalLogonOID), timeoutSeconds))
                    {
                        logger(defaultError + 31, "Unable to change local logon. This setting is not supported on some devices");
                    }
                }
                //Enable embedded checkbox
                if (!Helper.SnmpHelper.TripleSetV3(ipAddress, adminPassword, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                                    snmpPrivacyPassword, selectedPrivProtocol, "OI=1.3.6.1.4.1.253.8.74.6.2.1.7.6.157.143.15:OV=1:", timeoutSeconds))
                {
                    // Writes OV=1, the counterpart of registration's OV=2; a failure is logged as
                    // 1180.
                    logger(defaultError + 79, "Unable to enable embedded checkbox");
                }

                //Clear the authentication title
                if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                                    snmpPrivacyPassword, selectedPrivProtocol, AuDefaultTitleOID, "", timeoutSeconds))
                {
                    // Clears the title with an empty string; a failure is logged as 1133.
                    logger(defaultError + 32, "Unable to change authentication title.");
                }

                //Clear the authentication prompt
                if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                                    snmpPrivacyPassword, selectedPrivProtocol, AuDefaultPromptOID, "", timeoutSeconds))
                {
                    // Clears the prompt; a failure is logged as 1134.
                    logger(defaultError + 33, "Unable to change authentication prompt.");
                }

                //Disable GetAccountingCodesFromServer 
                if (!Helper.SnmpHelper.TripleSetV3(ipAddress, adminPassword, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                                    snmpPrivacyPassword, selectedPrivProtocol, "SA=GetAccountingCodesFromServer:VL=false:", timeoutSeconds))
                {
                    // A failure is logged as 1135 and is not fatal.
                    logger(defaultError + 34, "Unable to change accounting codes from server. This setting is not supported on some devices");
                }

                // Reset the XSA
                string value = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                                    snmpPrivacyPassword, selectedPrivProtocol, AuXSAProtOID, timeoutSeconds);
                // As in the v2c path, OV=2 is written only when the read is exactly "1"; a failure
                // is logged as 1166 and the method continues.
                if (value.Equals("1"))
                {
                    string oidValuePair = string.Format("OI={0}:OV=2:", AuXSAProtOID);
                    if (!Helper.SnmpHelper.TripleSetV3(ipAddress, adminPassword, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                                    snmpPrivacyPassword, selectedPrivProtocol, oidValuePair, timeoutSeconds))
                    {
                        logger(defaultError + 65, "Unable to disable XSA");
                    }
                }

                //For 7.1 and above devices
                if (!string.IsNullOrEmpty(Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol, AuNWCPProtOID, timeoutSeconds)))
                {
                    // The first non-empty read of AuNWCPProtOID, AuXSAProtOID or AuWCPProtOID
                    // picks the write, and a failure in whichever branch runs returns false.
                    if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                            snmpPrivacyPassword, selectedPrivProtocol, AuNWCPProtOID, "local", timeoutSeconds))
                    {
                        logger(defaultError + 35, "Unable to change authentication protocol.");
                        return (false);
                    }
                }
                //Disable XsaProtocol
                else if (!string.IsNullOrEmpty(Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol, AuXSAProtOID, timeoutSeconds)))
                {
                    // Reached only when the AuNWCPProtOID read was empty; a failure returns false
                    // with 1137.
                    if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                            snmpPrivacyPassword, selectedPrivProtocol, AuXSAProtOID, "disable", timeoutSeconds))
                    {
                        logger(defaultError + 36, "Unable to change authentication protocol.");
                        return (false);
                    }
                }
                //For devices older than 7.1
                else if (!string.IsNullOrEmpty(Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol, AuWCPProtOID, timeoutSeconds)))
                {
                    // Writes integer 2, reverting the 1 written by registration; a failure returns
                    // false with 1106.
                    if (!Helper.SnmpHelper.SetInteger32V3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                            snmpPrivacyPassword, selectedPrivProtocol, AuWCPProtOID, 2, timeoutSeconds))
                    {
                        logger(defaultError + 5, "Unable to change authentication protocol.");
                        return (false);
                    }
                }

                if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol, AuIPAddressOID, "0.0.0.0.0", timeoutSeconds))
                {
                    // Zeroes the address and port in the same dotted layout; a failure is logged
                    // as 1143 and is not fatal.
                    logger(defaultError + 42, "Unable to clear server address and port");
                }

                if (!Helper.SnmpHelper.SetStringV3(ipAddress, snmpV3Username, snmpAuthenticationPassword, selectedAuthProtocol,
                        snmpPrivacyPassword, selectedPrivProtocol, AuServerPathOID, string.Empty, timeoutSeconds))
                {
                    // A failure is logged as 1144 and is not fatal.
                    logger(defaultError + 43, "Unable to clear server path");
                }

                // Reached once the protocol step has not failed; earlier optional failures appear
                // only in the log.
                return (true);
            }
            catch (Exception ex)
            {
                // Logged under the bare base 1101 before returning false.
                logger(defaultError, ex.Message);
            }
            return (false);
        }

        /// <summary>
        /// Reads the current settings with the get community only and has no try block, so
        /// exceptions from SnmpHelper reach the caller. It returns null when the first read is
        /// empty; otherwise it fills an Authority and logs each raw value under codes 1002 to 1009.
        /// </summary>
        public static Authority GetAuthenticationDetails(IPAddress ipAddress, string adminPassword,
                                            string getCommunity, int timeoutSeconds, Helper.Logger logger)
        {
            Authority authority = new Authority();
            Helper.SnmpHelper.MessageHandler = logger;
            // The protocol read also acts as the connectivity check; a null or empty reply gives
            // code 1001 and a null result.
            string value = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuNWCPProtOID, timeoutSeconds);
            if (string.IsNullOrEmpty(value))
            {
                logger(1001, "SNMP V2 communications failure");
                return (null);
            }

            // Lowercasing makes the check case-insensitive, e.g. "Secure" and "SECURE" both set
            // CA_Enabled to true, and any other value sets it to false.
            authority.CA_Enabled = value.ToLower().Equals("secure");
            logger(1002, "Authentication Protocol:" + value);

            string server = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuDNSAddressOID, timeoutSeconds);
            logger(1003, "Authentication Host Name:" + server);

            string ip = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuIPAddressOID, timeoutSeconds);
            logger(1004, "Authentication IP Address:" + ip);


            // The DNS host name wins when present; otherwise ServerAddress takes whatever raw
            // value was read from AuIPAddressOID, which may itself be empty.
            authority.ServerAddress = string.IsNullOrEmpty(server) ? ip : server;


            // Stored exactly as returned, so the path may be null or empty when the device has
            // none.
            authority.ServerPath = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuServerPathOID, timeoutSeconds);
            logger(1005, "Authentication Server Path:" + authority.ServerPath);

            authority.DefaultPrompt = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuDefaultPromptOID, timeoutSeconds);
            logger(1006, "Authentication Default Prompt:" + authority.DefaultPrompt);

            authority.DefaultTitle = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuDefaultTitleOID, timeoutSeconds);
            logger(1007, "Authentication Default Title:" + authority.DefaultTitle);


            value = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuLocalLogonOID, timeoutSeconds);
            // LocalLogon is true only for the exact reply "1"; any other value gives false.
            authority.LocalLogon = (value.Equals("1"));
            logger(1008, "Authentication Local Logon:" + value);



            value = Helper.SnmpHelper.GetStringValue(ipAddress, getCommunity, AuAcctngCodesOID, timeoutSeconds);
            // Same exact "1" rule as LocalLogon.
            authority.SetAccountingCodes = (value.Equals("1"));
            logger(1009, "Set Accounting Codes:" + value);
            // Holds raw device values; nothing here checks that the fields agree with each other.
            return (authority);
        }

        /// <summary>
        /// V3 version of GetAuthenticationDetails
        /// </summary>
        public static Authority GetAuthenticationDetailsV3(IPAddress ipAddress, 
                                            string snmpUsername, string authPassword, Helper.SnmpHelper.AuthenticationProtocol authProtocol, string privacyPassword, Helper.SnmpHelper.PrivacyProtocol privProtocol,
                                            int timeoutSeconds, Helper.Logger logger)
        {
            // Unlike the v3 registration methods, this takes protocol values already resolved by
            // the caller instead of a security string, and it needs no admin password.
            Authority authority = new Authority();
            Helper.SnmpHelper.MessageHandler = logger;
            // A null or empty reply here means the v3 credentials or the connection failed; this
            // is logged as 1001 and null is returned.
            string value = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, authPassword, authProtocol, privacyPassword, privProtocol, AuNWCPProtOID, timeoutSeconds);
            if (string.IsNullOrEmpty(value))
            {
                logger(1001, "SNMP V3 communications failure");
                return (null);
            }

            // Case-insensitive comparison, as in the v2c reader.
            authority.CA_Enabled = value.ToLower().Equals("secure");
            logger(1002, "Authentication Protocol:" + value);

            string server = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, authPassword, authProtocol, privacyPassword, privProtocol, AuDNSAddressOID, timeoutSeconds);
            logger(1003, "Authentication Host Name:" + server);

            string ip = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, authPassword, authProtocol, privacyPassword, privProtocol, AuIPAddressOID, timeoutSeconds);
            logger(1004, "Authentication IP Address:" + ip);


            // Prefers the host name and falls back to the raw IP-address value.
            authority.ServerAddress = string.IsNullOrEmpty(server) ? ip : server;


            authority.ServerPath = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, authPassword, authProtocol, privacyPassword, privProtocol, AuServerPathOID, timeoutSeconds);
            logger(1005, "Authentication Server Path:" + authority.ServerPath);

            authority.DefaultPrompt = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, authPassword, authProtocol, privacyPassword, privProtocol, AuDefaultPromptOID, timeoutSeconds);
            logger(1006, "Authentication Default Prompt:" + authority.DefaultPrompt);

            authority.DefaultTitle = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, authPassword, authProtocol, privacyPassword, privProtocol, AuDefaultTitleOID, timeoutSeconds);
            logger(1007, "Authentication Default Title:" + authority.DefaultTitle);


            value = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, authPassword, authProtocol, privacyPassword, privProtocol, AuLocalLogonOID, timeoutSeconds);
            // True only for exactly "1".
            authority.LocalLogon = (value.Equals("1"));
            logger(1008, "Authentication Local Logon:" + value);



            value = Helper.SnmpHelper.GetStringValueV3(ipAddress, snmpUsername, authPassword, authProtocol, privacyPassword, privProtocol, AuAcctngCodesOID, timeoutSeconds);
            // True only for exactly "1", matching the v2c reader.
            authority.SetAccountingCodes = (value.Equals("1"));
            logger(1009, "Set Accounting Codes:" + value);
            // Returned even when some of the later reads came back empty, because only the first
            // read can produce null.
            return (authority);
        }
    }
}
