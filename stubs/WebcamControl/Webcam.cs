// Stand-in for the WebcamControl library's Webcam control (not served): no camera is driven here. It keeps the
// devices, folders and formats the program sets, and captures, records and shows nothing.
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;

namespace WebcamControl
{
    public enum VideoFormat
    {
        wmv,
        mp4
    }

    public class Webcam : UserControl
    {
        public static readonly DependencyProperty VideoDeviceProperty =
            DependencyProperty.Register("VideoDevice", typeof(object), typeof(Webcam));

        public static readonly DependencyProperty AudioDeviceProperty =
            DependencyProperty.Register("AudioDevice", typeof(object), typeof(Webcam));

        public string VideoDirectory { get; set; }
        public string ImageDirectory { get; set; }
        public VideoFormat VidFormat { get; set; }
        public ImageFormat PictureFormat { get; set; }

        public void StartCapture()
        {
        }

        public void StopCapture()
        {
        }

        public void StartRecording()
        {
        }

        public void StopRecording()
        {
        }

        public void TakeSnapshot()
        {
        }
    }
}
