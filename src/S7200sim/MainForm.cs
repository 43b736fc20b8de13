/*
 * Lists the com0com port pairs held by PairRegistry and lets the user install, change, remove or
 * reload them, tracing each action through ProgramTrace.Source. On load it restores the saved
 * window placement, opens the owned output window and reloads the registry so the list starts
 * filled; on closing it writes the placement back to AppSettings. Selecting a row copies its pair
 * number and both parameter texts into the three text boxes, and the buttons read their input from
 * those boxes. After acting, the pair handlers call ShowPairs, which rebuilds the list from the
 * registry.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using S7200sim.Properties;

namespace S7200sim
{
    /// <summary>
    /// Главное окно программы: пары com-портов com0com и окно вывода трассировки
    /// </summary>
    public class MainForm : Form
    {
        #region Designer
        /// <summary>
        /// The list has three columns (pair number, CNCA parameters, CNCB parameters), matching the
        /// three subitems ShowPairs adds to each row.
        /// </summary>
        private System.Windows.Forms.ListView pairsListView;
        private System.Windows.Forms.ColumnHeader numberColumnHeader;
        private System.Windows.Forms.ColumnHeader cncaColumnHeader;
        private System.Windows.Forms.ColumnHeader cncbColumnHeader;
        private System.Windows.Forms.Label numberLabel;
        private System.Windows.Forms.TextBox numberTextBox;
        private System.Windows.Forms.Label cncaLabel;
        private System.Windows.Forms.TextBox cncaTextBox;
        private System.Windows.Forms.Label cncbLabel;
        private System.Windows.Forms.TextBox cncbTextBox;
        private System.Windows.Forms.Button installButton;
        private System.Windows.Forms.Button installAnyButton;
        private System.Windows.Forms.Button removeButton;
        private System.Windows.Forms.Button changeButton;
        private System.Windows.Forms.Button reloadButton;
        private System.Windows.Forms.Button outputButton;
        #endregion

        /// <summary>
        /// пары com-портов com0com
        /// </summary>
        private PairRegistry pairRegistry;

        /// <summary>
        /// окно вывода трассировки
        /// </summary>
        private OutputForm outputForm;

        /// <summary>
        /// InitializeComponent runs first so the controls exist before any handler fires; the form
        /// itself is passed to the registry, where the tests pass a bare Control.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
            pairRegistry = new PairRegistry(this);
        }

        /// <summary>
        /// Восстанавливает окно, открывает окно вывода и читает пары com-портов
        /// </summary>
        /// <param name="sender">источник события</param>
        /// <param name="e">аргументы события</param>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // StartPosition is Manual in InitializeComponent, so the stored Location is kept
            // rather than replaced by a default placement.
            Location = AppSettings.Default.MainFormLocation;
            Size = AppSettings.Default.MainFormSize;
            WindowState = AppSettings.Default.MainFormState;
            // The output window opens before the reload, so the "pairs found" line traced by the
            // reload can already reach it.
            ShowOutputForm();
            ReloadButton_Click(sender, e);
        }

        /// <summary>
        /// Сохраняет положение окна и режим окна вывода до следующего запуска
        /// </summary>
        /// <param name="sender">источник события</param>
        /// <param name="e">аргументы события</param>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A minimized window is stored as normal, with the bounds it is restored to.
            AppSettings.Default.MainFormState =
                WindowState == FormWindowState.Minimized ? FormWindowState.Normal : WindowState;
            // For a maximized or minimized window Bounds is not the normal size, so RestoreBounds
            // supplies the bounds the window returns to.
            var bounds = WindowState == FormWindowState.Normal ? Bounds : RestoreBounds;
            AppSettings.Default.MainFormLocation = bounds.Location;
            AppSettings.Default.MainFormSize = bounds.Size;
            AppSettings.Default.Save();
        }

        /// <summary>
        /// Показывает окно вывода; закрытое окно создается заново
        /// </summary>
        private void ShowOutputForm()
        {
            // A closed window is disposed. A new one reads TraceInOutputWindow again. With no
            // DockPanel it shows as a plain form, placed below the main window in place of its
            // DockBottom hint.
            if (outputForm == null || outputForm.IsDisposed)
            {
                outputForm = new OutputForm();
                // Ownership keeps the output window above this one, lists it in OwnedForms, and
                // closes it along with the main window.
                outputForm.Owner = this;
                outputForm.StartPosition = FormStartPosition.Manual;
                outputForm.Location = new System.Drawing.Point(Left, Bottom);
            }
            outputForm.Show();
        }

        /// <summary>
        /// Пишет строку в систему трассировки
        /// </summary>
        /// <param name="type">тип события</param>
        /// <param name="format">формат сообщения</param>
        /// <param name="args">данные для вывода</param>
        private static void Trace(TraceEventType type, string format, params object[] args)
        {
            // The listeners format only the TraceEvent(type, id, message) overload.
            ProgramTrace.Source.TraceEvent(type, 0, string.Format(format, args));
        }

        /// <summary>
        /// Показывает пары com-портов: номер пары и параметры портов CNCA и CNCB
        /// </summary>
        private void ShowPairs()
        {
            // Clearing first keeps repeated calls from duplicating rows.
            pairsListView.Items.Clear();
            foreach (var pair in pairRegistry)
            {
                // Key is the pair number, and Value[0] and Value[1] are the CNCA and CNCB ports,
                // so pair 5 with COM15 and COM16 becomes the row "5", "portname=COM15",
                // "portname=COM16".
                pairsListView.Items.Add(new ListViewItem(new string[] {
                    pair.Key, ParametersText(pair.Value[0]), ParametersText(pair.Value[1]) }));
            }
        }

        /// <summary>
        /// Параметры порта в виде key=value,key=value
        /// </summary>
        private static string ParametersText(ComParameters parameters)
        {
            // Pairs are joined in enumeration order, for example portname COM7 and emubr YES give
            // "portname=COM7,emubr=YES"; empty parameters give an empty string.
            return string.Join(",", parameters.Select(p => p.Key + "=" + p.Value));
        }

        /// <summary>
        /// Имя порта из параметров поля; "-" оставляет выбор имени setupc
        /// </summary>
        private static string PortName(string text)
        {
            string name;
            // "PortName=com5,EmuBR=yes" yields "COM5", because ComParameters lowercases keys and
            // uppercases values; text with no portname key yields "-".
            return new ComParameters(text).TryGetValue("portname", out name) ? name : "-";
        }

        private void PairsListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With MultiSelect off, the count is 0 or 1. The event also fires when the selection
            // is cleared, and this check leaves the boxes as they are in that case.
            if (pairsListView.SelectedItems.Count == 1)
            {
                var item = pairsListView.SelectedItems[0];
                numberTextBox.Text = item.SubItems[0].Text;
                cncaTextBox.Text = item.SubItems[1].Text;
                cncbTextBox.Text = item.SubItems[2].Text;
            }
        }

        private void InstallButton_Click(object sender, EventArgs e)
        {
            var nameA = PortName(cncaTextBox.Text);
            var nameB = PortName(cncbTextBox.Text);
            foreach (var name in new string[] { nameA, nameB })
            {
                // The first name in use stops the install: it is traced as a warning, shown in a
                // message box, and the list is not refreshed.
                if (!pairRegistry.IsNameAvailable(name))
                {
                    var message = string.Format("Port name {0} is in use", name);
                    Trace(TraceEventType.Warning, "{0}", message);
                    MessageBox.Show(this, message, Text);
                    return;
                }
            }
            // InstallPair returns the installed pair number, such as "3" for a request of "3", or
            // null when the install failed.
            var pair = pairRegistry.InstallPair(numberTextBox.Text, nameA, nameB);
            if (pair != null)
            {
                Trace(TraceEventType.Information, "Pair {0} installed: {1}, {2}", pair, nameA, nameB);
            }
            else
            {
                Trace(TraceEventType.Error, "Pair {0} not installed", numberTextBox.Text);
            }
            ShowPairs();
        }

        private void InstallAnyButton_Click(object sender, EventArgs e)
        {
            // The registry picks the number, and its result goes straight into the trace line.
            Trace(TraceEventType.Information, "Pair {0} installed", pairRegistry.InstallAnyPair());
            ShowPairs();
        }

        private void RemoveButton_Click(object sender, EventArgs e)
        {
            // Any result of RemovePair is ignored; the traced line echoes the number as typed.
            pairRegistry.RemovePair(numberTextBox.Text);
            Trace(TraceEventType.Information, "Pair {0} removed", numberTextBox.Text);
            ShowPairs();
        }

        private void ChangeButton_Click(object sender, EventArgs e)
        {
            // Index 0 is CNCA and index 1 is CNCB. As PairRegistryTests shows, ChangePair keeps
            // any existing parameter the new pair does not mention.
            var pair = new ComPortPair();
            pair.SetPort(0, new ComParameters(cncaTextBox.Text));
            pair.SetPort(1, new ComParameters(cncbTextBox.Text));
            pairRegistry.ChangePair(numberTextBox.Text, pair);
            Trace(TraceEventType.Information, "Pair {0} changed: CNCA {1}, CNCB {2}",
                numberTextBox.Text, ParametersText(pair[0]), ParametersText(pair[1]));
            ShowPairs();
        }

        private void ReloadButton_Click(object sender, EventArgs e)
        {
            pairRegistry.Reload();
            // Count is read after Reload, so it reflects the pairs just read.
            Trace(TraceEventType.Information, "{0} pairs found", pairRegistry.Count);
            ShowPairs();
        }

        private void OutputButton_Click(object sender, EventArgs e)
        {
            ShowOutputForm();
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Besides layout, this wires Load, FormClosing, the list's selection event and every
        /// button's Click to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.pairsListView = new System.Windows.Forms.ListView();
            this.numberColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.cncaColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.cncbColumnHeader = new System.Windows.Forms.ColumnHeader();
            this.numberLabel = new System.Windows.Forms.Label();
            this.numberTextBox = new System.Windows.Forms.TextBox();
            this.cncaLabel = new System.Windows.Forms.Label();
            this.cncaTextBox = new System.Windows.Forms.TextBox();
            this.cncbLabel = new System.Windows.Forms.Label();
            this.cncbTextBox = new System.Windows.Forms.TextBox();
            this.installButton = new System.Windows.Forms.Button();
            this.installAnyButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.changeButton = new System.Windows.Forms.Button();
            this.reloadButton = new System.Windows.Forms.Button();
            this.outputButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // pairsListView
            //
            this.pairsListView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.pairsListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.numberColumnHeader,
            this.cncaColumnHeader,
            this.cncbColumnHeader});
            this.pairsListView.FullRowSelect = true;
            this.pairsListView.HideSelection = false;
            this.pairsListView.Location = new System.Drawing.Point(12, 12);
            this.pairsListView.MultiSelect = false;
            this.pairsListView.Name = "pairsListView";
            this.pairsListView.Size = new System.Drawing.Size(584, 230);
            this.pairsListView.TabIndex = 0;
            this.pairsListView.View = System.Windows.Forms.View.Details;
            this.pairsListView.SelectedIndexChanged += new System.EventHandler(this.PairsListView_SelectedIndexChanged);
            //
            // numberColumnHeader
            //
            this.numberColumnHeader.Text = "Pair";
            this.numberColumnHeader.Width = 50;
            //
            // cncaColumnHeader
            //
            this.cncaColumnHeader.Text = "CNCA";
            this.cncaColumnHeader.Width = 260;
            //
            // cncbColumnHeader
            //
            this.cncbColumnHeader.Text = "CNCB";
            this.cncbColumnHeader.Width = 260;
            //
            // numberLabel
            //
            this.numberLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numberLabel.AutoSize = true;
            this.numberLabel.Location = new System.Drawing.Point(12, 255);
            this.numberLabel.Name = "numberLabel";
            this.numberLabel.Text = "Pair";
            //
            // numberTextBox
            //
            this.numberTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.numberTextBox.Location = new System.Drawing.Point(60, 252);
            this.numberTextBox.Name = "numberTextBox";
            this.numberTextBox.Size = new System.Drawing.Size(60, 20);
            this.numberTextBox.TabIndex = 1;
            //
            // cncaLabel
            //
            this.cncaLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cncaLabel.AutoSize = true;
            this.cncaLabel.Location = new System.Drawing.Point(12, 281);
            this.cncaLabel.Name = "cncaLabel";
            this.cncaLabel.Text = "CNCA";
            //
            // cncaTextBox
            //
            this.cncaTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cncaTextBox.Location = new System.Drawing.Point(60, 278);
            this.cncaTextBox.Name = "cncaTextBox";
            this.cncaTextBox.Size = new System.Drawing.Size(536, 20);
            this.cncaTextBox.TabIndex = 2;
            //
            // cncbLabel
            //
            this.cncbLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cncbLabel.AutoSize = true;
            this.cncbLabel.Location = new System.Drawing.Point(12, 307);
            this.cncbLabel.Name = "cncbLabel";
            this.cncbLabel.Text = "CNCB";
            //
            // cncbTextBox
            //
            this.cncbTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cncbTextBox.Location = new System.Drawing.Point(60, 304);
            this.cncbTextBox.Name = "cncbTextBox";
            this.cncbTextBox.Size = new System.Drawing.Size(536, 20);
            this.cncbTextBox.TabIndex = 3;
            //
            // installButton
            //
            this.installButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.installButton.Location = new System.Drawing.Point(12, 334);
            this.installButton.Name = "installButton";
            this.installButton.Size = new System.Drawing.Size(87, 23);
            this.installButton.TabIndex = 4;
            this.installButton.Text = "Install";
            this.installButton.Click += new System.EventHandler(this.InstallButton_Click);
            //
            // installAnyButton
            //
            this.installAnyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.installAnyButton.Location = new System.Drawing.Point(105, 334);
            this.installAnyButton.Name = "installAnyButton";
            this.installAnyButton.Size = new System.Drawing.Size(87, 23);
            this.installAnyButton.TabIndex = 5;
            this.installAnyButton.Text = "Install any";
            this.installAnyButton.Click += new System.EventHandler(this.InstallAnyButton_Click);
            //
            // removeButton
            //
            this.removeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.removeButton.Location = new System.Drawing.Point(198, 334);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(87, 23);
            this.removeButton.TabIndex = 6;
            this.removeButton.Text = "Remove";
            this.removeButton.Click += new System.EventHandler(this.RemoveButton_Click);
            //
            // changeButton
            //
            this.changeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.changeButton.Location = new System.Drawing.Point(291, 334);
            this.changeButton.Name = "changeButton";
            this.changeButton.Size = new System.Drawing.Size(87, 23);
            this.changeButton.TabIndex = 7;
            this.changeButton.Text = "Change";
            this.changeButton.Click += new System.EventHandler(this.ChangeButton_Click);
            //
            // reloadButton
            //
            this.reloadButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.reloadButton.Location = new System.Drawing.Point(384, 334);
            this.reloadButton.Name = "reloadButton";
            this.reloadButton.Size = new System.Drawing.Size(87, 23);
            this.reloadButton.TabIndex = 8;
            this.reloadButton.Text = "Reload";
            this.reloadButton.Click += new System.EventHandler(this.ReloadButton_Click);
            //
            // outputButton
            //
            this.outputButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.outputButton.Location = new System.Drawing.Point(509, 334);
            this.outputButton.Name = "outputButton";
            this.outputButton.Size = new System.Drawing.Size(87, 23);
            this.outputButton.TabIndex = 9;
            this.outputButton.Text = "Output";
            this.outputButton.Click += new System.EventHandler(this.OutputButton_Click);
            //
            // MainForm
            //
            this.ClientSize = new System.Drawing.Size(608, 369);
            this.Controls.Add(this.pairsListView);
            this.Controls.Add(this.numberLabel);
            this.Controls.Add(this.numberTextBox);
            this.Controls.Add(this.cncaLabel);
            this.Controls.Add(this.cncaTextBox);
            this.Controls.Add(this.cncbLabel);
            this.Controls.Add(this.cncbTextBox);
            this.Controls.Add(this.installButton);
            this.Controls.Add(this.installAnyButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.changeButton);
            this.Controls.Add(this.reloadButton);
            this.Controls.Add(this.outputButton);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "S7-200 Simulator";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
