namespace AlreNo.Resources {
    using System.ComponentModel;
    using calravia.common.ResManager;
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.0.0.0")]
    public sealed class Lang {
        
        private static ResXResourceManager _fennoNix;
        
        private static System.Globalization.CultureInfo _resourceCulture;
        
        private Lang() {
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static ResXResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_fennoNix, null)) {
                    ResXResourceManager temp = new ResXResourceManager("AlreNo.Resources.Lang", typeof(Lang).Assembly);
                    _fennoNix  = temp;
                }
                return _fennoNix ;
            }
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static System.Globalization.CultureInfo Culture {
            get {
                return _resourceCulture;
            }
            set {
                _resourceCulture = value;
            }
        }
        
        public static string arabic {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("arabic", _resourceCulture);
            }
        }
        
        public static string cancel {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("cancel", _resourceCulture);
            }
        }

        public static string changeLanguage {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("changeLanguage", _resourceCulture);
            }
        }
        
        public static string confirm {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("confirm", _resourceCulture);
            }
        }

        public static string english {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("english", _resourceCulture);
            }
        }
        
        public static string flemish {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("flemish", _resourceCulture);
            }
        }
        
        public static string french {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("french", _resourceCulture);
            }
        }
        
        public static string german {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("german", _resourceCulture);
            }
        }
        
        public static string italian {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("italian", _resourceCulture);
            }
        }

        public static string russian {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("russian", _resourceCulture);
            }
        }
        
        public static string turkish {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("turkish", _resourceCulture);
            }
        }

        public static string greek {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("greek", _resourceCulture);
            }
        }
        
        public static string polish {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("polish", _resourceCulture);
            }
        }
        
        public static string hungarian {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("hungarian", _resourceCulture);
            }
        }
        
        public static string czech {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("czech", _resourceCulture);
            }
        }

        public static string croatian {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("croatian", _resourceCulture);
            }
        }
        
        public static string romanian {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("romanian", _resourceCulture);
            }
        }
        
        public static string bulgarian {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("bulgarian", _resourceCulture);
            }
        }
        
        public static string serbian {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("serbian", _resourceCulture);
            }
        }
        
        public static string slovenian {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("slovenian", _resourceCulture);
            }
        }
        
        public static string portuguese {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("portuguese", _resourceCulture);
            }
        }
        
        public static string simplifiedChinese {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("simplifiedChinese", _resourceCulture);
            }
        }
        
        public static string spanish {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("spanish", _resourceCulture);
            }
        }
        
        public static string traditionalChinese {
            get {
                return ((System.Resources.ResourceManager)(ResourceManager)).GetString("traditionalChinese", _resourceCulture);
            }
        }
    }
}
