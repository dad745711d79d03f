/*
 * The bindable surface of a web viewer: its address and titles, one switch per feature, save and
 * delete commands, and events that carry a WebViewerState. The events and predicates are typed on
 * the concrete WebViewerViewModel, so handlers receive that class, not this interface. The
 * predicates let a caller add its own condition on whether save or delete may run.
 */
using DataViewModel.Enum;
using DataViewModel.Helper;
using System;

namespace DataViewModel
{
	public interface IWebViewerViewModel
	{
		string Uri { get; set; }
        string UriTitle { get; set; }
        string Title { get; set; }
		Object ExtraData { get; set; }

		Boolean IsNavigateFeatureEnabled { get; set; }
		Boolean IsNavigateBackFeatureEnabled { get; set; }
		Boolean IsNavigateForwardFeatureEnabled { get; set; }
		Boolean IsSaveFeatureEnabled { get; set; }
		Boolean IsDeleteFeatureEnabled { get; set; }
		Boolean IsRefreshFeatureEnabled { get; set; }
		Boolean IsStaticTitleFeatureEnabled { get; set; }
		Boolean IsWebPageTitleFeatureEnabled { get; set; }
		Boolean IsDisplayFaviconFeatureEnabled { get; set; }
		Boolean IsDisplayAddressFeatureEnabled { get; set; }
		Boolean IsEditAddressFeatureEnabled { get; set; }
		Boolean IsBottomAppBarAlwaysHidden { get; set; }

		RelayCommand SaveCommand { get; }
		RelayCommand DeleteCommand { get; }

		event Action<WebViewerViewModel, WebViewerState> FeatureInvoked;
		event Action<WebViewerViewModel, WebViewerState> Closing;
		#region Commands

		Func<WebViewerViewModel, bool> CanExecuteSaveCommandPredicate { get; set; }
		Func<WebViewerViewModel, bool> CanExecuteDeleteCommandPredicate { get; set; }

		#endregion
	}
}
