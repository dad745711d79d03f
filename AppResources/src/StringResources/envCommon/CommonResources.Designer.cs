namespace AppResources.StringResources.envCommon
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CommonResources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CommonResources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null)))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AppResources.StringResources.envCommon.CommonResources", typeof(CommonResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AppVersion {
            get {
                return ResourceManager.GetString("AppVersion", resourceCulture);
            }
        }
        
        internal static string AppVersionNumber {
            get {
                return ResourceManager.GetString("AppVersionNumber", resourceCulture);
            }
        }
        
        internal static string BuildNumber {
            get {
                return ResourceManager.GetString("BuildNumber", resourceCulture);
            }
        }
        
        internal static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        internal static string DeviceModelString {
            get {
                return ResourceManager.GetString("DeviceModelString", resourceCulture);
            }
        }
        
        internal static string GetRemoteAppVersionEndPoint {
            get {
                return ResourceManager.GetString("GetRemoteAppVersionEndPoint", resourceCulture);
            }
        }
        
        internal static string GetRemoteAppVersionURLFormat {
            get {
                return ResourceManager.GetString("GetRemoteAppVersionURLFormat", resourceCulture);
            }
        }
        
        internal static string GetRequestTokenURL {
            get {
                return ResourceManager.GetString("GetRequestTokenURL", resourceCulture);
            }
        }
        
        internal static string GetRequestTokenURLFormat {
            get {
                return ResourceManager.GetString("GetRequestTokenURLFormat", resourceCulture);
            }
        }
        
        internal static string JournalFullSizeImageSuffix {
            get {
                return ResourceManager.GetString("JournalFullSizeImageSuffix", resourceCulture);
            }
        }
        
        internal static string JournalSmallSizeImageSuffix {
            get {
                return ResourceManager.GetString("JournalSmallSizeImageSuffix", resourceCulture);
            }
        }
        
        internal static string EvvezoSupportNumber {
            get {
                return ResourceManager.GetString("EvvezoSupportNumber", resourceCulture);
            }
        }
        
        internal static string LocalSettings_OOBEDownloadComplete {
            get {
                return ResourceManager.GetString("LocalSettings_OOBEDownloadComplete", resourceCulture);
            }
        }
        
        internal static string LocalSettings_OOBEDownloadCompleteStatusNO {
            get {
                return ResourceManager.GetString("LocalSettings_OOBEDownloadCompleteStatusNO", resourceCulture);
            }
        }
        
        internal static string LocalSettings_OOBEDownloadCompleteStatusYES {
            get {
                return ResourceManager.GetString("LocalSettings_OOBEDownloadCompleteStatusYES", resourceCulture);
            }
        }
        
        internal static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        internal static string OSVersion {
            get {
                return ResourceManager.GetString("OSVersion", resourceCulture);
            }
        }
        
        internal static string PreRegistrationURLFormat {
            get {
                return ResourceManager.GetString("PreRegistrationURLFormat", resourceCulture);
            }
        }
        
        internal static string RegisterUser_Successful {
            get {
                return ResourceManager.GetString("RegisterUser_Successful", resourceCulture);
            }
        }
        
        internal static string RemoteAuthenticationType {
            get {
                return ResourceManager.GetString("RemoteAuthenticationType", resourceCulture);
            }
        }
        
        internal static string SampleBooksDownloadComplete {
            get {
                return ResourceManager.GetString("SampleBooksDownloadComplete", resourceCulture);
            }
        }
        
        internal static string SendLocalAppVersionEndPoint {
            get {
                return ResourceManager.GetString("SendLocalAppVersionEndPoint", resourceCulture);
            }
        }
        
        internal static string SendLocalAppVersionURLFormat {
            get {
                return ResourceManager.GetString("SendLocalAppVersionURLFormat", resourceCulture);
            }
        }
        
        internal static string SignIn_Successful {
            get {
                return ResourceManager.GetString("SignIn_Successful", resourceCulture);
            }
        }
        
        internal static string TocFormat {
            get {
                return ResourceManager.GetString("TocFormat", resourceCulture);
            }
        }
        
        internal static string TocFormatWithNoSection {
            get {
                return ResourceManager.GetString("TocFormatWithNoSection", resourceCulture);
            }
        }

        internal static string ToDoManagerService {
            get {
                return ResourceManager.GetString("ToDoManagerService", resourceCulture);
            }
        }
        
        internal static string ToDoManagerServiceEndPoint {
            get {
                return ResourceManager.GetString("ToDoManagerServiceEndPoint", resourceCulture);
            }
        }
        
        internal static string ToDoManagerServiceRequestBody {
            get {
                return ResourceManager.GetString("ToDoManagerServiceRequestBody", resourceCulture);
            }
        }
        
        internal static string ToDoManagerServiceRequestContentType {
            get {
                return ResourceManager.GetString("ToDoManagerServiceRequestContentType", resourceCulture);
            }
        }
        
        internal static string ToDoManagerServiceURLFormat {
            get {
                return ResourceManager.GetString("ToDoManagerServiceURLFormat", resourceCulture);
            }
        }
    }
}
