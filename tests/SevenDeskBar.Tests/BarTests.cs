/*
 * Acceptance tests for the desktop bar, run on the test thread against a real MainForm. Each test
 * first configures settings through Bar, then starts the bar and drives it by clicks, menu items
 * or private handlers called by reflection. Dialogs and message boxes that open during a click are
 * answered by Bar.Dialogs objects, which must be created before the click that blocks. The tests
 * share one settings store and one UI thread, which is why Bar.cs turns off parallel runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SevenDeskBar.Tests
{
    public class BarTests
    {
        /// <summary>
        /// A field rather than a local, so that tests can pass it as out to Bar.Start and still
        /// capture it in lambdas.
        /// </summary>
        private string _Folder;

        [Fact]
        public void ShowsFoldersThenFilesSortedWithCaptionsAndSeparators()
        {
            // The files are created out of order, so the bar's own sorting is what gets tested.
            string _TmpA = Bar.NewFolder("b.txt", "a.txt", "zdir/", "adir/");
            string _TmpB = Bar.NewFolder("c.txt");
            // An empty entry and a folder that does not exist add nothing. The expected string has
            // one separator, between the two real folders.
            Bar.Configure(Fsettings => Fsettings.IncludedFolders = _TmpA + "||/nowhere|" + _TmpB);
            using (MainForm _TmpForm = Bar.Start())
            {
                // Buttons appear as file names, separators as "|" and any other item, such as a
                // folder caption, as its text in brackets.
                string _TmpItems = string.Join(",", Bar.Items(_TmpForm).Cast<ToolStripItem>().Select(_TmpItem => _TmpItem is ToolStripButton ? Path.GetFileName(_TmpItem.Tag.ToString()) : _TmpItem is ToolStripSeparator ? "|" : "[" + _TmpItem.Text + "]"));
                Assert.Equal("[" + Path.GetFileName(_TmpA) + "],adir,zdir,a.txt,b.txt,|,[" + Path.GetFileName(_TmpB) + "],c.txt", _TmpItems);
                // 32 px is the large icon size used by the default settings.
                Assert.Equal(32, Bar.Button(_TmpForm, "a.txt").Image.Width);
            }
        }

        [Fact]
        public void HiddenFilesSmallIconsAndCutNames()
        {
            // A 60-character name, long enough to be cut on a top bar.
            string _TmpLong = new string('n', 60);
            string _TmpFolder = Bar.NewFolder(".hidden", _TmpLong + ".txt");
            // Small icons cut the name on a top bar only.
            for (int _TmpEdge = 0; _TmpEdge < 2; _TmpEdge++)
            {
                // Edge 1 is the top, as the docking test shows. Hidden files are shown only on the
                // first pass.
                Bar.Configure(Fsettings => { Fsettings.IncludedFolders = _TmpFolder; Fsettings.LargeIcons = false; Fsettings.ShowText = true; Fsettings.TollbarDockPosition = _TmpEdge; Fsettings.ShowHidden = _TmpEdge == 0; });
                using (MainForm _TmpForm = Bar.Start())
                {
                    ToolStripButton _TmpButton = Bar.Button(_TmpForm, _TmpLong + ".txt");
                    Assert.Equal(_TmpEdge == 0, Bar.Button(_TmpForm, ".hidden") != null);
                    Assert.Equal(16, _TmpButton.Image.Width);
                    // The tooltip keeps the full name without its extension.
                    Assert.Equal(_TmpLong, _TmpButton.ToolTipText);
                    // The cut length is taken from the button's own text, so this checks the form
                    // of the cut: a prefix of the name followed by "...".
                    Assert.Equal(_TmpEdge == 0 ? _TmpLong : _TmpLong.Substring(0, _TmpButton.Text.Length - 3) + "...", _TmpButton.Text);
                }
            }
        }

        [Fact]
        public void FirstRunOpensSettingsAndOkShowsTheBar()
        {
            string _TmpFolder = Bar.NewFolder("a.txt");
            // Only the defaults are saved. The test expects the bar to open the settings dialog by
            // itself at start.
            Bar.Configure(Fsettings => { });
            // The handler is set up before Start because the dialog opens while the bar starts.
            using (Bar.Dialogs _TmpDialogs = Bar.OnDialog<FormSettings>(_TmpSettings =>
            {
                Bar.Field<ListBox>(_TmpSettings, "listBoxFolders").Items.Add(_TmpFolder);
                Bar.Click(_TmpSettings, "buttonOK");
            }))
            using (MainForm _TmpForm = Bar.Start())
            {
                // The settings dialog opened exactly once.
                Assert.Single(_TmpDialogs.Captions);
                Assert.Equal(new[] { "a.txt" }, Bar.ButtonNames(_TmpForm));
            }
        }

        [Fact]
        public void ClickOpensAnItemOrShowsTheError()
        {
            // With no answers given, every message box gets OK.
            using (MainForm _TmpForm = Bar.Start(out _Folder, "gone.txt"))
            using (Bar.Dialogs _TmpDialogs = Bar.AnswerMessages())
            {
                // The script is made after the bar is built, so a refresh is needed before its
                // button exists.
                string _TmpMark = Bar.Script(_Folder);
                Bar.Click(_TmpForm, "aggiornaToolStripMenuItem");
                Bar.Button(_TmpForm, "run.sh").PerformClick();
                Assert.True(Bar.WaitFor(() => File.Exists(_TmpMark)));
                // The file is removed after the bar was built, so its button is still there but
                // points at nothing.
                File.Delete(Path.Combine(_Folder, "gone.txt"));
                Bar.Button(_TmpForm, "gone.txt").PerformClick();
                // The missing file gives exactly one message, with the generic error title.
                Assert.Equal(new[] { ResourceMessages.GenericErrorTitle }, _TmpDialogs.Captions);
            }
        }

        [Fact]
        public void CaptionOpensItsFolderOnlyOnTwoQuickClicks()
        {
            using (MainForm _TmpForm = Bar.Start(out _Folder, "a.txt"))
            using (Bar.Dialogs _TmpDialogs = Bar.AnswerMessages())
            {
                ToolStripLabel _TmpLabel = Bar.Items(_TmpForm).OfType<ToolStripLabel>().First();
                // Two clicks a second apart do not count as a quick pair.
                _TmpLabel.PerformClick();
                Thread.Sleep(1000);
                _TmpLabel.PerformClick();
                // Pumps messages for 300 ms so that any open the clicks caused would have time to
                // show a message.
                Bar.WaitFor(() => false, 300);
                Assert.Empty(_TmpDialogs.Captions);
                // Two clicks right after each other open the folder.
                _TmpLabel.PerformClick();
                _TmpLabel.PerformClick();
                // Here no program opens a folder, so the open ends in the error message.
                Assert.True(Bar.WaitFor(() => _TmpDialogs.Captions.Count == 1));
            }
        }

        private static void Drop(MainForm Form, string Target, params string[] Files)
        {
            DataObject _TmpData = new DataObject(DataFormats.FileDrop, Files);
            // Calls the private drop handler directly, with the target button as sender and the
            // paths as FileDrop data.
            Bar.Call(Form, "ToolStripButton_DragDrop", Bar.Button(Form, Target), new DragEventArgs(_TmpData, 0, 0, 0, DragDropEffects.All, DragDropEffects.All));
        }

        [Fact]
        public void DropStartsAProgramWithTheQuotedPathsButNoShortcutToAFolder()
        {
            string _TmpFolder = Bar.NewFolder("target/");
            string _TmpMark = Bar.Script(_TmpFolder);
            Bar.Shortcut(Path.Combine(_TmpFolder, "to target.lnk"), Path.Combine(_TmpFolder, "target"));
            Bar.Configure(Fsettings => Fsettings.IncludedFolders = _TmpFolder);
            using (MainForm _TmpForm = Bar.Start())
            using (Bar.Dialogs _TmpDialogs = Bar.AnswerMessages())
            {
                Drop(_TmpForm, "run.sh", "/tmp/a b.txt", "/tmp/c.txt");
                // The script's echo joins the two paths with a space and ends with a newline,
                // which gives this text.
                Assert.True(Bar.WaitFor(() => File.Exists(_TmpMark) && File.ReadAllText(_TmpMark) == "/tmp/a b.txt /tmp/c.txt\n"));
                // Starts a shortcut to a folder with an argument string. The test expects an error
                // message instead of a start.
                Bar.Call(_TmpForm, "StartApplicationFromButton", Path.Combine(_TmpFolder, "to target.lnk"), "\"x\" ");
                Assert.Equal(new[] { ResourceMessages.GenericErrorTitle }, _TmpDialogs.Captions);
            }
        }

        [Fact]
        public void DropOnAShortcutToAFolderCopiesIntoTheTarget()
        {
            string _TmpSource = Bar.NewFolder("one.txt");
            using (MainForm _TmpForm = Bar.Start(out _Folder, "target/"))
            {
                Bar.Shortcut(Path.Combine(_Folder, "link.lnk"), Path.Combine(_Folder, "target"));
                Bar.Click(_TmpForm, "aggiornaToolStripMenuItem");
                // The drop is followed by a click on the copy menu item, so the file goes into the
                // folder that the shortcut points at.
                Drop(_TmpForm, "link.lnk", Path.Combine(_TmpSource, "one.txt"));
                Bar.Click(_TmpForm, "copiaToolStripMenuItem");
                Assert.True(File.Exists(Path.Combine(_Folder, "target", "one.txt")));
            }
        }

        [Fact]
        public void DropOnAFolderCopiesOrMovesAndAsksBeforeOverwriting()
        {
            // Each source file holds its own name, so "1" contains "1".
            string _TmpSource = Bar.NewFolder("1", "2", "3", "4");
            string[] _TmpFiles = Enumerable.Range(1, 4).Select(_TmpN => Path.Combine(_TmpSource, _TmpN.ToString())).ToArray();
            using (MainForm _TmpForm = Bar.Start(out _Folder, "dest/", "dest/1", "dest/2", "dest/3"))
            {
                string _TmpDest = Path.Combine(_Folder, "dest");
                foreach (string _TmpName in new[] { "1", "2", "3" })
                {
                    // The files already in dest are set to "old" so that an overwrite can be seen.
                    File.WriteAllText(Path.Combine(_TmpDest, _TmpName), "old");
                }
                // The file contents in dest, sorted by path and joined with commas.
                Func<string> _TmpContents = () => string.Join(",", Directory.GetFiles(_TmpDest).OrderBy(_TmpName => _TmpName).Select(File.ReadAllText));
                // Yes overwrites, No skips, Cancel stops.
                using (Bar.AnswerMessages(DialogResult.Yes, DialogResult.No, DialogResult.Cancel))
                {
                    Drop(_TmpForm, "dest", _TmpFiles);
                    Bar.Click(_TmpForm, "copiaToolStripMenuItem");
                }
                // For the copy: 1 gets Yes and is overwritten, 2 gets No and keeps "old", 3 gets
                // Cancel and keeps "old", and 4 is never copied.
                Assert.Equal("1,old,old", _TmpContents());
                using (Bar.AnswerMessages(DialogResult.Yes, DialogResult.No, DialogResult.Yes))
                {
                    Drop(_TmpForm, "dest", _TmpFiles);
                    Bar.Click(_TmpForm, "spostaToolStripMenuItem");
                }
                // For the move: 1 and 3 are overwritten, 2 is skipped, and 4 has no clash, so it
                // moves without a question and only "2" stays in the source.
                Assert.Equal("1,old,3,4", _TmpContents());
                Assert.Equal(new[] { "2" }, Directory.GetFiles(_TmpSource).Select(Path.GetFileName));
            }
        }

        [Fact]
        public void RightClickRunsTheShellMenuCommand()
        {
            using (MainForm _TmpForm = Bar.Start(out _Folder))
            {
                string _TmpMark = Bar.Script(_Folder);
                Bar.Click(_TmpForm, "aggiornaToolStripMenuItem");
                // A right mouse-down on the script's button. The mark file then shows that the
                // chosen menu command started the script.
                Bar.Call(_TmpForm, "ToolStripButton_MouseDown", Bar.Button(_TmpForm, "run.sh"), new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Assert.True(Bar.WaitFor(() => File.Exists(_TmpMark)));
            }
        }

        [Fact]
        public void SettingsOkSavesAndReDocksCancelChangesNothing()
        {
            using (MainForm _TmpForm = Bar.Start(out _Folder, "a.txt"))
            {
                // Cancel runs first and OK second. Both change the same two controls, and dock
                // index 3 gives the bottom edge, as the bounds check below shows.
                foreach (string _TmpButton in new[] { "buttonCancel", "buttonOK" })
                {
                    using (Bar.OnDialog<FormSettings>(_TmpSettings =>
                    {
                        Bar.Field<CheckBox>(_TmpSettings, "checkBoxShowText").Checked = true;
                        Bar.Field<ComboBox>(_TmpSettings, "comboBoxDockPosition").SelectedIndex = 3;
                        Bar.Click(_TmpSettings, _TmpButton);
                    }))
                    {
                        Bar.Click(_TmpForm, "impostazioniToolStripMenuItem");
                    }
                    Assert.Equal(_TmpButton == "buttonOK", Bar.Saved().ShowText);
                }
                Assert.Equal(ToolStripItemDisplayStyle.ImageAndText, Bar.Button(_TmpForm, "a.txt").DisplayStyle);
                // After OK the bar is docked at the bottom of the primary screen, full width and
                // 40 px high.
                Assert.Equal(new Rectangle(0, Screen.PrimaryScreen.Bounds.Bottom - 40, Screen.PrimaryScreen.Bounds.Width, 40), _TmpForm.Bounds);
            }
        }

        [Fact]
        public void OrderModeSavesTheOrderThatEveryRebuildApplies()
        {
            using (MainForm _TmpForm = Bar.Start(out _Folder, "a.txt", "b.txt", "c.txt"))
            {
                // The first click turns order mode on. Item 0 is the folder caption, so inserting
                // at 1 puts c.txt first among the buttons. The second click ends order mode and
                // saves the order.
                Bar.Click(_TmpForm, "OrderModetoolStripMenuItem");
                Bar.Items(_TmpForm).Insert(1, Bar.Button(_TmpForm, "c.txt"));
                Bar.Click(_TmpForm, "OrderModetoolStripMenuItem");
                // 0.txt would sort first by name, so its last place shows that the saved order
                // comes first.
                File.WriteAllText(Path.Combine(_Folder, "0.txt"), "");
                Bar.Click(_TmpForm, "aggiornaToolStripMenuItem");
                // Saved paths take the front in saved order; a new file follows, in folder order.
                Assert.Equal(new[] { "c.txt", "a.txt", "b.txt", "0.txt" }, Bar.ButtonNames(_TmpForm));
            }
        }

        [Fact]
        public void RefreshAndFolderWatchingRebuildTheBar()
        {
            using (MainForm _TmpForm = Bar.Start(out _Folder, "a.txt"))
            {
                File.WriteAllText(Path.Combine(_Folder, "b.txt"), "");
                // Folder watching is off by default, so nothing changes until a refresh.
                Bar.WaitFor(() => false, 500);
                Assert.Null(Bar.Button(_TmpForm, "b.txt"));
                Bar.Click(_TmpForm, "aggiornaToolStripMenuItem");
                Assert.NotNull(Bar.Button(_TmpForm, "b.txt"));
            }
            // The second bar watches the folder, so adding and renaming files rebuild it without a
            // refresh.
            Bar.Configure(Fsettings => { Fsettings.IncludedFolders = _Folder; Fsettings.FolderActiveControl = true; });
            using (MainForm _TmpForm = Bar.Start())
            {
                File.WriteAllText(Path.Combine(_Folder, "c.txt"), "");
                Assert.True(Bar.WaitFor(() => Bar.Button(_TmpForm, "c.txt") != null));
                File.Move(Path.Combine(_Folder, "c.txt"), Path.Combine(_Folder, "d.txt"));
                Assert.True(Bar.WaitFor(() => Bar.Button(_TmpForm, "d.txt") != null));
            }
        }

        [Fact]
        public void MenuTogglesFlipSaveAndShowTheirSettings()
        {
            using (MainForm _TmpForm = Bar.Start(out _Folder, "a.txt"))
            {
                ContextMenuStrip _TmpMenu = Bar.Field<ContextMenuStrip>(_TmpForm, "ContextMenuForm");
                // Calls the menu's Opening handler, which sets the check marks from the settings
                // before the items are clicked.
                Bar.Call(_TmpForm, "ContextMenuForm_Opening", _TmpMenu, new CancelEventArgs());
                Bar.Click(_TmpForm, "mostraTestoToolStripMenuItem");
                Bar.Click(_TmpForm, "mostratitoloToolStripMenuItem");
                Bar.Click(_TmpForm, "nascondiautomaticamenteToolStripMenuItem");
                Assert.Equal(new[] { true, false, true }, new[] { Bar.Saved().ShowText, Bar.Saved().FolderCaption, Bar.Saved().AutoHide });
                // With the caption hidden, the single a.txt button is the only item left.
                Assert.Single(Bar.Items(_TmpForm));
                // Opening the menu again must show the new values as check marks.
                Bar.Call(_TmpForm, "ContextMenuForm_Opening", _TmpMenu, new CancelEventArgs());
                Assert.Equal(new[] { true, false, true }, new[] { "mostraTestoToolStripMenuItem", "mostratitoloToolStripMenuItem", "nascondiautomaticamenteToolStripMenuItem" }.Select(_TmpItem => Bar.Field<ToolStripMenuItem>(_TmpForm, _TmpItem).Checked));
            }
        }

        [Fact]
        public void AutoHideShrinksToAStripAndGrowsBack()
        {
            // Glass makes the bar borderless, so that Mono lets it be 4 pixels wide.
            Bar.Configure(Fsettings => { Fsettings.IncludedFolders = Bar.NewFolder("a.txt"); Fsettings.AutoHide = true; Fsettings.AutoHideInterval = 100; Fsettings.GlassStyleEffect = true; });
            using (MainForm _TmpForm = Bar.Start())
            {
                // With AutoHide the bar shrinks to a 4 px strip after the 100 ms interval, grows
                // to 40 px on mouse enter and shrinks again on leave.
                Assert.True(Bar.WaitFor(() => _TmpForm.Width == 4));
                Bar.Call(_TmpForm, "MainToolbar_MouseEnter", _TmpForm, EventArgs.Empty);
                Assert.True(Bar.WaitFor(() => _TmpForm.Width == 40));
                Bar.Call(_TmpForm, "MainToolbar_MouseLeave", _TmpForm, EventArgs.Empty);
                Assert.True(Bar.WaitFor(() => _TmpForm.Width == 4));
            }
        }

        [Fact]
        public void DocksOnTheChosenEdgeOrFloats()
        {
            Bar.Configure(Fsettings => { Fsettings.IncludedFolders = Bar.NewFolder("a.txt"); Fsettings.TollbarDockPosition = 1; Fsettings.ToolbarHeightWidth = 50; });
            using (MainForm _TmpForm = Bar.Start())
            {
                // Edge 1 docks the bar at the top, full width, with the configured height of 50
                // px.
                Assert.Equal(new Rectangle(0, 0, Screen.PrimaryScreen.Bounds.Width, 50), _TmpForm.Bounds);
                Assert.Equal(ToolStripLayoutStyle.HorizontalStackWithOverflow, Bar.Field<ToolStrip>(_TmpForm, "MainToolbar").LayoutStyle);
                // Once floating, changing the height does not move the bar.
                _TmpForm.Edge = DesktopToolbar.AppBarEdges.Float;
                _TmpForm.Location = new Point(100, 100);
                _TmpForm.StandardHeight = 60;
                Assert.Equal(new Point(100, 100), _TmpForm.Location);
            }
        }

        [Fact]
        public void GlassMakesTheBarBlackAndOffBringsTheColoursBack()
        {
            _Folder = Bar.NewFolder("a.txt");
            Bar.Configure(Fsettings => { Fsettings.IncludedFolders = _Folder; Fsettings.GlassStyleEffect = true; });
            using (MainForm _TmpForm = Bar.Start())
            {
                Assert.Equal(Color.Black, _TmpForm.BackColor);
                Assert.Equal(Color.White, Bar.Items(_TmpForm)[0].ForeColor);
                // Saves the settings again without glass. The refresh below must read them and
                // bring back the normal colours and border.
                Bar.Configure(Fsettings => Fsettings.IncludedFolders = _Folder);
                Bar.Click(_TmpForm, "aggiornaToolStripMenuItem");
                Assert.Equal(SystemColors.Control, _TmpForm.BackColor);
                Assert.Equal(FormBorderStyle.FixedSingle, _TmpForm.FormBorderStyle);
            }
        }

        [Fact]
        public void ItalianShowsItalianTextsAndEnglishAsksForARestart()
        {
            Bar.Configure(Fsettings => { Fsettings.IncludedFolders = Bar.NewFolder("a.txt"); Fsettings.Language = "it"; });
            using (MainForm _TmpForm = Bar.Start())
            {
                // Menu texts and resource messages come out in Italian.
                Assert.Equal("Esci,Copia,Errore", Bar.Field<ToolStripItem>(_TmpForm, "esciToolStripMenuItem").Text + "," + Bar.Field<ToolStripItem>(_TmpForm, "copiaToolStripMenuItem").Text + "," + ResourceMessages.GenericErrorTitle);
                using (Bar.OnDialog<FormSettings>(_TmpSettings =>
                {
                    // Index 0 chooses English. Changing the language asks for a restart, which
                    // disposes the form.
                    Bar.Field<ComboBox>(_TmpSettings, "comboBoxLanguage").SelectedIndex = 0;
                    Bar.Click(_TmpSettings, "buttonOK");
                }))
                {
                    Bar.Click(_TmpForm, "impostazioniToolStripMenuItem");
                }
                Assert.True(Program.bRebootNeeded);
                Assert.True(_TmpForm.IsDisposed);
            }
            // bRebootNeeded is static, so it is reset here to keep it from affecting later tests.
            Program.bRebootNeeded = false;
        }

        [Fact]
        public void AboutShowsNameVersionAndCopyright()
        {
            string _TmpTexts = "";
            using (MainForm _TmpForm = Bar.Start(out _Folder))
            using (Bar.OnDialog<AboutBox>(_TmpAbout =>
            {
                // Joins the texts of all the about box's labels in control order.
                _TmpTexts = string.Join("|", _TmpAbout.Controls.OfType<Label>().Select(_TmpLabel => _TmpLabel.Text));
                _TmpAbout.Close();
            }))
            {
                Bar.Click(_TmpForm, "informazionisuToolStripMenuItem");
            }
            Assert.Equal("SevenDeskBar|Version 1.0.0.0|Copyright © SevenDeskBar 2026", _TmpTexts);
        }

        [Fact]
        public void ExitClosesTheBar()
        {
            // No using block, because the Exit item must dispose the form itself.
            MainForm _TmpForm = Bar.Start(out _Folder);
            Bar.Click(_TmpForm, "esciToolStripMenuItem");
            Assert.True(_TmpForm.IsDisposed);
        }
    }
}
