/*
 * Backs a web viewer screen. The constructor turns a WebViewerFeature mask into one bindable
 * boolean per feature, and BindableBase.SetProperty raises change notification for the address and
 * titles. Save and Delete are RelayCommands created on first read; each can run only when its
 * feature switch is on and an optional caller predicate agrees. Running a command, or calling
 * OnClosing, packs Uri and UriTitle into a WebViewerState and raises FeatureInvoked or Closing.
 * Whenever Uri or a predicate changes, both commands raise CanExecuteChanged so that bound buttons
 * check again.
 */
using DataViewModel.Enum;
using DataViewModel.Helper;
using Misc;
using System;

namespace DataViewModel
{
	public class WebViewerViewModel : BindableBase, IWebViewerViewModel
	{
		#region Properties

		private object m_extraData;
		public object ExtraData
		{
			get { return m_extraData; }
			set { SetProperty(ref m_extraData, value); }
		}

		private bool m_isNavigateFeatureEnabled;
		public bool IsNavigateFeatureEnabled
		{
			get { return m_isNavigateFeatureEnabled; }
			set { SetProperty(ref m_isNavigateFeatureEnabled, value); }
		}

		private bool m_isNavigateBackFeatureEnabled;
		public bool IsNavigateBackFeatureEnabled
		{
			get { return m_isNavigateBackFeatureEnabled; }
			set { SetProperty(ref m_isNavigateBackFeatureEnabled, value); }
		}

		private bool m_isNavigateForwardFeatureEnabled;
		public bool IsNavigateForwardFeatureEnabled
		{
			get { return m_isNavigateForwardFeatureEnabled; }
			set { SetProperty(ref m_isNavigateForwardFeatureEnabled, value); }
		}

		private bool m_isSaveFeatureEnabled;
		public bool IsSaveFeatureEnabled
		{
			get { return m_isSaveFeatureEnabled; }
			set { SetProperty(ref m_isSaveFeatureEnabled, value); }
		}

		private bool m_isDeleteFeatureEnabled;
		public bool IsDeleteFeatureEnabled
		{
			get { return m_isDeleteFeatureEnabled; }
			set { SetProperty(ref m_isDeleteFeatureEnabled, value); }
		}

		private bool m_isRefreshFeatureEnabled;
		public bool IsRefreshFeatureEnabled
		{
			get { return m_isRefreshFeatureEnabled; }
			set { SetProperty(ref m_isRefreshFeatureEnabled, value); }
		}

		private bool m_isStaticTitleFeatureEnabled;
		public bool IsStaticTitleFeatureEnabled
		{
			get { return m_isStaticTitleFeatureEnabled; }
			set { SetProperty(ref m_isStaticTitleFeatureEnabled, value); }
		}

		private bool m_isWebPageTitleFeatureEnabled;
		public bool IsWebPageTitleFeatureEnabled
		{
			get { return m_isWebPageTitleFeatureEnabled; }
			set { SetProperty(ref m_isWebPageTitleFeatureEnabled, value); }
		}

		/// <summary>
		/// Set from the DisplayWebPageTitleAsSubtitle bit. Unlike the other switches, it is not
		/// part of IWebViewerViewModel.
		/// </summary>
		private bool m_isWebPageSubtitleFeatureEnabled;
		public bool IsWebPageSubtitleFeatureEnabled
		{
			get { return m_isWebPageSubtitleFeatureEnabled; }
			set { SetProperty(ref m_isWebPageSubtitleFeatureEnabled, value); }
		}

		private bool m_isDisplayFaviconFeatureEnabled;
		public bool IsDisplayFaviconFeatureEnabled
		{
			get { return m_isDisplayFaviconFeatureEnabled; }
			set { SetProperty(ref m_isDisplayFaviconFeatureEnabled, value); }
		}

		private bool m_isDisplayAddressFeatureEnabled;
		public bool IsDisplayAddressFeatureEnabled
		{
			get { return m_isDisplayAddressFeatureEnabled; }
			set { SetProperty(ref m_isDisplayAddressFeatureEnabled, value); }
		}

		private bool m_isEditAddressFeatureEnabled;
		public bool IsEditAddressFeatureEnabled
		{
			get { return m_isEditAddressFeatureEnabled; }
			set { SetProperty(ref m_isEditAddressFeatureEnabled, value); }
		}

		private bool m_isBottomAppBarAlwaysHidden;
		public bool IsBottomAppBarAlwaysHidden
		{
			get { return m_isBottomAppBarAlwaysHidden; }
			set { SetProperty(ref m_isBottomAppBarAlwaysHidden, value); }
		}

		private bool m_isSecondPartyResource;
		public bool IsSecondPartyResource
		{
			get { return m_isSecondPartyResource; }
			set { SetProperty(ref m_isSecondPartyResource, value); }
		}

		private string m_uri;
		public string Uri
		{
			get { return m_uri; }
			set
			{
				// The predicates receive this view model and may read the address, so both
				// commands are told to check again after every assignment. This happens even when
				// SetProperty finds the value unchanged.
				SetProperty(ref m_uri, value);
				SaveCommand.RaiseCanExecuteChanged();
				DeleteCommand.RaiseCanExecuteChanged();
			}
		}

        private string m_uriTitle;
        public string UriTitle
        {
            get { return m_uriTitle; }
            set { SetProperty(ref m_uriTitle, value); }
        }

        private string m_title;
		public string Title
		{
			get { return m_title; }
			set { SetProperty(ref m_title, value); }
		}

		private string m_subtitle;
		public string Subtitle
		{
			get { return m_subtitle; }
			set { SetProperty(ref m_subtitle, value); }
		}

		private bool m_isSubtitleDynamic;
		public bool IsSubtitleDynamic
		{
			get { return m_isSubtitleDynamic; }
			set { SetProperty(ref m_isSubtitleDynamic, value); }
		}

		private bool m_isBusy;
		public bool IsBusy
		{
			get { return m_isBusy; }
			set { SetProperty(ref m_isBusy, value); }
		}

		private RelayCommand m_saveCommand;
		public RelayCommand SaveCommand
		{
			// Created on first read. The constructor's Uri assignment already reads this property,
			// so both commands exist by the end of construction.
			get { return m_saveCommand ?? (m_saveCommand = new RelayCommand(ExecuteSaveCommand, CanExecuteSaveCommand)); }
		}

		private RelayCommand m_deleteCommand;
		public RelayCommand DeleteCommand
		{
			get { return m_deleteCommand ?? (m_deleteCommand = new RelayCommand(ExecuteDeleteCommand, CanExecuteDeleteCommand)); }
		}

		/// <summary>
		/// Starts with an empty handler, so raising the event never finds it null while outside
		/// code can only add and remove handlers.
		/// </summary>
		public event Action<WebViewerViewModel, WebViewerState> FeatureInvoked = delegate { };

		public event Action<WebViewerViewModel, WebViewerState> Closing = delegate { };

		private Func<WebViewerViewModel, bool> m_canExecuteSaveCommandPredicate;
		public Func<WebViewerViewModel, bool> CanExecuteSaveCommandPredicate
		{
			get { return m_canExecuteSaveCommandPredicate; }
			set
			{
				// Refreshes both commands, because one predicate's inputs may also feed the other
				// command's state.
				SetProperty(ref m_canExecuteSaveCommandPredicate, value);
				SaveCommand.RaiseCanExecuteChanged();
				DeleteCommand.RaiseCanExecuteChanged();
			}
		}

		private Func<WebViewerViewModel, bool> m_canExecuteDeleteCommandPredicate;
		public Func<WebViewerViewModel, bool> CanExecuteDeleteCommandPredicate
		{
			get { return m_canExecuteDeleteCommandPredicate; }
			set
			{
				SetProperty(ref m_canExecuteDeleteCommandPredicate, value);
				SaveCommand.RaiseCanExecuteChanged();
				DeleteCommand.RaiseCanExecuteChanged();
			}
		}
		#endregion

		#region Lifecycle
        
		/// <summary>
		/// Each switch is read once here. The switch setters do not refresh the commands, so code
		/// that later flips IsSaveFeatureEnabled or IsDeleteFeatureEnabled must call
		/// RaiseCanExecuteChanged itself. Example: Assessment turns on Navigate, back, forward,
		/// Refresh, StaticTitle and the subtitle switch, and leaves Save, Delete, address, favicon
		/// and WebPageTitle off.
		/// </summary>
		public WebViewerViewModel(WebViewerFeature features, String uri, String title)
		{
			this.IsNavigateFeatureEnabled = features.HasFlag(WebViewerFeature.Navigate);
			this.IsNavigateBackFeatureEnabled = features.HasFlag(WebViewerFeature.NavigateBack);
			this.IsNavigateForwardFeatureEnabled = features.HasFlag(WebViewerFeature.NavigateForward);
			this.IsSaveFeatureEnabled = features.HasFlag(WebViewerFeature.Save);
			this.IsDeleteFeatureEnabled = features.HasFlag(WebViewerFeature.Delete);
			this.IsRefreshFeatureEnabled = features.HasFlag(WebViewerFeature.Refresh);
			this.IsStaticTitleFeatureEnabled = features.HasFlag(WebViewerFeature.StaticTitle);
			this.IsWebPageTitleFeatureEnabled = features.HasFlag(WebViewerFeature.WebPageTitle);
			this.IsDisplayFaviconFeatureEnabled = features.HasFlag(WebViewerFeature.DisplayFavicon);
			this.IsDisplayAddressFeatureEnabled = features.HasFlag(WebViewerFeature.DisplayAddress);
			this.IsEditAddressFeatureEnabled = features.HasFlag(WebViewerFeature.EditAddress);
			this.IsBottomAppBarAlwaysHidden = features.HasFlag(WebViewerFeature.BottomAppBarAlwaysHidden);
			this.IsWebPageSubtitleFeatureEnabled = features.HasFlag(WebViewerFeature.DisplayWebPageTitleAsSubtitle);
				
			// Assigned after the switches, so the command refresh that Uri triggers already sees
			// the final Save and Delete switches.
			this.Uri = uri;
			this.Title = title;
		}
        
		/// <summary>
		/// Leaves Title null.
		/// </summary>
		public WebViewerViewModel(WebViewerFeature features, String uri) : this(features, uri, null) {}

		#endregion

		#region Commands
		public void ExecuteSaveCommand()
		{
			// Handlers run synchronously before the refresh below. Anything they change that a
			// predicate reads is therefore picked up when the commands check again.
			OnFeatureInvoked(WebViewerFeature.Save);
			SaveCommand.RaiseCanExecuteChanged();
			DeleteCommand.RaiseCanExecuteChanged();
		}

		public Boolean CanExecuteSaveCommand()
		{
			// Example: with the Save bit set and no predicate, ?? true gives true, and a predicate
			// that returns false disables the command. Without the bit, && stops early and the
			// predicate is never called.
			return IsSaveFeatureEnabled && (CanExecuteSaveCommandPredicate?.Invoke(this) ?? true);
		}

		public void ExecuteDeleteCommand()
		{
			OnFeatureInvoked(WebViewerFeature.Delete);
			SaveCommand.RaiseCanExecuteChanged();
			DeleteCommand.RaiseCanExecuteChanged();
		}

		public Boolean CanExecuteDeleteCommand()
		{
			return IsDeleteFeatureEnabled && (CanExecuteDeleteCommandPredicate?.Invoke(this) ?? true);
		}
		#endregion

		#region Actions
		public virtual void OnFeatureInvoked(WebViewerFeature feature)
		{
			// The state carries UriTitle, not Title, and nothing in this class assigns UriTitle.
			// Listeners get null unless some other code sets it first.
			var state = new WebViewerState(this.Uri, UriTitle, feature);
			this.FeatureInvoked?.Invoke(this, state);
		}
        
		public virtual void OnClosing()
		{
			// InvokedFeature None lets handlers tell closing apart from a feature invocation.
			var state = new WebViewerState(this.Uri, UriTitle, WebViewerFeature.None);
			this.Closing?.Invoke(this, state);
		}
		#endregion
	}
}
