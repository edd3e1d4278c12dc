namespace Syrofen.Arx.Managed.Loader.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Syrofen.Arx.Managed.Loader.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static System.Drawing.Icon Associate16 {
            get {
                object obj = ResourceManager.GetObject("Associate16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon CONNECTClient16 {
            get {
                object obj = ResourceManager.GetObject("CONNECTClient16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon CONNECTClient32 {
            get {
                object obj = ResourceManager.GetObject("CONNECTClient32", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string CONNECTClientAssociateButtonLabel {
            get {
                return ResourceManager.GetString("CONNECTClientAssociateButtonLabel", resourceCulture);
            }
        }
        
        internal static string CONNECTClientAssociateButtonTooltip {
            get {
                return ResourceManager.GetString("CONNECTClientAssociateButtonTooltip", resourceCulture);
            }
        }
        
        internal static string CONNECTClientDisassociateButtonDisassociateTooltip {
            get {
                return ResourceManager.GetString("CONNECTClientDisassociateButtonDisassociateTooltip", resourceCulture);
            }
        }
        
        internal static string CONNECTClientDisassociateButtonLabel {
            get {
                return ResourceManager.GetString("CONNECTClientDisassociateButtonLabel", resourceCulture);
            }
        }
        
        internal static string CONNECTClientPersonalPortalButtonLabel {
            get {
                return ResourceManager.GetString("CONNECTClientPersonalPortalButtonLabel", resourceCulture);
            }
        }
        
        internal static string CONNECTClientPersonalPortalButtonTooltip {
            get {
                return ResourceManager.GetString("CONNECTClientPersonalPortalButtonTooltip", resourceCulture);
            }
        }
        
        internal static string CONNECTClientProjectPortalButtonLabel {
            get {
                return ResourceManager.GetString("CONNECTClientProjectPortalButtonLabel", resourceCulture);
            }
        }
        
        internal static string CONNECTClientProjectPortalButtonTooltip {
            get {
                return ResourceManager.GetString("CONNECTClientProjectPortalButtonTooltip", resourceCulture);
            }
        }
        
        internal static string CONNECTClientSignedInButtonTooltip {
            get {
                return ResourceManager.GetString("CONNECTClientSignedInButtonTooltip", resourceCulture);
            }
        }
        
        internal static string CONNECTClientSignInButtonLabel {
            get {
                return ResourceManager.GetString("CONNECTClientSignInButtonLabel", resourceCulture);
            }
        }
        
        internal static string CONNECTClientSignInButtonTooltip {
            get {
                return ResourceManager.GetString("CONNECTClientSignInButtonTooltip", resourceCulture);
            }
        }
        
        internal static string CONNECTClientSignOutButtonLabel {
            get {
                return ResourceManager.GetString("CONNECTClientSignOutButtonLabel", resourceCulture);
            }
        }
        
        internal static string CONNECTClientSignoutButtonTooltip {
            get {
                return ResourceManager.GetString("CONNECTClientSignoutButtonTooltip", resourceCulture);
            }
        }
        
        internal static string CONNECTClientSourcePanelLabel {
            get {
                return ResourceManager.GetString("CONNECTClientSourcePanelLabel", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon CONNECTSignedIn16 {
            get {
                object obj = ResourceManager.GetObject("CONNECTSignedIn16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon CONNECTSignedIn32 {
            get {
                object obj = ResourceManager.GetObject("CONNECTSignedIn32", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon Disassociate16 {
            get {
                object obj = ResourceManager.GetObject("Disassociate16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon ProjectPortal16 {
            get {
                object obj = ResourceManager.GetObject("ProjectPortal16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static string TrackChangesButtonLabel {
            get {
                return ResourceManager.GetString("TrackChangesButtonLabel", resourceCulture);
            }
        }
        
        internal static string TrackChangesButtonTooltip {
            get {
                return ResourceManager.GetString("TrackChangesButtonTooltip", resourceCulture);
            }
        }
        
        internal static System.Drawing.Icon UserPortal16 {
            get {
                object obj = ResourceManager.GetObject("UserPortal16", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Icon UserPortal32 {
            get {
                object obj = ResourceManager.GetObject("UserPortal32", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
    }
}
