// Stand-in for CefSharp's WPF WebView control (CefSharp is not served): it renders nothing. It keeps the
// address, title and history of what it is told to load, asks the request handler before each navigation,
// and raises PropertyChanged and LoadCompleted the way the program's pages wait for them. Like the engine, the
// browser counts as initialized once the control is first loaded (PropertyChanged "IsBrowserInitialized").
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class WebView : ContentControl, IWebBrowser, INotifyPropertyChanged, IDisposable
    {
        private readonly List<string> _history = new List<string>();
        private readonly Dictionary<string, object> _jsObjects = new Dictionary<string, object>();
        private int _position = -1;
        private string _address;
        private string _title;
        private bool _initialized;

        public event PropertyChangedEventHandler PropertyChanged;
        public event LoadCompletedEventHandler LoadCompleted;
        public event ConsoleMessageEventHandler ConsoleMessage;

        public IRequestHandler RequestHandler { get; set; }
        public ILoadHandler LoadHandler { get; set; }
        public bool IsBrowserInitialized { get { return _initialized; } }
        public bool IsLoading { get; private set; }
        public string Title { get { return _title; } }
        public bool CanGoBack { get { return _position > 0; } }
        public bool CanGoForward { get { return _position < _history.Count - 1; } }

        public WebView()
        {
            Loaded += (sender, e) =>
            {
                if (_initialized) return;
                _initialized = true;
                OnPropertyChanged("IsBrowserInitialized");
            };
        }

        public string Address
        {
            get { return _address; }
            set { Load(value); }
        }

        public void Load(string url)
        {
            if (RequestHandler != null && RequestHandler.OnBeforeBrowse(this, new Request(url), NavigationType.Other, false))
            {
                return;
            }
            _history.RemoveRange(_position + 1, _history.Count - _position - 1);
            _history.Add(url);
            _position = _history.Count - 1;
            Navigate(url);
        }

        public void LoadHtml(string html)
        {
            Navigate("about:blank");
        }

        public void Back()
        {
            if (CanGoBack) Navigate(_history[--_position]);
        }

        public void Forward()
        {
            if (CanGoForward) Navigate(_history[++_position]);
        }

        public void Reload()
        {
            Reload(false);
        }

        public void Reload(bool ignoreCache)
        {
            Navigate(_address);
        }

        public void ClearHistory()
        {
            _history.Clear();
            _position = -1;
        }

        public void ExecuteScript(string script)
        {
        }

        public object EvaluateScript(string script)
        {
            return null;
        }

        public void RegisterJsObject(string name, object objectToBind)
        {
            _jsObjects[name] = objectToBind;
        }

        public void Dispose()
        {
            _jsObjects.Clear();
            ClearHistory();
        }

        private void Navigate(string url)
        {
            _address = url;
            _title = url;
            IsLoading = false;
            OnPropertyChanged("Address");
            OnPropertyChanged("Title");
            OnPropertyChanged("IsLoading");
            if (LoadCompleted != null) LoadCompleted(this, new LoadCompletedEventArgs(url));
        }

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(name));
        }

        private class Request : IRequest
        {
            private IDictionary<string, string> _headers = new Dictionary<string, string>();

            public Request(string url)
            {
                Url = url;
            }

            public string Url { get; private set; }

            public IDictionary<string, string> GetHeaders()
            {
                return _headers;
            }

            public void SetHeaders(IDictionary<string, string> headers)
            {
                _headers = headers;
            }
        }
    }
}
