using Misc;
using Xunit;

namespace Evvezo.Tests.Misc
{
    [Collection("misc")]
    public class TrustedClockTests
    {
        [Fact]
        public void TrustedClockCountsForwardFromServerTimeByElapsedTime()
        {
            const long serverTime = 1000000;
            DeviceUtils.LastTrustedServerTimeSec = serverTime;
            Assert.InRange(DeviceUtils.LastTrustedServerTimeSec, serverTime, serverTime + 1);

            Thread.Sleep(1100);

            // Counted from the server time, far from the local clock.
            Assert.InRange(DeviceUtils.LastTrustedServerTimeSec, serverTime + 1, serverTime + 10);
            Assert.False(DeviceUtils.WasSystemTimeModified());
            Assert.InRange(DeviceUtils.GetLocalCloudTimeSecDifference(), DeviceUtils.EpochTimeSec - serverTime - 10, DeviceUtils.EpochTimeSec - serverTime);
        }

        [Fact]
        public void TrustedClockNoticesClockSetBackAndDoesNotGoBack()
        {
            long serverTime = DeviceUtils.EpochTimeSec;
            DeviceUtils.LastTrustedServerTimeSec = serverTime;
            // As stored by a run whose local clock read one hour later than now: the clock has
            // since been set back an hour.
            DeviceUtils.SetValue("LastTrustedLocalTimeSec", (DeviceUtils.EpochTimeSec + 3600).ToString());

            Assert.True(DeviceUtils.WasSystemTimeModified());
            Assert.InRange(DeviceUtils.LastTrustedServerTimeSec, serverTime, serverTime + 5);
        }
    }
}
