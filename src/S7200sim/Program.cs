/*
 * Turns on visual styles and GDI text rendering before any window exists, then runs MainForm's
 * message loop until it closes.
 */
using System;
using System.Windows.Forms;

namespace S7200sim
{
    internal static class Program
    {
        /// <summary>
        /// точка входа программы
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
