/*
 * Entry point: takes the language from the second argument, "rus" by default. It opens Derevo only
 * when the first argument names an existing NAME.db3 beside the program.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace MelraRen
{
    static class Program
    {
        /// <summary>
        /// Запуск: MelraRen.exe БАЗА [ЯЗЫК] - база БАЗА.db3 рядом с программой, язык по умолчанию rus.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            smenaClass.gKodLang = "rus";
            if (args.Length > 1) smenaClass.gKodLang = args[1].Trim();
            // A missing argument or file shows the message for key "612" in the chosen language
            // and ends without opening a window.
            if (args.Length < 1 || !File.Exists(Path.Combine(Application.StartupPath, args[0].Trim() + ".db3")))
            {
                MessageBox.Show(new ustLang().uLang("612", smenaClass.gKodLang));
                return;
            }
            Application.Run(new Derevo(args[0].Trim()));
        }
    }
}
