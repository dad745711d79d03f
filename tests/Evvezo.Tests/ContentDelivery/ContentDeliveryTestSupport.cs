using System.Formats.Tar;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using Evvezo.ContentDelivery.Registration;
using Evvezo.ContentDelivery.ToDo;
using Misc;
using Xunit;

namespace Evvezo.Tests.ContentDelivery
{
    /// <summary>
    /// What the content-delivery tests share: the registered device, the open databases, the
    /// to-do loop run until a condition holds, and the packages and PDFs the tests serve.
    /// </summary>
    internal static class ContentDeliveryTestSupport
    {
        private static bool _registrationStarted;

        /// <summary>
        /// Registers the device afresh with the running server (each test starts its own): the
        /// first call through the program's registration start, later calls through Preregister.
        /// </summary>
        internal static async Task<RegistrationManager> RegisterDevice()
        {
            DeviceUtils.PreregistrationStringData = string.Empty;
            new PreregistrationUtils().PreregistrationStringData = string.Empty;
            var registration = new RegistrationManager();
            // Its handler of failed responses shows a WPF message box, which can't load here, and
            // its network handler would start a second registration: both are detached.
            foreach (var (source, name) in new (object, string)[] { (EvvezoHttpClientResultsManager.Instance, "ResultsCollectionChanged"), (NetworkConnectionHelper.Instance, "InternetConnectionStatusChanged") })
            {
                var handlers = (Delegate)source.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(source);
                foreach (var handler in handlers.GetInvocationList().Where(h => h.Target == registration))
                {
                    source.GetType().GetEvent(name).RemoveEventHandler(source, handler);
                }
            }
            if (_registrationStarted)
            {
                await registration.Preregister();
            }
            else
            {
                _registrationStarted = true;
                await registration.StartPreregistration();
            }
            return registration;
        }

        internal static Task OpenStores() => Evvezo.Tests.DataAccess.DatabasesFixture.OpenStores();

        /// <summary>
        /// Runs the device's to-do loop until the condition holds (or a minute passes), then stops it.
        /// </summary>
        internal static async Task RunToDoLoop(RegistrationManager registration, Func<string, Task> cleanupBook, Func<bool> until)
        {
            var toDoManager = new ToDoManager(registration.PreregistrationUtils, cleanupBook);
            toDoManager.Start();
            try
            {
                var end = DateTime.UtcNow.AddMinutes(1);
                while (!until() && DateTime.UtcNow < end)
                {
                    await Task.Delay(200);
                }
                Assert.True(until());
            }
            finally
            {
                await toDoManager.Stop();
            }
        }

        internal static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "evvezo-cd-" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// A book package as the content servers send it: an ar archive holding data.tar.gz.
        /// </summary>
        internal static void WriteDeb(string path, params (string Name, byte[] Data)[] files)
        {
            byte[] TarGz(params (string Name, byte[] Data)[] entries)
            {
                var output = new MemoryStream();
                using (var gzip = new GZipStream(output, CompressionLevel.Fastest, true))
                using (var tar = new TarWriter(gzip, TarEntryFormat.Ustar, true))
                {
                    foreach (var entry in entries)
                    {
                        tar.WriteEntry(new UstarTarEntry(TarEntryType.RegularFile, "./" + entry.Name) { DataStream = new MemoryStream(entry.Data) });
                    }
                }
                return output.ToArray();
            }
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var ar = File.Create(path))
            {
                ar.Write(Encoding.ASCII.GetBytes("!<arch>\n"));
                foreach (var member in new[] { ("debian-binary", Encoding.ASCII.GetBytes("2.0\n")),
                             ("control.tar.gz", TarGz(("control", Encoding.ASCII.GetBytes("Package: book\n")))), ("data.tar.gz", TarGz(files)) })
                {
                    ar.Write(Encoding.ASCII.GetBytes(string.Format("{0,-16}{1,-12}{2,-6}{3,-6}{4,-8}{5,-10}`\n", member.Item1 + "/", 0, 0, 0, 100644, member.Item2.Length)));
                    ar.Write(member.Item2);
                    if (member.Item2.Length % 2 == 1)
                    {
                        ar.WriteByte((byte)'\n');
                    }
                }
            }
        }

        /// <summary>
        /// A small DRM-free PDF with the given number of empty pages.
        /// </summary>
        internal static byte[] Pdf(int pages)
        {
            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>" };
            objects.Add("<< /Type /Pages /Kids [" + string.Join(" ", Enumerable.Range(3, pages).Select(i => i + " 0 R")) + "] /Count " + pages + " >>");
            objects.AddRange(Enumerable.Range(0, pages).Select(i => "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 300 400] >>"));
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (var offset in offsets)
            {
                pdf.Append(offset.ToString("D10")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
