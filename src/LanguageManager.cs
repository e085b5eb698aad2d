using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using SevenDeskBar.Properties;

namespace SevenDeskBar
{
    /// <summary>
    /// Sets the user interface language from the Language setting.
    /// </summary>
    internal static class LanguageManager
    {
        /// <summary>
        /// Sets the UI culture, before the form's resources are applied. An empty setting keeps
        /// the system's language.
        /// </summary>
        public static void ChangeLanguage(Form AttForm)
        {
            Settings Fsettings = new Settings();
            Fsettings.Reload();
            if (string.IsNullOrEmpty(Fsettings.Language))
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.InstalledUICulture;
            }
            else
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(Fsettings.Language);
            }
        }

        /// <summary>
        /// Applies MainForm's resources, in the current language, to the items of the opening menu.
        /// </summary>
        public static void ChangeContextMenuLang(object Menu)
        {
            ComponentResourceManager _TmpResources = new ComponentResourceManager(typeof(MainForm));
            foreach (ToolStripItem _TmpItem in ((ToolStrip)Menu).Items)
            {
                _TmpResources.ApplyResources(_TmpItem, _TmpItem.Name, Thread.CurrentThread.CurrentUICulture);
            }
        }
    }
}
