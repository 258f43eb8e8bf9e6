/*
 * Exercises RegisterApplication, UnregisterApplication and the status report against the test
 * device. Each test calls Driver with setting strings such as EnableScan=TRUE and checks the
 * result code, the request lines logged after a mark, and the status read back afterwards. One
 * test also edits the device's registrations directly through RegistrationServiceHelper to set up
 * a name conflict.
 */
using QuaveVio.DeviceManagement.Contracts;
using System.Linq;
using Xerox.EIP.Registration;
using Xunit;

namespace XeroxEx.Tests
{
    [Collection("Device")]
    public class ApplicationTests : DeviceTests
    {
        public ApplicationTests(DeviceFixture device) : base(device)
        {
        }

        [Fact]
        public void RegisterApplicationRegistersThenUpdates()
        {
            int mark = device.Mark();
            // The first run logs a PutRegistrationRequest over http. Rerunning with
            // WebApplicationUseSSL=TRUE logs an UpdateRegistrationRequest instead, with both the
            // request and the registered URL on https, so the second run updates the existing
            // entry.
            Assert.Equal(101, Driver("EnableScan=TRUE", "ASServerAddress=127.0.0.1").Perform("RegisterApplication").Code);
            Assert.Contains("http PutRegistrationRequest " + DeviceFixture.RegistrationName + " http://127.0.0.1:3241/ASXeroxEIPWeb20/", device.Lines(mark));

            mark = device.Mark();
            IDeviceActionResult update = Driver("EnableScan=TRUE", "ASServerAddress=127.0.0.1", "WebApplicationUseSSL=TRUE").Perform("RegisterApplication");
            Assert.True(update.Success);
            Assert.Equal(101, update.Code);
            Assert.Contains("https UpdateRegistrationRequest " + DeviceFixture.RegistrationName + " https://127.0.0.1:3241/ASXeroxEIPWeb20/", device.Lines(mark));
        }

        /// <summary>
        /// Each row gives the expected code, then the settings. The first row passes none, so
        /// settings is empty and a plain Driver() must give 502. Every refusal leaves status at
        /// 108.
        /// </summary>
        [Theory]
        [InlineData(502)]
        [InlineData(513, "EnablePrintRelease=TRUE", "OMServerAddress=")]
        [InlineData(514, "EnablePrintRelease=TRUE", "OMServerUri=")]
        [InlineData(518, "EnablePrintRelease=TRUE", "PrintServerType=None")]
        [InlineData(516, "EnableScan=TRUE", "WebApplicationPort=0")]
        public void RegisterApplicationRefusesIncompleteSettings(int code, params string[] settings)
        {
            IDeviceActionResult result = Driver(settings).Perform("RegisterApplication");

            Assert.False(result.Success);
            Assert.Equal(code, result.Code);
            Assert.Equal(108, Driver().Status().Code);
        }

        [Fact]
        public void RegisterApplicationRefusesTheNameOfAnotherHost()
        {
            // Logs on to the device directly and adds a registration whose name ends in OTHERHOST;
            // with it in place, RegisterApplication must return 517.
            RegistrationServiceHelper registrations = new RegistrationServiceHelper { Device = DeviceFixture.Address, User = "admin", Password = "1111" };
            registrations.Connect();
            registrations.PutRegistration(new PutRegistrationRequest { entry = new Registration { Name = "Fabrikam_QuaveVioUC_OTHERHOST", Url = "http://other/" } });
            try
            {
                Assert.Equal(517, Driver("EnableScan=TRUE").Perform("RegisterApplication").Code);
            }
            finally
            {
                // Single throws unless exactly one registration remains, so the cleanup also
                // checks that the refused call added none. Deleting by name and checksum then
                // leaves no registrations behind.
                ListRegistrationsResponseElement other = registrations.ListRegistrations().Single();
                registrations.DeleteRegistration(other.name, other.checksum);
            }
        }

        [Fact]
        public void RegisterApplicationWithAWrongPasswordFails()
        {
            IDeviceActionResult result = Driver("EnableScan=TRUE", "Password=wrong").Perform("RegisterApplication");

            Assert.False(result.Success);
            Assert.Equal(504, result.Code);
            // Lines() is read without a mark, and its last line must hold the device's fault text.
            // The code here is 504, unlike the 505 that RegisterAccounting gives for the same
            // wrong password.
            Assert.Contains("fault: The security token could not be authenticated or authorized", device.Lines().Last());
            Assert.Equal(108, Driver().Status().Code);
        }

        [Fact]
        public void UnregisterApplicationRemovesTheRegistration()
        {
            Assert.Equal(101, Driver("EnableScan=TRUE").Perform("RegisterApplication").Code);

            int mark = device.Mark();
            // Unregistering returns 104, logs a DeleteRegistrationRequest for the same name, and
            // brings status back to 108.
            IDeviceActionResult result = Driver().Perform("UnregisterApplication");

            Assert.True(result.Success);
            Assert.Equal(104, result.Code);
            Assert.Contains("http DeleteRegistrationRequest " + DeviceFixture.RegistrationName, device.Lines(mark));
            Assert.Equal(108, Driver().Status().Code);
        }

        [Fact]
        public void StatusReportsRegistrationAccountingAndAuthentication()
        {
            // Before registration, status succeeds with code 108. The registration call's own
            // result goes unchecked; only the status after it matters, which must be 110 with
            // accounting, authentication and local logon all shown as False.
            IDeviceStatus before = Driver().Status();
            Assert.True(before.Success);
            Assert.Equal(108, before.Code);
            Assert.Contains("Fabrikam registered: False", before.Message);

            Driver("EnableScan=TRUE").Perform("RegisterApplication");
            IDeviceStatus after = Driver().Status();

            Assert.Equal(110, after.Code);
            Assert.StartsWith("Accounting Enabled: False", after.Message);
            Assert.Contains(DeviceFixture.RegistrationName + " registered: True", after.Message);
            Assert.Contains("Authentication Enabled: False", after.Message);
            Assert.Contains("Local Logon: False", after.Message);
        }
    }
}
