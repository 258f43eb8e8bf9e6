/*
 * Checks the plugin on its own, without the device: Initialization needs the .config file beside
 * the assembly. Other tests check the action list, property count and resource strings, which
 * properties editing hides for each SNMP version, and the codes returned for an unknown action and
 * for an unresolvable device name.
 */
using QuaveVio.DeviceManagement.Contracts;
using QuaveVio.DeviceManagement.Plugins.XeroxEx;
using System.IO;
using System.Linq;
using Xunit;

namespace XeroxEx.Tests
{
    public class PluginTests
    {
        [Fact]
        public void InitializationNeedsThePluginConfiguration()
        {
            // Initialization must succeed while the file is present, so the later throw can only
            // come from its absence.
            new XeroxEipDeviceEx().Initialization();

            string config = typeof(XeroxEipDeviceEx).Assembly.Location + ".config";
            // Moves the config aside; the finally block puts it back even if the assertion fails,
            // since other tests initialize the plugin too.
            File.Move(config, config + ".away");
            try
            {
                Assert.Throws<PluginException>(() => new XeroxEipDeviceEx().Initialization());
            }
            finally
            {
                File.Move(config + ".away", config);
            }
        }

        [Fact]
        public void DescribesActionsPropertiesAndMessagesFromResources()
        {
            XeroxEipDeviceEx plugin = new PluginDriver("nodevice.invalid").Plugin;
            IDeviceType type = plugin;

            // Sequence equality also checks the order of the actions.
            Assert.Equal(new[] { "RegisterApplication", "UnregisterApplication", "RegisterAccounting", "UnregisterAccounting", "RegisterAuthentication", "UnregisterAuthentication", "Restart" },
                type.Actions.Select(a => a.Name));
            Assert.Equal("Register Application", ((QuaveVio.DeviceManagement.Model.DeviceAction)type.Actions.First()).DisplayName);
            Assert.Equal(13, type.Properties.Count());
            Assert.Contains(type.ApplicationDefinition.Properties, p => p.Name == "OMServerUri" && p.DefaultValue.EndsWith(":8068"));
            Assert.Equal("Invalid Print Server Type", plugin.Resources.GetString("ErrorMessage_518"));
        }

        [Fact]
        public void EditHidesThePropertiesOfTheOtherSnmpVersion()
        {
            PluginDriver v1 = new PluginDriver("nodevice.invalid");
            // With the default SNMP version the four v3 properties are hidden; with SNMPV3 only
            // SNMPGET and SNMPSET are hidden.
            Assert.Equal(new[] { "SNMPUser", "SNMPSecurity", "SNMPAUTH", "SNMPENCR" },
                v1.Plugin.OnEditDevice(v1.Device, v1.Profile).Where(p => p.Hidden).Select(p => p.Name));

            PluginDriver v3 = new PluginDriver("nodevice.invalid", "SNMPVersion=SNMPV3");
            Assert.Equal(new[] { "SNMPGET", "SNMPSET" },
                v3.Plugin.OnEditDevice(v3.Device, v3.Profile).Where(p => p.Hidden).Select(p => p.Name));
        }

        [Fact]
        public void UnknownActionFails()
        {
            // "Reboot" is not among the plugin's actions; the failure still carries the device id
            // 1 that PluginDriver sets.
            IDeviceActionResult result = new PluginDriver("nodevice.invalid").Perform("Reboot");

            Assert.False(result.Success);
            Assert.Equal(500, result.Code);
            Assert.Equal(1, result.DeviceId);
        }

        [Fact]
        public void StatusOfAnUnknownDeviceNameFails()
        {
            // A name under ".invalid" can never resolve, and the failure message must name it.
            IDeviceStatus status = new PluginDriver("nodevice.invalid").Status();

            Assert.False(status.Success);
            Assert.Equal(504, status.Code);
            Assert.Contains("nodevice.invalid", status.Message);
        }
    }
}
