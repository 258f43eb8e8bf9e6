/*
 * Exercises the plugin's authentication actions and Restart against the running device process
 * shared by the "Device" collection, using fresh PluginDriver instances built from "Name=Value"
 * settings. The base constructor resets the device first, so a test registers whatever it needs
 * itself. It then takes an output mark so that only lines printed by the action under test are
 * searched. Results are checked by action code, status code and status message text. Restart is
 * also checked by reading an SNMP variable straight from the device.
 */
using Lextm.SharpSnmpLib;
using Lextm.SharpSnmpLib.Messaging;
using QuaveVio.DeviceManagement.Contracts;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Xunit;

namespace XeroxEx.Tests
{
    [Collection("Device")]
    public class AuthenticationTests : DeviceTests
    {
        /// <summary>
        /// The Restart test reads this OID over SNMPv1 to see what the plugin wrote to it.
        /// </summary>
        const string ResetDeviceOID = "1.3.6.1.2.1.43.5.1.1.3.1";
        public AuthenticationTests(DeviceFixture device) : base(device)
        {
        }

        /// <summary>
        /// Runs once per SNMP version, so both the v1/v2 and the v3 paths are used for registration
        /// and for the status read.
        /// </summary>
        [Theory]
        [InlineData("SNMPVersion=SNMPV1V2")]
        [InlineData("SNMPVersion=SNMPV3")]
        public void RegisterAuthenticationPointsTheDeviceAtTheServerAndLocksTheApplication(string version)
        {
            // Registers the application first, so authentication has an application entry to lock;
            // the test stops here unless that step returns 101.
            Assert.Equal(101, Driver("EnableScan=TRUE", "WebApplicationUseSSL=TRUE").Perform("RegisterApplication").Code);

            // Output count before the action, so Lines(mark) below searches only lines printed
            // from here on.
            int mark = device.Mark();
            // The status below reports this loopback server address with port 3241, and with SSL
            // on the expected request line is https.
            IDeviceActionResult result = Driver(version, "WebApplicationUseSSL=TRUE", "ASServerAddress=127.0.0.1").Perform("RegisterAuthentication");

            Assert.True(result.Success);
            Assert.Equal(103, result.Code);
            Assert.Contains("https SetAccessConfigInfoRequest " + DeviceFixture.RegistrationName + " xeLOCKED", device.Lines(mark));
            // A fresh driver carrying only the version setting, so the values checked below come
            // from the device.
            IDeviceStatus status = Driver(version).Status();
            Assert.Equal(113, status.Code);
            Assert.Contains("Authentication Enabled: True", status.Message);
            Assert.Contains("Web Server Address: 127.0.0.1:3241", status.Message);
            Assert.Contains("ServerAddress url Path: ASXeroxEIPWeb20/AuthenticationServer.asmx", status.Message);
            Assert.Contains("Default Title: Normenex Authentication", status.Message);
            Assert.Contains("Default Prompt: Please swipe your card or select alternate login", status.Message);
        }

        /// <summary>
        /// Each row pairs a failure code with its settings: none at all gives 512, TLS with
        /// PrintServerType=None gives 518, an emptied OMServerAddress gives 513, and a wrong SNMPv3
        /// auth password gives 506.
        /// </summary>
        [Theory]
        [InlineData(512)]
        [InlineData(518, "WebApplicationUseSSL=TRUE", "PrintServerType=None")]
        [InlineData(513, "WebApplicationUseSSL=TRUE", "OMServerAddress=")]
        [InlineData(506, "WebApplicationUseSSL=TRUE", "SNMPVersion=SNMPV3", "SNMPAUTH=wrongpass")]
        public void RegisterAuthenticationFailsWithoutTlsCompleteSettingsOrTheSnmpPassword(int code, params string[] settings)
        {
            IDeviceActionResult result = Driver(settings).Perform("RegisterAuthentication");

            Assert.False(result.Success);
            Assert.Equal(code, result.Code);
            // 108 is the status right after Reset, which shows the failed registration left
            // nothing on the device.
            Assert.Equal(108, Driver().Status().Code);
        }

        [Theory]
        [InlineData("SNMPVersion=SNMPV1V2")]
        [InlineData("SNMPVersion=SNMPV3")]
        public void UnregisterAuthenticationRestoresLocalLogonAndOpensTheApplication(string version)
        {
            // Both registrations are set up first, so the unregister step has something to undo.
            Assert.Equal(101, Driver("EnableScan=TRUE").Perform("RegisterApplication").Code);
            Assert.Equal(103, Driver("WebApplicationUseSSL=TRUE").Perform("RegisterAuthentication").Code);

            int mark = device.Mark();
            IDeviceActionResult result = Driver(version).Perform("UnregisterAuthentication");

            Assert.True(result.Success);
            Assert.Equal(106, result.Code);
            // This driver sets no WebApplicationUseSSL, and the expected line says http, unlike
            // the https line in the registration test.
            Assert.Contains("http SetAccessConfigInfoRequest " + DeviceFixture.RegistrationName + " xeOPEN", device.Lines(mark));
            IDeviceStatus status = Driver(version).Status();
            Assert.Equal(110, status.Code);
            Assert.Contains("Authentication Enabled: False", status.Message);
            // An empty path shows up as the label followed directly by a line break.
            Assert.Contains("ServerAddress url Path: " + System.Environment.NewLine, status.Message);
        }

        [Fact]
        public void RegisterAccountingAsksPreAuthorizationWhenAuthenticationIsRegistered()
        {
            Assert.Equal(103, Driver("WebApplicationUseSSL=TRUE").Perform("RegisterAuthentication").Code);

            int mark = device.Mark();
            Assert.Equal(102, Driver().Perform("RegisterAccounting").Code);

            // At least one printed line must both enable accounting and end with PreAuth for copy
            // and print jobs.
            Assert.Contains(device.Lines(mark), line => line.Contains("AccountingMethodEnabled=true") && line.EndsWith("CopyJob=PreAuth PrintJob=PreAuth"));
            // 114 is the status expected with authentication and accounting registered and no
            // application.
            Assert.Equal(114, Driver().Status().Code);
        }

        [Fact]
        public void RestartResetsTheDevice()
        {
            IDeviceActionResult result = Driver().Perform("Restart");

            Assert.True(result.Success);
            Assert.Equal(0, result.Code);
            // Reads the OID straight from the device on port 161 with community "public" and a
            // 5000 ms timeout, without going through the plugin.
            IList<Variable> reset = Messenger.Get(VersionCode.V1, new IPEndPoint(IPAddress.Parse(DeviceFixture.Address), 161), new OctetString("public"),
                new List<Variable> { new Variable(new ObjectIdentifier(ResetDeviceOID)) }, 5000);
            Assert.Equal("4", reset.Single().Data.ToString());

            // With a wrong SNMPSET value the same action must fail with 500.
            Assert.Equal(500, Driver("SNMPSET=wrong").Perform("Restart").Code);
        }
    }
}
