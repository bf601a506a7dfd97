namespace Calleren.Tasks.Properties {

    /// <summary>
    /// The strings and the tray icon of Resources.resx.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Calleren.Tasks.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Icon ApplicationIcon {
            get {
                return ((global::System.Drawing.Icon)(ResourceManager.GetObject("ApplicationIcon")));
            }
        }

        internal static string ApplicationName {
            get {
                return ResourceManager.GetString("ApplicationName");
            }
        }

        internal static string GoogleTasks_Url {
            get {
                return ResourceManager.GetString("GoogleTasks_Url");
            }
        }

        internal static string MenuString_ToggleWindowState {
            get {
                return ResourceManager.GetString("MenuString_ToggleWindowState");
            }
        }

        internal static string MenuString_OpenGoogleTasks {
            get {
                return ResourceManager.GetString("MenuString_OpenGoogleTasks");
            }
        }

        internal static string MenuString_Refresh {
            get {
                return ResourceManager.GetString("MenuString_Refresh");
            }
        }

        internal static string MenuString_Setting {
            get {
                return ResourceManager.GetString("MenuString_Setting");
            }
        }

        internal static string MenuString_Logout {
            get {
                return ResourceManager.GetString("MenuString_Logout");
            }
        }

        internal static string MenuString_About {
            get {
                return ResourceManager.GetString("MenuString_About");
            }
        }

        internal static string MenuString_Shutdown {
            get {
                return ResourceManager.GetString("MenuString_Shutdown");
            }
        }

        internal static string GoogleAPI_Auth_ApiKey {
            get {
                return ResourceManager.GetString("GoogleAPI_Auth_ApiKey");
            }
        }

        internal static string GoogleAPI_Auth_ClientID {
            get {
                return ResourceManager.GetString("GoogleAPI_Auth_ClientID");
            }
        }

        internal static string GoogleAPI_Auth_ClientSecret {
            get {
                return ResourceManager.GetString("GoogleAPI_Auth_ClientSecret");
            }
        }
    }
}
