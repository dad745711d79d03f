/*
 * Writes log lines to a file in a folder given by the log file properties, and rotates that file
 * when it passes a size limit or a sentinel message asks for it. Initialize must run first to open
 * the writer. WriteLogs then appends and flushes, and checks the size. RotateLogs moves the file
 * to the upload folder and calls Initialize again to start a fresh file. Errors while writing or
 * rotating are swallowed.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Misc
{
    public class FileLogger : ILogWriter
    {
        /// <summary>
        /// The empty default handler lets RotateLogs raise the event with no null check.
        /// </summary>
        public event Action OnLogsRotated = () => { };
        /// <summary>
        /// A message equal to this text is never written; it only forces a rotation after its
        /// batch.
        /// </summary>
        public const string ForceRotateLogs = "FORCE_ROTATE_LOGS";
        private readonly AbstractLogFileProperties _logFileProperties;
        private StreamWriter _stream;
        private string _logsFolderPath;
        private string _currentLogName = string.Empty;
        private FileInfo _logFile;

        public FileLogger(AbstractLogFileProperties logFileProperties)
        {
            this._logFileProperties = logFileProperties;
        }


        public virtual async Task Initialize()
        {
            _logsFolderPath = await _logFileProperties.LogFolderPath();

            _currentLogName = _logFileProperties.LogName;
            String saveAs = Path.Combine(_logsFolderPath, _currentLogName);
            // An existing file is opened for appending, so earlier lines are kept.
            if (!File.Exists(saveAs))
            {
                this._stream = new StreamWriter(File.Create(saveAs));
            }
            else
            {
                this._stream = new StreamWriter(saveAs, true);
            }

            _logFile = new FileInfo(saveAs);
        }

        public async Task WriteLogs(params string[] messages)
        {
            try
            {
                bool forceRotate = false;
                foreach (var message in messages)
                {
                    if (message.Equals(ForceRotateLogs))
                    {
                        forceRotate = true;
                        continue;
                    }
                    await this._stream.WriteLineAsync(message);
                }
                await this._stream.FlushAsync();
                // Checked after the flush so Length counts the whole batch; with MaxSize 1000 and
                // 1200 bytes on disk, the file rotates.
                if (this._stream.BaseStream.Length > _logFileProperties.MaxSize || forceRotate)
                {
                    this._stream.Dispose();
                    await RotateLogs();
                }
            }
            catch (Exception)
            {
                //logging failure, highly unlikely
            }
        }

        public void Close()
        {
            if (_stream != null)
            {
                _stream.Dispose();
            }
        }

        private async Task RotateLogs()
        {
            try
            {
                var offloadFolder = await WorkingFolders.Instance.UploadLogsFolder();
                // Overwrites any same-named file already in the upload folder.
                this._logFile.CopyTo(Path.Combine(offloadFolder.FullName, _currentLogName), true);
                this._logFile.Delete();
                this._logFileProperties.PostRotateAction();
                // LogName is read again here, and the deleted file means a new empty one is
                // created.
                await Initialize();

                OnLogsRotated();
            }
            catch (Exception)
            {
                try
                {
                    // Reopen the log file so that later writes are not lost.
                    await Initialize();
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
