/*
 * Helpers that start the real MainForm on the test thread and drive it the way a user would. The
 * static constructor points XDG_DATA_HOME and XDG_CONFIG_HOME at a per-process temporary folder.
 * Configure then writes a known set of settings there. Start builds and shows the bar, and private
 * controls and handlers are reached by reflection. Nothing runs on its own thread, so WaitFor
 * pumps messages while a test waits. Dialogs uses a WinForms timer, whose ticks still fire inside
 * a modal dialog's message loop, to find and answer dialogs that block a Click call.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SevenDeskBar.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SevenDeskBar.Tests
{
    /// <summary>
    /// Starts the bar as Program does, with settings and isolated storage in a temporary folder.
    /// </summary>
    internal static class Bar
    {
        /// <summary>
        /// The process id in the folder name keeps test runs that happen at the same time from
        /// sharing settings.
        /// </summary>
        private static readonly string _Home = Path.Combine(Path.GetTempPath(), "SevenDeskBarTests" + Process.GetCurrentProcess().Id);

        /// <summary>
        /// A static constructor runs before the first use of any Bar member, and every test starts
        /// with a Bar call, so both variables are set before any Settings object is created.
        /// </summary>
        static Bar()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(_Home, "data"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(_Home, "config"));
        }

        /// <summary>
        /// Saves the default settings, in English and without folder watching (a watcher outlives
        /// its test's bar), changed by Change; removes the order file.
        /// </summary>
        public static void Configure(Action<Settings> Change)
        {
            Settings Fsettings = new Settings();
            // Each property is reset from its declared default text, so a value saved by an
            // earlier test never carries over.
            foreach (SettingsProperty _TmpProperty in Fsettings.Properties)
            {
                // ConvertFromInvariantString parses the default text the same way under any
                // culture, so numbers and booleans give the same result on every machine.
                Fsettings[_TmpProperty.Name] = TypeDescriptor.GetConverter(_TmpProperty.PropertyType).ConvertFromInvariantString((string)_TmpProperty.DefaultValue);
            }
            Fsettings.Language = "en";
            Fsettings.FolderActiveControl = false;
            Change(Fsettings);
            Fsettings.Save();
            // Deletes the whole isolated-storage folder, which holds the order file, so each test
            // starts without a saved order.
            if (Directory.Exists(Path.Combine(_Home, "config", ".isolated-storage")))
            {
                Directory.Delete(Path.Combine(_Home, "config", ".isolated-storage"), true);
            }
        }

        public static Settings Saved()
        {
            Settings Fsettings = new Settings();
            // Reload reads the stored file, so the result shows what was really saved rather than
            // another instance's values in memory.
            Fsettings.Reload();
            return Fsettings;
        }

        /// <summary>
        /// Configures a bar showing a new folder that holds Files (a name ending in / is a folder)
        /// and starts it.
        /// </summary>
        public static MainForm Start(out string Folder, params string[] Files)
        {
            // The copy is needed because a lambda cannot capture an out parameter.
            string _TmpFolder = Folder = NewFolder(Files);
            Configure(Fsettings => Fsettings.IncludedFolders = _TmpFolder);
            return Start();
        }

        public static MainForm Start()
        {
            MainForm _TmpForm = new MainForm();
            _TmpForm.Show();
            // Pumps messages for 200 ms so the form's load and layout handlers run before the test
            // looks at its items.
            WaitFor(() => false, 200);
            return _TmpForm;
        }

        public static string NewFolder(params string[] Files)
        {
            // The "N" format gives 32 hex digits with no hyphens, so each call gets a new folder.
            string _TmpPath = Path.Combine(_Home, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_TmpPath);
            foreach (string _TmpFile in Files)
            {
                // A folder must come before any file inside it, as in "dest/" followed by
                // "dest/1", because File.WriteAllText does not create folders.
                if (_TmpFile.EndsWith("/"))
                {
                    Directory.CreateDirectory(Path.Combine(_TmpPath, _TmpFile));
                }
                else
                {
                    // Each file holds its own name as text, so "1" contains "1".
                    File.WriteAllText(Path.Combine(_TmpPath, _TmpFile), _TmpFile);
                }
            }
            return _TmpPath;
        }

        /// <summary>
        /// Makes Folder/run.sh, which writes its arguments to the returned mark file.
        /// </summary>
        public static string Script(string Folder)
        {
            // echo "$@" writes the arguments joined by single spaces, plus a newline, to the mark
            // file.
            File.WriteAllText(Path.Combine(Folder, "run.sh"), "#!/bin/sh\necho \"$@\" > '" + Folder + "/mark'\n");
            // The script must be executable so that the bar can start it directly. WaitForExit
            // makes sure the bit is set before the test goes on.
            Process.Start("chmod", "+x '" + Folder + "/run.sh'").WaitForExit();
            return Path.Combine(Folder, "mark");
        }

        /// <summary>
        /// Writes a .lnk file in the shell's format: the header, an item-id list, and a LinkInfo
        /// whose LocalBasePath and CommonPathSuffix together give Target.
        /// </summary>
        public static void Shortcut(string FilePath, string Target)
        {
            // For the target "/t/x/target" the base is "/t/x/\0", which is 6 bytes, and the suffix
            // is "target\0", which is 7 bytes.
            byte[] _TmpBase = Encoding.UTF8.GetBytes(Path.GetDirectoryName(Target) + "/\0");
            byte[] _TmpSuffix = Encoding.UTF8.GetBytes(Path.GetFileName(Target) + "\0");
            // The eleven four-byte values and the one zero byte written below come to 45 bytes in
            // all, so the base path starts 45 bytes into that block.
            int _TmpBaseOffset = 0x1C + 0x11;
            using (BinaryWriter _TmpWriter = new BinaryWriter(File.Create(FilePath)))
            {
                _TmpWriter.Write(0x4C);
                // This is the same class id that ShellLink's CShellLink declares.
                _TmpWriter.Write(new Guid("00021401-0000-0000-C000-000000000046").ToByteArray());
                _TmpWriter.Write(0x1 | 0x2);
                _TmpWriter.Write(new byte[52]);
                _TmpWriter.Write(new byte[] { 6, 0, 4, 0, 0x1F, 0x50, 0, 0 });
                // The first value is the block's full length, for example 45 + 6 + 7 = 58. The
                // seventh is where the suffix starts, 45 + 6 = 51.
                foreach (int _TmpValue in new[] { _TmpBaseOffset + _TmpBase.Length + _TmpSuffix.Length, 0x1C, 1, 0x1C, _TmpBaseOffset, 0, _TmpBaseOffset + _TmpBase.Length, 0x11, 3, 0, 0x10 })
                {
                    _TmpWriter.Write(_TmpValue);
                }
                _TmpWriter.Write((byte)0);
                _TmpWriter.Write(_TmpBase);
                _TmpWriter.Write(_TmpSuffix);
            }
        }

        public static T Field<T>(object Target, string Name)
        {
            // GetField returns null for an unknown name, so a misspelled name fails here with a
            // NullReferenceException.
            return (T)Target.GetType().GetField(Name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Target);
        }

        public static void Call(object Target, string Name, params object[] Args)
        {
            // Takes the first non-public instance method that has this name and this many
            // parameters. An unknown name makes First throw.
            Target.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).First(_TmpMethod => _TmpMethod.Name == Name && _TmpMethod.GetParameters().Length == Args.Length).Invoke(Target, Args);
        }

        public static ToolStripItemCollection Items(MainForm Form)
        {
            // MainToolbar is the form's private ToolStrip that holds the folder buttons, captions
            // and separators.
            return Field<ToolStrip>(Form, "MainToolbar").Items;
        }

        public static string[] ButtonNames(MainForm Form)
        {
            // Each button is named by the last path part of its Tag, so a test refers to a file by
            // its bare name.
            return Items(Form).OfType<ToolStripButton>().Select(_TmpButton => Path.GetFileName(_TmpButton.Tag.ToString())).ToArray();
        }

        public static ToolStripButton Button(MainForm Form, string Name)
        {
            // Returns null when no button matches, which tests use to assert that an item is
            // absent.
            return Items(Form).OfType<ToolStripButton>().FirstOrDefault(_TmpButton => Path.GetFileName(_TmpButton.Tag.ToString()) == Name);
        }

        /// <summary>
        /// Clicks a menu item or a button of the form.
        /// </summary>
        public static void Click(object Target, string Name)
        {
            // Any field that is neither a Button nor a ToolStripItem makes the cast below throw.
            object _TmpItem = Field<object>(Target, Name);
            if (_TmpItem is Button)
            {
                ((Button)_TmpItem).PerformClick();
            }
            else
            {
                ((ToolStripItem)_TmpItem).PerformClick();
            }
        }

        /// <summary>
        /// Returns the condition's value after the wait. With a condition that is always false,
        /// this just pumps messages for the given time.
        /// </summary>
        public static bool WaitFor(Func<bool> Condition, int Milliseconds = 5000)
        {
            Stopwatch _TmpWatch = Stopwatch.StartNew();
            while (!Condition() && _TmpWatch.ElapsedMilliseconds < Milliseconds)
            {
                // DoEvents is needed because the form, its timers and its watchers all run on this
                // thread.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return Condition();
        }

        /// <summary>
        /// While the result lives, each dialog of type T that opens is recorded by its caption and
        /// handed to Act.
        /// </summary>
        public static Dialogs OnDialog<T>(Action<T> Act) where T : Form
        {
            // The cast is safe because Dialogs only calls the action for forms that are of type T.
            return new Dialogs(typeof(T), _TmpForm => Act((T)_TmpForm));
        }

        /// <summary>
        /// Answers each message box with the next of Answers, OK when none is left.
        /// </summary>
        public static Dialogs AnswerMessages(params DialogResult[] Answers)
        {
            Queue<DialogResult> _TmpAnswers = new Queue<DialogResult>(Answers);
            // On Mono, MessageBox shows a private nested form, which is found by name. Setting
            // DialogResult on a modal form closes it.
            return new Dialogs(typeof(Form).Assembly.GetType("System.Windows.Forms.MessageBox+MessageBoxForm"), _TmpForm => _TmpForm.DialogResult = _TmpAnswers.Count > 0 ? _TmpAnswers.Dequeue() : DialogResult.OK);
        }

        internal class Dialogs : IDisposable
        {
            public readonly List<string> Captions = new List<string>();
            /// <summary>
            /// A dialog stays open across several ticks, so this set keeps it from being handled
            /// twice.
            /// </summary>
            private readonly HashSet<Form> _Handled = new HashSet<Form>();
            private readonly System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer();

            public Dialogs(Type FormType, Action<Form> Act)
            {
                _Timer.Interval = 100;
                _Timer.Tick += (Sender, E) =>
                {
                    // OpenForms is copied first because Act may close a form, which would change
                    // the collection during enumeration.
                    foreach (Form _TmpForm in Application.OpenForms.Cast<Form>().ToList())
                    {
                        // Visible skips forms that are created but not yet shown.
                        if (_TmpForm.Visible && FormType.IsInstanceOfType(_TmpForm) && _Handled.Add(_TmpForm))
                        {
                            // The caption is recorded before Act runs, so it is kept even when Act
                            // closes the form.
                            Captions.Add(_TmpForm.Text);
                            Act(_TmpForm);
                        }
                    }
                };
                _Timer.Start();
            }

            /// <summary>
            /// Disposing the timer stops its ticks, so dialogs that open later are left alone.
            /// </summary>
            public void Dispose()
            {
                _Timer.Dispose();
            }
        }
    }
}
