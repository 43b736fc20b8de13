using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace S7200sim
{
    /// <summary>
    /// словарь параметров com-порта
    /// </summary>
    internal sealed class ComParameters : Dictionary<string, string>
    {
        /// <summary>
        /// инициализация словаря
        /// </summary>
        public ComParameters()
        {
        }

        /// <summary>
        /// инициализация словаря по строке из файла setupc.exe
        /// </summary>
        /// <param name="text">строка и файла setupc.exe</param>
        public ComParameters(string text)
        {
            // формат строки PortNamе=COM1, EmuBR=Yes....
            var exprs = text.Split(new char[] {','}, 
                StringSplitOptions.RemoveEmptyEntries);
            // Example: "PortName=COM5,EmuBR=yes" gives portname=COM5 and emubr=YES. Pieces without
            // exactly one '=' are skipped, and a repeated key keeps the last value.
            foreach (var expr in exprs)
            {
                var parameters = expr.Split(new char[] {'='});
                // выбор выражений типа ключ=значение
                if (2 == parameters.Length)
                {
                    // Keys are stored lowercased and values uppercased, so lookups must use
                    // lowercase keys.
                    this[ parameters[0].ToLower( ) ] = parameters[ 1 ].ToUpper( );
                }
            }
        }
    }

    /// <summary>
    /// слова <code>CNCA&lt;portName&gt;</code> и <code>CNCB&lt;portName&gt;</code>
    /// используются для соединения 
    /// двух com-портов по правилу <code>CNCA&lt;portName&gt;</code> &lt;-&gt;
    /// <code>CNCB&lt;portName&gt;</code>
    /// </summary>
    internal sealed class ComPortPair
    {
        /// <summary>
        /// конфигурация com-пары
        /// </summary>
        internal ComParameters[] ports;

        /// <summary>
        /// Index 0 is the CNCA side and index 1 the CNCB side. Both start empty, so IsEmpty and the
        /// indexer meet null only after SetPort stores null.
        /// </summary>
        public ComPortPair()
        {
            this.ports = new ComParameters[2];
            // параметры порта CNCA
            this.ports[0] = new ComParameters();
            // параметры порта CNCB
            this.ports[1] = new ComParameters();
        }

        public ComParameters this[int index]
        {
            get { return this.ports[index]; }
        }

        public void SetPort(int index, ComParameters value)
        {
            this.ports[index] = value;
        }

        /// <summary>
        /// True only when neither side holds any parameter.
        /// </summary>
        public bool IsEmpty()
        {
            return 
                (0 == ports[0].Count) && 
                (0 == ports[1].Count);            
        }
    }

    /// <summary>
    /// запись словаря параметров системы com0com
    /// </summary>
    internal sealed class PairRegistry : Dictionary<string, ComPortPair>
    {
        #region Private Fields
        /// <summary>
        /// Null until the first ScanBusyNames call; after that it holds the trimmed output lines of
        /// "busynames *".
        /// </summary>
        private string[] busyNames;
        private Control owner;
        #endregion
      
        /// <summary>
        /// инциализация класса словаря хранящего настройки внутренней emulation сети
        /// </summary>
        /// <param name="c">элемент управления</param>
        public PairRegistry( Control c )
        {
            this.owner = c;
        }

        /// <summary>
        /// сканирует внутренюю сеть emulation
        /// </summary>
        public void Reload()
        {
            // scan ports
            var args = @"--detail-prms list";
            // Clear runs after the tool returns. A failed run gives no lines, so the map is left
            // empty.
            var lines = Com0comRunner.RunSetupTool(this.owner, args);
            this.Clear();
            for (int i = 0; i < lines.Length; i++)
            {
                ParseLine(lines[i]);
            }
            // scan busy names
            this.ScanBusyNames();
        }

        /// <summary>
        /// создает пару com-портов с заданными именами
        /// </summary>
        /// <param name="portNumber">номер порта</param>
        /// <param name="portNameA">имя первого порта</param>
        /// <param name="portNameB">имя второго порта</param>
        /// <returns>возвращает имя созданной пары</returns>
        public string InstallPair( string portNumber, string portNameA, string portNameB)
        {
            string name = null;
            var args = string.Format(
                @"--detail-prms install {0} PortName={1} PortName={2}",
                QuoteArgument(portNumber), QuoteArgument(portNameA), QuoteArgument(portNameB));
            var lines = Com0comRunner.RunSetupTool(this.owner, args);
            // The returned name comes from the first line that parses as a CNCA or CNCB entry, or
            // is null when none does. Reload then rebuilds the whole map.
            for (int i = 0; i < lines.Length; i++)
            {
                var tmp = ParseLine(lines[i]);
                if (name == null)
                {
                    name = tmp;
                }
            }
            this.Reload();
            this.ScanBusyNames();
            return name;
        }

        /// <summary>
        /// создает пару com-портов
        /// </summary>
        /// <returns>возвращает имя созданной пары</returns>
        public string InstallAnyPair( )
        {
            string name = null;
            // "-" for both ports lets the tool choose the names. No Reload follows, so only the
            // lines printed by install are added to the map.
            var args = "--detail-prms install - -";
            var lines = Com0comRunner.RunSetupTool(this.owner, args);
            for (int i = 0; i < lines.Length; i++)
            {
                var tmp = ParseLine(lines[i]);
                if (name == null)
                {
                    name = tmp;
                }
            }
            this.ScanBusyNames();
            return name;
        }

        /// <summary>
        /// удаляет пару com-портов
        /// </summary>
        /// <param name="portName">имя пары</param>
        public void RemovePair(string portName)
        {
            // The tool's output is ignored here; Reload rebuilds the map afterwards.
            var args = string.Format(@"remove {0}", QuoteArgument(portName));
            Com0comRunner.RunSetupTool(this.owner, args);
            this.Reload();
        }

        /// <summary>
        /// обновление настроек com-порта
        /// </summary>
        /// <param name="index">числовое обозначение com-порта</param>
        /// <param name="d">класс параметров com-порта</param>
        public void ChangePair(string index, ComPortPair d)
        {
            // One "change" call is made per non-empty side. Example: index "3" with side A
            // {emubr=YES} runs "change CNCA3 emubr=YES,".
            for (int i = 0; i < 2; i++)
            {
                // если конфиг не пуст 
                if (d[i] != null && d[i].Count != 0)
                {
                    var args = "change";                    
                    args += string.Format(" CNC{0}{1} ", 
                        (i == 0 ? "A" : "B"), QuoteArgument(index));                    
                    foreach (var item in d[i])
                    {
                        args += string.Format(@"{0}={1},", QuoteArgument(item.Key), QuoteArgument(item.Value));
                    }
                    Com0comRunner.RunSetupTool( this.owner, args );
                }
            }
            this.Reload();
        }

        /// <summary>
        /// можно ли использовать указанный порт, занятые порты указанны в <code>busyNames</code>
        /// </summary>
        /// <param name="name">искомый порт</param>
        /// <returns>возвращеает истину, если порт свободен для использования</returns>
        public bool IsNameAvailable( string name )
        {
            if( null == this.busyNames )
            {
                // busyNames равен null если busynames не сканировался
                return true;
            }
            for( int i = 0; i < busyNames.Length; i++ )
            {
                // Case is ignored by upper-casing both names. name must not be null.
                if( busyNames[ i ].ToUpper( ) == name.ToUpper( ) )
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Добавление в словарь
        /// </summary>
        /// <param name="line">строка</param>
        /// <returns>возвращает имя пары или null</returns>
        private string ParseLine(string line)
        {
            // Only lines of exactly two space-separated tokens are accepted, the first starting
            // with CNCA or CNCB. Example: "CNCA3 PortName=COM7" fills side 0 of pair "3".
            // Parameters containing spaces cause the line to be rejected.
            var expr = line.Split(new char[] {' '}, StringSplitOptions.RemoveEmptyEntries);
            if (expr.Length != 2)
                return null;
            int index;
            if (expr[0].StartsWith("CNCA"))
            {
                index = 0;
            }
            else if( expr[ 0 ].StartsWith( "CNCB" ) )
            {
                index = 1;
            }
            else
            {
                return null;
            }
            var portName = expr[0].Substring(4);
            if (!ContainsKey(portName))
            {
                this[portName] = new ComPortPair();
            }
            // SetPort replaces the whole side, so a later line for the same side overrides an
            // earlier one.
            this[portName].SetPort(index, new ComParameters(expr[1]));
            return portName;
        }

        /// <summary>
        /// сканирует занятые com-порты и запоминает их
        /// </summary>
        private void ScanBusyNames()
        {
            var args = @"busynames *";
            this.busyNames = Com0comRunner.RunSetupTool( this.owner, args );
        }

        /// <summary>
        /// заключает значение в кавычки, если оно содержит пробелы или кавычки
        /// </summary>
        /// <param name="value">значение параметра</param>
        /// <returns>значение, безопасное для командной строки</returns>
        private static string QuoteArgument(string value)
        {
            // Values with no space, tab or quote pass unchanged, and so do null and empty.
            if (string.IsNullOrEmpty(value) || value.IndexOfAny(new char[] {' ', '\t', '"'}) < 0)
            {
                return value;
            }
            // This follows the usual Windows command-line parsing rules. Backslashes before a
            // quote are doubled and the quote is escaped. Example: a"b becomes "a\"b".
            var escaped = Regex.Replace(value, @"(\\*)""", @"$1$1\""");
            // Trailing backslashes are doubled so the closing quote is not escaped. Example: a b\
            // becomes "a b\\".
            escaped = Regex.Replace(escaped, @"(\\+)$", @"$1$1");
            return "\"" + escaped + "\"";
        }
    }
}
