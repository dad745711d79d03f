/*
 * Carries a web viewer's address, title and invoked feature to event handlers. The feature is None
 * when it is not given.
 */
using DataViewModel.Enum;
using System;

namespace DataViewModel
{
	public class WebViewerState : IWebViewerState
	{
		public String Uri { get; set; }
		public String Title { get; set; }
		public WebViewerFeature InvokedFeature { get; set; }

		public WebViewerState(String uri, String title, WebViewerFeature invokedFeature = WebViewerFeature.None)
		{
			this.Uri = uri;
			this.Title = title;
			this.InvokedFeature = invokedFeature;
		}
	}
}
