namespace Calleren.Tasks.Properties {

    /// <summary>
    /// The user settings of Settings.settings, all user-scoped and saved by MainWindow on close.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GoogleAPI_ApiKey {
            get {
                return ((string)(this["GoogleAPI_ApiKey"]));
            }
            set {
                this["GoogleAPI_ApiKey"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GoogleAPI_ClientID {
            get {
                return ((string)(this["GoogleAPI_ClientID"]));
            }
            set {
                this["GoogleAPI_ClientID"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GoogleAPI_ClientSecret {
            get {
                return ((string)(this["GoogleAPI_ClientSecret"]));
            }
            set {
                this["GoogleAPI_ClientSecret"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GoogleAPI_RefreshToken {
            get {
                return ((string)(this["GoogleAPI_RefreshToken"]));
            }
            set {
                this["GoogleAPI_RefreshToken"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string GoogleAPI_Scopes {
            get {
                return ((string)(this["GoogleAPI_Scopes"]));
            }
            set {
                this["GoogleAPI_Scopes"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string TaskList_ExpandedTaskGroups {
            get {
                return ((string)(this["TaskList_ExpandedTaskGroups"]));
            }
            set {
                this["TaskList_ExpandedTaskGroups"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000000000")]
        public int MainWindow_Left {
            get {
                return ((int)(this["MainWindow_Left"]));
            }
            set {
                this["MainWindow_Left"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000000000")]
        public int MainWindow_Top {
            get {
                return ((int)(this["MainWindow_Top"]));
            }
            set {
                this["MainWindow_Top"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000000000")]
        public int MainWindow_MinimizedLeft {
            get {
                return ((int)(this["MainWindow_MinimizedLeft"]));
            }
            set {
                this["MainWindow_MinimizedLeft"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1000000000")]
        public int MainWindow_MinimizedTop {
            get {
                return ((int)(this["MainWindow_MinimizedTop"]));
            }
            set {
                this["MainWindow_MinimizedTop"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public int MainWindow_Width {
            get {
                return ((int)(this["MainWindow_Width"]));
            }
            set {
                this["MainWindow_Width"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("400")]
        public int MainWindow_Height {
            get {
                return ((int)(this["MainWindow_Height"]));
            }
            set {
                this["MainWindow_Height"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("12")]
        public int TaskList_FontSize {
            get {
                return ((int)(this["TaskList_FontSize"]));
            }
            set {
                this["TaskList_FontSize"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TaskList_ShowDays {
            get {
                return ((int)(this["TaskList_ShowDays"]));
            }
            set {
                this["TaskList_ShowDays"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("300")]
        public int TaskList_RefleshSpan {
            get {
                return ((int)(this["TaskList_RefleshSpan"]));
            }
            set {
                this["TaskList_RefleshSpan"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("60")]
        public int TaskList_RefleshRetrySpan {
            get {
                return ((int)(this["TaskList_RefleshRetrySpan"]));
            }
            set {
                this["TaskList_RefleshRetrySpan"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TaskList_ShowCompleated {
            get {
                return ((bool)(this["TaskList_ShowCompleated"]));
            }
            set {
                this["TaskList_ShowCompleated"] = value;
            }
        }
    }
}
