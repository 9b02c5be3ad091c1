/*
 * User-scoped settings reached through one shared instance, Settings.Default. Each property reads
 * and writes the setting of the same name through the ApplicationSettingsBase indexer. When
 * nothing is stored, the property falls back to its DefaultSettingValue text, converted to the
 * property's type. Changes stay in memory until Save is called on the instance.
 */
using System.Configuration;

namespace FirstFloor.ModernUI.App.Properties
{
    /// <summary>
    /// 사용자 설정: minichat의 user.config에 저장된다 (메인이 닫힐 때 Save)
    /// </summary>
    public sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized marks this single instance as synchronized and returns it, which is why the
        /// cast back to Settings succeeds.
        /// </summary>
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("none")]
        public string picKey
        {
            // The indexer key must match the property name exactly, or ApplicationSettingsBase
            // throws SettingsPropertyNotFoundException; the cast assumes the stored value has the
            // declared type.
            get { return (string)this["picKey"]; }
            set { this["picKey"] = value; }
        }

        /// <summary>
        /// SettingsAppearance stores the chosen accent here as Color.ToString(), an #AARRGGBB
        /// string such as #FF1BA1E2.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("none")]
        public string 악센트컬러
        {
            get { return (string)this["악센트컬러"]; }
            set { this["악센트컬러"] = value; }
        }

        /// <summary>
        /// The default text "0" becomes the int 0; SettingsAppearance uses this value as the theme
        /// list's SelectedIndex when it opens.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public int theme_index
        {
            get { return (int)this["theme_index"]; }
            set { this["theme_index"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("2")]
        public int uEdge
        {
            get { return (int)this["uEdge"]; }
            set { this["uEdge"] = value; }
        }

        /// <summary>
        /// The preference panel matches this text against the items of its 시작페이지 combo box and
        /// selects the first item if none has this text.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("시작")]
        public string startPage
        {
            get { return (string)this["startPage"]; }
            set { this["startPage"] = value; }
        }

        /// <summary>
        /// Boolean defaults are given as the text "True" or "False" and are parsed into bool.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool update
        {
            get { return (bool)this["update"]; }
            set { this["update"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("1")]
        public int YoutubeIndex
        {
            get { return (int)this["YoutubeIndex"]; }
            set { this["YoutubeIndex"] = value; }
        }

        /// <summary>
        /// As an sbyte this holds only -128 to 127; the default text "0" is parsed as an sbyte.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public sbyte search_based
        {
            get { return (sbyte)this["search_based"]; }
            set { this["search_based"] = value; }
        }

        /// <summary>
        /// The default text "20" is parsed as the double 20.0.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("20")]
        public double fontSize
        {
            get { return (double)this["fontSize"]; }
            set { this["fontSize"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool movieBorder
        {
            get { return (bool)this["movieBorder"]; }
            set { this["movieBorder"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string YoutubeText
        {
            get { return (string)this["YoutubeText"]; }
            set { this["YoutubeText"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("서울")]
        public string weather
        {
            get { return (string)this["weather"]; }
            set { this["weather"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("default")]
        public string weatherLocal
        {
            get { return (string)this["weatherLocal"]; }
            set { this["weatherLocal"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool 정보저장
        {
            get { return (bool)this["정보저장"]; }
            set { this["정보저장"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string t_id
        {
            get { return (string)this["t_id"]; }
            set { this["t_id"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string t_pw
        {
            get { return (string)this["t_pw"]; }
            set { this["t_pw"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string t_blog
        {
            get { return (string)this["t_blog"]; }
            set { this["t_blog"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string t_api_id
        {
            get { return (string)this["t_api_id"]; }
            set { this["t_api_id"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string t_callback
        {
            get { return (string)this["t_callback"]; }
            set { this["t_callback"] = value; }
        }
    }
}
