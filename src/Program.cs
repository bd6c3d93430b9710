/*
 * Visual styles and the text-rendering default are set before Form1 is created, because the latter
 * must precede any window. Application.Run then blocks until Form1 closes.
 */
using System;
using System.Windows.Forms;

namespace EasyClash
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。Form1_Load reads -autostart itself from Environment.GetCommandLineArgs().
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
