/*
 * Bit flags that choose which controls a web viewer offers. Single features each take one bit,
 * from 2 upward, and named sets combine those bits for each kind of screen. WebViewerViewModel
 * reads the bits into one boolean per feature.
 */
using System;

namespace DataViewModel.Enum
{
	[Flags]
	public enum WebViewerFeature
	{
		None = 0,

		Navigate = 1 << 1,
		NavigateBack = 1 << 2,
		NavigateForward = 1 << 3,
		Refresh = 1 << 4,
		EditAddress = 1 << 5,
		DisplayAddress = 1 << 6,
		DisplayFavicon = 1 << 7,
		/// <summary>
		/// WebPageTitle can be used here before its own declaration. C# resolves enum members by
		/// name, not by the order they are written.
		/// </summary>
		NavigationFeatures = Navigate | NavigateBack | NavigateForward | DisplayAddress | EditAddress | DisplayFavicon | Refresh | WebPageTitle,
		/// <summary>
		/// Example: 2 | 4 | 8 | 16 | 2048 gives 2078. That is NavigationFeatures without the
		/// address bar and favicon bits.
		/// </summary>
		NavigationInSiteFeatures = Navigate | NavigateBack | NavigateForward | Refresh | WebPageTitle,

		Save = 1 << 8,
		Delete = 1 << 9,
		IntegrationFeatures = Save | Delete,

		StaticTitle = 1 << 10,
		WebPageTitle = 1 << 11,

		DisplayWebPageTitleAsSubtitle = 1 << 12,

		SmartLinkFeaturesList = Navigate | NavigateBack | NavigateForward | DisplayAddress | EditAddress | DisplayFavicon | Refresh | IntegrationFeatures | StaticTitle | DisplayWebPageTitleAsSubtitle,
		AssessmentLinkFeaturesList = Navigate | NavigateBack | NavigateForward | Refresh | StaticTitle | DisplayWebPageTitleAsSubtitle,

		/// <summary>
		/// No named set includes this bit, so a caller has to add it with | to hide the bottom app
		/// bar.
		/// </summary>
		BottomAppBarAlwaysHidden = 1 << 13,

		/// <summary>
		/// The sets the screens open the viewer with, named after what is shown.
		/// </summary>
		BookReader = SmartLinkFeaturesList,
		Assessment = AssessmentLinkFeaturesList,
		GenericUrl = NavigationFeatures,
		externalLinks = NavigationFeatures,
		KNOME = NavigationInSiteFeatures,
		TermsOfUse = NavigationInSiteFeatures,
		RedeemAccessCodeFeature = NavigationInSiteFeatures,
		BookStore = NavigationInSiteFeatures,
	}
}
