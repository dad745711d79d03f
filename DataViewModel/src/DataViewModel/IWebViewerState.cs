/*
 * The address, title and invoked feature that a web viewer reports to listeners.
 */
using DataViewModel.Enum;
using System;

namespace DataViewModel
{
	public interface IWebViewerState
	{
		String Uri { get; set; }
		String Title { get; set; }
		WebViewerFeature InvokedFeature { get; set; }
	}
}
