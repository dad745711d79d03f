using Evvezo.ContentDelivery.Oath;
using Evvezo.ContentDelivery.Registration;
using EvvezoServer;
using Misc;
using Xunit;

namespace Evvezo.Tests.ContentDelivery
{
    [Collection("server")]
    public class RegistrationTests
    {
        [Fact]
        public async Task RegistrationGivesTheDeviceItsIdAndTheTrustedServerTime()
        {
            using (var server = new StandInServer())
            {
                server.Start();

                var registration = await ContentDeliveryTestSupport.RegisterDevice();

                Assert.Contains(DeviceUtils.DeviceId, server.Devices.Values);
                Assert.False(string.IsNullOrEmpty(registration.PreregistrationUtils.SessionOAthResult.Token));
                Assert.True(DeviceUtils.OAuthCallValid);
                Assert.InRange(DeviceUtils.LastTrustedServerTimeSec, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 60);
                Assert.False(string.IsNullOrEmpty(DeviceUtils.LogUsername));
            }
        }

        [Fact]
        public async Task AnAccountIsCreatedAndSignedInOnTheDevice()
        {
            using (var server = new StandInServer())
            {
                server.Start();
                await ContentDeliveryTestSupport.OpenStores();
                var registration = await ContentDeliveryTestSupport.RegisterDevice();

                // As RegisterUserControl joins them: the account is made, then signed in.
                var joined = await registration.Register(new RegistrationData
                {
                    Email = "reader@example.com", Password = "open sesame+1", FirstName = "Ann", LastName = "Reader",
                    University = "Evvezo College", GraduationYear = 2030, Gender = "Female"
                });
                Assert.True(joined.Result);
                Assert.True(registration.IsRegistered);
                registration.SignIn("reader@example.com", "open sesame+1");
                await registration.WaitOnSignInCompleted().WaitAsync(TimeSpan.FromMinutes(1));

                Assert.True(registration.IsSignedIn);
                Assert.Equal("reader@example.com", registration.PreregistrationUtils.UserEmail);
                Assert.Equal("reader@example.com", server.GetUserOfDevice(DeviceUtils.DeviceId));
                Assert.True(DeviceUtils.UserId > 0);
                Assert.Equal("1", DeviceUtils.DistributorId);
            }
        }

        [Fact]
        public void OAuthSignatureFollowsTheSpecificationExample()
        {
            var oauth = new OAuthBase();

            var signature = oauth.GenerateSignature(new Uri("http://photos.example.net/photos?file=vacation.jpg&size=original"),
                "dpf43f3p2l4k3l03", "kd94hf93k423kf44", "nnch734d00sl2jdk", "pfkkdhi9sl3r4s00", "GET", "1191242096", "kllo9940pd9333jh",
                OAuthBase.SignatureTypes.HMACSHA1, out var url, out var parameters, out var header);

            Assert.Equal("tR3+Ty81lMeYAr/Fid0kMTYa/WM=", signature);
            Assert.Equal("http://photos.example.net/photos", url);
            Assert.Contains("oauth_signature=\"tR3%2BTy81lMeYAr%2FFid0kMTYa%2FWM%3D\"", header);
            Assert.Contains("oauth_token=\"nnch734d00sl2jdk\"", header);
        }
    }
}
