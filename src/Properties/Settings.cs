using System.Configuration;

namespace SevenDeskBar.Properties
{
    /// <summary>
    /// The user's settings of the bar.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// The shown folders, separated by '|'.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string IncludedFolders
        {
            get { return (string)this["IncludedFolders"]; }
            set { this["IncludedFolders"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool AutoHide
        {
            get { return (bool)this["AutoHide"]; }
            set { this["AutoHide"] = value; }
        }

        /// <summary>
        /// Milliseconds before the bar hides or shows.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("1000")]
        public int AutoHideInterval
        {
            get { return (int)this["AutoHideInterval"]; }
            set { this["AutoHideInterval"] = value; }
        }

        /// <summary>
        /// Thickness of the bar in pixels.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("40")]
        public int ToolbarHeightWidth
        {
            get { return (int)this["ToolbarHeightWidth"]; }
            set { this["ToolbarHeightWidth"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool LargeIcons
        {
            get { return (bool)this["LargeIcons"]; }
            set { this["LargeIcons"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool GlassStyleEffect
        {
            get { return (bool)this["GlassStyleEffect"]; }
            set { this["GlassStyleEffect"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ShowHidden
        {
            get { return (bool)this["ShowHidden"]; }
            set { this["ShowHidden"] = value; }
        }

        /// <summary>
        /// Index of the edge in DesktopToolbar.AppBarEdges.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("0")]
        public int TollbarDockPosition
        {
            get { return (int)this["TollbarDockPosition"]; }
            set { this["TollbarDockPosition"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("False")]
        public bool ShowText
        {
            get { return (bool)this["ShowText"]; }
            set { this["ShowText"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool FolderCaption
        {
            get { return (bool)this["FolderCaption"]; }
            set { this["FolderCaption"] = value; }
        }

        [UserScopedSetting, DefaultSettingValue("True")]
        public bool FolderActiveControl
        {
            get { return (bool)this["FolderActiveControl"]; }
            set { this["FolderActiveControl"] = value; }
        }

        /// <summary>
        /// The culture name of the interface, empty for the system's.
        /// </summary>
        [UserScopedSetting, DefaultSettingValue("")]
        public string Language
        {
            get { return (string)this["Language"]; }
            set { this["Language"] = value; }
        }
    }
}
