/*
 * Drives the RegisterAccounting and UnregisterAccounting actions against the test device. Each
 * test checks the action's Success and Code, the request lines the device logged after a mark, and
 * the status read back through a second Driver() call. Setting strings such as Password=wrong are
 * passed to Driver to change one setting.
 */
using QuaveVio.DeviceManagement.Contracts;
using System.Linq;
using System.Net;
using System.Net.Security;
using Xunit;

namespace XeroxEx.Tests
{
    /// <summary>
    /// xUnit runs classes in the same named collection one at a time, so these tests never act on
    /// the device alongside other classes in the Device collection.
    /// </summary>
    [Collection("Device")]
    public class AccountingTests : DeviceTests
    {
        public AccountingTests(DeviceFixture device) : base(device)
        {
        }

        [Fact]
        public void RegisterAccountingEnablesNetworkAccounting()
        {
            int mark = device.Mark();
            IDeviceActionResult result = Driver().Perform("RegisterAccounting");

            Assert.True(result.Success);
            Assert.Equal(102, result.Code);
            Assert.Contains(device.Lines(mark), line => line.StartsWith("http SetAccountingMethodConfigurationRequest AccountingMethodEnabled=true ServerURL=http://")
                && line.Contains(":3241/ASXeroxEIPWeb20/AccountingServer.asmx CopyJob=None PrintJob=None"));
            IDeviceStatus status = Driver().Status();
            Assert.Equal(111, status.Code);
            Assert.StartsWith("Accounting Enabled: True", status.Message);
        }

        /// <summary>
        /// Each row pairs one setting with the code it must produce; for example,
        /// PrintServerType=None gives 518 with Success false. The status stays at 108, the value
        /// ApplicationTests sees before anything is registered.
        /// </summary>
        [Theory]
        [InlineData(518, "PrintServerType=None")]
        [InlineData(513, "OMServerAddress=")]
        [InlineData(514, "OMServerUri=")]
        public void RegisterAccountingRefusesIncompleteSettings(int code, string setting)
        {
            IDeviceActionResult result = Driver(setting).Perform("RegisterAccounting");

            Assert.False(result.Success);
            Assert.Equal(code, result.Code);
            Assert.Equal(108, Driver().Status().Code);
        }

        [Fact]
        public void UnregisterAccountingDisablesNetworkAccountingOverHttps()
        {
            Assert.Equal(102, Driver().Perform("RegisterAccounting").Code);

            int mark = device.Mark();
            IDeviceActionResult result = Driver().Perform("UnregisterAccounting");

            Assert.True(result.Success);
            Assert.Equal(105, result.Code);
            Assert.Contains("https SetAccountingMethodConfigurationRequest AccountingMethodEnabled=false ServerURL= CopyJob=None PrintJob=None", device.Lines(mark));
            // After the https call, the process-wide certificate callback must reject a
            // certificate with chain errors from another host.
            RemoteCertificateValidationCallback check = ServicePointManager.ServerCertificateValidationCallback;
            Assert.False(check(WebRequest.Create("https://elsewhere.invalid/"), null, null, SslPolicyErrors.RemoteCertificateChainErrors));
            Assert.StartsWith("Accounting Enabled: False", Driver().Status().Message);
        }

        [Fact]
        public void AccountingWithAWrongPasswordFails()
        {
            // With a wrong password, RegisterAccounting returns 505 and status stays at 108. After
            // a real registration, UnregisterAccounting with that password returns 508 and status
            // stays at 111, so neither failed call changes the reported state.
            Assert.Equal(505, Driver("Password=wrong").Perform("RegisterAccounting").Code);
            Assert.Equal(108, Driver().Status().Code);

            Assert.Equal(102, Driver().Perform("RegisterAccounting").Code);
            IDeviceActionResult result = Driver("Password=wrong").Perform("UnregisterAccounting");
            Assert.False(result.Success);
            Assert.Equal(508, result.Code);
            Assert.Equal(111, Driver().Status().Code);
        }
    }
}
