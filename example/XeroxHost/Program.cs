// The example host: creates the XeroxEx plugin, builds a device and an application profile from
// the plugin's own definitions, and runs one action, Status or Edit against a device address.
// Usage: XeroxHost.exe <device-address> <ActionName|Status|Edit> [Name=Value ...]
using QuaveVio.DeviceManagement.Contracts;
using QuaveVio.DeviceManagement.Model;
using QuaveVio.DeviceManagement.Plugins.XeroxEx;
using QuaveVio.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace XeroxHost
{
    /// <summary>
    /// Sends each log call to the console as one line that starts with the level. The message goes
    /// through string.Format only when arguments are given, so a message with no arguments is
    /// printed unchanged even if it contains braces.
    /// </summary>
    class ConsoleLog : IAppLog
    {
        public void LogInformation(string message, params object[] args) { Write("INFO", message, args); }
        public void LogVerbose(string message, params object[] args) { Write("VERBOSE", message, args); }
        public void LogError(string message, params object[] args) { Write("ERROR", message, args); }
        public void LogError(Exception ex) { Console.WriteLine("ERROR " + ex); }

        static void Write(string level, string message, object[] args)
        {
            // For example, Write("INFO", "Got {0}", new object[] { 5 }) prints "INFO Got 5".
            Console.WriteLine(level + " " + (args.Length > 0 ? string.Format(message, args) : message));
        }
    }

    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("Usage: XeroxHost.exe <device-address> <ActionName|Status|Edit> [Name=Value ...]");
                // The exit code is 2 for a usage error, 1 when the request fails and 0 when it
                // succeeds.
                return 2;
            }
            // Each argument is split at its first '=' only, so "Community=a=b" gives the value
            // "a=b". An argument with no '=' gets an empty value. A name given twice makes
            // ToDictionary throw.
            Dictionary<string, string> settings = args.Skip(2).Select(a => a.Split(new[] { '=' }, 2))
                .ToDictionary(pair => pair[0], pair => pair.Length > 1 ? pair[1] : string.Empty);

            XeroxEipDeviceEx plugin = new XeroxEipDeviceEx();
            plugin.Logger = new ConsoleLog();
            plugin.Initialization();

            // Each definition becomes a property that starts with the definition's default value.
            List<IProperty> deviceProperties = plugin.Properties.Select(Create).ToList();
            List<IProperty> appProperties = plugin.ApplicationDefinition.Properties.Select(Create).ToList();
            // Username and Password are left out of the property lists because they fill the
            // Device's own fields below.
            foreach (KeyValuePair<string, string> setting in settings.Where(s => s.Key != "Username" && s.Key != "Password"))
            {
                // Device properties are searched before application properties, so a name found in
                // both lists sets the device one.
                IProperty property = deviceProperties.Concat(appProperties).FirstOrDefault(p => p.Name == setting.Key);
                if (property == null)
                {
                    // A name that the plugin does not define becomes an extra application property
                    // with a bare definition.
                    property = Create(new PropertyDefinition { Name = setting.Key });
                    appProperties.Add(property);
                }
                property.Value = setting.Value;
            }

            // The first argument is both the name and the address. The credentials fall back to
            // admin and 1111 when they are not given.
            Device device = new Device
            {
                Id = 1,
                Name = args[0],
                Address = args[0],
                Username = settings.ContainsKey("Username") ? settings["Username"] : "admin",
                Password = settings.ContainsKey("Password") ? settings["Password"] : "1111",
                Properties = deviceProperties
            };
            ApplicationProfile profile = new ApplicationProfile { Properties = appProperties };

            bool success;
            int code;
            string message = null;
            switch (args[1])
            {
                case "Status":
                    IDeviceStatus status = plugin.GetStatus(device);
                    success = status.Success;
                    code = status.Code;
                    message = status.Message;
                    break;
                case "Edit":
                    foreach (IProperty property in plugin.OnEditDevice(device, profile))
                    {
                        Console.WriteLine("{0} = {1}{2}", property.Name, property.Value, property.Hidden ? " (hidden)" : "");
                    }
                    // Edit only lists the properties it gets back, so it always reports success
                    // with code 0.
                    success = true;
                    code = 0;
                    break;
                default:
                    // Any second argument other than Status or Edit is sent as an action name. The
                    // progress callback throws its reports away.
                    IDeviceActionResult result = plugin.PerformAction(new DeviceAction { Name = args[1] }, device, profile, (percent, text) => { });
                    success = result.Success;
                    code = result.Code;
                    break;
            }

            // The resource key depends on the code's range: 500 and above is an error, 108 to 499
            // a status, and anything lower a success. For example, 0 looks up "SuccessMessage_0"
            // and 512 looks up "ErrorMessage_512".
            string key = code >= 500 ? "ErrorMessage_" : code >= 108 ? "StatusMessage_" : "SuccessMessage_";
            Console.WriteLine("Success: {0}", success);
            Console.WriteLine("Code {0}: {1}", code, plugin.Resources.GetString(key + code));
            // Only the Status branch sets a message.
            if (message != null)
            {
                Console.WriteLine(message);
            }
            return success ? 0 : 1;
        }

        static IProperty Create(IPropertyDefinition definition)
        {
            return new Property { Definition = definition, Value = definition.DefaultValue };
        }
    }
}
