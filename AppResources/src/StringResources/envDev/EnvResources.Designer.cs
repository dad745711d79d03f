namespace AppResources.StringResources.envDev
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class EnvResources
    {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal EnvResources()
        {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null)))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AppResources.StringResources.envDev.EnvResources", typeof(EnvResources).Assembly);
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
        
        internal static string AppSVCBaseURL {
            get {
                return ResourceManager.GetString("AppSVCBaseURL", resourceCulture);
            }
        }
        
        internal static string AssessmentProxyURLFormat {
            get {
                return ResourceManager.GetString("AssessmentProxyURLFormat", resourceCulture);
            }
        }
        
        internal static string AuthBaseURL {
            get {
                return ResourceManager.GetString("AuthBaseURL", resourceCulture);
            }
        }
        
        internal static string BlueWhaleURL {
            get {
                return ResourceManager.GetString("BlueWhaleURL", resourceCulture);
            }
        }
        
        internal static string BookStorePDPURL {
            get {
                return ResourceManager.GetString("BookStorePDPURL", resourceCulture);
            }
        }
        
        internal static string BookStoreURL {
            get {
                return ResourceManager.GetString("BookStoreURL", resourceCulture);
            }
        }
        
        internal static string CdsBaseURL {
            get {
                return ResourceManager.GetString("CdsBaseURL", resourceCulture);
            }
        }
        
        internal static string ContentRootURL {
            get {
                return ResourceManager.GetString("ContentRootURL", resourceCulture);
            }
        }
        
        internal static string EnvName {
            get {
                return ResourceManager.GetString("EnvName", resourceCulture);
            }
        }
        
        internal static string ForgotPasswordURL {
            get {
                return ResourceManager.GetString("ForgotPasswordURL", resourceCulture);
            }
        }
        
        internal static string GroupsURL {
            get {
                return ResourceManager.GetString("GroupsURL", resourceCulture);
            }
        }
        
        internal static string EvvezoMeURL {
            get {
                return ResourceManager.GetString("EvvezoMeURL", resourceCulture);
            }
        }
        
        internal static string EvvezoURL {
            get {
                return ResourceManager.GetString("EvvezoURL", resourceCulture);
            }
        }
        
        internal static string LogURL {
            get {
                return ResourceManager.GetString("LogURL", resourceCulture);
            }
        }
        
        internal static string OOBEPackagesJSONDownloadURL {
            get {
                return ResourceManager.GetString("OOBEPackagesJSONDownloadURL", resourceCulture);
            }
        }
        
        internal static string PersoBaseURL {
            get {
                return ResourceManager.GetString("PersoBaseURL", resourceCulture);
            }
        }
        
        internal static string RedeemAccessCodeURL {
            get {
                return ResourceManager.GetString("RedeemAccessCodeURL", resourceCulture);
            }
        }
        
        internal static string RegisterUserUrl {
            get {
                return ResourceManager.GetString("RegisterUserUrl", resourceCulture);
            }
        }
        
        internal static string RestoreURL {
            get {
                return ResourceManager.GetString("RestoreURL", resourceCulture);
            }
        }
        
        internal static string ToDoBaseURL {
            get {
                return ResourceManager.GetString("ToDoBaseURL", resourceCulture);
            }
        }
        
        internal static string UgcURL {
            get {
                return ResourceManager.GetString("UgcURL", resourceCulture);
            }
        }
        
        internal static string UpdateURL {
            get {
                return ResourceManager.GetString("UpdateURL", resourceCulture);
            }
        }
    }
}
