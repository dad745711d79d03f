using System.Threading.Tasks.Dataflow;
using Evvezo.Analytics;
using Misc;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvezo.Tests.Misc
{
    // Shares the "server" collection with the backup test: both use Upload\Logs.
    [Collection("server")]
    public class LogsTests
    {
        [Fact]
        public async Task DiagnosticsLogWritesAndRotatesIntoUploadFolder()
        {
            var rotated = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Action onRotated = () => rotated.TrySetResult(true);
            LoggerFactory.OnLogsRotated += onRotated;
            try
            {
                await LoggerFactory.StartConsumer();
                var marker = "marker-" + Guid.NewGuid();
                LoggerFactory.Logger.LogInfo(marker);
                LoggerFactory.Logger.MessagesQueue.Post(FileLogger.ForceRotateLogs);

                Assert.Same(rotated.Task, await Task.WhenAny(rotated.Task, Task.Delay(10000)));
                var uploadLogs = await WorkingFolders.Instance.UploadLogsFolder();
                Assert.Contains(marker + Environment.NewLine, File.ReadAllText(Path.Combine(uploadLogs.FullName, "Diagnostics.log")));
                var logs = await WorkingFolders.Instance.LogsFolder();
                // Logging goes on in a new file (the writer holds it exclusively).
                Assert.True(File.Exists(Path.Combine(logs.FullName, "Diagnostics.log")));
            }
            finally
            {
                LoggerFactory.OnLogsRotated -= onRotated;
                await LoggerFactory.StopConsumer();
            }
        }

        private class FailingWriter : ILogWriter
        {
            public bool FailToInitialize, Closed;
            public readonly List<string> Written = new List<string>();
            public Task Initialize() => FailToInitialize ? Task.FromException(new IOException("locked")) : Task.CompletedTask;
            public Task WriteLogs(params string[] messages)
            {
                if (messages.Contains("bad")) throw new IOException("disk full");
                Written.AddRange(messages);
                return Task.CompletedTask;
            }
            public event Action OnLogsRotated { add { } remove { } }
            public void Close() => Closed = true;
        }

        [Fact]
        public async Task AWriterThatFailsEndsTheStartOrLosesOnlyTheMessageItFailedOn()
        {
            var start = new LogConsumer(new BufferBlock<string>(), new List<ILogWriter> { new FailingWriter { FailToInitialize = true } }).StartConsumerIfNeeded();
            Assert.Same(start, await Task.WhenAny(start, Task.Delay(10000)));
            await Assert.ThrowsAsync<IOException>(() => start);

            var queue = new BufferBlock<string>();
            var writer = new FailingWriter();
            var consumer = new LogConsumer(queue, new List<ILogWriter> { writer });
            await consumer.StartConsumerIfNeeded();
            queue.Post("bad");
            queue.Post("good");
            var close = consumer.Close();
            Assert.Same(close, await Task.WhenAny(close, Task.Delay(10000)));
            Assert.Contains("good", writer.Written);
            Assert.True(writer.Closed);
        }

        [Fact]
        public async Task AnalyticsSessionsPushAndPopAsJsonLines()
        {
            await AnalyticsLoggerFactory.StartConsumer();
            // Sessions other tests left open stay below the ones this test opens.
            var openBefore = AnalyticsLoggerFactory.Logger.GiveMeEveryThingOnStackWithOutPop();
            await AnalyticsLogger.PushBookReaderAppSession("p1", "library");
            await AnalyticsLogger.Push2Tap2ZoomSession("p1", 3);
            await AnalyticsLogger.LogFlashcardsPressResetAction();
            // Closing the book closes the zoom session opened inside it first.
            await AnalyticsLogger.PopBookReaderAppSession();
            await AnalyticsLogger.PopIdleSession();
            Assert.Equal(openBefore, AnalyticsLoggerFactory.Logger.GiveMeEveryThingOnStackWithOutPop());
            await AnalyticsLogger.LogSearchAction("\"cell membrane\"");
            await AnalyticsLoggerFactory.StopConsumer();

            var folder = await WorkingFolders.Instance.AnalyticsLogsFolder();
            var lines = File.ReadAllLines(Path.Combine(folder.FullName, "Analytics.log"))
                            .Where(l => l.Length > 0).Select(JObject.Parse).ToList();
            // Lines that other tests queued before the consumer started come first.
            lines = lines.Skip(lines.Count - 6).ToList();
            // A quoted search phrase stays inside its JSON string.
            Assert.Equal("\"cell membrane\"", (string)lines[5]["queryTerm"]);
            Assert.Equal(new[] { "bookSession/Open", "tap2zoomSession/Open", "/Reset", "tap2zoomSession/Close", "bookSession/Close" },
                         lines.Take(5).Select(l => (string)l["sessionType"] + "/" + (string)l["action"]));
            Assert.Equal((string)lines[0]["sessionId"], (string)lines[2]["bookSession"]);
            Assert.Equal("p1", (string)lines[1]["productId"]);
        }
    }
}
