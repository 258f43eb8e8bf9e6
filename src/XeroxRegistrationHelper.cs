/*
 * Manages a client web application, an authentication server and an accounting server on networked
 * devices. Each public entry point first turns the device's and application profile's name/value
 * properties into DeviceProperties and ApplicationProperties. It then works through a registration
 * service proxy, SNMP calls, or the accounting and access-configuration helpers. Client
 * registrations are named from the configured application name, AppNameMarker and the local
 * machine name, which lets listings be matched back to this machine. The static Logger is shared
 * by every method and may be null, in which case nothing is logged. Callers receive an
 * IDeviceActionResult or IDeviceStatus whose Code tells which step succeeded or failed; no
 * exception leaves the action methods' own try blocks.
 */
using QuaveVio.DeviceManagement.Contracts;
using QuaveVio.DeviceManagement.Model;
using System;
using System.Linq;

namespace QuaveVio.DeviceManagement.Plugins.XeroxEx
{
    using Xerox.EIP.Registration;
    using Xerox.JBA;
    using QuaveVio.Framework.Contracts;
    using System.Configuration;
    using System.IO;
    using System.Net;

    /// <summary>
    /// Stateless static helper: every call rebuilds its property objects and proxies from the
    /// device and profile it is given, so calls do not depend on one another except through what
    /// the device itself reports.
    /// </summary>
    internal class XeroxRegistrationHelper
    {
        /// <summary>
        /// SNMP object read by GetJobLimitsConfiguration; only the string "1" turns on the
        /// preauthorization flags passed to accounting registration.
        /// </summary>
        private const string JobLimitsOID = "1.3.6.1.4.1.253.8.74.6.2.1.7.31.101.143.21";
        /// <summary>
        /// Placed between the application name and the machine name in every name
        /// GetRegistrationName builds. GetRegistration only considers listed registrations whose
        /// names contain it.
        /// </summary>
        private const string AppNameMarker = "_QuaveVioUC_";
        /// <summary>
        /// Object written by Reboot through an SNMP integer set.
        /// </summary>
        private const string ResetDeviceOID = "1.3.6.1.2.1.43.5.1.1.3.1";

        /// <summary>
        /// Device-side settings parsed by GetDeviceProperties from the device configuration.
        /// Properties that are absent keep the defaults set by the backing fields below or by the
        /// language.
        /// </summary>
        public class DeviceProperties
        {
            public bool EnablePrint { get; set; }
            public bool EnableScan { get; set; }
            public string DefaultFunctionality { get; set; }
            /// <summary>
            /// Backed by snmpVersion so it starts as an empty string rather than null, which
            /// UseSNMPV3 relies on only through its own null-or-empty check.
            /// </summary>
            public string SNMPVersion
            {
                get
                {
                    return this.snmpVersion;
                }
                set
                {
                    this.snmpVersion = value;
                }
            }
            public string SNMPGET { get; set; }
            public string SNMPSET { get; set; }
            public string SNMPAuthentication { get; set; }
            public string SNMPEncryption { get; set; }
            public string AdminPassword { get; set; }
            /// <summary>
            /// Starts from the fixed default in applicationName; GetRegistrationName and
            /// GetRegistration use it as the first part of the registration name.
            /// </summary>
            public string ApplicationName {
                get {
                    return this.applicationName;
                }
                set {
                    this.applicationName = value;
                }
            }
            /// <summary>
            /// The test is case-sensitive and substring-based: "V3" or "SNMP V3" selects the V3
            /// calls, while "v3", empty or null selects community-based calls with SNMPGET/SNMPSET.
            /// </summary>
            public bool UseSNMPV3 {
                get {
                    if (string.IsNullOrEmpty(SNMPVersion))
                    {
                        return false;
                    }
                    return SNMPVersion.Contains("V3");
                }
            }
            public bool DestinationSpecificPrint { get; set; }
            /// <summary>
            /// Seconds handed to the SNMP helpers; GetDeviceProperties resets it to 5 when the
            /// configured text does not parse.
            /// </summary>
            public int SNMPTimeout
            {
                get
                {
                    return this.snmpTimeout;
                }
                set
                {
                    this.snmpTimeout = value;
                }
            }

            private string snmpVersion = string.Empty;
            private string applicationName = "Normenex";
            private int snmpTimeout = 5;
        }

        /// <summary>
        /// Server settings parsed by GetApplicationProperties. WebApplicationPort is 0 when absent
        /// and -1 when unparsable, and GetUrlPath puts either value into the URL as is.
        /// </summary>
        public class ApplicationProperties
        {
            public string PrintServerType { get; set; }
            public string PrintServerAddress { get; set; }
            public string PrintServerUri { get; set; }
            public string ASServerAddress { get; set; }
            public int WebApplicationPort { get; set; }
            public bool WebApplicationUseSSL { get; set; }
            public int ApplicationTimeout { get; set; }
        }

        /// <summary>
        /// Optional sink for all log output; every logging wrapper below checks it for null first,
        /// so the helper works without one.
        /// </summary>
        public static IAppLog Logger { get; set; }

        public static string ExePath { get; set; }

        /// <summary>
        /// Prefixes each verbose message with the numeric location id so log lines can be traced to
        /// the call site. This method is also wrapped in Helper.Logger delegates and passed to the
        /// SNMP and authority helpers.
        /// </summary>
        private static void LogVerbose(int locationId, string message)
        {
            if (Logger != null)
            {
                Logger.LogVerbose(string.Format("Xerox {0}: {1}", locationId, message));
            }
        }

        private static void LogInformation(string message, params object[] args)
        {
            if (Logger != null)
            {
                Logger.LogInformation("Xerox - " + message, args);
            }
        }

        private static void LogError(string message, params object[] args)
        {
            if (Logger != null)
            {
                Logger.LogError("Xerox - " + message, args);
            }
        }

        private static void LogError(Exception ex)
        {
            if (Logger != null)
            {
                Logger.LogError(ex);
            }
        }


        /// <summary>
        /// Order of checks: read the registration state, refuse when a different machine's
        /// registration uses the same application name (517), validate the print settings (when
        /// print is enabled) and the scan settings (when scan is enabled), then update an existing
        /// registration or create a new one. A run with neither scan nor print enabled only sets
        /// 502. Any exception becomes 504.
        /// </summary>
        internal static IDeviceActionResult RegisterApplication(IDevice device, IApplicationProfile applicationProfile)
        {

            IDeviceActionResult result = new DeviceActionResult();
            try 
	        {
                DeviceProperties properties = GetDeviceProperties(device);
                ApplicationProperties appProperties = GetApplicationProperties(applicationProfile);
                // Built before validation, so an unparsable port (-1) or a missing host still
                // yields a URL here; the checks below reject those only when the matching feature
                // is enabled.
                string urlPath = GetUrlPath(appProperties);
                bool isAlreadyRegistered, isOtherNameWithSameAppName;
                // For a loopback simulator GetClientStatus returns true with both flags false, so
                // the flow continues into RegisterClient.
                if (!GetClientStatus(device, properties, appProperties, out isAlreadyRegistered ,out isOtherNameWithSameAppName))
                {
                    LogVerbose(4435, "Unable to get client status");
                    result.Success = false;
                    result.Code = 501;
                    return result;
                }
                if (isOtherNameWithSameAppName)
                {
                    LogError("The device already has an application named " + properties.ApplicationName);
                    result.Success = false;
                    result.Code = 517;
                    return result;
                }
                if (properties.EnableScan || properties.EnablePrint)
                {
                    if (properties.EnablePrint)
                    {
                        if (string.IsNullOrEmpty(appProperties.PrintServerAddress))
                        {
                            result.Success = false;
                            LogError("Invalid Output Manager server address");
                            result.Code = 513;
                            return result;
                        }

                        if (string.IsNullOrEmpty(appProperties.PrintServerUri))
                        {
                            result.Success = false;
                            LogError("Invalid Output Manager server URI");
                            result.Code = 514;
                            return result;
                        }

                        // PrintServerType defaults to the OutputManager enum name, so this rejects
                        // only an explicit "None" from the profile.
                        if (appProperties.PrintServerType.Equals("None"))
                        {
                            result.Success = false;
                            LogError("Invalid Print Server Type");
                            result.Code = 518;
                            return result;
                        }
                    }

                    if (properties.EnableScan)
                    {
                        if (string.IsNullOrEmpty(appProperties.ASServerAddress))
                        {
                            result.Success = false;
                            LogError("Invalid AutoStore server address");
                            result.Code = 515;
                            return result;
                        }

                        if (appProperties.WebApplicationPort <= 0)
                        {
                            result.Success = false;
                            LogError("Invalid Web Application port number");
                            result.Code = 516;
                            return result;
                        }
                    }
                    

                    // UpdateRegistration re-reads the application properties from the profile
                    // itself, so the ones parsed here are not handed on.
                    if (isAlreadyRegistered)
                    {
                        result = UpdateRegistration(device, properties, applicationProfile);
                    }
                    else
                    {
                        // Whether the authentication module is already registered decides whether
                        // the new client is immediately set to locked access for unauthenticated
                        // users.
                        result = RegisterClient(
                            device, 
                            properties, 
                            GetRegistrationName(properties.ApplicationName),
                            urlPath, 
                            appProperties.WebApplicationUseSSL, 
                            IsOurAuthenticationModuleRegistered(device, properties, appProperties));
                    }
                    // Overwrites the 0 that RegisterClient or UpdateRegistration puts on success
                    // with 101. Failure is reported as 503 whatever code the inner call chose.
                    if (result.Success)
                    {
                        result.Code = 101;
                    }
                    else
                    {
                        result.Code = 503;
                        LogError(string.Format("Registration failed for {0}", device.Address));
                    }
                }
                else
                {
                    result.Code = 502;     
                }
	        }
	        catch (Exception ex)
	        {
                result.Success = false;
		        result.Code = 504;
                LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Validates the same print server settings as RegisterApplication (codes 513, 514, 518).
        /// It then registers the accounting service URL with the device using its web credentials
        /// and reports 102 on success or 505 on a false result.
        /// </summary>
        private static IDeviceActionResult RegisterAccounting(IDevice device, DeviceProperties devProp, ApplicationProperties appProp)
        {
            IDeviceActionResult result = new DeviceActionResult();
            if (string.IsNullOrEmpty(appProp.PrintServerAddress))
            {
                result.Success = false;
                LogError("Invalid Output Manager server address");
                result.Code = 513;
                return result;
            }

            if (string.IsNullOrEmpty(appProp.PrintServerUri))
            {
                result.Success = false;
                LogError("Invalid Output Manager server URI");
                result.Code = 514;
                return result;
            }

            if (appProp.PrintServerType.Equals("None"))
            {
                result.Success = false;
                LogError("Invalid Print Server Type");
                result.Code = 518;
                return result;
            }

            // Determine the specific accounting server application URL
            string accServerAppPath = GetUrlPath(appProp) + "AccountingServer.asmx";

            // Device data accounting
            bool requestPreAuthorizationForCopies = false;
            bool requestPreAuthorizationForPrints = false;
            // The bool result is not inspected; because the out flags are set to false before any
            // device call, a failure there simply registers without preauthorization.
            GetJobLimitsConfiguration(device, devProp, appProp, out requestPreAuthorizationForCopies, out requestPreAuthorizationForPrints);

            try
            {
                // The device is cast to IDeviceConfiguration for its credentials here and
                // throughout the class; a device that does not implement it throws
                // InvalidCastException, which lands in the catch below.
                result.Success = AuthorityHelper.AccountingRegistrationHelper.RegisterAccounting(device.Address, ((IDeviceConfiguration)device).Username, ((IDeviceConfiguration)device).Password, accServerAppPath, requestPreAuthorizationForCopies, requestPreAuthorizationForPrints, new Helper.Logger(LogVerbose));
                if (result.Success)
                {
                    LogInformation("Accounting registration succeeded: {0}", device.Address);

                    result.Code = 102;
                }
                else
                {
                    LogInformation("Accounting registration failed: {0}", device.Address);
                    result.Code = 505;
                }
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Code = 504;
                LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// get the Get/Set attributes for the device to control data accounting
        /// </summary>
        private static bool GetJobLimitsConfiguration(IDevice device, DeviceProperties devProp, ApplicationProperties appProp, out bool requestPreAuthorizationForCopies, out bool requestPreAuthorizationForPrints)
        {
            //Default values
            requestPreAuthorizationForCopies = false;
            requestPreAuthorizationForPrints = false;

            try
            {
                // Uses a fixed 15-second timeout rather than SNMPTimeout and always uses the
                // SNMPGET community, even when the device is set for V3. A null reply would throw
                // on Equals and is reported through the catch as false.
                string status = Helper.SnmpHelper.GetStringValue(Helper.IpHelper.GetIpAddress(device.Address), devProp.SNMPGET, JobLimitsOID, 15);
                if (status.Equals("1"))
                {
                    // Preauthorization is requested only when the device both supports job limits
                    // and already points its authentication at this application's server;
                    // otherwise both flags stay false.
                    bool isRegistered = IsOurAuthenticationModuleRegistered(device, devProp, appProp);
                    LogInformation("Job Limits Web Service is enabled on this device");
                    LogInformation("Preauthorizing: " + isRegistered);

                    //if we are registered as an authenticator we should set the preauthorization flags
                    requestPreAuthorizationForCopies = isRegistered;
                    requestPreAuthorizationForPrints = isRegistered;
                }
                else if (status.Equals("NoSuchInstance", StringComparison.CurrentCultureIgnoreCase))
                {
                    //This device does not supprt the Job Limits API, and this is not a problem. Default values will be used.
                    LogInformation("This device does not support the Job Limits API");
                }
                else
                {
                    LogInformation("Job Limits Web Service is not enabled on this device");
                }
            }
            catch (Exception ex)
            {
                LogError(ex);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Asks the device over SNMP for its authentication server details. The V3 query uses the
        /// fixed user "Xadmin" with MD5 authentication and DES privacy, and the V2 query uses the
        /// admin password and SNMPGET.
        /// </summary>
        private static bool IsOurAuthenticationModuleRegistered(IDevice device, DeviceProperties devProp, ApplicationProperties appProp)
        {
            IPAddress deviceIpAddress = Helper.IpHelper.GetIpAddress(device.Address);

            bool useSNMPV3 = devProp.UseSNMPV3;
            string snmpAuthentication = devProp.SNMPAuthentication;
            string snmpEncryption = devProp.SNMPEncryption;

            
            AuthorityHelper.Authority auth = useSNMPV3 ? 
                AuthorityHelper.AuthorityRegistrationHelper.GetAuthenticationDetailsV3(deviceIpAddress, "Xadmin", snmpAuthentication, Helper.SnmpHelper.AuthenticationProtocol.MD5, snmpEncryption, Helper.SnmpHelper.PrivacyProtocol.DES, devProp.SNMPTimeout, new Helper.Logger(LogVerbose)) :
                AuthorityHelper.AuthorityRegistrationHelper.GetAuthenticationDetails(deviceIpAddress, ((IDeviceConfiguration)device).Password, devProp.SNMPGET, devProp.SNMPTimeout, new Helper.Logger(LogVerbose));

            // The path test lowercases the server path, so any casing of
            // "AuthenticationServer.asmx" counts. A null reply, a disabled flag or another path
            // all give false. GetStatus applies the same test.
            if (auth != null && auth.CA_Enabled && !string.IsNullOrEmpty(auth.ServerPath) && auth.ServerPath.ToLower().Contains("authenticationserver.asmx"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Requires the web application to use TLS (512) and valid print server settings, then
        /// points the device's authentication at the fixed module path on the scan server, or on
        /// the print server when no scan server is set. On success the client application is locked
        /// for unauthenticated users.
        /// </summary>
        private static IDeviceActionResult RegisterAuthentication(IDevice device, DeviceProperties devProp, ApplicationProperties appProp)
        {
            IDeviceActionResult result = new DeviceActionResult();

            System.Net.IPAddress deviceIpAddress = Helper.IpHelper.GetIpAddress(device.Address);

            if (!appProp.WebApplicationUseSSL)
            {
                result.Success = false;
                LogError("TLS is required for authentication");
                result.Code = 512;
                return result;
            }
            if (string.IsNullOrEmpty(appProp.PrintServerAddress))
            {
                result.Success = false;
                LogError("Invalid Output Manager server address");
                result.Code = 513;
                return result;
            }

            if (string.IsNullOrEmpty(appProp.PrintServerUri))
            {
                result.Success = false;
                LogError("Invalid Output Manager server URI");
                result.Code = 514;
                return result;
            }

            if (appProp.PrintServerType.Equals("None"))
            {
                result.Success = false;
                LogError("Invalid Print Server Type");
                result.Code = 518;
                return result;
            }

            bool useSNMPV3 = devProp.UseSNMPV3;
            string msgLog;
            string snmpAuthentication = devProp.SNMPAuthentication;
            string snmpEncryption = devProp.SNMPEncryption;
            // Same host choice as GetUrlPath, so authentication and the client URL use the same
            // server.
            string serverAddress = string.IsNullOrEmpty(appProp.ASServerAddress) ? appProp.PrintServerAddress : appProp.ASServerAddress;
            int port = appProp.WebApplicationPort;
            string urlPath = "ASXeroxEIPWeb20";
            // Relative path without scheme or host; the authority helper receives server, port and
            // path separately.
            string accessModulePath = urlPath + "/AuthenticationServer.asmx";

            // V3 registration passes the protocol pair as the text "MD5/DES", while status queries
            // pass enum values. V2 registration needs both the read and write communities.
            bool res = useSNMPV3 ?
                AuthorityHelper.AuthorityRegistrationHelper.RegisterAuthenticationV3(deviceIpAddress, ((IDeviceConfiguration)device).Password, "Xadmin", "MD5/DES", snmpAuthentication, snmpEncryption, serverAddress, port, accessModulePath, devProp.SNMPTimeout, new Helper.Logger(LogVerbose)) :
                AuthorityHelper.AuthorityRegistrationHelper.RegisterAuthentication(deviceIpAddress, ((IDeviceConfiguration)device).Password, devProp.SNMPGET, devProp.SNMPSET, serverAddress, port, accessModulePath, devProp.SNMPTimeout, new Helper.Logger(LogVerbose));

            result.Success = res;

            if (result.Success)
            {
                msgLog = "Authentication Registration completed successfully";
                result.Code = 103;
                // Has an effect only if the client application is already registered on the
                // device, since SetApplicationAccessConfiguration checks that first.
                SetApplicationAccessConfiguration(device, appProp.WebApplicationUseSSL, GetRegistrationName(devProp.ApplicationName), Xerox.AccessConfigApp.AccessConfigService.AccessDisplayType.xeLOCKED);
            }
            else
            {
                msgLog = "Authentication Registration failed";
                result.Code = 506;
            }
            LogVerbose(6001, msgLog);
            return result;
        }

        /// <summary>
        /// Sets the access configuration of the registered application on the device
        /// </summary>
        private static void SetApplicationAccessConfiguration(IDevice device, bool useSSL, string registrationName, Xerox.AccessConfigApp.AccessConfigService.AccessDisplayType accessDisplayType)
        {
            // Skipped silently when the exact registration name is not found or the proxy cannot
            // connect. Errors while applying the setting are logged and swallowed, so callers
            // cannot tell whether the access change took effect.
            if (ApplicationIsRegistered(device, useSSL, registrationName))
            {
                try
                {
                    Xerox.AccessConfigApp.AccessConfigHelper.ApplicationAccessInfo appAccessInfo = new Xerox.AccessConfigApp.AccessConfigHelper.ApplicationAccessInfo();

                    // An empty access list together with nonAuthAccess sets how the application
                    // appears to users who have not logged in: locked after authentication is
                    // registered, open after it is removed.
                    appAccessInfo.accessList = string.Empty;
                    appAccessInfo.appName = registrationName;
                    appAccessInfo.nonAuthAccess = accessDisplayType;

                    Xerox.AccessConfigApp.AccessConfigHelper accessConHelper = new Xerox.AccessConfigApp.AccessConfigHelper(device.Address, ((IDeviceConfiguration)device).Username, ((IDeviceConfiguration)device).Password, useSSL);
                    accessConHelper.SetAccessConfigInfo(appAccessInfo);
                }
                catch (Exception ex)
                {
                    LogError(ex);
                }
            }
        }

        /// <summary>
        /// Unlike GetRegistration, this requires the whole registration name to match (ignoring
        /// case), not only the machine-specific suffix. A null listing would throw on the foreach.
        /// </summary>
        private static bool ApplicationIsRegistered(IDevice device, bool useSSL, string registrationName)
        {
            string reason;

            // open up the Registration Proxy
            RegistrationServiceHelper RegistrationProxy = InitializeRegistrationProxy(device, useSSL, out reason);

            if (RegistrationProxy != null)
            {
                // dump out the list of Registrations
                ListRegistrationsResponseElement[] registrations = RegistrationProxy.ListRegistrations();
                foreach (ListRegistrationsResponseElement reg in registrations)
                {
                    if (reg.name.Equals(registrationName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Creates a client registration on the device and returns code 0 on success, 500 when the
        /// proxy cannot connect, or 504 when both browser attempts fail. Callers replace the 0 with
        /// their own success code.
        /// </summary>
        private static IDeviceActionResult RegisterClient(IDevice device, DeviceProperties devProp, string registrationName, string urlPath, bool useSSL, bool requireDeviceAuthentication)
        {
            IDeviceActionResult result = new DeviceActionResult();

            // open up the Registration Proxy
            string reason;
            RegistrationServiceHelper RegistrationProxy = InitializeRegistrationProxy(device, useSSL, out reason);

            // webkit is used on ConnectKey systems
            // AntGalio is used on other systems

            string descriptionUrl = Path.Combine(urlPath, "Description.ashx");

            string iconPath = Path.Combine(urlPath, "IconSizeHandler.ashx");
            //Logo is not needed anymore
            string logoPath = string.Empty;

            if (RegistrationProxy == null)
            {
                // failure!
                result.Success = false;
                result.Code = 500;

                if (Logger != null)
                {
                    LogError(string.Format("Code {0}: {1}", result.Code, reason));
                }
            }
            else
            {
                try
                {
                    PutRegistrationRequest request = new PutRegistrationRequest();
                    // Xerox website has information about the client
                    request.entry = new Registration();
                    request.entry.Name = registrationName;
                    request.entry.Description = "Normenex Client for Xerox";
                    request.entry.DescriptionUrl = descriptionUrl;
                    request.entry.VendorName = "Normenex";
                    request.entry.ToolsIconUrl = logoPath;
                    request.entry.SmallIconUrl = iconPath;
                    request.entry.Url = urlPath;    // path for IndexAjaxExt.aspx

                    request.entry.IsDisabled = false;
                    // IsDisabledSpecified must be true for the false IsDisabled value to be sent;
                    // without it the flag would be left out of the request.
                    request.entry.IsDisabledSpecified = true;

                    // The second-generation browser type is tried first; the catch below retries
                    // the same request once with the first-generation type. A second failure goes
                    // to the outer catch and becomes code 504.
                    request.BrowserType = "secondGenEIPBrowser";

                    // Try WebKit first and use AntGalio only as a fallback in case WebKit fails.
                    try
                    {
                        RegistrationProxy.PutRegistration(request);
                    }
                    catch (Exception)
                    {
                        // if it failed go to AntGalio
                        LogVerbose(60011, "WebKit registration failed. Attempting AntGalio registration");
                        request.BrowserType = "firstGenEIPBrowser";
                        RegistrationProxy.PutRegistration(request);
                    }

                    // if we got here then it worked
                    LogVerbose(60012, request.BrowserType);


                    // success!
                    result.Success = true;
                    result.Code = 0;

                    LogVerbose(6002, string.Format("Successfully registered {0} on device {1} at {2}.", registrationName, ((IDeviceConfiguration)device).Name, device.Address));

                    // Locks the new application for unauthenticated users when authentication is
                    // already registered, so registering the client later does not leave it open.
                    if (requireDeviceAuthentication)
                    {
                        SetApplicationAccessConfiguration(device, useSSL, registrationName, Xerox.AccessConfigApp.AccessConfigService.AccessDisplayType.xeLOCKED);
                    }
                }
                catch (Exception ex)
                {
                    LogError(ex);

                    result.Success = false;
                    result.Code = 504;
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the running program's own config; a missing key makes Get return null, and the
        /// NullReferenceException from ToString is swallowed, leaving defaultValue as the result.
        /// An empty or null key also returns defaultValue.
        /// </summary>
        public static string GetAppSettingString(string key, string defaultValue)
        {
            string result = defaultValue;

            if (!string.IsNullOrEmpty(key))
            {
                try
                {
                    result = ConfigurationManager.AppSettings.Get(key).ToString();
                    if (result == null)
                    {
                        result = defaultValue;
                    }
                }
                catch (Exception)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Returns a connected proxy built from the device address and the device's username and
        /// password, or null with the exception message in reason. Every caller treats null as
        /// "cannot reach the registration service".
        /// </summary>
        private static RegistrationServiceHelper InitializeRegistrationProxy(IDevice device, bool useSSL, out string reason)
        {
            RegistrationServiceHelper RegistrationProxy = new RegistrationServiceHelper();
            RegistrationProxy.Device = device.Address;
            RegistrationProxy.Secured = useSSL;
            RegistrationProxy.User = ((IDeviceConfiguration)device).Username;
            RegistrationProxy.Password = ((IDeviceConfiguration)device).Password;

            reason = string.Empty;

            try
            {
                RegistrationProxy.Connect();
            }
            catch (Exception e)
            {
                reason = e.Message;
                LogError(e);
                return null;
            }

            // success !  
            return RegistrationProxy;
        }

        /// <summary>
        /// Removes the client registration whose name is rebuilt from the current application name
        /// on this machine. If the application name or machine name has changed since registration,
        /// the rebuilt name will not match and the result is the "not found" success.
        /// </summary>
        internal static IDeviceActionResult UnRegisterApplication(IDevice device, IApplicationProfile applicationProfile)
        {
            var properties = GetDeviceProperties(device);
            ApplicationProperties appProperties = GetApplicationProperties(applicationProfile);
            IDeviceActionResult result = new DeviceActionResult();
            try
            {
                string registrationName = GetRegistrationName(properties.ApplicationName);
                result = UnRegisterApplication(device, registrationName, appProperties.WebApplicationUseSSL);
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Code = 504;
                LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Scans the device's configuration properties by exact, case-sensitive name; unknown names
        /// are ignored and, for a repeated name, the last value wins. EnablePrint and
        /// EnablePrintRelease fill the same flag, so whichever comes later decides it.
        /// </summary>
        public static DeviceProperties GetDeviceProperties(IDevice device)
        {
            var result = new DeviceProperties();
            foreach (var prop in ((IDeviceConfiguration)device).Properties)
            {
                switch (prop.Name)
                {
                    case "SNMPGET":
                        result.SNMPGET = prop.Value;
                        break;
                    case "SNMPSET":
                        result.SNMPSET = prop.Value;
                        break;
                    case "SNMPVersion":
                        result.SNMPVersion = prop.Value;
                        break;
                    case "SNMPAUTH":
                        result.SNMPAuthentication = prop.Value;
                        break;
                    case "SNMPENCR":
                        result.SNMPEncryption = prop.Value;
                        break;
                    case "SNMPTimeout":
                        int snmpTimeout;
                        // An unparsable timeout falls back to 5, which is the same as the field
                        // default used when the property is missing.
                        if (Int32.TryParse(prop.Value, out snmpTimeout))
                        {
                            result.SNMPTimeout = snmpTimeout;
                        }
                        else
                        {
                            result.SNMPTimeout = 5;// default value
                        }
                        break;
                    case "ApplicationName":
                        result.ApplicationName = prop.Value;
                        break;
                    case "DefaultFunctionality":
                        result.DefaultFunctionality = prop.Value;
                        break;
                    case "EnableScan":
                        bool scan;
                        // Boolean.TryParse accepts only "true"/"false" in any case with
                        // surrounding spaces; values such as "1" or "yes" turn the feature off.
                        if (Boolean.TryParse(prop.Value, out scan))
                        {
                            result.EnableScan = scan;
                        }
                        else
                        {
                            result.EnableScan = false;
                        }
                        break;
                    case "EnablePrint":
                    case "EnablePrintRelease":
                        bool print;
                        if (Boolean.TryParse(prop.Value, out print))
                        {
                            result.EnablePrint = print;
                        }
                        else
                        {
                            result.EnablePrint = false;
                        }
                        break;
                    case "DestinationSpecificPrint":
                        bool dest;
                        if (Boolean.TryParse(prop.Value, out dest))
                        {
                            result.DestinationSpecificPrint = dest;
                        }
                        else
                        {
                            result.DestinationSpecificPrint = false;
                        }
                        break;
                }
            }
            // Taken from the device credentials, not from the property list.
            result.AdminPassword = ((IDeviceConfiguration)device).Password;
            return result;
        }
        /// <summary>
        /// Starts PrintServerType at the OutputManager enum name so a profile without that property
        /// passes the "None" checks. The older OM* property names are accepted as aliases for the
        /// print server address and URI.
        /// </summary>
        private static ApplicationProperties GetApplicationProperties(IApplicationProfile applicationProfile)
        {
            ApplicationProperties applicationProperties = new ApplicationProperties();
            applicationProperties.PrintServerType = PrintServerType.OutputManager.ToString();
            foreach (var prop in applicationProfile.Properties)
            {
                switch (prop.Name)
                {
                    case "PrintServerType":
                        applicationProperties.PrintServerType = prop.Value;
                        break;
                    case "PrintServerAddress":
                    case "OMServerAddress":
                        applicationProperties.PrintServerAddress = prop.Value;
                        break;
                    case "PrintServerUri":
                    case "OMServerUri":
                        applicationProperties.PrintServerUri = prop.Value;
                        break;
                    case "ASServerAddress":
                        applicationProperties.ASServerAddress = prop.Value;
                        break;
                    case "WebApplicationPort":
                        int port;
                        if (Int32.TryParse(prop.Value, out port))
                        {
                            applicationProperties.WebApplicationPort = port;
                        }
                        else
                        {
                            // -1 marks an unparsable port so the WebApplicationPort <= 0 check
                            // rejects it, the same as a missing port (0).
                            applicationProperties.WebApplicationPort = -1;
                        }
                        break;
                    case "WebApplicationUseSSL":
                        bool secure;
                        if (Boolean.TryParse(prop.Value, out secure))
                        {
                            applicationProperties.WebApplicationUseSSL = secure;
                        }
                        else
                        {
                            applicationProperties.WebApplicationUseSSL = false;
                        }
                        break;
                    case "ApplicationTimeout":
                        int timeout;
                        if (Int32.TryParse(prop.Value, out timeout))
                        {
                            applicationProperties.ApplicationTimeout = timeout;
                        }
                        else
                        {
                            applicationProperties.ApplicationTimeout = 60; //default value
                        }
                        break;

                }
            }
            return applicationProperties;
        }

        /// <summary>
        /// Deletes the first registration whose full name equals applicationName, ignoring case. It
        /// reports success (104) both when nothing matches and after deleting. Listing or delete
        /// exceptions are not caught here and reach the caller's catch.
        /// </summary>
        private static IDeviceActionResult UnRegisterApplication(IDevice device, string applicationName, bool useSSL)
        {
            string reason;
            IDeviceActionResult result = new DeviceActionResult();

            // open up the Registration Proxy
            RegistrationServiceHelper RegistrationProxy = InitializeRegistrationProxy(device, useSSL, out reason);

            if (RegistrationProxy == null)
            {
                // failure!
                result.Success = false;
                result.Code = 500;
                LogError(string.Format("Code {0}: {1}", result.Code, reason));

            }
            else
            {


                ListRegistrationsResponseElement[] prevRegistrations = RegistrationProxy.ListRegistrations();
                ListRegistrationsResponseElement prevRegistration = null;
                foreach (var reg in prevRegistrations)
                {
                    if (reg.name.Equals(applicationName, StringComparison.CurrentCultureIgnoreCase))
                    {
                        prevRegistration = reg;
                        break;
                    }
                }

                if (prevRegistration == null)
                {
                    result.Success = true;
                    result.Code = 104;
                    LogInformation("Registration not found on device: " + device.Address);
                }
                else
                {

                    // device does not report success on the unregistration, always assume success.
                    result.Success = true;
                    result.Code = 104;
                    // Passes the checksum from the listing along with the name, as
                    // UpdateRegistration does for updates.
                    RegistrationProxy.DeleteRegistration(prevRegistration.name, prevRegistration.checksum);

                    LogVerbose(6005, string.Format("Successfully unregistered {0} from device {1} at {2}.", applicationName, ((IDeviceConfiguration)device).Name, device.Address));
                }
            }
            return result;
        }

        private static string GetRegistrationName(string applicationName)
        {
            string registrationExtension;
            return GetRegistrationName(applicationName, out registrationExtension);
        }

        /// <summary>
        /// Appends AppNameMarker and the local machine name, and cuts the application name so the
        /// total is at most 63 characters. Example: a 50-character name with a 10-character machine
        /// name gives an extension of 12 + 10 = 22, a total of 72, a trimmed length of 50 − 9 = 41,
        /// and a 63-character result.
        /// </summary>
        private static string GetRegistrationName(string applicationName, out string extension)
        {
            //Ensure that the combination of application name and unique machine identifier doesn't exceed 63
            extension = string.Format("{0}{1}", AppNameMarker, Environment.MachineName);
            int totalNameLength = applicationName.Length + extension.Length;
            if (totalNameLength > 63) 
            {
                LogInformation(string.Format("Total registration name length ({0}) exceeds maximum (63): {1}{2}", totalNameLength, applicationName, extension));
                int trimmedLength = applicationName.Length - (totalNameLength - 63);
                if (trimmedLength < 0)
                {
                    LogError("Can't trim enough. Revert to just application name. Combination of application name and machine name is too long");
                }
                applicationName = applicationName.Substring(0, trimmedLength);//trim application name to get the total to 63
            }
            return string.Format("{0}{1}", applicationName, extension);
        }

        /// <summary>
        /// Returns false only when the address check fails or the proxy cannot connect. On true,
        /// clientRegistered means a registration ending with this machine's suffix exists, and
        /// otherWithSameName means another machine's registration carries the same application
        /// name.
        /// </summary>
        private static bool GetClientStatus(IDevice device, DeviceProperties devProp, ApplicationProperties appProp, out bool clientRegistered, out bool otherWithSameName)
        {
            clientRegistered = false;
            otherWithSameName = false;
            string reason;
            if(!Helper.IpHelper.VerifyAddress(device.Address, out reason))
            {
                LogError("Unable to connect to device: {0} - {1}", device.Address, reason);
                return false;
            }
            // A local-machine address is treated as a simulator: it reports success with no
            // registrations, and no device call is made.
            if (IsSimulator(device))
            {
                LogInformation("Simulator");
                return true;
            }

            
            RegistrationServiceHelper RegistrationProxy = InitializeRegistrationProxy(device, appProp.WebApplicationUseSSL, out reason);

            if (RegistrationProxy == null)
            {
                LogError("Unable to Initialize registration proxy: " + reason);
                return false;
            }
            else
            {
                ListRegistrationsResponseElement prevRegistration = GetRegistration(RegistrationProxy, devProp.ApplicationName, out otherWithSameName);
                clientRegistered = prevRegistration != null;
                return true;
            }
        }

        /// <summary>
        /// First queries with SSL; if that throws a WebException, repeats the whole status query
        /// without SSL. Any other exception becomes a failed status with code 504 and the exception
        /// message.
        /// </summary>
        internal static IDeviceStatus GetStatus(IDevice device)
        {            
            bool clientRegistered;
            bool accountingRegistered;
            bool authenticationRegistered;
            IDeviceStatus status;
            try 
	        {
                status = GetStatus(device, true, out clientRegistered, out accountingRegistered, out authenticationRegistered);
	        }
            catch (WebException)
            {
                status = GetStatus(device, false, out clientRegistered, out accountingRegistered, out authenticationRegistered);
            }
            catch (Exception ex)
            {
                status = new DeviceStatus();
                status.Success = false;
                status.Code = 504;
                status.Message = string.Format("Code {0}: {1}", status.Code, ex.Message);
                LogError(ex);
            }
            return status;
        }

        /// <summary>
        /// Builds a status from the registration listing, the network accounting check and an SNMP
        /// authentication query. When all succeed, Code becomes the combined value from
        /// GetCombinedStatusCode. A simulator returns 110 early; an unreachable address gives 510
        /// and a failed proxy 511, and neither of those is replaced by a combined code.
        /// </summary>
        private static IDeviceStatus GetStatus(IDevice device, bool useSSL, out bool clientRegistered, out bool accountingRegistered, out bool authenticationRegistered)
        {
            clientRegistered = false;
            accountingRegistered = false;
            authenticationRegistered = false;
            IDeviceStatus result = new DeviceStatus();
            if (IsSimulator(device))
            {
                result.Success = true;
                result.Code = 110;
                result.Message = "Loopback Simulator";
                LogInformation("Loopback Simulator");
                return result;
            }
            string reason;
            if (!Helper.IpHelper.VerifyAddress(device.Address, out reason))
            {
                result.Success = false;
                result.Code = 510;
                result.Message = reason;
                LogError("Unable to connect to device: {0} - {1}", device.Address, reason);
                return result;
            }
            DeviceProperties properties = GetDeviceProperties(device);

            // open up the Registration Proxy
            RegistrationServiceHelper RegistrationProxy = InitializeRegistrationProxy(device, useSSL, out reason);
            string msg;
            if (RegistrationProxy == null)
            {
                result.Success = false;
                result.Code = 511;
                result.Message = reason;
                LogError("Unable to Initialize registration proxy: " + reason);
            }
            else
            {
                //tell if JBA is still enabled.
                string jbaResult;
                // Uses the same SSL choice as the registration proxy; a device that answers the
                // accounting query at all counts as accounting registered.
                accountingRegistered = IsJbaEnabled(device.Address, useSSL, out jbaResult);
                bool otherWithSameName;
                ListRegistrationsResponseElement prevRegistration = GetRegistration(RegistrationProxy, properties.ApplicationName, out otherWithSameName);

                msg = "Accounting Enabled: " + accountingRegistered;
                LogInformation(msg);
                if (!string.IsNullOrEmpty(jbaResult))
                {
                    LogInformation(jbaResult);
                }
                // Message starts null, so concatenation begins with the accounting line; the
                // registration line and either the authority text or "SNMP error" are appended on
                // new lines.
                result.Message += msg;
                if (prevRegistration == null)
                {
                    result.Success = true;
                    result.Code = 0;
                    msg = string.Format("{0} registered: False", properties.ApplicationName);
                    result.Message = result.Message + Environment.NewLine + msg;
                    LogVerbose(9800, result.Message);
                }
                else
                {
                    clientRegistered = true;
                    result.Success = true;
                    result.Code = 100;
                    result.Message += string.Format(Environment.NewLine + "{0} registered: True", prevRegistration.name);
                    LogVerbose(9801, result.Message);
                }

                IPAddress deviceIpAddress = Helper.IpHelper.GetIpAddress(device.Address);
                bool useSNMPV3 = properties.UseSNMPV3;
                string snmpAuthentication = properties.SNMPAuthentication;
                string snmpEncryption = properties.SNMPEncryption;
                string userName = "Xadmin";
                Helper.SnmpHelper.AuthenticationProtocol authentication = Helper.SnmpHelper.AuthenticationProtocol.MD5;
                Helper.SnmpHelper.PrivacyProtocol privacy = Helper.SnmpHelper.PrivacyProtocol.DES;

                // Uses fixed timeouts here, 30 seconds for V3 and 60 for V2, instead of
                // SNMPTimeout. An SNMP failure only adds "SNMP error" to the message and does not
                // clear Success.
                AuthorityHelper.Authority auth = useSNMPV3 ? 
                    AuthorityHelper.AuthorityRegistrationHelper.GetAuthenticationDetailsV3(deviceIpAddress, userName, snmpAuthentication, authentication, snmpEncryption, privacy, 30, new Helper.Logger(LogVerbose)) :
                    AuthorityHelper.AuthorityRegistrationHelper.GetAuthenticationDetails(deviceIpAddress, ((IDeviceConfiguration)device).Password, properties.SNMPGET, 60, new Helper.Logger(LogVerbose));

                if (auth != null)
                {
                    if (Logger != null)
                    {
                        if (useSNMPV3)
                        {
                            Logger.LogVerbose("{0} SNMP V3 responding", device.Address);
                        }
                        else
                        {
                            Logger.LogVerbose("{0} SNMP V2 responding", device.Address);
                        }
                    }

                    if (auth.CA_Enabled && !string.IsNullOrEmpty(auth.ServerPath) && auth.ServerPath.ToLower().Contains("authenticationserver.asmx"))
                    {
                        authenticationRegistered = true;
                    }
                    result.Message = result.Message + Environment.NewLine + auth.ToString();
                }
                else
                {
                    if (Logger != null)
                    {
                        if (useSNMPV3)
                        {
                            Logger.LogVerbose("{0} SNMP V3 not responding", device.Address);
                        }
                        else
                        {
                            Logger.LogVerbose("{0} SNMP V2 not responding", device.Address);
                        }
                    }
                    result.Message = result.Message + Environment.NewLine + "SNMP error";
                }
            }

            if (result.Success)
            {
                // Example: client found, authentication not pointing at this server, and
                // accounting answering gives 112.
                result.Code = GetCombinedStatusCode(accountingRegistered, authenticationRegistered, clientRegistered);
            }
            return result;
        }

        private static ListRegistrationsResponseElement GetRegistration(RegistrationServiceHelper RegistrationProxy, string applicationName)
        {
            bool otherWithSameName;
            return GetRegistration(RegistrationProxy, applicationName, out otherWithSameName);
        }

        /// <summary>
        /// Returns the last listed registration whose name contains the marker and ends with this
        /// machine's marker-plus-machine-name suffix (ignoring case), whatever application name
        /// precedes it. Marked names from other machines whose prefix equals applicationName set
        /// otherWithSameName instead.
        /// </summary>
        private static ListRegistrationsResponseElement GetRegistration(RegistrationServiceHelper RegistrationProxy, string applicationName, out bool otherWithSameName)
        {

            otherWithSameName = false;
            ListRegistrationsResponseElement[] registrations = RegistrationProxy.ListRegistrations();
            ListRegistrationsResponseElement match = null;
            string extension;
            // Called only for its out value; the name itself is not needed because matching uses
            // the machine suffix alone.
            GetRegistrationName(applicationName, out extension);
            foreach (var registration in registrations)
            {
                // Contains is ordinal and case-sensitive, while the suffix test below ignores
                // case.
                if (registration.name.Contains(XeroxRegistrationHelper.AppNameMarker))
                {
                    if (registration.name.EndsWith(extension, StringComparison.CurrentCultureIgnoreCase))
                    {
                        match = registration;
                    }
                    else
                    {
                        int markerStart = registration.name.IndexOf(XeroxRegistrationHelper.AppNameMarker);
                        // The prefix is compared with the untrimmed application name, so a
                        // registration whose name was cut by GetRegistrationName will not set
                        // otherWithSameName.
                        string testAppName = registration.name.Substring(0, markerStart);
                        if (testAppName.Equals(applicationName, StringComparison.CurrentCultureIgnoreCase))
                        {
                            otherWithSameName = true;
                        }
                    }
                }
            }
            return match;
        }

        private static bool IsSimulator(IDevice device)
        {
            return Helper.IpHelper.IsLocalMachine(device.Address);
        }
        /// <summary>
        /// Maps the three flags to 108–115: none 108, authentication only 109, client only 110,
        /// accounting only 111, client and accounting 112, client and authentication 113,
        /// authentication and accounting 114, all three 115.
        /// </summary>
        private static int GetCombinedStatusCode(bool accountingRegistered, bool authenticationRegistered, bool clientRegistered)
        {
            if (!clientRegistered && !authenticationRegistered && !accountingRegistered)
            {
                return 108;
            }

            if (!clientRegistered && authenticationRegistered && !accountingRegistered)
            {
                return 109;
            }
            if (clientRegistered && !authenticationRegistered && !accountingRegistered)
            {
                return 110;
            }
            if (!clientRegistered && !authenticationRegistered && accountingRegistered)
            {
                return 111;
            }
            if (clientRegistered && !authenticationRegistered && accountingRegistered)
            {
                return 112;
            }
            if (clientRegistered && authenticationRegistered && !accountingRegistered)
            {
                return 113;
            }
            if (!clientRegistered && authenticationRegistered && accountingRegistered)
            {
                return 114;
            }
            if (clientRegistered && authenticationRegistered && accountingRegistered)
            {
                return 115;
            }
            return 500;
        }

        /// <summary>
        /// Any successful reply counts as enabled, and jbaResult carries the reply text. An HTTP
        /// 500 is read as accounting not enabled and leaves jbaResult empty. Other failures put
        /// their message in jbaResult and also return false.
        /// </summary>
        public static bool IsJbaEnabled(string deviceAddress, bool useSSL, out string jbaResult)
        {
            jbaResult = string.Empty;
            JBAHelper jbaHelper = new JBAHelper(deviceAddress, useSSL);
            try 
	        {
                jbaResult = jbaHelper.get_acct();
                return true;
	        }
            catch (WebException wex)
            {
                //Jba will return 500 if not authorized
                if (wex.Message.Contains("(500)"))
                {
                    LogInformation("Network Accounting is not enabled on this device");
                }
                else
                {
                    jbaResult = wex.Message;
                    LogError(wex);
                }
            }
            catch (Exception ex)
            {
                jbaResult = ex.Message;
                LogError(ex);
            }
            return false;
	        
        }

        private static string GetUrlPath(ApplicationProperties appProp)
        {
            string protocol = appProp.WebApplicationUseSSL ? "https" : "http";
            string name = "ASXeroxEIPWeb20";
            string host = appProp.ASServerAddress;
            if (string.IsNullOrEmpty(appProp.ASServerAddress))
            {
                host = appProp.PrintServerAddress;
            }

            return string.Format("{0}://{1}:{2}/{3}/", protocol, host, appProp.WebApplicationPort, name);
        }
        /// <summary>
        /// Opens the configuration file belonging to the executable at exeConfigPath. A missing key
        /// or an empty value returns defaultValue, while an unreadable file throws from
        /// OpenExeConfiguration.
        /// </summary>
        internal static string GetAppSetting(string exeConfigPath, string key, string defaultValue)
        {
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(exeConfigPath);
            if (config != null)
            {
                var settings = config.AppSettings.Settings[key];
                if (settings != null)
                {
                    var value = settings.Value;
                    if (!string.IsNullOrEmpty(value))
                    {
                        return value;
                    }
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Finds this machine's registration by its suffix. If the stored name differs from the one
        /// now computed (for example after the application name changed), it deletes it and
        /// registers again; otherwise it rewrites the entry in place. Returns 0 on success, 500
        /// when there is no proxy or no existing registration, and 504 on exceptions.
        /// </summary>
        internal static IDeviceActionResult UpdateRegistration(IDevice device, DeviceProperties devProp, IApplicationProfile applicationProfile)
        {
            IDeviceActionResult result = new DeviceActionResult();
            ApplicationProperties appProperties = GetApplicationProperties(applicationProfile);
            try
            {

                string reason;
                RegistrationServiceHelper RegistrationProxy = InitializeRegistrationProxy(device, appProperties.WebApplicationUseSSL, out reason);

                if (RegistrationProxy == null)
                {
                    result.Success = false;
                    result.Code = 500;
                    LogError(string.Format("Code {0}: {1}", result.Code, reason));
                }
                else
                {
                    string urlPath = GetUrlPath(appProperties);
                    ListRegistrationsResponseElement prevRegistration = GetRegistration(RegistrationProxy, devProp.ApplicationName);

                    if (prevRegistration == null)
                    {
                        result.Success = false;
                        result.Code = 500;
                        LogInformation("Registration not found on device: " + device.Address);
                    }
                    else
                    {
                        result.Success = true;
                        result.Code = 0;

                        string registrationName = GetRegistrationName(devProp.ApplicationName);
                        if (!registrationName.Equals(prevRegistration.name, StringComparison.CurrentCultureIgnoreCase))
                        {
                            LogInformation(string.Format("Trying to update registration name {0} with {1}", prevRegistration.name, registrationName));
                            // The replacement is made only after the delete reports success; the
                            // new client is locked at once if authentication is already
                            // registered.
                            result = UnRegisterApplication(device, prevRegistration.name, appProperties.WebApplicationUseSSL);
                            if (result.Success)
                            {
                                result = RegisterClient(device, devProp, registrationName, urlPath, appProperties.WebApplicationUseSSL, IsOurAuthenticationModuleRegistered(device, devProp, appProperties));
                            }
                        }
                        else
                        {
                            string descriptionUrl = Path.Combine(urlPath, "Description.ashx");
                            string iconPath = Path.Combine(urlPath, "IconSizeHandler.ashx");
                            // Unlike RegisterClient, which sends an empty tools icon, an in-place
                            // update sends a logo path under the web application URL.
                            string logoPath = Path.Combine(urlPath, "images/UnifiedLogo_Tools.png");

                            Registration registration = new Registration();
                            registration.Name = registrationName;
                            registration.Description = "Normenex Client for Xerox";
                            registration.DescriptionUrl = descriptionUrl;
                            registration.VendorName = "Normenex";
                            registration.ToolsIconUrl = logoPath;
                            registration.SmallIconUrl = iconPath;
                            registration.Url = urlPath;
                            registration.IsDisabled = false;
                            registration.IsDisabledSpecified = true;

                            // The checksum from the listing goes along with the new entry.
                            RegistrationProxy.UpdateRegistration(registration, prevRegistration.checksum);
                            LogInformation(string.Format("Successfully updated {0} on device {1}.", devProp.ApplicationName, ((IDeviceConfiguration)device).Name));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Code = 504;
                LogError(ex);
            }
            if (!result.Success)
            {
                LogVerbose(3211, string.Format("Failure to update application {0} on device {1}.", devProp.ApplicationName, ((IDeviceConfiguration)device).Name));
            }
            return result;
        }

        /// <summary>
        /// Uses the SNMPSET community from the device properties, the admin password and a
        /// 30-second timeout. It returns 0 when the set is accepted and 500 otherwise.
        /// </summary>
        internal static IDeviceActionResult Restart(IDevice device, IApplicationProfile applicationProfile)
        {
            IDeviceActionResult result = new DeviceActionResult();
            System.Net.IPAddress deviceIpAddress = Helper.IpHelper.GetIpAddress(device.Address);
            DeviceProperties properties = GetDeviceProperties(device);
            string snmpSET = properties.SNMPSET;
            int timeout = 30;
            
            LogVerbose(3212, "Restarting Device: " + deviceIpAddress.ToString());
            if (Reboot(deviceIpAddress, snmpSET, ((IDeviceConfiguration)device).Password, timeout))
            {
                LogVerbose(3213, "Device restart accepted. On some devices this might take several minutes");
                result.Success = true;
                result.Code = 0;
            }
            else
            {
                LogVerbose(3214, "Device restart failed.");
                result.Success = false;
                result.Code = 500;

            }
            return result;
        }

        internal static bool Reboot(IPAddress ipAddress, string setCommunity, string adminPassword, int timeoutSeconds)
        {
            // Writes the integer 4 to ResetDeviceOID; the result is whether the SNMP set
            // succeeded, not whether the device actually restarted.
            return Helper.SnmpHelper.SetInteger32(ipAddress, setCommunity, adminPassword, ResetDeviceOID, 4, timeoutSeconds);
        }
        /// <summary>
        /// Overload for a model Device that uses the community "private" instead of configured
        /// properties.
        /// </summary>
        internal static bool Reboot(QuaveVio.DeviceManagement.Model.Device device)
        {

            IPAddress ipAddress = Helper.IpHelper.GetIpAddress(device.Address);
            string setCommunity = "private";
            int timeout = 30;
            return Reboot(ipAddress, setCommunity, ((DeviceConfiguration)device).Password, timeout);
        }

        /// <summary>
        /// Wraps the private RegisterAuthentication, turning exceptions into 504 and logging a
        /// failure line for any unsuccessful result, including validation failures.
        /// </summary>
        internal static IDeviceActionResult RegisterAuthentication(IDevice device, IApplicationProfile applicationProfile)
        {
            IDeviceActionResult result = new DeviceActionResult();
            try
            {
                DeviceProperties properties = GetDeviceProperties(device);
                ApplicationProperties appProperties = GetApplicationProperties(applicationProfile);
                
                result = RegisterAuthentication(device, properties, appProperties);


            }
	        catch (Exception ex)
	        {
                result.Success = false;
		        result.Code = 504;
                LogError(ex);
            }
            if (!result.Success)
            {
                LogError(string.Format("Registration failed for {0}", device.Address));
            }
            return result;
        }
        
        /// <summary>
        /// Reads the full status first (SSL according to the profile) to learn whether
        /// authentication points at this server. It unregisters only in that case and then opens
        /// the client to unauthenticated users. If authentication is not registered it still
        /// reports success 106.
        /// </summary>
        internal static IDeviceActionResult UnRegisterAuthentication(IDevice device, IApplicationProfile applicationProfile)
        {
            DeviceProperties properties = GetDeviceProperties(device);
            ApplicationProperties appProperties = GetApplicationProperties(applicationProfile);
            IDeviceActionResult result = new DeviceActionResult();
            try
            {
                bool clientRegistered; bool accountingRegistered; bool authenticationRegistered;
                // A status failure (unreachable address or no proxy) stops here with 500 before
                // any SNMP write is attempted.
                IDeviceStatus status = GetStatus(device, appProperties.WebApplicationUseSSL, out clientRegistered, out accountingRegistered, out authenticationRegistered);
                if (!status.Success)
                {
                    LogVerbose(4438, "Unable to get Device status");
                    result.Success = false;
                    result.Code = 500;
                    return result;
                }


                if (authenticationRegistered)
                {
                    bool v3 = properties.UseSNMPV3;
                    string snmpAuthentication = properties.SNMPAuthentication;
                    string snmpEncryption = properties.SNMPEncryption;
                    System.Net.IPAddress deviceIpAddress = Helper.IpHelper.GetIpAddress(device.Address);
                    bool res = v3 ?
                        AuthorityHelper.AuthorityRegistrationHelper.UnregisterAuthenticationV3(deviceIpAddress, ((IDeviceConfiguration)device).Password, "Xadmin", "MD5/DES", snmpAuthentication, snmpEncryption, properties.SNMPTimeout, new Helper.Logger(LogVerbose)) :
                        AuthorityHelper.AuthorityRegistrationHelper.UnregisterAuthentication(deviceIpAddress, ((IDeviceConfiguration)device).Password, properties.SNMPGET, properties.SNMPSET, properties.SNMPTimeout, new Helper.Logger(LogVerbose));
                    if (res)
                    {
                        result.Success = true;
                        result.Code = 106;
                        LogInformation("Authentication unregistration succeeded: {0}", device.Address);

                        //The device will not authenticate anyone after unregistration
                        SetApplicationAccessConfiguration(device, appProperties.WebApplicationUseSSL, GetRegistrationName(properties.ApplicationName), Xerox.AccessConfigApp.AccessConfigService.AccessDisplayType.xeOPEN);
                    }
                    else
                    {
                        result.Success = false;
                        result.Code = 509;
                        LogVerbose(6004, string.Format("Failure to unregister {0} from device {1} at {2}.", properties.ApplicationName, ((IDeviceConfiguration)device).Name, device.Address));
                    }
                    

                }
                else
                {
                    result.Success = true;
                    result.Code = 106;
                    LogInformation("Authentication is not registered on this device: {0}", device.Address);
                }
                
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Code = 504;
                LogError(ex);
            }
            return result;
        }

        /// <summary>
        /// Parses both property sets and then runs the validating private overload, so validation
        /// codes 513, 514 and 518 pass through unchanged.
        /// </summary>
        internal static IDeviceActionResult RegisterAccounting(IDevice device, IApplicationProfile applicationProfile)
        {
            IDeviceActionResult result = new DeviceActionResult();
            try
            {
                DeviceProperties properties = GetDeviceProperties(device);
                ApplicationProperties appProperties = GetApplicationProperties(applicationProfile);

                result = RegisterAccounting(device, properties, appProperties);
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Code = 504;
                LogError(ex);
            }
            return result;
        }
        /// <summary>
        /// Needs only the device address and web credentials; it reports 105 on success and 508
        /// when the helper returns false, regardless of the profile.
        /// </summary>
        internal static IDeviceActionResult UnRegisterAccounting(IDevice device, IApplicationProfile applicationProfile)
        {
            IDeviceActionResult result = new DeviceActionResult();
            try
            {
                bool isSuccessful = AuthorityHelper.AccountingRegistrationHelper.UnRegisterAccounting(device.Address, ((IDeviceConfiguration)device).Username, ((IDeviceConfiguration)device).Password, new Helper.Logger(LogVerbose));
                if (isSuccessful)
                {
                    result.Success = true;
                    result.Code = 105;
                    LogInformation("Accounting unregistration succeeded {0}", device.Address);
                }
                else
                {
                    result.Success = false;
                    result.Code = 508;
                    LogInformation("Accounting unregistration failed {0}", device.Address);
                }
            }
            catch (Exception ex)
            {
                result.Success = false;
                result.Code = 504;
                LogError(ex);
            }
            return result;
        }
    }
}
