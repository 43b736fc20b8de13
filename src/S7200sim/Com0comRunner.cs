using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.Win32;

namespace S7200sim
{
    /// <summary>
    /// класс запускает внешние программы и возвращает их вывод
    /// </summary>
    internal sealed class Com0comRunner
    {
        /// <summary>
        /// Выполняет shell-команду, определяемую входными параметрами.
        /// </summary>
        /// <param name="c">элемент, на котором отображется курсор</param>
        /// <param name="file">программа</param>
        /// <param name="arguments">параметры программы</param>
        /// <returns>Возвращает массив выходных строк.</returns>
        /// <remarks>Сoздание объекта типа Process происходит 
        /// только в режиме перенаправления стандартного выхода 
        /// для файлов (потоков).
        /// </remarks>
        public static string[] RunTool(Control c, string file, string arguments)
        {
            // The wait cursor is restored on success and after a caught failure alike.
            var oldCursor = c.Cursor;
            c.Cursor = Cursors.WaitCursor;

            // Создаем объект со именем proc типа Process. 
            var tmpProcess = new Process();

            // Задаем свойства proc с помощью ProcessStartInfo.
            tmpProcess.StartInfo.FileName = file;    // имя запускаемого файла
            tmpProcess.StartInfo.WorkingDirectory =   // рабочая директория
                Path.GetDirectoryName(file);
            tmpProcess.StartInfo.Arguments = arguments.Trim();    // параметры
            tmpProcess.StartInfo.CreateNoWindow = true;    // окно не нужно
            tmpProcess.StartInfo.UseShellExecute = false;  // не запуск оболочки
            tmpProcess.StartInfo.RedirectStandardOutput = true;  // перенаправление
            var result = new string[0];

            try
            {
                // Запускаем процесс.
                if (tmpProcess.Start())
                {
                    // Читаем данные с выхода потока процесса.
                    while (true)
                    {
                        // Reading stops at end of stream. Empty lines are skipped, so the whole
                        // output is drained before the wait.
                        var output = tmpProcess.StandardOutput.ReadLine();
                        if (output == null)
                        {
                            break;
                        }
                        if (output.Length == 0)
                        {
                            continue;
                        }
                        // The array grows by one slot per line. The result is never null: it is
                        // empty when the process does not start or fails before printing.
                        Array.Resize(ref result, result.Length + 1);
                        result[result.Length - 1] = output.Trim();
                    }
                    // Ждем завершения процесса
                    tmpProcess.WaitForExit();
                    tmpProcess.Close();    // Освобождаем процесс
                }
            }
            catch (Exception excp)
            {
                // On failure the full command line and the error are shown in a message box. Any
                // lines read before the error are still returned.
                var msg = string.Format("\"{0} {1}\"\n\n{2}",
                    tmpProcess.StartInfo.FileName, tmpProcess.StartInfo.Arguments,
                    excp.Message);
                MessageBox.Show(msg, "Error");
            }
            c.Cursor = oldCursor;
            return result;
        }

        public static string[] RunSetupTool(Control c, string arguments)
        {
            // When GetInstallDir returns empty, the path becomes "\setupc.exe".
            return RunTool(c, GetInstallDir() + "\\" + "setupc.exe", arguments);
        }

        /// <summary>
        /// получение имени com0com каталога
        /// </summary>
        public static string GetInstallDir()
        {
            // The value is read from HKLM\SOFTWARE\com0com. A missing key, a missing Install_Dir,
            // a non-string value or an empty value all give String.Empty.
            var rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\com0com");
            var install_dir = rk != null ? rk.GetValue("Install_Dir") as string : null;
            if (rk != null)
            {
                rk.Close();
            }
            if (!string.IsNullOrEmpty(install_dir))
            {
                return install_dir;
            }
            return String.Empty;
        }
    }
}
