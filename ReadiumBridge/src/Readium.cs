/*
 * Drives the Readium JavaScript SDK running in a browser. The constructor binds this object's
 * callbacks into JavaScript as window._rjsb_rmc and creates the reader and annotations wrappers.
 * Initialize must run next: it evaluates a bundled script that reports whether Readium exists,
 * then initializes both wrappers. Public calls check the initialized flag and then send built
 * script strings through the browser. JavaScript reports back through the IReadiumCallbacks
 * methods, which raise OnBookLoadStart with the page direction and then OnBookLoadEnd after the
 * first pagination change.
 */
using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;
using ReadiumBridge.Exceptions;
using ReadiumBridge.Internals;
using ReadiumBridge.Models;
using Newtonsoft.Json.Linq;

namespace ReadiumBridge
{
    public class Readium : IReadiumCallbacks
    {
        private readonly IBrowser _browser;
        private readonly ReaderApi _reader;
        private readonly AnnotationsApi _annotations;
        private bool _initialized;

        /// <summary>
        /// This stays null until Initialize completes, as does Annotations.
        /// </summary>
        public ReaderApi Reader { get; private set; }
        public AnnotationsApi Annotations { get; private set; }
        public BindableJavascriptObjectFactory BindableObjectFactory { get; private set; }

        /// <summary>
        /// Starting from an empty delegate lets the explicit callbacks raise the events without a
        /// null check when nothing is subscribed.
        /// </summary>
        private Action<bool> _onBookLoadStart = delegate { };
        public event Action<bool> OnBookLoadStart
        {
            add { _onBookLoadStart += value; }
            remove { _onBookLoadStart -= value; }
        }

        private EventHandler _onBookLoadEnd = delegate { };
        public event EventHandler OnBookLoadEnd
        {
            add { _onBookLoadEnd += value; }
            remove { _onBookLoadEnd -= value; }
        }
        
        public Readium(IBrowser browser, string options, BindableJavascriptObjectFactory factory)
        {
            BindableObjectFactory = factory;
            _browser = browser;
            // If the factory map has no ReadiumCallbacks entry, Create returns null here.
            var jsObject = BindableObjectFactory.Create(ReadiumBindableType.ReadiumCallbacks, this);
            
            // The name must match window._rjsb_rmc, which the scripts in OpenPackageDocument call
            // back into.
            browser.BindJsObject("_rjsb_rmc", jsObject);

            _reader = new ReaderApi(this, _browser);
            _annotations = new AnnotationsApi(this, _browser);
        }

        public void Initialize()
        {
            var script = Util.ReadResource("rjsb_readium.js");

            // .Result blocks the caller until the browser returns the script's boolean.
            var readiumExists = EvaluateWithResult<bool>(script).Result;
            if (!readiumExists)
            {
                throw new ReadiumNotFoundException("Readium was not found in the JS context. Has it been loaded yet?");
            }            

            _reader.Initialize();
            _annotations.Initialize();

            // The wrappers are published only after both initialize, so a failure above leaves
            // Reader and Annotations null and _initialized false.
            Reader = _reader;
            Annotations = _annotations;

            _initialized = true;
        }

        private void CheckIfInitialized()
        {
            if (!_initialized)
            {
                throw new NotInitializedException("Needs to be initialized first.");
            }
        }

        internal Task<T> EvaluateWithResult<T>(string script)
        {
            return _browser.EvaluateScriptAsync(script).GetJsResult<T>();
        }

        /// <summary>
        /// This is fire-and-forget: nothing is awaited and no result or error comes back.
        /// </summary>
        internal void Evaluate(string script)
        {
            _browser.ExecuteScriptAsync(script);
        }

        internal async Task EvaluateAsync(string script)
        {
            await _browser.EvaluateScriptAsync(script);
        }

        /// <summary>
        /// Blocks the calling thread until the browser finishes evaluating.
        /// </summary>
        internal void EvaluateAndWait(string script)
        {
            _browser.EvaluateScriptAsync(script).Wait();
        }

        
        /* PUBLIC API */

        public void OpenPackageDocument(string bookRoot, InitialOpenPageRequest initialPageRequest)
        {
            CheckIfInitialized();
            
            // The JS callback computes rtl, reports it, then arms a one-time PAGINATION_CHANGED
            // listener. With a request whose idref is "ch1", the third argument becomes
            // {idref:"ch1", elementCfi:...}, because the doubled braces in the format string yield
            // literal braces. With no request, it is null.
            Evaluate(
                "_rjsb.readium.openPackageDocument(" + bookRoot.JsStringEncodeObject() + ",\n" +
                    "function(currentDocument, options){\n" +
                        "var rtl = currentDocument.getPageProgressionDirection() === \"rtl\";\n" +
                        "window._rjsb_rmc.openPackageDocumentCallback(rtl);\n" +
                        "_rjsb.reader.once(ReadiumSDK.Events.PAGINATION_CHANGED, function(){window._rjsb_rmc.openPackageDocumentPaginationCallback();});\n" +
                    "}\n" + ", " +
                                (initialPageRequest != null
                                    ? String.Format("{{idref:{0}, elementCfi:{1}}}", initialPageRequest.idref.JsStringEncodeObject(),
                                        initialPageRequest.elementCfi.JsStringEncodeObject())
                                    : "null") + ");");
        }

        public void ClosePackageDocument()
        {
            CheckIfInitialized();
            Evaluate("_rjsb.readium.closePackageDocument();");
        }
        
        /// <summary>
        /// This is implemented explicitly, so it is reachable only through the interface that the
        /// bound JavaScript object uses.
        /// </summary>
        void IReadiumCallbacks.OpenPackageDocumentCallback(bool rightToLeft)
        {
            _onBookLoadStart(rightToLeft);
        }

        void IReadiumCallbacks.OpenPackageDocumentPaginationCallback()
        {
            // Raised after the first pagination change, so subscribers see the book laid out.
            _onBookLoadEnd(this, EventArgs.Empty);
        }
    }
}
