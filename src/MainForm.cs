/*
 * Builds and runs a docked desktop toolbar whose buttons mirror the contents of folders listed in
 * the application settings. LoadObjects re-reads the settings, sizes and styles the bar, and calls
 * AnalyzeFolder for each folder. AnalyzeFolder adds a separator, an optional caption label and one
 * button per entry, with the full path in Tag, ordered by an isolated-storage file or by sorting,
 * and can add a FileSystemWatcher. A watcher event disposes its watcher and, through Invoke and
 * the one-shot timerRefresh, leads to RefreshToolbar, which disposes every item and watcher before
 * rebuilding. Auto-hide is a one-shot timerAutoHide that toggles ToolbarIsHide and the bar's size,
 * and _RightClickFired pauses it while the form's menu is open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Forms;
using SevenDeskBar.Properties;


namespace SevenDeskBar
{
    public partial class MainForm : DesktopToolbar
    {

        #region "Var e Delegati"
        /// <summary>
        /// Name of the isolated-storage file that OrderModetoolStripMenuItem_Click writes and
        /// AnalyzeFolder reads. It holds one button path per line, in toolbar order, across all
        /// included folders.
        /// </summary>
        private const string UserConfigFile = "SevenDeskBarIconOrder.dat";
        /// <summary>
        /// Dropped paths kept between ToolStripButton_DragDrop and the copy or move handler chosen
        /// afterwards; together with _DestinationPath it only has meaning after a drop on a folder
        /// button.
        /// </summary>
        private string[] _ParamList;
        /// <summary>
        /// Target folder for that pending copy or move: either the button's own folder or the
        /// folder a dropped-on shortcut points to.
        /// </summary>
        private string _DestinationPath;
        /// <summary>
        /// Copies of the AutoHide and AutoHideInterval settings, refreshed by MainForm_Load and by
        /// every LoadObjects call.
        /// </summary>
        private bool _AutoHide;
        private int _AutoHideInterval;
        /// <summary>
        /// True while the bar is collapsed to its 4-pixel strip. LoadObjects sets it to !_AutoHide,
        /// so with auto-hide off it reads true and the mouse-leave handlers never start the hide
        /// timer.
        /// </summary>
        private bool ToolbarIsHide = false;
        /// <summary>
        /// Set while the form's context menu is open, and timerAutoHide_Tick does nothing while it
        /// is true; each menu command clears it again when it finishes.
        /// </summary>
        private bool _RightClickFired = false;
        /// <summary>
        /// Environment.TickCount of the last caption-label click, or 0 when no first click is
        /// pending.
        /// </summary>
        private int _OldMilliseconds = 0;
        /// <summary>
        /// Colors saved before the glass style paints the form black; Color.Empty means nothing has
        /// been saved yet.
        /// </summary>
        private Color _OldBackColor;
        private Color _OldToolbarBackColor;
        /// <summary>
        /// One watcher per analyzed folder when folder watching is on; DisposeToolbarObjects
        /// disposes and empties the list before each rebuild.
        /// </summary>
        private List<FileSystemWatcher> _Watchers = new List<FileSystemWatcher>();

        /// <summary>
        /// Parameterless signature used to marshal DisposeToolbarObjects and SetTimerOn onto the UI
        /// thread with Invoke.
        /// </summary>
        private delegate void DisposeToolbarObjectsCallback();
        #endregion

        #region "Initialize"
        public MainForm()
        {
            LanguageManager.ChangeLanguage(this);

            InitializeComponent();
            // Reading Handle creates the window if needed. The current extended style is read
            // first and OR-ed with the tool-window bit, so the existing bits are kept.
            int styleInt = ShellApi.GetWindowLong(this.Handle, ShellApi.GWL_EXSTYLE);
            ShellApi.SetWindowLong(this.Handle, ShellApi.GWL_EXSTYLE, styleInt | ShellApi.WS_EX_TOOLWINDOW);//remove from alt+tab
        }

        /// <summary>
        /// Tries to obtain a folder list in up to three stages: current settings, then settings
        /// after Upgrade, then the settings dialog. If the list is still empty after the dialog the
        /// application exits. Only the first two stages build the toolbar here.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            Settings Fsettings = new Settings();
            Fsettings.Reload();
            LanguageManager.ChangeLanguage(this);
            string tmpFilesList = Fsettings.IncludedFolders;

            this._AutoHide = Fsettings.AutoHide;
            this._AutoHideInterval = Fsettings.AutoHideInterval;

            if (string.IsNullOrEmpty(tmpFilesList))
            {
                // Upgrade followed by Reload gives a second source for IncludedFolders when the
                // current store has none; the auto-hide fields are re-read so they match it.
                Fsettings.Upgrade();
                Fsettings.Reload();
                _AutoHide = Fsettings.AutoHide;
                _AutoHideInterval = Fsettings.AutoHideInterval;
                tmpFilesList = Fsettings.IncludedFolders;

                if (string.IsNullOrEmpty(tmpFilesList))
                {
                    // On OK the dialog handler already calls RefreshToolbar(true) and starts the
                    // hide timer, unless it closes the form, so this branch does not call
                    // LoadObjects again.
                    impostazioniToolStripMenuItem_Click(sender, e);
                    Fsettings.Reload();

                    tmpFilesList = Fsettings.IncludedFolders;
                    _AutoHide = Fsettings.AutoHide;
                    _AutoHideInterval = Fsettings.AutoHideInterval;

                    if (string.IsNullOrEmpty(tmpFilesList))
                    {
                        // Reached when IncludedFolders is still null or empty after the dialog.
                        Application.Exit();
                    }
                }
                else
                {
                    // LoadObjects(true) delays assigning Edge until after the toolbar size is set;
                    // see the ordering in LoadObjects.
                    LoadObjects(true);
                    if (_AutoHide)
                    {
                        // The first tick collapses the bar, since LoadObjects left ToolbarIsHide
                        // false when auto-hide is on.
                        this.timerAutoHide.Enabled = true;
                    }
                }
            }
            else
            {
                LoadObjects(true);
                if (_AutoHide)
                {
                    this.timerAutoHide.Enabled = true;
                }
            }
        }
        #endregion "Initialize"

        #region "Methods"
        /// <summary>
        /// Watches only the top level of the folder, because IncludeSubdirectories stays false,
        /// with the default notify filter. All four change kinds share one handler, which triggers
        /// a full rebuild.
        /// </summary>
        private void CreateFolderWatcher(string FolderToWatch)
        {
            FileSystemWatcher watcher = new FileSystemWatcher();
            watcher.Created += watcher_FolderChange;
            watcher.Deleted += watcher_FolderChange;
            watcher.Changed += watcher_FolderChange;
            watcher.Renamed += watcher_FolderChange;

            watcher.Path = FolderToWatch;
            // Set after Path, because raising events needs a valid path.
            watcher.EnableRaisingEvents = true;
            _Watchers.Add(watcher);
        }

        /// <summary>
        /// With no SynchronizingObject set, FileSystemWatcher raises this on a thread-pool thread,
        /// so the InvokeRequired branch is the one normally taken.
        /// </summary>
        private void watcher_FolderChange(object sender, FileSystemEventArgs e)
        {
            if (sender is FileSystemWatcher)
            {
                FileSystemWatcher fs = (FileSystemWatcher) sender;
                // Disposing the watcher that fired stops further events from it; the rebuild
                // creates fresh watchers through AnalyzeFolder.
                fs.Dispose();
            }
            if (this.InvokeRequired)
            {
                // The UI thread is only asked to start timerRefresh, so the rebuild itself runs
                // later from the timer's Tick on the UI thread and not inside the cross-thread
                // call.
                DisposeToolbarObjectsCallback d = SetTimerOn;
                this.Invoke(d);
            }
            else
            {
                DisposeToolbarObjects();
            }
        }

        /// <summary>
        /// Dispose objects of toolbar
        /// </summary>
        private void DisposeToolbarObjects()
        {
            // Disposing a ToolStripItem removes it from its owner's Items, so repeatedly disposing
            // index 0 empties the collection, and the loop ends when Count reaches 0.
            while (MainToolbar.Items.Count > 0)
            {
                MainToolbar.Items[0].Dispose();
            }
            // All watchers are disposed before the list is cleared, so none keeps raising events
            // for the old layout.
            foreach (FileSystemWatcher _TmpWatcher in _Watchers)
            {
                _TmpWatcher.Dispose();
            }
            _Watchers.Clear();
        }

        /// <summary>
        /// Rebuilds without re-docking; timerRefresh_Tick uses this after a folder change.
        /// </summary>
        private void RefreshToolbar()
        {
            RefreshToolbar(false);
        }

        /// <summary>
        /// Update toolbar configuration
        /// </summary>
        private void RefreshToolbar(bool ReEdge)
        {
            // MainToolbar belongs to the UI thread, so from any other thread the clearing is
            // marshalled with Invoke, which blocks until it has finished.
            if (this.InvokeRequired)
            {
                DisposeToolbarObjectsCallback d = DisposeToolbarObjects;
                this.Invoke(d);
            }
            else
            {
                DisposeToolbarObjects();
            }
            LanguageManager.ChangeLanguage(this);
            LoadObjects();
            if (ReEdge)
            {
                // Assigning Float and then the saved edge makes the Edge setter run again for that
                // edge after LoadObjects has set the new sizes. When the bar already floats,
                // nothing is reassigned.
                AppBarEdges _TmpEdge = Edge;
                if (_TmpEdge != DesktopToolbar.AppBarEdges.Float)
                {
                    Edge = DesktopToolbar.AppBarEdges.Float;
                    Edge = _TmpEdge;
                }
            }
        }

        /// <summary>
        /// Load Destop Toolbar objects
        /// </summary>
        private void LoadObjects()
        {
            LoadObjects(false);
        }
        /// <summary>
        /// Load Destop Toolbar objects
        /// </summary>
        private void LoadObjects(bool OnLoadingApp)
        {
            // Layout stays suspended for the whole rebuild and is resumed near the end, before any
            // error box is shown.
            this.SuspendLayout();
            SevenDeskBar.Properties.Settings Fsettings = new SevenDeskBar.Properties.Settings();
            Fsettings.Reload();

            string tmpFilesList = Fsettings.IncludedFolders;
            int _ToolbarHeightWidth = Fsettings.ToolbarHeightWidth;
            // IncludedFolders is a '|'-separated list. For example "C:\A||D:\B" yields "C:\A", ""
            // and "D:\B"; the empty entry and any folder that no longer exists are skipped below.
            string[] _Source = tmpFilesList.Split('|');

            bool _LargeIcons = Fsettings.LargeIcons;

            bool Success = true;
            string ErrorMessages = "";
            this._AutoHide = Fsettings.AutoHide;
            this._AutoHideInterval = Fsettings.AutoHideInterval;
            // With auto-hide on, the bar starts visible (false) and the first timer tick hides it.
            ToolbarIsHide = !_AutoHide;
            bool _GlassStyleEffect = Fsettings.GlassStyleEffect;
            bool _ShowHidden = Fsettings.ShowHidden;

            if (_LargeIcons)
            {
                MainToolbar.ImageScalingSize = new Size(32, 32);
            }
            else
            {
                MainToolbar.ImageScalingSize = new Size(16, 16);
            }

            // TollbarDockPosition is used as an index into the array from Enum.GetValues, which is
            // ordered by underlying value; it is not an enum value itself, and an index past the
            // end throws.
            Array _AppBarEdgesValues = Enum.GetValues(typeof(AppBarEdges));
            AppBarEdges _Edge = (AppBarEdges)_AppBarEdgesValues.GetValue(Fsettings.TollbarDockPosition);
            // Top or bottom docking means a horizontal bar; this flag selects sizing, layout
            // direction and text shortening below.
            bool _TopOrBottom = (_Edge == AppBarEdges.Top || _Edge == AppBarEdges.Bottom);
            // With text shown, a custom renderer receives the icon size and orientation.
            // Otherwise, setting RenderMode replaces any renderer left over from an earlier build.
            if (Fsettings.ShowText)
            {
                MainToolbar.Renderer = new MyRenderer(_LargeIcons, _TopOrBottom);
            }
            else
            {
                MainToolbar.RenderMode = ToolStripRenderMode.ManagerRenderMode;
            }
            foreach (string tmpFolder in _Source)
            {
                if (!string.IsNullOrEmpty(tmpFolder) && Directory.Exists(tmpFolder))
                {
                    // The call sits on the left of &&, so every folder is analyzed even after a
                    // failure. Success stays true only if all of them succeed, and ErrorMessages
                    // collects each failure.
                    Success = AnalyzeFolder(tmpFolder, Fsettings.FolderCaption,
                                            ref ErrorMessages, _Edge, Fsettings.FolderActiveControl,
                                            _LargeIcons, Fsettings.ShowText, _TopOrBottom, _GlassStyleEffect, _ShowHidden) && Success;
                }
            }

            // Outside startup, Edge is assigned before the sizes; at startup it is assigned after
            // them.
            if (!OnLoadingApp)
            {
                Edge = _Edge;
            }
            if (_TopOrBottom)
            {
                // The toolbar is pinned to the full working-area width of the form's screen and
                // the configured height, for example 1920 by 40; the vertical case mirrors this
                // with width and working-area height.
                StandardHeight = _ToolbarHeightWidth;
                MainToolbar.MaximumSize = new Size(Screen.GetWorkingArea(this).Width, StandardHeight);
                MainToolbar.MinimumSize = new Size(Screen.GetWorkingArea(this).Width, StandardHeight);
                MainToolbar.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            }
            else
            {
                StandardWidth = _ToolbarHeightWidth;
                MainToolbar.MaximumSize = new Size(StandardWidth, Screen.GetWorkingArea(this).Height);
                MainToolbar.MinimumSize = new Size(StandardWidth, Screen.GetWorkingArea(this).Height);
                MainToolbar.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            }
            if (OnLoadingApp)
            {
                // Startup counterpart of the earlier Edge assignment, made once the sizes above
                // are in place.
                Edge = _Edge;
            }
            // Glass needs both DWM composition and the GlassStyleEffect setting. Black areas show
            // through under DWM blur-behind, so the form and toolbar are painted black and the
            // border is removed.
            if (VistaApi.IsGlassEnabled() && _GlassStyleEffect)
            {
                // Colors are saved only on the first switch to glass, so later rebuilds don't
                // overwrite the originals with black.
                if (_OldBackColor.IsEmpty)
                {
                    _OldBackColor = this.BackColor;
                    _OldToolbarBackColor = MainToolbar.BackColor;
                }
                FormBorderStyle = FormBorderStyle.None;
                BackColor = Color.Black;
                this.MainToolbar.BackColor = Color.Black;

                Graphics g = CreateGraphics();
                Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
                Region r = new Region(rect);
                VistaApi.DWM_BLURBEHIND blur = new VistaApi.DWM_BLURBEHIND();
                blur.dwFlags = VistaApi.DWM_BB_ENABLE | VistaApi.DWM_BB_BLURREGION;
                blur.fEnable = true;
                // GetHrgn creates a GDI region handle covering the whole form size; it is released
                // right after DwmEnableBlurBehindWindow has used it.
                blur.hRgnBlur = r.GetHrgn(g);
                VistaApi.DwmEnableBlurBehindWindow(this.Handle, ref blur);
                r.ReleaseHrgn(blur.hRgnBlur);
                r.Dispose();
                g.Dispose();
            }
            else
            {
                // Without glass the fixed border returns, and the saved colors are restored if any
                // were saved.
                FormBorderStyle = FormBorderStyle.FixedSingle;
                if (!_OldBackColor.IsEmpty)
                {
                    this.BackColor = _OldBackColor;
                    this.MainToolbar.BackColor = _OldToolbarBackColor;
                }
            }

            this.ResumeLayout();
            if (!Success)
            {
                // One warning lists every folder or file that failed across all folders.
                MessageBox.Show(ErrorMessages, ResourceMessages.ErrorToolbarCreation, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Adds one folder's items: a separator if the bar is not empty, an optional caption label,
        /// then one button per entry in saved or sorted order. It returns false if any icon failed
        /// to load, and appends one message per failure to ErrorMessages.
        /// </summary>
        private bool AnalyzeFolder(string AttFolder, bool SetCaption, ref string ErrorMessages, AppBarEdges AttEdge, bool FolderWatcher, bool LargeIcons, bool ShowText, bool TopOrBottom, bool EnableGlass, bool ShowHiddenFiles)
        {
            bool _TmpSuccess = true;

            // If is not the first object add separator
            if (MainToolbar.Items.Count > 0)
            {
                ToolStripSeparator _TmpSeparator = new ToolStripSeparator();

                MainToolbar.Items.Add(_TmpSeparator);
            }
            
            // If need add caption
            if (SetCaption)
            {
                ToolStripLabel _TmpLabel = new ToolStripLabel();
                // The caption is the folder's last path segment, and Tag keeps the full path for
                // opening on double click.
                _TmpLabel.Text = Path.GetFileName(AttFolder);
                _TmpLabel.TextAlign = ContentAlignment.MiddleLeft;
                _TmpLabel.ToolTipText = _TmpLabel.Text;
                _TmpLabel.Tag = AttFolder;
                // The Click event is routed to this handler. It opens the folder only when two
                // clicks fall within 100 ms of each other.
                _TmpLabel.Click += ToolStripLabel_DoubleClick;
                if (EnableGlass)
                {
                    // White text stays readable on the black glass background.
                    _TmpLabel.ForeColor = Color.White;
                }
                MainToolbar.Items.Add(_TmpLabel);
                _TmpLabel = null;
            }

            // Entries are prefixed with "D" for a folder or "F" for a file, e.g. "DC:\Tools" or
            // "FC:\Tools\app.lnk", so the type survives ordering and sorting.
            List<string> _TmpList = new List<string>();
            string[] Folders = Directory.GetDirectories(AttFolder);
            foreach (string _TmpFolder in Folders)
            {
                _TmpList.Add("D" + _TmpFolder);
            }
            string[] Files = Directory.GetFiles(AttFolder);
            foreach (string _TmpFile in Files)
            {
                // Hidden files are skipped unless ShowHidden is set; subfolders are added whatever
                // their attributes.
                if ((File.GetAttributes(_TmpFile) & FileAttributes.Hidden) != FileAttributes.Hidden || ShowHiddenFiles)
                {
                    _TmpList.Add("F" + _TmpFile);
                }
            }

            try
            {
                #region "Order Buttons"
                // Load userfile and arrage toolbar
                IsolatedStorageFileStream Fs = new IsolatedStorageFileStream(UserConfigFile, FileMode.Open);
                StreamReader Sr = new StreamReader(Fs);
                string sLine;
                int n = 0;
                string _Qualifier = "";
                // Each saved line is matched first as a folder, then as a file. A match is moved
                // to position n and n advances, so matched entries come first in file order and
                // the rest keep their relative order. Example: [Da, Fb, Fc] with lines c, a
                // becomes [Fc, Da, Fb]. Lines from other folders match nothing.
                while ((sLine = Sr.ReadLine()) != null)
                {
                    int tmpIndex = _TmpList.IndexOf("D" + sLine);
                    _Qualifier = "D";
                    if (tmpIndex == -1)
                    {
                        tmpIndex = _TmpList.IndexOf("F" + sLine);
                        _Qualifier = "F";
                    }
                    if (tmpIndex != -1)
                    {
                        _TmpList.RemoveAt(tmpIndex);
                        _TmpList.Insert(n, _Qualifier + sLine);
                        n++;
                    }
                }
                Sr.Close();
                Fs.Close();
                #endregion "Order Buttons"
            }
            catch (FileNotFoundException)
            {
                // Without a saved order the prefixed strings are sorted, which puts all "D"
                // entries before "F" entries, each group ordered by path. When the file exists no
                // sort happens, so unmatched entries keep the order from GetDirectories and
                // GetFiles.
                _TmpList.Sort();
            }

            foreach (string _TmpEntry in _TmpList)
            {
                // The first character is the type prefix, and the rest is the full path, which
                // becomes the button's Tag.
                string _TmpFileEntryType = _TmpEntry.Substring(0, 1);
                string _TmpFileEntryName = _TmpEntry.Remove(0, 1);

                ToolStripButton _TmpButton = new ToolStripButton();
                // Large icons put the text under the image, and small icons put it beside the
                // image.
                if (ShowText)
                {
                    _TmpButton.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                    if (LargeIcons)
                    {
                        _TmpButton.TextImageRelation = TextImageRelation.ImageAboveText;
                    }
                    else
                    {
                        _TmpButton.TextImageRelation = TextImageRelation.ImageBeforeText;
                    }
                }
                else
                {
                    _TmpButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
                }
                string _TmpText = Path.GetFileNameWithoutExtension(_TmpFileEntryName);
                string _TmpOrigText = _TmpText;
                // Text is shortened until it measures no wider than the button width plus 50 for
                // large icons, or plus 115 for small icons on a horizontal bar. Each step keeps
                // one fewer character and appends "...", e.g. "Calculator", then "Calculato...",
                // then "Calculat...". Vertical small-icon bars keep full names, and the tooltip
                // always has the full one.
                if(LargeIcons)
                {
                    for (int n = 1; TextRenderer.MeasureText(_TmpText, _TmpButton.Font).Width > _TmpButton.Width + 50; n++)
                    {
                        _TmpText = _TmpOrigText.Substring(0, _TmpOrigText.Length - n) + "...";
                    }
                }
                else if (TopOrBottom)
                {
                    for (int n = 1; TextRenderer.MeasureText(_TmpText, _TmpButton.Font).Width > _TmpButton.Width + 115;)
                    {
                        _TmpText = _TmpOrigText.Substring(0, _TmpOrigText.Length - n) + "...";
                        n++;
                    }
                }
                _TmpButton.Text = _TmpText;
                _TmpButton.ToolTipText = _TmpOrigText;
                // Click, drop, right-click menu and order saving all read the full path from Tag.
                _TmpButton.Tag = _TmpFileEntryName;
                _TmpButton.AllowDrop = true;
                _TmpButton.Click += ToolStripButton_Click;
                _TmpButton.DragEnter += ToolStripButton_DragEnter;
                _TmpButton.DragDrop += ToolStripButton_DragDrop;
                // Entering a button counts as entering the form for auto-hide.
                _TmpButton.MouseEnter += MainForm_MouseEnter;
                _TmpButton.MouseDown += ToolStripButton_MouseDown;

                // Folders get a ShellIcon image and skip the file branches through continue. If
                // the icon fails to load, the button is still added, without an image.
                if (_TmpFileEntryType == "D")
                {
                    try
                    {
                        // Added Icon of subfolder
                        Icon _TmpIcon;
                        if (LargeIcons)
                        {
                            _TmpIcon = ShellIcon.GetLargeIcon(_TmpFileEntryName);
                        }
                        else
                        {
                            _TmpIcon = ShellIcon.GetSmallIcon(_TmpFileEntryName);
                        }
                        _TmpButton.Image = _TmpIcon.ToBitmap();
                        _TmpIcon.Dispose();
                    }
                    catch
                    {
                        _TmpSuccess = false;
                        ErrorMessages = ErrorMessages + string.Format(ResourceMessages.ErrorFolderInclusion, _TmpFileEntryName); 
                    }

                    MainToolbar.Items.Add(_TmpButton);
                    _TmpButton = null;
                    continue;
                }
                
                // Added file in toolbar
                if (Path.GetExtension(_TmpFileEntryName).ToUpper() == ".LNK")
                {
                    //Create an instance of the class
                    ShellLink oShellLink = new ShellLink();
                    //Open the link
                    try
                    {
                        // The icon is tried in three steps: the shortcut's own icon, then the
                        // file's associated icon, then ShellIcon. Only when all three fail is the
                        // entry reported as an error.
                        oShellLink.Open(_TmpFileEntryName);
                        // Added associated icon
                        Icon _TmpIcon;
                        if (LargeIcons)
                        {
                            _TmpIcon = oShellLink.LargeIcon;
                        }
                        else
                        {
                            _TmpIcon = oShellLink.SmallIcon;
                        }

                        _TmpButton.Image = _TmpIcon.ToBitmap();
                        // Clean Up
                        _TmpIcon.Dispose();
                    }
                    catch
                    {
                        try
                        {
                            // Added Icon of file
                            Icon _TmpIcon = Icon.ExtractAssociatedIcon(_TmpFileEntryName);
                            _TmpButton.Image = _TmpIcon.ToBitmap();
                            _TmpIcon.Dispose();
                        }
                        catch
                        {
                            try
                            {
                                // Added Icon of subfolder
                                Icon _TmpIcon;
                                if (LargeIcons)
                                {
                                    _TmpIcon = ShellIcon.GetLargeIcon(_TmpFileEntryName);
                                }
                                else
                                {
                                    _TmpIcon = ShellIcon.GetSmallIcon(_TmpFileEntryName);
                                }
                                _TmpButton.Image = _TmpIcon.ToBitmap();
                                _TmpIcon.Dispose();
                            }
                            catch
                            {
                                _TmpSuccess = false;
                                ErrorMessages = ErrorMessages + string.Format(ResourceMessages.ErrorFileInclusion, _TmpFileEntryName);
                            }
                        }
                    }
                    finally
                    {
                        // The ShellLink is disposed whichever step supplied the icon.
                        oShellLink.Dispose();
                    }
                }
                else
                {
                    // Executables take their associated icon directly, and every other file uses
                    // ShellIcon.
                    if (Path.GetExtension(_TmpFileEntryName).ToUpper() == ".EXE")
                    {

                            // Added associated icon
                            Icon _TmpIcon = Icon.ExtractAssociatedIcon(_TmpFileEntryName);
                            _TmpButton.Image = _TmpIcon.ToBitmap();
                            _TmpIcon.Dispose();
                    }
                    else
                    {
                        // Added Icon
                        Icon _TmpIcon;
                        if (LargeIcons)
                        {
                            _TmpIcon = ShellIcon.GetLargeIcon(_TmpFileEntryName);
                        }
                        else
                        {
                            _TmpIcon = ShellIcon.GetSmallIcon(_TmpFileEntryName);
                        }
                        _TmpButton.Image = _TmpIcon.ToBitmap();
                        _TmpIcon.Dispose();
                    }
                }
                MainToolbar.Items.Add(_TmpButton);
                _TmpButton = null;
            }

            // The watcher is created after the buttons, one per analyzed folder.
            if (FolderWatcher)
            {
                CreateFolderWatcher(AttFolder); //Create a watcher for subfolder
            }

            return _TmpSuccess;
        }

        private void ToolStripButton_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted, and they are offered every effect.
            if (e.Data.GetDataPresent(DataFormats.FileDrop, false))
            {
                e.Effect = DragDropEffects.All;
            }
        }

        private void ToolStripButton_DragDrop(object sender, DragEventArgs e)
        {
            // Dropped paths are joined into one argument string, each in quotes and followed by a
            // space: C:\a.txt and C:\b c.txt give "C:\a.txt" "C:\b c.txt" with a trailing space.
            string[] Param = (string[])e.Data.GetData(DataFormats.FileDrop);
            string ParamList = "";
            foreach (string tmpParam in Param)
            {
                ParamList = ParamList + "\"" + tmpParam + "\" ";
            }
            if (sender is ToolStripButton)
            {
                ToolStripButton ToolButton = (ToolStripButton)sender;
                // A drop counts as a drop on a folder when the button's path is a folder, or a
                // shortcut whose target is a folder. A shortcut that cannot be opened counts as
                // not a folder.
                bool DropOnFolder = Directory.Exists(ToolButton.Tag.ToString());
                string DropFolderPath = ToolButton.Tag.ToString();
                if (!DropOnFolder)
                {
                    //Create an instance of the class
                    ShellLink oShellLink = new ShellLink();
                    //Open the link
                    try
                    {
                        oShellLink.Open(ToolButton.Tag.ToString());
                        DropOnFolder = Directory.Exists(oShellLink.Target);
                        DropFolderPath = oShellLink.Target;
                    }
                    catch
                    {
                        DropOnFolder = false;
                    }
                    finally
                    {
                        oShellLink.Dispose();
                    }
                }
                if (DropOnFolder)
                {
                    // Open ContentextMenu for "Copy" or "Move" file
                    _ParamList = (string[])e.Data.GetData(DataFormats.FileDrop);
                    _DestinationPath = DropFolderPath;
                    ContextMenuFolders.Show(this, Control.MousePosition.X, Control.MousePosition.Y);
                }
                else
                {
                    // Otherwise the button's file is started with the dropped paths as its
                    // arguments.
                    StartApplicationFromButton(ToolButton.Tag.ToString(), ParamList);
                }
                ToolButton = null;
            }

            e.Effect = DragDropEffects.None;
        }

        /// <summary>
        /// Single click on item
        /// </summary>
        private void ToolStripButton_Click(object sender, EventArgs e)
        {
            if (sender is ToolStripButton)
            {
                ToolStripButton _TmpButton = (ToolStripButton) sender;
                StartApplicationFromButton(_TmpButton.Tag.ToString());
                _TmpButton = null;
            }
        }

        /// <summary>
        /// Double click on label
        /// </summary>
        private void ToolStripLabel_DoubleClick(object sender, EventArgs e)
        {

            // usato per evitare il doppio click sulla label che apriva anche il contenuto della cartella
            if (this._OldMilliseconds != 0)
            {
                // Two clicks within 100 ms open the folder. Example: a first click at tick 5000
                // stores 5000; a click at 5060 gives 60 < 100, so the folder opens and the field
                // resets to 0. A click at 5200 instead gives 200 and becomes the new first click.
                if (Environment.TickCount - this._OldMilliseconds < 100)
                {
                    this._OldMilliseconds = 0;
                    if(sender is ToolStripLabel)
                    {
                        ToolStripLabel _TmpLabel = (ToolStripLabel) sender;
                        StartApplicationFromButton(_TmpLabel.Tag.ToString());
                        _TmpLabel = null;
                    }
                    return;
                }
            }
            // This stores the time of this click in milliseconds for the next click. A
            // successful open resets it to 0.
            this._OldMilliseconds = Environment.TickCount;

        }

        /// <summary>
        /// Start application from sender info
        /// </summary>
        private void StartApplicationFromButton(string AppPath)
        {
            // The shortcut is opened with ShellLink and disposed before the start. Process.Start
            // then receives the .lnk path itself, which the shell opens.
            if (Path.GetExtension(AppPath).ToUpper() == ".LNK")
            {
                //Create an instance of the ShellLink class
                ShellLink oShellLink = new ShellLink();
                //Open the link
                try
                {
                    oShellLink.Open(AppPath);
                }
                finally
                {
                    oShellLink.Dispose();
                }
            }
            // Any failure to start shows the invalid-file warning instead of an exception.
            try
            {
                Process.Start(AppPath);
            }
            catch
            {
                MessageBox.Show(ResourceMessages.InvalidFile, ResourceMessages.GenericErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Start application from sender info
        /// </summary>
        private void StartApplicationFromButton(string AppPath, string Parameters)
        {
            // File.Exists is false for folders, so this overload only starts files. For a shortcut
            // the target must also exist as a file, and a shortcut that cannot be opened counts as
            // invalid.
            bool GoodFile = File.Exists(AppPath);
            if (GoodFile)
            {
                if (Path.GetExtension(AppPath).ToUpper() == ".LNK")
                {
                    //Create an instance of the ShellLink class
                    ShellLink oShellLink = new ShellLink();
                    //Open the link
                    try
                    {
                        oShellLink.Open(AppPath);
                        GoodFile = File.Exists(oShellLink.Target);
                    }
                    catch
                    {
                        GoodFile = false;
                    }
                    finally
                    {
                        oShellLink.Dispose();
                    }
                }
            }
            if (GoodFile)
            {
                // The shortcut path, not its target, is started with the parameters.
                Process.Start(AppPath, Parameters);
            }
            else
            {
                MessageBox.Show(ResourceMessages.InvalidFile, ResourceMessages.GenericErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// With auto-hide, entering while hidden schedules a reveal after the timer interval;
        /// without auto-hide, the form is just activated.
        /// </summary>
        private void MainForm_MouseEnter(object sender, EventArgs e)
        {
            if (this._AutoHide)
            {
                if (ToolbarIsHide)
                {
                    this.timerAutoHide.Enabled = true;
                }
            }
            else
            {
                Activate();
            }
        }

        private void esciToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// MainForm_Load also calls this when no folders are configured. On OK, the form closes
        /// when Program.bRebootNeeded is set; otherwise the toolbar is rebuilt and re-docked.
        /// </summary>
        private void impostazioniToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using (FormSettings _FormSettings = new FormSettings())
            {
                if (_FormSettings.ShowDialog() == DialogResult.OK)
                {
                    if (Program.bRebootNeeded)
                    {
                        Close();
                    }
                    else
                    {
                        RefreshToolbar(true);
                        // Clearing the flag lets the hide timer act again. The 1000 ms interval
                        // gives one second before the first hide, and the tick then restores the
                        // configured interval.
                        _RightClickFired = false;
                        if (this._AutoHide)
                        {
                            this.timerAutoHide.Interval = 1000;
                            this.timerAutoHide.Enabled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies each dropped path into _DestinationPath under its own name, e.g. C:\tmp\a.txt to
        /// D:\Docs\a.txt. For an existing target the prompt offers Yes to overwrite, No to skip,
        /// and Cancel to stop before this file.
        /// </summary>
        private void copiaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool exit = false;
            foreach (string SourceFilePath in _ParamList)
            {
                string DestFilePath = Path.Combine(_DestinationPath, Path.GetFileName(SourceFilePath));
                bool CopyFile = !(File.Exists(DestFilePath));
                if (!CopyFile)
                {
                    DialogResult _TmpAnswer = MessageBox.Show(string.Format(ResourceMessages.AskOverwriteFile, DestFilePath), ResourceMessages.FileCopyTitle, MessageBoxButtons.YesNoCancel);
                    switch (_TmpAnswer)
                    {
                        case DialogResult.Yes:
                            CopyFile = true;
                            break;
                        case DialogResult.No:
                            break;
                        case DialogResult.Cancel:
                            exit = true;
                            break;
                    }
                }
                if (CopyFile)
                {
                    try
                    {
                        // Overwrite is true because an existing target reaches this point only
                        // after a Yes. A failure is shown for that file and the loop goes on.
                        File.Copy(SourceFilePath, DestFilePath, true);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                if (exit)
                {
                    // Only Cancel sets exit, and in that case CopyFile stayed false, so the
                    // current file is not copied either.
                    break;
                }
            }
        }

        /// <summary>
        /// Same prompting as the copy handler, but each file is moved.
        /// </summary>
        private void spostaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool exit = false;
            foreach (string SourceFilePath in _ParamList)
            {
                string DestFilePath = Path.Combine(_DestinationPath, Path.GetFileName(SourceFilePath));
                bool MoveFile = !(File.Exists(DestFilePath));
                if (!MoveFile)
                {
                    DialogResult _TmpAnswer = MessageBox.Show(string.Format(ResourceMessages.AskOverwriteFile, DestFilePath), ResourceMessages.FileCopyTitle, MessageBoxButtons.YesNoCancel);
                    switch (_TmpAnswer)
                    {
                        case DialogResult.Yes:
                            MoveFile = true;
                            break;
                        case DialogResult.No:
                            break;
                        case DialogResult.Cancel:
                            exit = true;
                            break;
                    }
                }
                if (MoveFile)
                {
                    try
                    {
                        if (File.Exists(DestFilePath))
                        {
                            // File.Move does not overwrite, so a target the user agreed to replace
                            // is deleted first.
                            File.Delete(DestFilePath);
                        }
                        File.Move(SourceFilePath, DestFilePath);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
                if (exit)
                {
                    break;
                }
            }
        }

        private void informazionisuToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The about box is shown modally and disposed, then auto-hide resumes as after the
            // other menu commands.
            AboutBox _AboutBox = new AboutBox();
            _AboutBox.ShowDialog();
            _AboutBox.Dispose();
            _RightClickFired = false;
            if (this._AutoHide)
            {
                this.timerAutoHide.Interval = 1000;
                this.timerAutoHide.Enabled = true;
            }
        }

        private void ToolStripButton_MouseDown(object sender, MouseEventArgs e)
        {
            // A right click on a button shows the shell context menu for the path in its Tag.
            if (sender is ToolStripButton && e.Button == MouseButtons.Right)
            {
                ToolStripButton _TmpButton = (ToolStripButton)sender;
                FileInfo[] files = { new FileInfo(_TmpButton.Tag.ToString()) };
                ShellContextMenu scm = new ShellContextMenu();
                // Use Mouse position
                Point _TmpPoint = Cursor.Position;
                // The position along the bar comes from the cursor, and the position across it is
                // moved to the bar's inner edge. Left uses the form width as X, Right the form's
                // Left, Top the form height as Y, Bottom the form's Top. Example: a 48-pixel bar
                // on the left with the cursor at (20, 300) gives (48, 300).
                switch (Edge)
                {
                    case AppBarEdges.Left:
                        _TmpPoint.X = Width;
                        break;
                    case AppBarEdges.Right:
                        _TmpPoint.X = this.Left;
                        break;
                    case AppBarEdges.Top:
                        _TmpPoint.Y = this.Height;
                        break;
                    case AppBarEdges.Bottom:
                        _TmpPoint.Y = this.Top;
                        break;
                }
                scm.ShowContextMenu(files, _TmpPoint);

                _TmpButton = null;
                scm = null;
            }
        }

        private void aggiornaToolStripMenuItem_Click(object sender, EventArgs e)
        {
                // Manual rebuild with re-dock, followed by the same auto-hide restart as the other
                // menu commands.
                RefreshToolbar(true);
                _RightClickFired = false;
                if (this._AutoHide)
                {
                    this.timerAutoHide.Interval = 1000;
                    this.timerAutoHide.Enabled = true;
                }
        }

        private void timerRefresh_Tick(object sender, EventArgs e)
        {
            // Disabled first, so the timer acts once each time it is enabled.
            timerRefresh.Enabled = false;
            RefreshToolbar();
        }

        private void SetTimerOn()
        {
            // A 1 ms interval runs the rebuild on the next UI timer tick. Enabling an already
            // running timer leaves it running, so changes arriving before that tick share one
            // rebuild.
            timerRefresh.Interval = 1;
            timerRefresh.Enabled = true;
        }

        private void ContextMenuForm_Opening(object sender, CancelEventArgs e)
        {
            // While this menu is open the hide timer is stopped and ticks are blocked. The check
            // marks are read from the saved settings each time, because the toggle handlers leave
            // Checked as it is.
            _RightClickFired = true;
            timerAutoHide.Enabled = false;
            SevenDeskBar.Properties.Settings Fsettings = new SevenDeskBar.Properties.Settings();
            Fsettings.Reload();
            mostraTestoToolStripMenuItem.Checked = Fsettings.ShowText;
            mostratitoloToolStripMenuItem.Checked = Fsettings.FolderCaption;
            nascondiautomaticamenteToolStripMenuItem.Checked = Fsettings.AutoHide;
            LanguageManager.ChangeContextMenuLang(sender);
        }

        private void ContextMenuFolders_Opening(object sender, CancelEventArgs e)
        {
            LanguageManager.ChangeContextMenuLang(sender);
        }

        private void MainForm_MouseLeave(object sender, EventArgs e)
        {
            // Leaving a visible bar with auto-hide on schedules the hide.
            if (this._AutoHide && !ToolbarIsHide)
            {
                this.timerAutoHide.Enabled = true;
            }
        }

        /// <summary>
        /// Works as a one-shot timer: each tick toggles between hidden and shown, then disables
        /// itself and restores the configured interval. Hidden means 4 pixels across the bar. Shown
        /// means the configured size, plus 4 for top or bottom bars, whose toolbar height is also
        /// set to 34. Example: ToolbarHeightWidth 40 on the top edge gives 44 shown and 4 hidden.
        /// </summary>
        private void timerAutoHide_Tick(object sender, EventArgs e)
        {
            // Ticks are ignored while the context menu is open; the timer stays enabled and ticks
            // again later.
            if (!_RightClickFired)
            {
                if (ToolbarIsHide)
                {
                    Settings Fsettings = new Settings();
                    Fsettings.Reload();
                    int _ToolbarHeightWidth = Fsettings.ToolbarHeightWidth;
                    if (Edge == AppBarEdges.Top || Edge == AppBarEdges.Bottom)
                    {
                        StandardHeight = _ToolbarHeightWidth + 4;
                        MainToolbar.Height = 34;
                    }
                    else
                    {
                        StandardWidth = _ToolbarHeightWidth;
                    }
                }
                else
                {
                    if (Edge == AppBarEdges.Top || Edge == AppBarEdges.Bottom)
                    {
                        StandardHeight = 4;
                    }
                    else
                    {
                        StandardWidth = 4;
                    }
                }
                ToolbarIsHide = !ToolbarIsHide;
                timerAutoHide.Enabled = false;
                timerAutoHide.Interval = this._AutoHideInterval;
            }
        }

        private void MainToolbar_MouseEnter(object sender, EventArgs e)
        {
            // Any pending tick is cancelled first, so moving back in before a hide keeps the bar
            // shown. If the bar is hidden, a reveal is scheduled.
            timerAutoHide.Enabled = false;
            if (this._AutoHide)
            {
                if (ToolbarIsHide)
                {
                    this.timerAutoHide.Enabled = true;
                }
            }
            else
            {
                Activate();
            }
        }

        private void MainToolbar_MouseLeave(object sender, EventArgs e)
        {
            // Same rule as the form's own mouse-leave handler.
            if (this._AutoHide && !ToolbarIsHide)
            {
                this.timerAutoHide.Enabled = true;
            }
        }

        private void ContextMenuForm_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
        }

        private void mostraTestoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SevenDeskBar.Properties.Settings Fsettings = new SevenDeskBar.Properties.Settings();
            Fsettings.Reload();
            // Stores the opposite of the check mark, which the Opening handler set from the saved
            // value, so the setting flips; the rebuild then reads it back.
            Fsettings.ShowText = !mostraTestoToolStripMenuItem.Checked;
            Fsettings.Save();
            RefreshToolbar(true);
            _RightClickFired = false;
            if (this._AutoHide)
            {
                this.timerAutoHide.Interval = 1000;
                this.timerAutoHide.Enabled = true;
            }
        }

        private void mostratitoloToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SevenDeskBar.Properties.Settings Fsettings = new SevenDeskBar.Properties.Settings();
            Fsettings.Reload();
            // Flips FolderCaption the same way, so the rebuild adds or drops the caption labels.
            Fsettings.FolderCaption = !mostratitoloToolStripMenuItem.Checked;
            Fsettings.Save();
            RefreshToolbar(true);
            _RightClickFired = false;
            if (this._AutoHide)
            {
                this.timerAutoHide.Interval = 1000;
                this.timerAutoHide.Enabled = true;
            }
        }

        private void nascondiautomaticamenteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SevenDeskBar.Properties.Settings Fsettings = new SevenDeskBar.Properties.Settings();
            Fsettings.Reload();
            // Flips AutoHide. The rebuild updates _AutoHide from it, so the check below already
            // sees the new value.
            Fsettings.AutoHide = !nascondiautomaticamenteToolStripMenuItem.Checked;
            Fsettings.Save();
            RefreshToolbar(true);
            _RightClickFired = false;
            if (this._AutoHide)
            {
                this.timerAutoHide.Interval = 1000;
                this.timerAutoHide.Enabled = true;
            }
        }

        private void OrderModetoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Checked on entry means order mode is being left. The button paths are then saved in
            // their current item order; labels and separators are not written, and the next build
            // places these paths first.
            if (OrderModetoolStripMenuItem.Checked)
            {
                // FileMode.Create replaces any earlier order file.
                IsolatedStorageFileStream Fs = new IsolatedStorageFileStream(UserConfigFile, FileMode.Create);
                StreamWriter Sw = new StreamWriter(Fs);
                foreach (object tmpItem in MainToolbar.Items)
                {
                    if (tmpItem is ToolStripButton)
                    {
                        ToolStripButton _TmpButton = (ToolStripButton)tmpItem;
                        Sw.WriteLine(_TmpButton.Tag);

                    }
                }
                Sw.Flush();
                Sw.Close();
                Fs.Close();
                // ToolStrip refuses AllowDrop and AllowItemReorder both true, so each branch turns
                // one off before turning the other on. In order mode, items can be dragged with
                // Alt held and file drops are off.
                MainToolbar.AllowItemReorder = false;
                MainToolbar.AllowDrop = true;
            }
            else
            {
                MainToolbar.AllowDrop = false;
                MainToolbar.AllowItemReorder = true;
            }
            // The check mark flips only after the branch, which is why Checked on entry tells
            // which mode is being left.
            OrderModetoolStripMenuItem.Checked = !OrderModetoolStripMenuItem.Checked;
        }

        private void MainForm_DoubleClick(object sender, EventArgs e)
        {

        } 
        #endregion
    }
}
