using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Misc;

namespace Evvezo.TextBooks
{
    /// <summary>
    /// Keeps one instance of the application per user. The first instance holds a named mutex and
    /// listens on a named pipe; a later instance sends its command line through the pipe to the
    /// first one, which passes it to SignalExternalCommandLineArgs on its UI thread.
    /// </summary>
    public static class SingleInstance<TApplication> where TApplication : ISingleInstanceApp
    {
        private const string Delimiter = ":";
        private const string ChannelNameSuffix = "SingeInstanceIPCChannel";
        private const int ConnectTimeout = 3000;

        private static Mutex singleInstanceMutex;
        private static CancellationTokenSource channel;

        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            var commandLineArgs = Environment.GetCommandLineArgs();

            // Build unique application Id and the pipe name from it.
            string applicationIdentifier = uniqueName + Environment.UserName;
            string channelName = String.Concat(applicationIdentifier, Delimiter, ChannelNameSuffix);

            bool firstInstance;
            var mutex = new Mutex(true, applicationIdentifier, out firstInstance);
            if (firstInstance)
            {
                singleInstanceMutex = mutex;
                CreateRemoteService(channelName);
            }
            else
            {
                mutex.Dispose();
                SignalFirstInstance(channelName, commandLineArgs);
            }

            return firstInstance;
        }

        public static void Cleanup()
        {
            if (singleInstanceMutex != null)
            {
                singleInstanceMutex.Close();
                singleInstanceMutex = null;
            }

            if (channel != null)
            {
                channel.Cancel();
                channel = null;
            }
        }

        private static void CreateRemoteService(string channelName)
        {
            channel = new CancellationTokenSource();
            var token = channel.Token;

            Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    try
                    {
                        using (var server = new NamedPipeServerStream(channelName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous))
                        {
                            await server.WaitForConnectionAsync(token);

                            var args = new List<string>();
                            using (var reader = new StreamReader(server))
                            {
                                string line;
                                while ((line = await reader.ReadLineAsync()) != null)
                                {
                                    args.Add(line);
                                }
                            }

                            ActivateFirstInstance(args);
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                    catch (Exception ex)
                    {
                        LoggerFactory.Logger.LogError("Single instance channel: " + ex);
                    }
                }
            });
        }

        private static void SignalFirstInstance(string channelName, IList<string> args)
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", channelName, PipeDirection.Out))
                {
                    client.Connect(ConnectTimeout);
                    using (var writer = new StreamWriter(client))
                    {
                        foreach (var arg in args)
                        {
                            writer.WriteLine(arg);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Logger.LogError("Could not signal the first instance: " + ex);
            }
        }

        private static void ActivateFirstInstance(IList<string> args)
        {
            if (Application.Current == null)
            {
                return;
            }

            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                var application = (TApplication)(object)Application.Current;
                application.SignalExternalCommandLineArgs(args);
            }));
        }
    }
}
