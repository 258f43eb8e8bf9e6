/*
 * Exposes a printer device type to a device-management host. The constructor builds a fixed
 * catalogue of actions, device-group properties and application-profile properties. Initialization
 * passes the logger and assembly path to the static XeroxRegistrationHelper and loads the plugin's
 * configuration section. PerformAction and GetStatus hand one device at a time to that helper.
 * Before each helper call, the device address joins a process-wide set, and SSLCheck is installed
 * as the global certificate callback, so HTTPS requests to any address recorded so far are
 * accepted despite certificate policy errors. The property hooks hide SNMP fields that the chosen
 * SNMP version does not use.
 */
using QuaveVio.DeviceManagement.Contracts;
using QuaveVio.DeviceManagement.Model;
using QuaveVio.DeviceManagement.Plugins.NEUF;
using QuaveVio.DeviceManagement.Plugins.XeroxEx.Resources;
using QuaveVio.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Resources;
using System.Security.Cryptography.X509Certificates;

namespace QuaveVio.DeviceManagement.Plugins.XeroxEx
{
    public class XeroxEipDeviceEx : IHavePropertyChangeEvents, IPlugin, IDeviceType, IDisposable
    {
        /// <summary>
        /// Filled by Initialization from the plugin's own .config file; stays null until
        /// Initialization has run.
        /// </summary>
        XeroxExConfigurationSection _configSection;
        /// <summary>
        /// Backing field for Logger. It may be null, and the Log helpers below then write nothing.
        /// </summary>
        IAppLog logger;
        /// <summary>
        /// Static, so it is shared by every instance and every thread; every access locks on the
        /// set itself because SSLCheck runs on whichever thread raises the certificate callback.
        /// The comparer makes "Printer1" and "printer1" one entry, and nothing here ever removes an
        /// entry, so the set only grows for the life of the process.
        /// </summary>
        static readonly HashSet<string> deviceHosts = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Builds only in-memory definitions for the host to display; no device or network I/O
        /// happens here apart from resolving the local IPv4 address for the defaults further down.
        /// </summary>
        public XeroxEipDeviceEx()
        {
            Id = 0;
            Name = "XeroxEIP";
            Organization = "Xerox";

            // PerformAction dispatches on Name lowercased, not on Id, so a renamed entry must be
            // matched by a case label there or it ends in the unsupported-action branch.
            Actions = new List<IDeviceAction>
            {
                new DeviceAction() {Id= 1, Name = "RegisterApplication", DisplayName=Strings.RegisterApplication, Enabled = true },
                new DeviceAction() {Id=2, Name = "UnregisterApplication", DisplayName = Strings.UnregisterApplication, Enabled = true },
                new DeviceAction() {Id = 3, Name = "RegisterAccounting", DisplayName=Strings.RegisterAccounting, Enabled = true},
                new DeviceAction() {Id = 4,Name = "UnregisterAccounting", DisplayName= Strings.UnregisterAccounting, Enabled = true},
                new DeviceAction() {Id = 5, Name = "RegisterAuthentication", DisplayName = Strings.RegisterAuthentication, Enabled = true},
                new DeviceAction() {Id = 6, Name = "UnregisterAuthentication", DisplayName=Strings.UnregisterAuthentication, Enabled = true},
                new DeviceAction() {Id = 7, Name = "Restart", DisplayName = Strings.Restart, Enabled = true}
            };

            // Device-group settings shown for each device. Their names are looked up as strings by
            // ProcessDeviceProperties, and presumably by XeroxRegistrationHelper as well, so
            // renaming one breaks that lookup.
            Properties = new List<IPropertyDefinition>
            {
                new PropertyDefinition() {
                    Name = "ApplicationName",
                    DisplayName = Strings.ApplicationName,
                    DataType = DataType.Text,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue ="Fabrikam",
                    Enabled = true,
                    Required = true
                },
                new PropertyDefinition() {
                    Name = "EnablePrintRelease",
                    DisplayName = Strings.EnablePrintRelease,
                    DataType = DataType.Boolean,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue ="FALSE",
                    Enabled = true,
                    Required = true
                },
                new PropertyDefinition() {
                    Name   = "DestinationSpecificPrint",
                    DisplayName = Strings.DestinationSpecificPrint,
                    DataType = DataType.Boolean,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue ="FALSE",
                    Enabled = true,
                    Required = true
                },
                new PropertyDefinition() {
                    Name = "EnableScan",
                    DisplayName = Strings.EnableScan,
                    DataType = DataType.Boolean,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue="FALSE",
                    Enabled = true,
                    Required = true
                },
                new PropertyDefinition()
                {
                    Name="SNMPVersion",
                    DisplayName=Strings.SNMPVersion,
                    DataType = DataType.Text,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue="SNMPV1V2",
                    SelectOptions = new List<IPropertyOption>()
                    {
                        new PropertyOption("SNMPV1V2"),
                        new PropertyOption("SNMPV3")
                    },
                    Enabled = true,
                    Required = true,
                    HasChangeEvent = true
                },
                new PropertyDefinition()
                {
                    Name = "SNMPGET",
                    DisplayName = Strings.SNMPGET,
                    DataType = DataType.Text,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue ="public",
                    Enabled = true,
                    Required = true
                },
                new PropertyDefinition()
                {
                    Name ="SNMPSET",
                    DisplayName=Strings.SNMPSET,
                    DataType = DataType.Text,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue = "private",
                    Enabled = true,
                    Required = true
                },
                new PropertyDefinition()
                {
                    Name = "SNMPUser",
                    DisplayName = Strings.SNMPUser,
                    DataType = DataType.Text,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue = "Xadmin",
                    Enabled = true,
                    Required = true,
                    UIHint = UIHintType.Email
                },
                new PropertyDefinition()
                {
                    Name ="SNMPSecurity",
                    DisplayName = Strings.SNMPSecurity,
                    DataType = DataType.Text,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue = "MD5/DES",
                    SelectOptions = new List<IPropertyOption>()
                    {
                        new PropertyOption("MD5/DES"),
                        new PropertyOption("SHA1/AES-128")
                    },
                    Enabled = true,
                    Required = true
                },
                new PropertyDefinition()
                {
                    Name = "SNMPAUTH",
                    DisplayName = Strings.SNMPAUTH,
                    DataType = DataType.Text,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue = "12345678",
                    Enabled = true,
                    Required = true,
                    UIHint = UIHintType.Password
                },
                new PropertyDefinition()
                {
                    Name = "SNMPENCR",
                    DisplayName = Strings.SNMPENCR,
                    DataType = DataType.Text,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue = "12345678",
                    Enabled = true,
                    Required = true,
                    UIHint = UIHintType.Password
                },
                new PropertyDefinition()
                {
                    Name = "SNMPTimeout",
                    DisplayName = Strings.SNMPTimeout,
                    DataType = DataType.Number,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue = "5",
                    Enabled = true,
                    Required = true
                },
                new PropertyDefinition()
                {
                    Name = "DefaultFunctionality",
                    DisplayName = Strings.DefaultFunctionality,
                    DataType = DataType.Text,
                    Scope = ScopeType.DeviceGroup,
                    DefaultValue = "AutoStore",
                    SelectOptions = new List<IPropertyOption>()
                    {
                        new PropertyOption("AutoStore"),
                        new PropertyOption("OutputManager")
                    },
                    Enabled = true,
                    Required = true
                }
            };

            //Render the url with values
            String ip = Helper.IpHelper.GetIPv4Address(System.Environment.MachineName);
            String url = String.Format("http://{0}:{1}", ip, 8068);

            // Settings that belong to the application profile. ASServerAddress and OMServerAddress
            // default to the same local IP, and OMServerUri defaults to the url built above.
            ApplicationDefinition = new ApplicationProfileType()
            {
                Name = "XeroxEIP",
                Properties = new List<IPropertyDefinition>()
                {
                    new PropertyDefinition()
                    {
                        Name="ASServerAddress",
                        DisplayName=Strings.ASServerAddress,
                        Required = false,
                        Scope=ScopeType.DeviceGroup,
                        DataType=DataType.Text,
                        UIHint=UIHintType.IPAddress,
                        DefaultValue = ip,
                        Enabled = true
                    },
                    new PropertyDefinition()
                    {
                        Name="ActivePrintManager",
                        DisplayName = Strings.ActivePrintManager,
                        DataType = DataType.Text,
                        Scope = ScopeType.ApplicationProfile,
                        DefaultValue = "OM",
                        SelectOptions = new List<IPropertyOption>()
                        {
                            new PropertyOption("OM"),
                            new PropertyOption("Equitrac")
                        },
                        Enabled = true,
                        Required = true
                    },
                    new PropertyDefinition()
                    {
                        Name="OMServerAddress",
                        DisplayName=Strings.PrintServerAddress,
                        Required = false,
                        Scope=ScopeType.DeviceGroup,
                        DataType=DataType.Text,
                        UIHint=UIHintType.IPAddress,
                        DefaultValue = ip,
                        Enabled = true
                    },
                    new PropertyDefinition()
                    {
                        Name="OMServerUri",
                        DisplayName= Strings.PrintServerUri,
                        Required = false,
                        Scope=ScopeType.DeviceGroup,
                        DataType=DataType.Text,
                        UIHint=UIHintType.Email,
                        DefaultValue = url,
                        Enabled = true
                    },
                    new PropertyDefinition()
                    {
                        Name = "WebApplicationPort",
                        DisplayName=Strings.WebApplicationPort,
                        Required = true,
                        Scope = ScopeType.DeviceGroup,
                        DataType = DataType.Number,
                        UIHint = UIHintType.Email,
                        DefaultValue = "3241",
                        Enabled = true
                    },
                    new PropertyDefinition()
                    {
                        Name = "WebApplicationUseSSL",
                        DisplayName = Strings.WebApplicationUseSSL,
                        Required = true,
                        Scope = ScopeType.DeviceGroup,
                        DataType = DataType.Boolean,
                        UIHint = UIHintType.Email,
                        DefaultValue = "FALSE",
                        Enabled = true
                    },
                    new PropertyDefinition()
                    {
                        Name = "ApplicationTimeout",
                        DisplayName = Strings.ApplicationTimeout,
                        DataType = DataType.Number,
                        Scope = ScopeType.DeviceGroup,
                        DefaultValue = "60",
                        Enabled = true,
                        Required = true
                    }
                }
            };
        }

        /// <summary>
        /// Must be called after Logger is assigned, because the current Logger is copied into the
        /// static helper here; a logger set later does not reach the helper. Throws PluginException
        /// when the configuration section cannot be loaded.
        /// </summary>
        public void Initialization()
        {
            // These are static fields, so the most recently initialized instance decides the
            // logger and path that all instances use through the helper.
            XeroxRegistrationHelper.Logger = Logger;
            XeroxRegistrationHelper.ExePath = GetType().Assembly.Location;

            LogInformation("Initializing Xerox EIP device plugin");

            Configuration config = ConfigurationHelper.GetPluginConfiguration(typeof(XeroxEipDeviceEx));
            // The 'as' cast yields null both when the section is absent and when it is registered
            // with a different type, and both cases take the error path below.
            _configSection = config.GetSection("xeroxExConfiguration") as XeroxExConfigurationSection;

            if (_configSection == null)
            {
                LogError("Configuration for plugin XeroxEx was not loaded. Is the .config file missing?");
                // The error is logged before throwing so the cause still reaches the log when the
                // host only reports the exception.
                throw new PluginException("Configuration for plugin XeroxEx was not loaded.");
            }

            LogInformation("EIP device plugin has initialized.");
        }

        /// <summary>
        /// Prefixes every message so plugin lines can be told apart in a shared log; args are
        /// format arguments for message, as in "Action: {0}".
        /// </summary>
        void LogInformation(string message, params object[] args)
        {
            if (Logger != null)
            {
                Logger.LogInformation("Xerox - " + message, args);
            }
        }

        /// <summary>
        /// Same prefixing and null-logger behaviour as LogInformation, but at error level.
        /// </summary>
        void LogError(string message, params object[] args)
        {
            if (Logger != null)
            {
                Logger.LogError("Xerox - " + message, args);
            }
        }

        /// <summary>
        /// Runs one action against one device. The helper is first given the device's properties,
        /// then the device address is trusted for TLS, then the named helper method runs. The
        /// callback is in place before the helper makes requests. The result always gets this
        /// device's Id, and its Success and Code are logged.
        /// </summary>
        public IDeviceActionResult PerformAction(IDeviceAction actionId, IDevice device, IApplicationProfile applicationProfile, Action<int, string> progressUpdateCallback)
        {
            LogInformation("Action: {0}", actionId.Name);

            // Called before any action so the helper works with the current device's settings. Its
            // return value is not used here.
            XeroxRegistrationHelper.GetDeviceProperties(device);

            // Recording the address before the helper sends HTTPS requests lets SSLCheck accept
            // this device's certificate.
            lock (deviceHosts) { deviceHosts.Add(device.Address); }
            // ServicePointManager's callback is process-wide, so this assignment affects every
            // HttpWebRequest in the application domain, not just device calls; each call
            // re-installs the same static method.
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(SSLCheck);

            IDeviceActionResult results;
            // Lowercasing makes the match case-insensitive, so "Restart" and "RESTART" both reach
            // the restart branch.
            switch (actionId.Name.ToLower())
            {
                case "registerapplication":
                    results = XeroxRegistrationHelper.RegisterApplication(device, applicationProfile);
                    break;
                case "unregisterapplication":
                    results = XeroxRegistrationHelper.UnRegisterApplication(device, applicationProfile);
                    break;
                case "registerauthentication":
                    results = XeroxRegistrationHelper.RegisterAuthentication(device, applicationProfile);
                    break;
                case "unregisterauthentication":
                    results = XeroxRegistrationHelper.UnRegisterAuthentication(device, applicationProfile);
                    break;
                case "registeraccounting":
                    results = XeroxRegistrationHelper.RegisterAccounting(device, applicationProfile);
                    break;
                case "unregisteraccounting":
                    results = XeroxRegistrationHelper.UnRegisterAccounting(device, applicationProfile);
                    break;
                case "restart":
                    results = XeroxRegistrationHelper.Restart(device, applicationProfile);
                    break;
                // An unknown action name is reported as a failed result with Code 500 rather than
                // an exception.
                default:
                    results = new DeviceActionResult();
                    results.Success = false;
                    results.Code = 500;
                    LogError("Unsupported action: " + actionId.Name);
                    break;
            }

            // Set here, not inside the helper, so every branch, including the unsupported one,
            // reports the device it ran against.
            results.DeviceId = device.Id;

            LogInformation("Success: {0}", results.Success);
            LogInformation("Code: {0}", results.Code);

            return results;
        }

        /// <summary>
        /// Follows the same setup order as PerformAction: load the device properties, trust the
        /// device address, install the callback, then query. It logs Success, Code and Message
        /// before returning the helper's result unchanged.
        /// </summary>
        public IDeviceStatus GetStatus(IDevice device)
        {
            LogInformation("GetStatus");

            XeroxRegistrationHelper.GetDeviceProperties(device);

            lock (deviceHosts) { deviceHosts.Add(device.Address); }
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(SSLCheck);

            IDeviceStatus results = XeroxRegistrationHelper.GetStatus(device);

            LogInformation("Success: {0}", results.Success);
            LogInformation("Code: {0}", results.Code);
            LogInformation(results.Message ?? "");

            return results;
        }

        /// <summary>
        /// Releases nothing: the recorded device hosts and the global certificate callback stay in
        /// place after disposal.
        /// </summary>
        public void Dispose()
        {
        }

        #region IPlugin

        /// <summary>
        /// Assigned by the host; Initialization reads it, so assign it first.
        /// </summary>
        public IAppLog Logger
        {
            get { return logger; }
            set { logger = value; }
        }

        /// <summary>
        /// Points the host at the localized string table that supplies every DisplayName used in
        /// the constructor.
        /// </summary>
        public ResourceManager Resources
        {
            get { return Strings.ResourceManager; }
        }

        public Int32 Id { get; set; }
        public String Name { get; set; }
        public String Organization { get; set; }
        public IApplicationProfileType ApplicationDefinition { get; set; }
        /// <summary>
        /// Kept private so the display name is reachable only through the explicit
        /// IDeviceType.DisplayName implementation below.
        /// </summary>
        private string DisplayName { get; set; }
        public IEnumerable<IDeviceAction> Actions { get; set; }
        public IEnumerable<IPropertyDefinition> Properties { get; set; }
        public bool Enabled { get; set; }
        public String Timestamp { get; set; }

        String IDeviceType.DisplayName
        {
            get { return DisplayName; }
            set { DisplayName = value; }
        }
        #endregion IPlugin

        #region PropertyChange
        /// <summary>
        /// changedProperty is not consulted; the full property list is returned as a new list, with
        /// nothing hidden.
        /// </summary>
        public List<IProperty> OnApplicationProfilePropertyChange(IApplicationProfile appProfile, string changedProperty)
        {
            return ProcessAppProperties(appProfile.Properties);
        }

        /// <summary>
        /// Returns the profile's properties unchanged; no SNMP visibility rules apply at profile
        /// level.
        /// </summary>
        public List<IProperty> OnBeforeValidateApplicationProfileProperties(IApplicationProfile appProfile)
        {
            return appProfile.Properties.ToList();
        }
        /// <summary>
        /// Group and device hooks all go through ProcessDeviceProperties, so the SNMP fields are
        /// hidden the same way when editing, on change and before validation.
        /// </summary>
        public List<IProperty> OnBeforeValidateDeviceGroupProperties(IDeviceGroup deviceGroup, IApplicationProfile appProfile)
        {
            return ProcessDeviceProperties(deviceGroup.Properties, appProfile.Properties);
        }

        public List<IProperty> OnBeforeValidateDeviceProperties(IDevice device, IApplicationProfile appProfile)
        {
            return ProcessDeviceProperties(device.Properties, appProfile.Properties);
        }

        public List<IProperty> OnDeviceGroupPropertyChange(IDeviceGroup deviceGroup, IApplicationProfile appProfile, string changedProperty)
        {
            return ProcessDeviceProperties(deviceGroup.Properties, appProfile.Properties);
        }


        public List<IProperty> OnDevicePropertyChange(IDevice device, IApplicationProfile appProfile, string changedProperty)
        {
            return ProcessDeviceProperties(device.Properties, appProfile.Properties);
        }

        public List<IProperty> OnEditApplicationProfile(IApplicationProfile appProfile)
        {
            return ProcessAppProperties(appProfile.Properties);
        }

        public List<IProperty> OnEditDevice(IDevice device, IApplicationProfile appProfile)
        {
            return ProcessDeviceProperties(device.Properties, appProfile.Properties);
        }

        public List<IProperty> OnEditDeviceGroup(IDeviceGroup deviceGroup, IApplicationProfile appProfile)
        {
            return ProcessDeviceProperties(deviceGroup.Properties, appProfile.Properties);
        }

        /// <summary>
        /// Copies the properties into a new list without changing any of them.
        /// </summary>
        private static List<IProperty> ProcessAppProperties(IEnumerable<IProperty> appProperties)
        {
            return appProperties.ToList();
        }

        /// <summary>
        /// Works on a new list of the incoming property objects. When no property is named
        /// SNMPVersion, the list comes back unchanged. Otherwise the fields for the SNMP version
        /// not in use are hidden through NEUF.Helper.HideAll.
        /// </summary>
        private static List<IProperty> ProcessDeviceProperties(IEnumerable<IProperty> deviceProperties, IEnumerable<IProperty> appProperties)
        {
            var configProperties = deviceProperties.ToList();

            // The version is found by the property's own Name, while the fields to hide are
            // matched by Definition.Name; both must carry the same strings used in the
            // constructor.
            IProperty snmpVersion = configProperties.FirstOrDefault(p => p.Name.Equals("SNMPVersion"));
            if (snmpVersion != null)
            {
                // An exact, case-sensitive comparison: only "SNMPV1V2" takes this branch, and any
                // other value, such as "SNMPV3" or "snmpv1v2", hides the community strings
                // instead.
                if (snmpVersion.Value.Equals("SNMPV1V2"))
                {
                    // Version 1/2c uses community strings only, so the v3 user, security, auth and
                    // encryption fields are hidden.
                    NEUF.Helper.HideAll(configProperties, p => p.Definition.Name.Equals("SNMPUser"));
                    NEUF.Helper.HideAll(configProperties, p => p.Definition.Name.Equals("SNMPSecurity"));
                    NEUF.Helper.HideAll(configProperties, p => p.Definition.Name.Equals("SNMPAUTH"));
                    NEUF.Helper.HideAll(configProperties, p => p.Definition.Name.Equals("SNMPENCR"));
                }
                else
                {
                    // Version 3 uses user-based credentials, so the GET and SET community strings
                    // are hidden.
                    NEUF.Helper.HideAll(configProperties, p => p.Definition.Name.Equals("SNMPGET"));
                    NEUF.Helper.HideAll(configProperties, p => p.Definition.Name.Equals("SNMPSET"));
                }
            }
            return configProperties;
        }
        #endregion

        /// <summary>
        /// Certificate callback installed by PerformAction and GetStatus. It accepts any
        /// certificate without policy errors. It also accepts a certificate with errors when the
        /// request is an HttpWebRequest whose host was recorded in deviceHosts.
        /// </summary>
        public static Boolean SSLCheck(Object sender,
                                         X509Certificate certificate,
                                         X509Chain chain,
                                         SslPolicyErrors sslPolicyErrors)
        {
            // Senders that are not HttpWebRequest leave request null, so those connections pass
            // only when there are no policy errors.
            HttpWebRequest request = sender as HttpWebRequest;
            lock (deviceHosts)
            {
                return sslPolicyErrors == SslPolicyErrors.None || (request != null && deviceHosts.Contains(request.RequestUri.Host));
            }
        }
    }
}
