using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Jint;
using Jint.Native;
using Jint.Runtime;
using Jint.Runtime.Interop;
using ReadiumBridge;

namespace ReadiumBridgeExample
{
    /// <summary>
    /// The host's browser for ReadiumBridge: a Jint engine with one script thread, window as the
    /// global object, setTimeout, a synchronous XMLHttpRequest over file: URLs, and bound objects
    /// as window.&lt;name&gt;, whose methods script calls in camelCase.
    /// </summary>
    public sealed class JintBrowser : IBrowser, IDisposable
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly Engine _engine;

        public JintBrowser()
        {
            _engine = new Engine(options => options.SetTypeResolver(new TypeResolver { MemberNameComparer = StringComparer.OrdinalIgnoreCase }));
            _engine.Execute("var window = this;");
            _engine.SetValue("XMLHttpRequest", TypeReference.CreateTypeReference<FileRequest>(_engine));
            _engine.SetValue("setTimeout", new Action<JsValue, JsValue>((callback, delay) =>
                Task.Delay(Math.Max(0, TypeConverter.ToInt32(delay))).ContinueWith(t => Post(() => _engine.Invoke(callback)))));

            new Thread(() =>
            {
                foreach (var job in _queue.GetConsumingEnumerable())
                {
                    try { job(); }
                    catch (Exception e) { Console.Error.WriteLine("Script error: " + e.Message); }
                }
            }) { IsBackground = true, Name = "JintBrowser" }.Start();
        }

        /// <summary>
        /// Runs a script file of the page, as a script tag would.
        /// </summary>
        public Task<JsResponse> Load(string path)
        {
            return EvaluateScriptAsync(File.ReadAllText(path));
        }

        public Task<JsResponse> EvaluateScriptAsync(string script)
        {
            var response = new TaskCompletionSource<JsResponse>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    response.SetResult(new JsResponse { Success = true, Result = _engine.Evaluate(script).ToObject() });
                }
                catch (Exception e)
                {
                    response.SetResult(new JsResponse { Success = false, Message = e.Message });
                }
            });
            return response.Task;
        }

        public void ExecuteScriptAsync(string script)
        {
            Post(() => _engine.Execute(script));
        }

        public void BindJsObject(string jsName, IBindableJavascriptObject jsObject)
        {
            if (jsObject != null)
                Post(() => _engine.SetValue(jsName, jsObject));
        }

        private void Post(Action job)
        {
            _queue.Add(job);
        }

        public void Dispose()
        {
            _queue.CompleteAdding();
        }

        /// <summary>
        /// XMLHttpRequest for file: URLs, answered at send: status 200 with the file's text, or 404.
        /// </summary>
        public class FileRequest
        {
            private string _path;

            public int Status { get; private set; }
            public string ResponseText { get; private set; }

            public void Open(string method, string url, bool async)
            {
                _path = new Uri(url).LocalPath;
            }

            public void Send()
            {
                Status = File.Exists(_path) ? 200 : 404;
                ResponseText = Status == 200 ? File.ReadAllText(_path) : "";
            }
        }
    }
}
