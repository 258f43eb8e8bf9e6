/*
 * Initializes one plugin, builds its Device and ApplicationProfile with default property values,
 * and applies the "Name=Value" settings on top. Actions and status requests are then forwarded to
 * the plugin.
 */
using QuaveVio.DeviceManagement.Contracts;
using QuaveVio.DeviceManagement.Model;
using QuaveVio.DeviceManagement.Plugins.XeroxEx;
using System.Collections.Generic;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace XeroxEx.Tests
{
    /// <summary>Drives the plugin as the server does: a device and an application profile built from the plugin's own definitions.</summary>
    public class PluginDriver
    {
        public readonly XeroxEipDeviceEx Plugin = new XeroxEipDeviceEx();
        public readonly Device Device;
        public readonly ApplicationProfile Profile;

        public PluginDriver(string address, params string[] settings)
        {
            Plugin.Initialization();
            List<IProperty> appProperties = Plugin.ApplicationDefinition.Properties.Select(Create).ToList();
            // Username and password are fixed unless a "Password" setting overrides the password.
            Device = new Device { Id = 1, Name = address, Address = address, Username = "admin", Password = "1111", Properties = Plugin.Properties.Select(Create).ToList() };
            Profile = new ApplicationProfile { Properties = appProperties };
            // Splits only at the first '=', so "OMServerAddress=" gives an empty value and a value
            // may contain '='.
            foreach (string[] setting in settings.Select(s => s.Split(new[] { '=' }, 2)))
            {
                // The password is a field of Device, not a property, so it is set directly.
                if (setting[0] == "Password")
                {
                    Device.Password = setting[1];
                    continue;
                }
                // Device properties are searched before profile ones, so a name found in both sets
                // the device property.
                IProperty property = Device.Properties.Concat(appProperties).FirstOrDefault(p => p.Name == setting[0]);
                if (property == null)
                {
                    // An unknown name becomes a new profile property whose definition has only
                    // that name.
                    appProperties.Add(property = Create(new PropertyDefinition { Name = setting[0] }));
                }
                property.Value = setting[1];
            }
        }

        public IDeviceActionResult Perform(string action)
        {
            // Progress reports are ignored.
            return Plugin.PerformAction(new DeviceAction { Name = action }, Device, Profile, (percent, text) => { });
        }

        public IDeviceStatus Status()
        {
            // Status takes only the device, so profile settings do not affect it.
            return Plugin.GetStatus(Device);
        }

        static IProperty Create(IPropertyDefinition definition)
        {
            return new Property { Definition = definition, Value = definition.DefaultValue };
        }
    }
}
