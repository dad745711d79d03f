/*
 * Serves app configuration and UI text from three embedded resource sets through one shared
 * instance. The private constructor binds one ResourceManager each for environment settings,
 * common settings and localized strings. Most properties call GetResourceString with a
 * ResourcesType that picks the loader, and GetLocalizedString goes straight to the localized set.
 * Each property read repeats the lookup; ResourceManager resolves the culture and caches the
 * loaded resource sets itself. A few static and instance fields also hold fixed endpoint paths and
 * composite format templates that callers fill with string.Format.
 */
namespace AppResources
{
    using System.Collections.Concurrent;
    using System.Resources;
    using System.Reflection;
    using System;

    public class AppResourceManager : IAppResourceManager
    {
        /// <summary>
        /// The single shared instance, built during type initialization; the constructor is
        /// private, so callers reach the loaders only through this field. Because the constructor
        /// discards any exception, creating it cannot make type initialization fail.
        /// </summary>
        public static readonly AppResourceManager Instance = new AppResourceManager();

        /// <summary>
        /// Backs ResourcesType.Settings lookups; it stays null if the constructor's try block
        /// throws before assigning it.
        /// </summary>
        private ResourceManager envSettingsResourcesLoader;

        /// <summary>
        /// Backs ResourcesType.Common lookups, which serve the non-URL settings and several
        /// success, table-of-contents and dialog strings.
        /// </summary>
        private ResourceManager commonSettingsResourceLoader;

        /// <summary>
        /// Backs both ResourcesType.LocalizedStrings lookups and GetLocalizedString.
        /// </summary>
        private ResourceManager localizedStrings;
        
        /// <summary>
        /// These fields are public static and not readonly, so any code can reassign them for the
        /// whole process.
        /// </summary>
        public static string LOG_PUT_ENDPOINT = "/put.php";
        public static string LOG_GET_ENDPOINT = "/get.php";

        /// <summary>
        /// Composite format string where {0} takes the device identifier:
        /// string.Format(GET_ACTIONS_ENDPOINT, "42") gives "/api/devices/42/actions".
        /// </summary>
        public static string GET_ACTIONS_ENDPOINT = "/api/devices/{0}/actions";
        /// <summary>
        /// {0} receives already-serialized child elements, which land inside the deviceActions root
        /// after the XML declaration; string.Format does no XML escaping, so the inserted text must
        /// already be well-formed XML.
        /// </summary>
        public static string ACTION_ACK_TEMPLATE =
            "<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?><deviceActions>{0}</deviceActions>";
        public static string TODO_MANAGER_BASE_TEMPLATE = "{0}/todo-manager{1}?request_token={2}";

        /// <summary>
        /// These are instance fields, unlike the static ones above, so they are read through
        /// Instance. This path has no leading slash, so if it fills {1} of
        /// AssociateDeviceURLFormat, the {0} base must end with "/" for the two parts to join.
        /// </summary>
        public string AssociateDeviceEndPoint = "oauth-provider/userDevice_token";
        /// <summary>
        /// Seven placeholders: {0} and {1} are joined with nothing between them, then {2} through
        /// {6} fill the query parameters in the order shown. string.Format performs no URL
        /// encoding, so the caller must encode values that hold "&amp;", "=" or spaces first.
        /// </summary>
        public string AssociateDeviceURLFormat = "{0}{1}?userId={2}&password={3}&deviceType={4}&serialNumber={5}&deviceId={6}";
        /// <summary>
        /// A form-style body whose seven fields are filled by position from {0} to {6}. As with the
        /// URL format, values go in verbatim and need encoding beforehand.
        /// </summary>
        public string UserRegistrationTemplate = "email={0}&password={1}&first_name={2}&last_name={3}&university={4}&graduation_year={5}&gender={6}";

        /// <summary>
        /// ResourceManager only records the base name and assembly here; resources are located on
        /// the first GetString. A missing resource set therefore shows up later as a
        /// MissingManifestResourceException from a lookup, not inside this try block. Any exception
        /// that does occur here is discarded, and the loaders not yet assigned stay null.
        /// </summary>
        private AppResourceManager()
        {
            try
            {
                // The Settings and Common sets come from the assembly that runs this code, while
                // the localized set comes from whichever assembly defines the Strings type.
                this.envSettingsResourcesLoader = new ResourceManager(@"AppResources.StringResources.envProd.EnvResources", Assembly.GetExecutingAssembly()); 
                this.commonSettingsResourceLoader = new ResourceManager(@"AppResources.StringResources.envCommon.CommonResources", Assembly.GetExecutingAssembly());
                this.localizedStrings = new ResourceManager(@"AppResources.Localized.Strings", typeof(AppResources.Localized.Strings).Assembly);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Gives the same result as GetResourceString with ResourcesType.LocalizedStrings.
        /// GetString uses the current UI culture and falls back through parent cultures to the
        /// neutral resources; an unknown name returns null.
        /// </summary>
        public string GetLocalizedString(string resourceName)
        {
            return this.localizedStrings.GetString(resourceName);
        }

        /// <summary>
        /// Chooses a loader by resourceType and returns its string for resourceName. For Settings
        /// or Common, the lookup result replaces the empty default, so a missing name yields null.
        /// An enum value that matches no case skips the switch and yields string.Empty. For
        /// example, (ResourcesType.Common, "BuildNumber") reads the BuildNumber entry of the common
        /// set. IgnoreCase is left false, so names must match the resource keys exactly.
        /// </summary>
        public string GetResourceString(ResourcesType resourceType, string resourceName)
        {
            var resourceValue = string.Empty;
            switch(resourceType)
            {
                case ResourcesType.Settings:
                    resourceValue = this.envSettingsResourcesLoader.GetString(resourceName);
                    break;
                case ResourcesType.Common:
                    resourceValue = this.commonSettingsResourceLoader.GetString(resourceName);
                    break;
                case ResourcesType.LocalizedStrings:
                    // Returns directly instead of breaking; the outcome is the same as assigning
                    // the value and reaching the final return.
                    return this.localizedStrings.GetString(resourceName);
            }

            return resourceValue;
        }

        /// <summary>
        /// The properties from here through LocalSettings_OOBEDownloadCompleteStatusNO read the
        /// common set, except EvvezoApp; each read performs a fresh lookup rather than keeping the
        /// value.
        /// </summary>
        public string DeviceModelString
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "DeviceModelString");
            }
        }

        public string OSVersion
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "OSVersion");
            }
        }

        public string BuildNumber
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "BuildNumber");
            }
        }

        public string AppVersionNumber
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "AppVersionNumber");
            }
        }

        public string AppVersion
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "AppVersion");
            }
        }

        /// <summary>
        /// A fixed literal, not a resource lookup, so it does not vary with culture or resource
        /// contents.
        /// </summary>
        public string EvvezoApp
        {
            get { return "windows"; }
        }

        /// <summary>
        /// Returns the raw format text from the common set; filling its placeholders is up to the
        /// caller.
        /// </summary>
        public string PreRegistrationURLFormat
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "PreRegistrationURLFormat");
            }
        }
        
        public string RemoteAuthenticationType
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "RemoteAuthenticationType");
            }
        }

        public string ToDoManagerService
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "ToDoManagerService");
            }
        }

        public string ToDoManagerServiceEndPoint
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "ToDoManagerServiceEndPoint");
            }
        }

        public string ToDoManagerServiceURLFormat
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "ToDoManagerServiceURLFormat");
            }
        }

        public string ToDoManagerServiceRequestBody
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "ToDoManagerServiceRequestBody");
            }
        }

        public string ToDoManagerServiceRequestContentType
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "ToDoManagerServiceRequestContentType");
            }
        }

        public string GetRemoteAppVersionEndPoint
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "GetRemoteAppVersionEndPoint");
            }
        }

        public string GetRemoteAppVersionURLFormat
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "GetRemoteAppVersionURLFormat");
            }
        }

        public string SendLocalAppVersionEndPoint
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "SendLocalAppVersionEndPoint");
            }
        }

        public string SendLocalAppVersionURLFormat
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "SendLocalAppVersionURLFormat");
            }
        }


        public string GetRequestTokenURL
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "GetRequestTokenURL");
            }
        }

        public string GetRequestTokenURLFormat
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "GetRequestTokenURLFormat");
            }
        }

        /// <summary>
        /// Supplies a setting name, and the two properties below supply its status strings; all
        /// three are resource text rather than constants, so all three entries must exist in the
        /// common set.
        /// </summary>
        public string LocalSettings_OOBEDownloadComplete
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "LocalSettings_OOBEDownloadComplete");
            }
        }

        public string LocalSettings_OOBEDownloadCompleteStatusYES
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "LocalSettings_OOBEDownloadCompleteStatusYES");
            }
        }

        public string LocalSettings_OOBEDownloadCompleteStatusNO
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "LocalSettings_OOBEDownloadCompleteStatusNO");
            }
        }

        /// <summary>
        /// The properties from here through AssessmentProxyUrlFormat read the environment settings
        /// set, so they all follow whichever base name the constructor gives that loader.
        /// </summary>
        public string ContentRootURL
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "ContentRootURL");
            }
        }
        public string RegisterUserUrl
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "RegisterUserUrl");
            }
        }

        public string ToDoBaseURL
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "ToDoBaseURL");
            }
        }

        public string AppSVCBaseURL
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "AppSVCBaseURL");
            }
        }

        public string PersoBaseURL
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "PersoBaseURL");
            }
        }
        
        public string AuthBaseURL
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "AuthBaseURL");
            }
        }

        public string OOBEPackagesJSONDownloadURL
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "OOBEPackagesJSONDownloadURL");
            }
        }

        /// <summary>
        /// The URL getters in this run are written in a compact brace style, but each one does the
        /// same Settings lookup as the others.
        /// </summary>
        public string CdsBaseURL {
            get {
                return this.GetResourceString(ResourcesType.Settings, "CdsBaseURL");
            }
        }

        public string UgcURL {
            get {
                return this.GetResourceString(ResourcesType.Settings, "UgcURL");
            }
        }

        public string GroupsURL {
            get {
                return this.GetResourceString(ResourcesType.Settings, "GroupsURL");
            }
        }

        public string BookStoreURL {
            get {
                return this.GetResourceString(ResourcesType.Settings, "BookStoreURL");
            }
        }

        public string BookStorePDPURL {
            get {
                return this.GetResourceString(ResourcesType.Settings, "BookStorePDPURL");
            }
        }

        public string LogURL {
            get {
                return this.GetResourceString(ResourcesType.Settings, "LogURL");
            }
        }

        public string RestoreURL {
            get {
                return this.GetResourceString(ResourcesType.Settings, "RestoreURL");
            }
        }

        public string UpdateURL {
            get {
                return this.GetResourceString(ResourcesType.Settings, "UpdateURL");
            }
        }

        public string EvvezoMeURL
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "EvvezoMeURL");
            }
        }

        public string EvvezoURL {
            get {
                return this.GetResourceString(ResourcesType.Settings, "EvvezoURL");
            }
        }

        public string RedeemAccessCodeURL {
            get { 
                return this.GetResourceString(ResourcesType.Settings, "RedeemAccessCodeURL");
            }
        }

        public string BlueWhaleURL
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "BlueWhaleURL");
            }
        }

        public string ForgotPasswordURL
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "ForgotPasswordURL");
            }
        }

        /// <summary>
        /// The property name uses "Url", but the key is "AssessmentProxyURLFormat". Lookups are
        /// case-sensitive by default, so the resource entry must use the key's casing.
        /// </summary>
        public string AssessmentProxyUrlFormat
        {
            get
            {
                return this.GetResourceString(ResourcesType.Settings, "AssessmentProxyURLFormat");
            }
        }

        /// <summary>
        /// Sits among the Settings-backed URLs but reads the common set.
        /// </summary>
        public string EvvezoSupportNumber {
            get {
                return this.GetResourceString(ResourcesType.Common, "EvvezoSupportNumber");
            }
        }

        /// <summary>
        /// From here through ErrorMessage_InternetRequired, each property reads the localized set,
        /// so its result follows the current UI culture.
        /// </summary>
        public string Wrong_Time_Title
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Wrong_Time_Title");
            }
        }

        public string Wrong_Time_Message
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Wrong_Time_Message");
            }
        }

		public string Force_Upgrade_More
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Force_Upgrade_More");
            }
        }

        public string Force_Upgrade
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Force_Upgrade");
            }
        }

        public string PONR_Message
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "PONR_Message");
            }
        }

        public string PONR_Title
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "PONR_Title");
            }
        }
        public string PONR_Zero_Message
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "PONR_Zero_Message");
            }
        }

        public string PONR_Zero_Title
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "PONR_Zero_Title");
            }
        }

        public string PONR_Yes
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "PONR_Yes");
            }
        }

        public string PONR_No
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "PONR_No");
            }
        }
        /// <summary>
        /// Property and key names differ here: this reads "Share_Login_Title", and the next
        /// property reads "Share_Login_Text".
        /// </summary>
        public string ShareLoginTitle
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Share_Login_Title");
            }
        }

        public string ShareLoginText
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Share_Login_Text");
            }
        }

        public string Evsanor_Message_Internet
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Evsanor_Message_Internet");
            }
        }

        public string Evsanor_Message_Internet_Time
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Evsanor_Message_Internet_Time");
            }
        }

        public string Evsanor_Title
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Evsanor_Title");
            }
        }

        public string Evsanor_Ok
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Evsanor_Ok");
            }
        }


        /// <summary>
        /// The rental dialog strings below are returned exactly as stored in the localized set;
        /// nothing here fills or alters them.
        /// </summary>
        public string Rental_preview_only
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_preview_only");
            }
        }


        public string Rental_book_expiring_dialog_content
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_book_expiring_dialog_content");
            }
        }

        public string Rental_book_expiring_dialog_ok
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_book_expiring_dialog_ok");
            }
        }

        public string Rental_grace_period_dialog_content
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_grace_period_dialog_content");
            }
        }

        public string Rental_expired_dialog_ok
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_expired_dialog_ok");
            }
        }

        public string Rental_ponr_dialog_ok
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_ponr_dialog_ok");
            }
        }

        public string Rental_grace_period_dialog_ok
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_grace_period_dialog_ok");
            }
        }

        public string Rental_ponr_dialog_content
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_ponr_dialog_content");
            }
        }

        public string Rental_expired_dialog_title
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_expired_dialog_title");
            }
        }

        public string Rental_ponr_dialog_title
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_ponr_dialog_title");
            }
        }

        public string Rental_grace_period_dialog_title
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_grace_period_dialog_title");
            }
        }

        public string Rental_book_expiring_dialog_title
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_book_expiring_dialog_title");
            }
        }

        public string Rental_book_expiring_dialog_title_one_left
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_book_expiring_dialog_title_one_left");
            }
        }

        public string Rental_expired_dialog_content
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_expired_dialog_content");
            }
        }



        public string Rental_expired_ponr_zero_content
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_expired_ponr_zero_content");
            }
        }

        public string Rental_expired_ponr_zero_ok
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_expired_ponr_zero_ok");
            }
        }

        public string Rental_expired_ponr_zero_title
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_expired_ponr_zero_title");
            }
        }
        public string Rental_grace_period_dialog_title_last
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_grace_period_dialog_title_last");
            }
        }

        public string Rental_days_left
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_days_left");
            }
        }

        
        public string Rental_days_left_last
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Rental_days_left_last");
            }
        }

        public string TapToDownload
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "TapToDownload");
            }
        }

        public string LicenseFailMessage
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "LicenseFailMessage");
            }
        }

        public string LicenseFailTitle
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "LicenseFailTitle");
            }
        }

        public string DownloadBlocked {
            get {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "DownloadBlocked");
            }
        }

        public string ErrorTitle_Huston
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "ErrorTitle_Huston");
            }
        }

        public string ErrorMessage_SomethingIsUp
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "ErrorMessage_SomethingIsUp");
            }
        }

        public string ErrorTitle_SignInFailed
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "ErrorTitle_SignInFailed");
            }
        }
        public string ErrorTitle_RegisterUser
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "ErrorTitle_RegisterUser");
            }
        }

        public string ErrorMessage_TrySignInAgain
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "ErrorMessage_TrySignInAgain");
            }
        }

        public string ErrorTitle_DownloadError
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "ErrorTitle_DownloadError");
            }
        }

        public string ErrorMessage_DownloadError
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "ErrorMessage_DownloadError");
            }
        }

        public string ErrorTitle_InternetRequired
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "ErrorTitle_InternetRequired");
            }
        }

        public string ErrorMessage_InternetRequired
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "ErrorMessage_InternetRequired");
            }
        }

        /// <summary>
        /// The success and completion strings below, through DeleteStickyMessage, come from the
        /// common set rather than the localized one.
        /// </summary>
        public string SignIn_Successful
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "SignIn_Successful");
            }
        }

        public string RegisterUser_Successful
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "RegisterUser_Successful");
            }
        }

        public string BookDownloadComplete
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "BookDownloadComplete");
            }
        }

        public string SampleBooksDownloadComplete
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "SampleBooksDownloadComplete");
            }
        }

        /// <summary>
        /// Reads the key "JournalSmallSizeImageSuffix" rather than the property name; the next
        /// property likewise reads "JournalFullSizeImageSuffix".
        /// </summary>
        public string JournalImageSmallSuffix
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "JournalSmallSizeImageSuffix");
            }
        }

        public string JournalImageFullSuffix
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "JournalFullSizeImageSuffix");
            }
        }

        /// <summary>
        /// Returns raw text from the common set; any formatting of table-of-contents entries
        /// happens in the caller.
        /// </summary>
        public string TocFormat
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "TocFormat"); 
            }
        }

        public string TocFormatWithNoSection
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "TocFormatWithNoSection");
            }
        }

        public string DeleteStickyTitle
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "DeleteStickyTitle");
            }
        }

        public string DeleteStickyMessage
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "DeleteStickyMessage");
            }
        }

        /// <summary>
        /// Reads the key "Ok" from the localized set, while Yes and No below read the common set,
        /// so a dialog that uses all of these buttons draws from two resource sets.
        /// </summary>
        public string OK
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Ok");
            }
        }

        public string Cancel
        {
            get
            {
                return this.GetResourceString(ResourcesType.LocalizedStrings, "Cancel");
            }
        }

        public string Yes
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "Yes");
            }
        }

        public string No
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "No");
            }
        }

        /// <summary>
        /// Comes from the common set, like the other completion strings above.
        /// </summary>
        public string BookCoverDownloadComplete
        {
            get
            {
                return this.GetResourceString(ResourcesType.Common, "BookCoverDownloadComplete");
            }
        }
      }
   }
