using System;
using System.Windows.Forms;

namespace SevenDeskBar
{
    internal static class Program
    {
        /// <summary>
        /// Set where a saved setting needs the bar to start again (the language).
        /// </summary>
        public static bool bRebootNeeded = false;

        /// <summary>
        /// Starts the bar, and starts it again while a closed bar asks for it.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            do
            {
                bRebootNeeded = false;
                Application.Run(new MainForm());
            }
            while (bRebootNeeded);
        }
    }
}
