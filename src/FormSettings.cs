using System;
using System.Threading;
using System.Windows.Forms;
using SevenDeskBar.Properties;

namespace SevenDeskBar
{
    /// <summary>
    /// The settings dialog: OK saves every setting, Cancel none.
    /// </summary>
    public partial class FormSettings : Form
    {
        /// <summary>
        /// The Language setting of each entry of comboBoxLanguage.
        /// </summary>
        private static readonly string[] _Languages = { "en", "it" };
        private int _LanguageInForce;

        public FormSettings()
        {
            InitializeComponent();
            Settings Fsettings = new Settings();
            Fsettings.Reload();
            foreach (string _TmpFolder in Fsettings.IncludedFolders.Split('|'))
            {
                if (!string.IsNullOrEmpty(_TmpFolder))
                {
                    listBoxFolders.Items.Add(_TmpFolder);
                }
            }
            checkBoxLargeIcons.Checked = Fsettings.LargeIcons;
            checkBoxShowText.Checked = Fsettings.ShowText;
            checkBoxFolderCaption.Checked = Fsettings.FolderCaption;
            checkBoxShowHidden.Checked = Fsettings.ShowHidden;
            checkBoxFolderActiveControl.Checked = Fsettings.FolderActiveControl;
            checkBoxGlassStyleEffect.Checked = Fsettings.GlassStyleEffect;
            checkBoxAutoHide.Checked = Fsettings.AutoHide;
            numericToolbarHeightWidth.Value = Fsettings.ToolbarHeightWidth;
            numericAutoHideInterval.Value = Fsettings.AutoHideInterval;
            comboBoxDockPosition.Items.AddRange(Enum.GetNames(typeof(DesktopToolbar.AppBarEdges)));
            comboBoxDockPosition.SelectedIndex = Fsettings.TollbarDockPosition;
            // LanguageManager has set the UI culture from the setting. Any language but Italian shows
            // the neutral resources, English.
            _LanguageInForce = Math.Max(0, Array.IndexOf(_Languages, Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName));
            comboBoxLanguage.SelectedIndex = _LanguageInForce;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog(this) == DialogResult.OK && !listBoxFolders.Items.Contains(folderBrowserDialog.SelectedPath))
            {
                listBoxFolders.Items.Add(folderBrowserDialog.SelectedPath);
            }
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (listBoxFolders.SelectedIndex >= 0)
            {
                listBoxFolders.Items.RemoveAt(listBoxFolders.SelectedIndex);
            }
        }

        /// <summary>
        /// Saves every setting. A new language needs the bar to start again.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            Settings Fsettings = new Settings();
            Fsettings.Reload();
            string[] _TmpFolders = new string[listBoxFolders.Items.Count];
            listBoxFolders.Items.CopyTo(_TmpFolders, 0);
            Fsettings.IncludedFolders = string.Join("|", _TmpFolders);
            Fsettings.LargeIcons = checkBoxLargeIcons.Checked;
            Fsettings.ShowText = checkBoxShowText.Checked;
            Fsettings.FolderCaption = checkBoxFolderCaption.Checked;
            Fsettings.ShowHidden = checkBoxShowHidden.Checked;
            Fsettings.FolderActiveControl = checkBoxFolderActiveControl.Checked;
            Fsettings.GlassStyleEffect = checkBoxGlassStyleEffect.Checked;
            Fsettings.AutoHide = checkBoxAutoHide.Checked;
            Fsettings.ToolbarHeightWidth = (int)numericToolbarHeightWidth.Value;
            Fsettings.AutoHideInterval = (int)numericAutoHideInterval.Value;
            Fsettings.TollbarDockPosition = comboBoxDockPosition.SelectedIndex;
            Fsettings.Language = _Languages[comboBoxLanguage.SelectedIndex];
            if (comboBoxLanguage.SelectedIndex != _LanguageInForce)
            {
                Program.bRebootNeeded = true;
            }
            Fsettings.Save();
        }
    }
}
