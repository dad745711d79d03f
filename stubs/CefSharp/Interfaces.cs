// Stand-in for CefSharp's browser interfaces and event types (CefSharp is not served): the shapes the
// program's request handlers, cookie visitors, scheme handlers and pages implement or receive.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;

namespace CefSharp
{
    public enum NavigationType
    {
        LinkClicked,
        FormSubmitted,
        BackForward,
        Reload,
        FormResubmitted,
        Other
    }

    public interface IRequest
    {
        string Url { get; }
        IDictionary<string, string> GetHeaders();
        void SetHeaders(IDictionary<string, string> headers);
    }

    public interface IRequestResponse
    {
        IRequest Request { get; }
    }

    public interface IDownloadHandler
    {
    }

    public interface ILoadHandler
    {
    }

    public interface IWebBrowser
    {
        string Address { get; set; }
        string Title { get; }
        bool IsLoading { get; }
        bool IsBrowserInitialized { get; }
        bool CanGoBack { get; }
        bool CanGoForward { get; }
        void Load(string url);
        void LoadHtml(string html);
        void ExecuteScript(string script);
        object EvaluateScript(string script);
    }

    public interface IRequestHandler
    {
        bool OnBeforeBrowse(IWebBrowser browser, IRequest request, NavigationType naigationvType, bool isRedirect);
        bool OnBeforeResourceLoad(IWebBrowser browser, IRequestResponse requestResponse);
        bool GetAuthCredentials(IWebBrowser browser, bool isProxy, string host, int port, string realm, string scheme, ref string username, ref string password);
        bool GetDownloadHandler(IWebBrowser browser, string mimeType, string fileName, long contentLength, ref IDownloadHandler handler);
        void OnResourceResponse(IWebBrowser browser, string url, int status, string statusText, string mimeType, WebHeaderCollection headers);
    }

    public interface ICookieVisitor
    {
        bool Visit(Cookie cookie, int count, int total, ref bool deleteCookie);
    }

    public interface ISchemeHandler
    {
        bool ProcessRequest(IRequest request, ref string mimeType, ref Stream stream);
    }

    public interface ISchemeHandlerFactory
    {
        ISchemeHandler Create();
    }

    public class LoadCompletedEventArgs : EventArgs
    {
        public LoadCompletedEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; private set; }
    }

    public delegate void LoadCompletedEventHandler(object sender, LoadCompletedEventArgs url);

    public class ConsoleMessageEventArgs : EventArgs
    {
        public ConsoleMessageEventArgs(string message, string source, int line)
        {
            Message = message;
            Source = source;
            Line = line;
        }

        public string Message { get; private set; }
        public string Source { get; private set; }
        public int Line { get; private set; }
    }

    public delegate void ConsoleMessageEventHandler(object sender, ConsoleMessageEventArgs e);
}
