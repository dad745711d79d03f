/*
 * A window that hosts a webcam control lets the user preview the camera, record video clips or
 * take snapshots, and hand the newest file back through the shared Common.PHOTO_NOTE_PATH. The
 * constructor creates the control, binds its video and audio devices to the two combo boxes, makes
 * sure the output folders exist, fills the combo boxes and selects their first entries. Capture is
 * started when the window is activated and stopped when it is deactivated. Use_Click records the
 * choice and closes the window, while leaving the window without using anything clears the shared
 * path.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WebcamControl;
using System.Collections.ObjectModel;
using System.Drawing.Imaging;
using Microsoft.Expression.Encoder.Devices;

namespace Evvezo.TextBooks.Journal
{
    using Common = DataViewModel.Common;

    /// <summary>
    /// Interaction logic for CameraCapture.xaml
    /// </summary>
    public partial class CameraCapture : Window
    {
        private Webcam webCamCtrl;
        /// <summary>
        /// Set only by Use_Click, so that the Deactivated event raised while the window closes does
        /// not clear the path that was just chosen.
        /// </summary>
        private bool isUse = false;

        public CameraCapture()
        {
            InitializeComponent();

            this.webCamCtrl = new Webcam();

            // Stop and Use stay disabled until a recording is running or a snapshot or clip
            // exists.
            BtnStopRecord.IsEnabled = false;
            BtnUse.IsEnabled = false;

            webCamCtrl.StartCapture();

            //Bind the webCamCtrl's VideoDevice property to the selected value of the
            //combo box control
            Binding myBinder = new Binding("SelectedValue");
            myBinder.Source = this.CmbVidDvcs;
            // Choosing a name in the video combo box updates the control's VideoDevice through
            // this binding, and the audio combo box drives AudioDevice in the same way.
            webCamCtrl.SetBinding(Webcam.VideoDeviceProperty, myBinder);

            //Bind the webCamCtrl's AudioDevice property to the selected value of the 
            //other combo box control.
            Binding myAudioBinder = new Binding("SelectedValue");
            myAudioBinder.Source = this.CmbAudDvcs;
            webCamCtrl.SetBinding(Webcam.AudioDeviceProperty, myAudioBinder);

            // Both folders are created if missing, because the control writes clips and snapshots
            // into them and Use_Click later lists their files.
            String videoFileRepo = Common.VIDEO_CLIPS_FOLDER;
            if (!Directory.Exists(videoFileRepo))
            {
                Directory.CreateDirectory(videoFileRepo);
            }

            String imageFileRepo = Common.SNAPSHOTS_FOLDER;
            if (!Directory.Exists(imageFileRepo))
            {
                Directory.CreateDirectory(imageFileRepo);
            }

            webCamCtrl.VideoDirectory = videoFileRepo;
            webCamCtrl.VidFormat = VideoFormat.wmv;

            webCamCtrl.ImageDirectory = imageFileRepo;
            webCamCtrl.PictureFormat = ImageFormat.Png;

            ContentControl1.Content = webCamCtrl;

            FindDevices();

            // Selecting the first listed device pushes it through the bindings to the control, so
            // a device is set without any user action.
            CmbVidDvcs.SelectedIndex = 0;
            CmbAudDvcs.SelectedIndex = 0;

            this.Deactivated += CameraCapture_Deactivated;
            this.Activated += CameraCapture_Activated;
        }

        void CameraCapture_Activated(object sender, EventArgs e)
        {
            // The check applies only in the Normal state, so activation changes while minimized or
            // maximized leave capture as it is.
            if (this.WindowState == WindowState.Normal)
            {
                this.webCamCtrl.StartCapture();
            }
        }

        void CameraCapture_Deactivated(object sender, EventArgs e)
        {
            if (this.WindowState == WindowState.Normal)
            {
                this.webCamCtrl.StopCapture();
                // Unless Use was clicked, losing focus clears the shared path, so a file from an
                // earlier session is not picked up by the caller.
                if (!isUse)
                {
                    Common.PHOTO_NOTE_PATH = null;
                }
            }
        }

        private void RecordButton_Click(object sender, RoutedEventArgs e)
        {
            // HasItems is true only if FindDevices listed at least one video device.
            if (CmbVidDvcs.HasItems)
            {
                BtnStartRecord.IsEnabled = false;
                BtnStopRecord.IsEnabled = true;
                webCamCtrl.StartRecording();
            }
            else
            {
                MessageBox.Show("Please connect a camera");
            }
        }


        private void StopRecordButton_Click(object sender, RoutedEventArgs e)
        {
            webCamCtrl.StopRecording();
            BtnStartRecord.IsEnabled = true;
            BtnStopRecord.IsEnabled = false;
            // A finished recording makes a clip available, so Use becomes enabled.
            BtnUse.IsEnabled = true;
        }

        private void SnapshotButton_Click(object sender, RoutedEventArgs e)
        {
            if (CmbVidDvcs.HasItems)
            {
                webCamCtrl.TakeSnapshot();
                BtnUse.IsEnabled = true;
            }
            else
            {
                MessageBox.Show("Please connect a camera");
            }
        }

        private void Use_Click(object sender, RoutedEventArgs e)
        {
            this.isUse = true;
            Common.UseButtonClicked = true;

            Button useBtn = sender as Button;
            // Both Use buttons share this handler: the caption "Use Photo" selects the snapshots
            // folder, and any other caption selects the video clips folder.
            string folderPath = useBtn.Content.ToString() == "Use Photo" ? Common.SNAPSHOTS_FOLDER : Common.VIDEO_CLIPS_FOLDER;
            DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
            // The newest file by LastWriteTime is taken, for example the snapshot just saved;
            // First throws if the folder holds no files.
            FileInfo info = dirInfo.GetFiles().OrderByDescending(f => f.LastWriteTime).First();
            Common.PHOTO_NOTE_PATH = info.FullName;

            // isUse is already true here, so the Deactivated event raised by Close keeps the
            // chosen path.
            webCamCtrl.StopCapture();

            this.Close();
        }

        private void FindDevices()
        {
            try
            {
                Collection<EncoderDevice> videoDevices = EncoderDevices.FindDevices(EncoderDeviceType.Video);
                Collection<EncoderDevice> audioDevices = EncoderDevices.FindDevices(EncoderDeviceType.Audio);


                // Only device names are added, and the selected name becomes the value bound to
                // the control's device properties.
                foreach (EncoderDevice device in videoDevices)
                {
                    CmbVidDvcs.Items.Add(device.Name);
                }

                foreach (EncoderDevice aud in audioDevices)
                {
                    CmbAudDvcs.Items.Add(aud.Name);
                }

            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// 自动检测设备是否是可用的
        /// </summary>
        public bool DetectDevice()
        {
            // Returns true when at least one video device is found, with no try, so an enumeration
            // error reaches the caller.
            Collection<EncoderDevice> videoDevices = EncoderDevices.FindDevices(EncoderDeviceType.Video);
            if (videoDevices.Count > 0)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 判断是否已经安装了这个软件
        /// </summary>
        public bool CheckSoftware()
        {
            try
            {
                // The device list is discarded, so the result depends only on whether enumeration
                // throws.
                Collection<EncoderDevice> videoDevices = EncoderDevices.FindDevices(EncoderDeviceType.Video);
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
