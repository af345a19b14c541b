namespace AlreNo.Resources {
    using System.ComponentModel;
    using calravia.common.ResManager;
    
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("DMKSoftware.CodeGenerators.Tools.StronglyTypedResourceBuilderEx", "2.0.0.0")]
    public sealed class Lang {
        
        private static ResXResourceManager _resourceManager;
        
        private static System.Globalization.CultureInfo _resourceCulture;
        
        private Lang() {
        }
        
        [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
        public static ResXResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(_resourceManager, null)) {
                    ResXResourceManager temp = new ResXResourceManager("AlreNo.Resources.Lang", typeof(Lang).Assembly);
                    _resourceManager = temp;
                }
                return _resourceManager;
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
                return ResourceManager.GetString("arabic", _resourceCulture);
            }
        }
        
        public static string cancel {
            get {
                return ResourceManager.GetString("cancel", _resourceCulture);
            }
        }

        public static string changeLanguage {
            get {
                return ResourceManager.GetString("changeLanguage", _resourceCulture);
            }
        }
        
        public static string confirm {
            get {
                return ResourceManager.GetString("confirm", _resourceCulture);
            }
        }

        public static string english {
            get {
                return ResourceManager.GetString("english", _resourceCulture);
            }
        }
        
        public static string flemish {
            get {
                return ResourceManager.GetString("flemish", _resourceCulture);
            }
        }
        
        public static string french {
            get {
                return ResourceManager.GetString("french", _resourceCulture);
            }
        }
        
        public static string german {
            get {
                return ResourceManager.GetString("german", _resourceCulture);
            }
        }
        
        public static string italian {
            get {
                return ResourceManager.GetString("italian", _resourceCulture);
            }
        }

        public static string russian {
            get {
                return ResourceManager.GetString("russian", _resourceCulture);
            }
        }
        
        public static string turkish {
            get {
                return ResourceManager.GetString("turkish", _resourceCulture);
            }
        }

        public static string greek {
            get {
                return ResourceManager.GetString("greek", _resourceCulture);
            }
        }
        
        public static string polish {
            get {
                return ResourceManager.GetString("polish", _resourceCulture);
            }
        }
        
        public static string hungarian {
            get {
                return ResourceManager.GetString("hungarian", _resourceCulture);
            }
        }
        
        public static string czech {
            get {
                return ResourceManager.GetString("czech", _resourceCulture);
            }
        }

        public static string croatian {
            get {
                return ResourceManager.GetString("croatian", _resourceCulture);
            }
        }
        
        public static string romanian {
            get {
                return ResourceManager.GetString("romanian", _resourceCulture);
            }
        }
        
        public static string bulgarian {
            get {
                return ResourceManager.GetString("bulgarian", _resourceCulture);
            }
        }
        
        public static string serbian {
            get {
                return ResourceManager.GetString("serbian", _resourceCulture);
            }
        }
        
        public static string slovenian {
            get {
                return ResourceManager.GetString("slovenian", _resourceCulture);
            }
        }
        
        public static string portuguese {
            get {
                return ResourceManager.GetString("portuguese", _resourceCulture);
            }
        }
        
        public static string simplifiedChinese {
            get {
                return ResourceManager.GetString("simplifiedChinese", _resourceCulture);
            }
        }
        
        public static string spanish {
            get {
                return ResourceManager.GetString("spanish", _resourceCulture);
            }
        }
        
        public static string traditionalChinese {
            get {
                return ResourceManager.GetString("traditionalChinese", _resourceCulture);
            }
        }
    }
}
