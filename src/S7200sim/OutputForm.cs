/*
 * A dockable window that shows trace messages in a rich text box. OnLog is subscribed to the Log
 * event of the listener named "OutputWindowListener" on ProgramTrace.Source. The constructor
 * subscribes when the TraceInOutputWindow setting is on. The Start and Stop toolbar buttons
 * subscribe or unsubscribe, flip that setting and swap which of the two buttons is enabled, and
 * closing the form unsubscribes. Errors during this setup, including a missing listener, are
 * written into the same text box through ShowError and OnLog instead of being thrown. The toolbar
 * can also clear the text or save it to a file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using LocalTracer;
using WeifenLuo.WinFormsUI.Docking;

namespace S7200sim
{
    /// <summary>
    /// Форма окна вывода системы трассировки
    /// </summary>
    public class OutputForm : DockContent
    {
        #region Designer
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton StartToolStripButton;
        private System.Windows.Forms.ToolStripButton StopToolStripButton;
        private System.Windows.Forms.ToolStripButton ClearToolStripButton;
        private System.Windows.Forms.RichTextBox textBox;
        private System.Windows.Forms.ToolStripButton ExportToolStripButton;
        #endregion

        /// <summary>
        /// This code enables only one of Start or Stop, matching whether OnLog got subscribed. If
        /// the setting is on but the listener is missing, neither button is enabled here.
        /// </summary>
        public OutputForm()
        {
            InitializeComponent();

            try
            {
                // Проверка о включении в трассировку выходных сообщений
                if (S7200sim.Properties.AppSettings.Default.TraceInOutputWindow)
                {
                    // Подписка на событие системы трассировки
                    OutputWindowTraceListener tmpOutputWindowTraceListener =
                        ProgramTrace.Source.Listeners["OutputWindowListener"]
                            as OutputWindowTraceListener;
                    // The as-cast gives null both when no listener has that name and when the
                    // listener is of another type.
                    if (tmpOutputWindowTraceListener != null)
                    {
                        tmpOutputWindowTraceListener.Log += OnLog;
                        StopToolStripButton.Enabled = true;
                    }
                    else
                    {
                        ShowError("TraceListner not found");
                    }
                }
                else
                {
                    StartToolStripButton.Enabled = true;
                }
            }
            catch (Exception excp)
            {
                // The exception text fills the {0} placeholder, and the result is shown as a line
                // in the text box.
                ShowError("OutputForm.OutputForm Exception '{0}'", excp.Message);
            }
        }

        /// <summary>
        /// Вывод окна ошибок в случае исключительной а ситуации в системе
        ///  трассировки
        ///  </summary>
        /// <param name="format">формат сообщения</param>
        /// <param name="args">данные для вывода</param>
        private void ShowError(string format, params Object[] args)
        {
            ShowError(String.Format(format, args));
        }
        private void ShowError(string message)
        {
            // Wraps the text as an Error-type LogEventArgs and sends it through OnLog. This way
            // local errors appear in the text box by the same path as traced messages.
            OnLog(this, new LogEventArgs(
                TraceEventType.Error, message, ""));
        }

        /// <summary>
        /// обратывает события от системы трассировки
        /// </summary>
        /// <param name="sender">источник события</param>
        /// <param name="e">аргументы события</param>
        private void OnLog(object sender, LocalTracer.LogEventArgs e)
        {
            // Appends the message and a line break, then scrolls to the caret to keep the latest
            // output in view.
            MethodInvoker tmpDel = delegate
            {
                this.textBox.AppendText(e.logMessage);
                this.textBox.AppendText(Environment.NewLine);
                this.textBox.ScrollToCaret();
            };

            // Determines whether the caller must call Invoke, which is necessary
            // when modifying Windows Forms controls from a thread other than the
            // one that created the control.
            if (InvokeRequired)
            {
                // Invoke runs the append on the UI thread and waits for it to finish before the
                // tracing call returns.
                Invoke(tmpDel);
                return;
            }
            tmpDel();
        }

        /// <summary>
        /// Обработчик нажатия кнопки запуска трассировки
        /// </summary>
        /// <param name="sender">источник события</param>
        /// <param name="e">аргументы события</param>
        private void StartToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Проверка о включении в трассировку выходных сообщений
                // Подписка на событие системы трассировки
                OutputWindowTraceListener tmpOutputWindowTraceListener =
                    ProgramTrace.Source.Listeners["OutputWindowListener"]
                        as OutputWindowTraceListener;
                if (tmpOutputWindowTraceListener != null)
                {
                    // Each += attaches another handler. The Start button is disabled right
                    // afterwards, so a second click cannot subscribe OnLog twice.
                    tmpOutputWindowTraceListener.Log += OnLog;
                    // Turning the setting on makes a later OutputForm constructor subscribe by
                    // itself.
                    S7200sim.Properties.AppSettings.Default.TraceInOutputWindow = true;
                    StopToolStripButton.Enabled = true;
                    StartToolStripButton.Enabled = false;
                }
                else
                {
                    ShowError("TraceListner not found");
                }
            }
            catch (Exception excp)
            {
                ShowError("OutputForm.StartToolStripButton_Click Exception '{0}'",
                    excp.Message);
            }
        }

        /// <summary>
        /// Обработчик нажатия кнопки остановки трассировки
        /// </summary>
        /// <param name="sender">источник события</param>
        /// <param name="e">аргументы события</param>
        private void StopToolStripButton_Click(object sender, EventArgs e)
        {
            try
            {
                // Отключение от события системы трассировки
                OutputWindowTraceListener tmpOutputWindowTraceListener =
                    ProgramTrace.Source.Listeners["OutputWindowListener"]
                        as OutputWindowTraceListener;
                if (tmpOutputWindowTraceListener != null)
                {
                    // -= does nothing when OnLog is not attached, so Stop after a failed Start
                    // does not throw here.
                    tmpOutputWindowTraceListener.Log -= OnLog;
                    S7200sim.Properties.AppSettings.Default.TraceInOutputWindow = false;
                    StopToolStripButton.Enabled = false;
                    StartToolStripButton.Enabled = true;
                }
                else
                {
                    ShowError("TraceListner not found");
                }
            }
            catch (Exception excp)
            {
                ShowError("OutputForm.StopToolStripButton_Click Exception '{0}'",
                    excp.Message);
            }
        }

        /// <summary>
        /// Обработчик нажатия кнопки очистки окна вывода
        /// </summary>
        /// <param name="sender">источник события</param>
        /// <param name="e">аргументы события</param>
        private void ClearToolStripButton_Click(object sender, EventArgs e)
        {
            // Clears only what is displayed; the subscription to the listener stays as it was.
            textBox.Clear();
        }

        /// <summary>
        /// Обработчик нажатия кнопки выгрузки окна вывода
        /// </summary>
        /// <param name="sender">источник события</param>
        /// <param name="e">аргументы события</param>
        private void ExportToolStripButton_Click(object sender, EventArgs e)
        {
            // Текст окна вывода сохраняется в выбранный файл как простой текст
            using (var dialog = new SaveFileDialog())
            {
                // The first entry, *.txt, is the one selected when the dialog opens.
                dialog.Filter = "txt files (*.txt)|*.txt|All files (*.*)|*.*";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Text gives the plain characters without rich formatting and replaces any
                    // existing file with that name.
                    File.WriteAllText(dialog.FileName, textBox.Text);
                }
            }
        }

        /// <summary>
        /// Обработчик закрытия окна
        /// </summary>
        /// <param name="sender">источник события</param>
        /// <param name="e">аргументы события</param>
        private void OutputForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any exception while detaching is swallowed, so it cannot stop the form from closing.
            try
            {
                OutputWindowTraceListener tmpOutputWindowTraceListener =
                    ProgramTrace.Source.Listeners["OutputWindowListener"]
                        as OutputWindowTraceListener;
                if (tmpOutputWindowTraceListener != null)
                {
                    // Detaching here stops the listener from calling OnLog on the controls of a
                    // closed form.
                    tmpOutputWindowTraceListener.Log -= OnLog;
                }
            }
            catch (Exception)
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// The window may float or dock at any of the four edges, and it docks at the bottom when
        /// first shown.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(OutputForm));
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.StartToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.StopToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ClearToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.ExportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.textBox = new System.Windows.Forms.RichTextBox();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            //
            // toolStrip
            //
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.StartToolStripButton,
            this.StopToolStripButton,
            this.ClearToolStripButton,
            this.ExportToolStripButton});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            //
            // StartToolStripButton
            //
            this.StartToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.StartToolStripButton, "StartToolStripButton");
            this.StartToolStripButton.Image = global::S7200sim.Properties.Resources.Run;
            this.StartToolStripButton.Name = "StartToolStripButton";
            this.StartToolStripButton.Click += new System.EventHandler(this.StartToolStripButton_Click);
            //
            // StopToolStripButton
            //
            this.StopToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.StopToolStripButton, "StopToolStripButton");
            this.StopToolStripButton.Image = global::S7200sim.Properties.Resources.Stop;
            this.StopToolStripButton.Name = "StopToolStripButton";
            this.StopToolStripButton.Click += new System.EventHandler(this.StopToolStripButton_Click);
            //
            // ClearToolStripButton
            //
            this.ClearToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ClearToolStripButton.Image = global::S7200sim.Properties.Resources.delete;
            resources.ApplyResources(this.ClearToolStripButton, "ClearToolStripButton");
            this.ClearToolStripButton.Name = "ClearToolStripButton";
            this.ClearToolStripButton.Click += new System.EventHandler(this.ClearToolStripButton_Click);
            //
            // ExportToolStripButton
            //
            this.ExportToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.ExportToolStripButton.Image = global::S7200sim.Properties.Resources.Export;
            resources.ApplyResources(this.ExportToolStripButton, "ExportToolStripButton");
            this.ExportToolStripButton.Name = "ExportToolStripButton";
            this.ExportToolStripButton.Click += new System.EventHandler(this.ExportToolStripButton_Click);
            //
            // TextBox
            //
            this.textBox.BackColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.textBox, "TextBox");
            this.textBox.Name = "TextBox";
            //
            // OutputWindow
            //
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.textBox);
            this.Controls.Add(this.toolStrip);
            this.DockAreas = ((WeifenLuo.WinFormsUI.Docking.DockAreas)((((WeifenLuo.WinFormsUI.Docking.DockAreas.Float | WeifenLuo.WinFormsUI.Docking.DockAreas.DockLeft)
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockRight)
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockTop)
                        | WeifenLuo.WinFormsUI.Docking.DockAreas.DockBottom));
            this.Name = "OutputForm";
            this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockBottom;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OutputForm_FormClosing);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
