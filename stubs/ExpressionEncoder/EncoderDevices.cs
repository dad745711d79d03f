// Stand-in for the Expression Encoder device enumeration (not served): this machine has no capture devices,
// so every search finds none.
using System.Collections.ObjectModel;

namespace Microsoft.Expression.Encoder.Devices
{
    public enum EncoderDeviceType
    {
        Video,
        Audio
    }

    public class EncoderDevice
    {
        public string Name { get; private set; }
    }

    public static class EncoderDevices
    {
        public static Collection<EncoderDevice> FindDevices(EncoderDeviceType deviceType)
        {
            return new Collection<EncoderDevice>();
        }
    }
}
