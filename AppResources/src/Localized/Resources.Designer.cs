namespace AppResources.Localized
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((object.ReferenceEquals(resourceMan, null)))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("AppResources.Localized.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        public static string AboutUri
        {
            get
            {
                return ResourceManager.GetString("AboutUri", resourceCulture);
            }
        }

        public static string HelpUri
        {
            get
            {
                return ResourceManager.GetString("HelpUri", resourceCulture);
            }
        }

        public static string HighlightSnapshotFileNameFormat
        {
            get
            {
                return ResourceManager.GetString("HighlightSnapshotFileNameFormat", resourceCulture);
            }
        }

        public static string HighlightSnapshotFolder
        {
            get
            {
                return ResourceManager.GetString("HighlightSnapshotFolder", resourceCulture);
            }
        }

        public static string MediaPlayerVersionError
        {
            get
            {
                return ResourceManager.GetString("MediaPlayerVersionError", resourceCulture);
            }
        }

        public static string SearchEngineURL
        {
            get
            {
                return ResourceManager.GetString("SearchEngineURL", resourceCulture);
            }
        }

        public static string SearchWebUri
        {
            get
            {
                return ResourceManager.GetString("SearchWebUri", resourceCulture);
            }
        }

        public static string SearchWebWithTermUri
        {
            get
            {
                return ResourceManager.GetString("SearchWebWithTermUri", resourceCulture);
            }
        }

        public static string ShowOobeScreen2
        {
            get
            {
                return ResourceManager.GetString("ShowOobeScreen2", resourceCulture);
            }
        }

        public static string Sorry
        {
            get
            {
                return ResourceManager.GetString("Sorry", resourceCulture);
            }
        }

        public static string TermsofUseUri
        {
            get
            {
                return ResourceManager.GetString("TermsofUseUri", resourceCulture);
            }
        }

        public static string WikipediaUri
        {
            get
            {
                return ResourceManager.GetString("WikipediaUri", resourceCulture);
            }
        }
    }
}
