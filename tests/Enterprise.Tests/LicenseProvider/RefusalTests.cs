/*
 * Checks how the license and activation providers turn each refusal status from the key layer into
 * a particular exception or result. Hasp.Refusal is static: each test sets it, and Dispose puts
 * back ContainerNotFound. Tests that set nothing depend on that value. The activation tests use a
 * local port that nothing listens on, and reflection to reach the private response reader.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using Aladdin.HASP;
using Syrerio.Genesys.License.Provider;
using Xunit;

namespace Enterprise.Tests.LicenseProvider
{
    /// <summary>
    /// The provider against the protection key stand-in, which refuses every request; the refusal it answers with is
    /// set per test. One collection: the refusal is shared.
    /// </summary>
    [Collection("ProtectionKey")]
    public class RefusalTests : IDisposable
    {
        private const string Vendor = "vendor-code";
        private const string Scope = "<haspscope/>";

        public void Dispose()
        {
            // ContainerNotFound is the refusal that the request, update and provisional-license
            // tests expect when they set none themselves.
            Hasp.Refusal = HaspStatus.ContainerNotFound;
        }

        [Theory]
        [InlineData(HaspStatus.ContainerNotFound, typeof(LicenseServiceException))]
        [InlineData(HaspStatus.LocalCommErr, typeof(LicenseManagerNotRunningException))]
        [InlineData(HaspStatus.RemoteCommErr, typeof(LicenseManagerNotRunningException))]
        [InlineData(HaspStatus.FeatureNotFound, typeof(LicenseFeatureNotFoundException))]
        [InlineData(HaspStatus.FeatureExpired, typeof(LicenseFeatureExpiredException))]
        [InlineData(HaspStatus.TooManyUsers, typeof(LicenseFeatureConsumedException))]
        [InlineData(HaspStatus.UserDenied, typeof(UserDeniedException))]
        [InlineData(HaspStatus.TooManyKeys, typeof(GeneralLicenseException))]
        public void ConnectMapsEachRefusalToItsException(HaspStatus refusal, Type expected)
        {
            Hasp.Refusal = refusal;
            using (HaspLicenseProvider provider = new HaspLicenseProvider())
            {
                // Local and remote communication errors both map to the manager-not-running
                // exception, while TooManyKeys falls through to the general exception. Every
                // exception carries a message.
                Exception ex = Assert.Throws(expected, () => provider.Connect(Vendor, Scope));
                Assert.False(string.IsNullOrEmpty(ex.Message));
                // A failed connect leaves the provider unlicensed rather than half-connected.
                Assert.False(provider.IsLicensed());
            }
        }

        [Fact]
        public void ConnectWithEmptyScopeResultsLeavesTheProductUnlicensed()
        {
            // Empty scope results are not an error for Connect. It returns normally, but nothing
            // is licensed, there is no session information, and listing installed products throws.
            Hasp.Refusal = HaspStatus.ScopeResultsEmpty;
            using (HaspLicenseProvider provider = new HaspLicenseProvider())
            {
                provider.Connect(Vendor, Scope);
                Assert.False(provider.IsLicensed());
                Assert.Null(provider.GetSessionInformation());
                Assert.Throws<GeneralLicenseException>(() => provider.GetInstalledProducts());
            }
        }

        [Fact]
        public void ConnectNeedsVendorAndScope()
        {
            using (HaspLicenseProvider provider = new HaspLicenseProvider())
            {
                // An empty vendor string is rejected in the same way as a null scope, with
                // ArgumentNullException.
                Assert.Throws<ArgumentNullException>(() => provider.Connect("", Scope));
                Assert.Throws<ArgumentNullException>(() => provider.Connect(Vendor, null));
            }
        }

        /// <summary>
        /// GetInformation maps statuses differently from Connect: ContainerNotFound becomes the
        /// general exception, TooManyKeys a request exception and BrokenSession a communication
        /// exception.
        /// </summary>
        [Theory]
        [InlineData(HaspStatus.ContainerNotFound, typeof(GeneralLicenseException))]
        [InlineData(HaspStatus.BrokenSession, typeof(LicenseCommunicationException))]
        [InlineData(HaspStatus.LocalCommErr, typeof(LicenseManagerNotRunningException))]
        [InlineData(HaspStatus.TooManyKeys, typeof(LicenseRequestException))]
        public void GetInformationMapsEachRefusalToItsException(HaspStatus refusal, Type expected)
        {
            Hasp.Refusal = refusal;
            Assert.Throws(expected, () => HaspLicenseProvider.GetInformation(Vendor, Scope, "<haspformat/>"));
        }

        [Fact]
        public void GetInformationWithEmptyScopeResultsReturnsNothing()
        {
            Hasp.Refusal = HaspStatus.ScopeResultsEmpty;
            // Empty scope results give null instead of an exception. An empty format string is
            // rejected as if it were null.
            Assert.Null(HaspLicenseProvider.GetInformation(Vendor, Scope, "<haspformat/>"));
            Assert.Throws<ArgumentNullException>(() => HaspLicenseProvider.GetInformation(Vendor, Scope, ""));
        }

        [Fact]
        public void LicenseRequestIsRefusedWithoutAKey()
        {
            string message = Assert.Throws<GeneralLicenseException>(() => HaspLicenseProvider.CreateLicenseRequest(Vendor, Scope)).Message;
            // The message begins with the status name followed by a colon and a space.
            Assert.StartsWith("ContainerNotFound: ", message);
            Assert.Throws<ArgumentNullException>(() => HaspLicenseProvider.CreateLicenseRequest(null, Scope));
        }

        [Fact]
        public void ProvisionalLicenseIsNeededOnlyWhenNoKeyIsFound()
        {
            // Only the no-key refusal calls for a provisional license; a communication error gives
            // false.
            Assert.True(HaspLicenseProvider.NeedsProvisionalLicense(Vendor, Scope));
            Hasp.Refusal = HaspStatus.LocalCommErr;
            Assert.False(HaspLicenseProvider.NeedsProvisionalLicense(Vendor, Scope));
        }

        [Fact]
        public void UpdatesAreRefusedWithoutAKey()
        {
            string acknowledgement = null;
            Assert.Equal("The required protection key cannot be found on your machine.",
                Assert.Throws<GeneralLicenseException>(() => HaspActivationProvider.UpdateLicense("<v2c/>", ref acknowledgement)).Message);
            Assert.StartsWith("KeyIdNotFound: This product cannot be automatically activated",
                Assert.Throws<GeneralLicenseException>(() => HaspActivationProvider.InstallProvisionalLicense("<v2c/>")).Message);
        }

        [Fact]
        public void ActivationAgainstAServerThatDoesNotAnswerFails()
        {
            // Binding to port 0 lets the system choose a free port, and stopping at once leaves a
            // port where nothing answers.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            uint port = (uint)((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            string acknowledgement = null;
            LicenseActivationException ex = Assert.Throws<LicenseActivationException>(
                () => HaspActivationProvider.Activate("1234567890123456789", "<hasp_info/>", "127.0.0.1", port, ref acknowledgement));
            Assert.StartsWith("The application could not send your request to the license activation server.", ex.Message);
            // When the request never reaches a server, the ref acknowledgement stays null.
            Assert.Null(acknowledgement);
        }

        /// <summary>
        /// Activation speaks HTTPS and takes only certificates that validate, so a local listener's answer never gets
        /// past the handshake (TrustFailure); the answer goes straight to the provider's reading of it.
        /// </summary>
        [Fact]
        public void AnAnswerWithoutASoapBodyIsNotActivated()
        {
            // The reader is private and static, so it is found by name through reflection. Invoke
            // wraps anything it throws in TargetInvocationException, which is why the inner
            // exception is the one checked.
            MethodInfo read = typeof(HaspActivationProvider).GetMethod("GetV2CFromServerResponse", BindingFlags.NonPublic | BindingFlags.Static);
            Exception ex = Assert.Throws<TargetInvocationException>(
                () => read.Invoke(null, new object[] { "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"/>" })).InnerException;
            Assert.IsType<LicenseActivationException>(ex);
            Assert.StartsWith("Your license could not be activated.", ex.Message);
        }
    }
}
