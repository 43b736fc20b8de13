/*
 * Shows eight input bits as small square buttons, with digit labels 0 to 7 below them and a
 * caption label at the left. A button turns lime when its bit is set and black when it is clear.
 * Setting IndicatorValue stores the int and repaints the lamps from its low byte through
 * UpdateIndicator and SetBits. SetBits can also be called directly with a byte; this repaints the
 * lamps without changing the stored value. Each button's click handler only repaints from the
 * stored value, so a click does not toggle a bit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IndicatorControls
{
    /// <summary>
    /// Индикатор входов
    /// </summary>
    public partial class DigitalInputIndicator : UserControl
    {
        #region Designer
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The lamps sit 16 pixels apart, from x=23 for bit 0 to x=135 for bit 7, so bit order runs
        /// left to right. Each digit label sits at y=16 under its lamp's x, except the last label,
        /// which is at 133.
        /// </summary>
        private void InitializeComponent()
        {
            this.bI00 = new System.Windows.Forms.Button();
            this.bI07 = new System.Windows.Forms.Button();
            this.bI06 = new System.Windows.Forms.Button();
            this.bI05 = new System.Windows.Forms.Button();
            this.bI04 = new System.Windows.Forms.Button();
            this.bI03 = new System.Windows.Forms.Button();
            this.bI02 = new System.Windows.Forms.Button();
            this.bI01 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.LabelBase = new System.Windows.Forms.Label();
            this.SuspendLayout();
            //
            // bI00
            //
            this.bI00.BackColor = System.Drawing.Color.Black;
            this.bI00.Location = new System.Drawing.Point(23, 3);
            this.bI00.Name = "bI00";
            this.bI00.Size = new System.Drawing.Size(10, 10);
            this.bI00.TabIndex = 0;
            this.bI00.UseVisualStyleBackColor = false;
            this.bI00.Click += new System.EventHandler(this.OnBit0Click);
            //
            // bI07
            //
            this.bI07.BackColor = System.Drawing.Color.Black;
            this.bI07.Location = new System.Drawing.Point(135, 3);
            this.bI07.Name = "bI07";
            this.bI07.Size = new System.Drawing.Size(10, 10);
            this.bI07.TabIndex = 7;
            this.bI07.UseVisualStyleBackColor = false;
            this.bI07.Click += new System.EventHandler(this.OnBit7Click);
            //
            // bI06
            //
            this.bI06.BackColor = System.Drawing.Color.Black;
            this.bI06.Location = new System.Drawing.Point(119, 3);
            this.bI06.Name = "bI06";
            this.bI06.Size = new System.Drawing.Size(10, 10);
            this.bI06.TabIndex = 6;
            this.bI06.UseVisualStyleBackColor = false;
            this.bI06.Click += new System.EventHandler(this.OnBit6Click);
            //
            // bI05
            //
            this.bI05.BackColor = System.Drawing.Color.Black;
            this.bI05.Location = new System.Drawing.Point(103, 3);
            this.bI05.Name = "bI05";
            this.bI05.Size = new System.Drawing.Size(10, 10);
            this.bI05.TabIndex = 5;
            this.bI05.UseVisualStyleBackColor = false;
            this.bI05.Click += new System.EventHandler(this.OnBit5Click);
            //
            // bI04
            //
            this.bI04.BackColor = System.Drawing.Color.Black;
            this.bI04.Location = new System.Drawing.Point(87, 3);
            this.bI04.Name = "bI04";
            this.bI04.Size = new System.Drawing.Size(10, 10);
            this.bI04.TabIndex = 4;
            this.bI04.UseVisualStyleBackColor = false;
            this.bI04.Click += new System.EventHandler(this.OnBit4Click);
            //
            // bI03
            //
            this.bI03.BackColor = System.Drawing.Color.Black;
            this.bI03.Location = new System.Drawing.Point(71, 3);
            this.bI03.Name = "bI03";
            this.bI03.Size = new System.Drawing.Size(10, 10);
            this.bI03.TabIndex = 3;
            this.bI03.UseVisualStyleBackColor = false;
            this.bI03.Click += new System.EventHandler(this.OnBit3Click);
            //
            // bI02
            //
            this.bI02.BackColor = System.Drawing.Color.Black;
            this.bI02.Location = new System.Drawing.Point(55, 3);
            this.bI02.Name = "bI02";
            this.bI02.Size = new System.Drawing.Size(10, 10);
            this.bI02.TabIndex = 2;
            this.bI02.UseVisualStyleBackColor = false;
            this.bI02.Click += new System.EventHandler(this.OnBit2Click);
            //
            // bI01
            //
            this.bI01.BackColor = System.Drawing.Color.Black;
            this.bI01.Location = new System.Drawing.Point(39, 3);
            this.bI01.Name = "bI01";
            this.bI01.Size = new System.Drawing.Size(10, 10);
            this.bI01.TabIndex = 1;
            this.bI01.UseVisualStyleBackColor = false;
            this.bI01.Click += new System.EventHandler(this.OnBit1Click);
            //
            // label1
            //
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(81, 85, 98);
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(23, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(10, 12);
            this.label1.TabIndex = 23;
            this.label1.Text = "0";
            //
            // label2
            //
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.FromArgb(81, 85, 98);
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(39, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(10, 12);
            this.label2.TabIndex = 24;
            this.label2.Text = "1";
            //
            // label3
            //
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(81, 85, 98);
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label3.ForeColor = System.Drawing.Color.White;
            this.label3.Location = new System.Drawing.Point(55, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(10, 12);
            this.label3.TabIndex = 25;
            this.label3.Text = "2";
            //
            // label4
            //
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.FromArgb(81, 85, 98);
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label4.ForeColor = System.Drawing.Color.White;
            this.label4.Location = new System.Drawing.Point(71, 16);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(10, 12);
            this.label4.TabIndex = 26;
            this.label4.Text = "3";
            //
            // label5
            //
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(81, 85, 98);
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label5.ForeColor = System.Drawing.Color.White;
            this.label5.Location = new System.Drawing.Point(87, 16);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(10, 12);
            this.label5.TabIndex = 27;
            this.label5.Text = "4";
            //
            // label6
            //
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.FromArgb(81, 85, 98);
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label6.ForeColor = System.Drawing.Color.White;
            this.label6.Location = new System.Drawing.Point(103, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(10, 12);
            this.label6.TabIndex = 28;
            this.label6.Text = "5";
            //
            // label7
            //
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.FromArgb(81, 85, 98);
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label7.ForeColor = System.Drawing.Color.White;
            this.label7.Location = new System.Drawing.Point(119, 16);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(10, 12);
            this.label7.TabIndex = 29;
            this.label7.Text = "6";
            //
            // label8
            //
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.FromArgb(81, 85, 98);
            this.label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.label8.ForeColor = System.Drawing.Color.White;
            this.label8.Location = new System.Drawing.Point(133, 16);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(10, 12);
            this.label8.TabIndex = 30;
            this.label8.Text = "7";
            //
            // LabelBase
            //
            this.LabelBase.AutoSize = true;
            this.LabelBase.BackColor = System.Drawing.Color.FromArgb(81, 85, 98);
            this.LabelBase.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 204);
            this.LabelBase.ForeColor = System.Drawing.Color.White;
            this.LabelBase.Location = new System.Drawing.Point(7, 3);
            this.LabelBase.Name = "LabelBase";
            this.LabelBase.Size = new System.Drawing.Size(13, 12);
            this.LabelBase.TabIndex = 31;
            this.LabelBase.Text = "I0";
            //
            // Indicator_8DI
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(81, 85, 98);
            this.Controls.Add(this.LabelBase);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bI00);
            this.Controls.Add(this.bI07);
            this.Controls.Add(this.bI06);
            this.Controls.Add(this.bI05);
            this.Controls.Add(this.bI04);
            this.Controls.Add(this.bI03);
            this.Controls.Add(this.bI02);
            this.Controls.Add(this.bI01);
            this.Name = "Indicator_8DI";
            this.Size = new System.Drawing.Size(151, 36);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        public DigitalInputIndicator()
        {
            // Required designer support.
            InitializeComponent();
        }

        /// <summary>
        /// A click changes no bit. It repaints from indicatorValue, which overwrites any colours
        /// set by a direct SetBits call.
        /// </summary>
        public void OnBit0Click(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        public void OnBit1Click(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        public void OnBit2Click(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        public void OnBit3Click(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        public void OnBit4Click(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        public void OnBit5Click(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        public void OnBit6Click(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        public void OnBit7Click(object sender, EventArgs e)
        {
            UpdateIndicator();
        }

        /// <summary>
        /// Shows the low eight bits of indicatorValue on the lamps.
        /// </summary>
        private void UpdateIndicator()
        {
            // Bits above the low byte are dropped. For example, 261 (0x105) keeps 0x05, which
            // lights bits 0 and 2.
            SetBits((byte)(indicatorValue & 0xFF));
        }

        public bool LabelVisible
        {
            get { return LabelBase.Visible; }
            set { LabelBase.Visible = value; }
        }

        /// <summary>
        /// инициализация
        /// </summary>
        public int IndicatorValue
        {
            get { return indicatorValue; }
            // The whole int is stored, upper bits included, and the lamps are redrawn at once.
            set { indicatorValue = value; UpdateIndicator(); }
        }

        /// <summary>
        /// Изменение значений 
        /// </summary>
        /// <param name="value">битовый массив значений</param>
        public void SetBits(byte value)
        {
            // Each lamp tests one mask. For example, 0xA0 lights only bits 5 and 7.
            bI00.BackColor = ((value & 0x01) == 0x01) ? Color.Lime : Color.Black;
            bI01.BackColor = ((value & 0x02) == 0x02) ? Color.Lime : Color.Black;
            bI02.BackColor = ((value & 0x04) == 0x04) ? Color.Lime : Color.Black;
            bI03.BackColor = ((value & 0x08) == 0x08) ? Color.Lime : Color.Black;
            bI04.BackColor = ((value & 0x10) == 0x10) ? Color.Lime : Color.Black;
            bI05.BackColor = ((value & 0x20) == 0x20) ? Color.Lime : Color.Black;
            bI06.BackColor = ((value & 0x40) == 0x40) ? Color.Lime : Color.Black;
            bI07.BackColor = ((value & 0x80) == 0x80) ? Color.Lime : Color.Black;
        }

        private System.Windows.Forms.Button bI00;
        private System.Windows.Forms.Button bI07;
        private System.Windows.Forms.Button bI06;
        private System.Windows.Forms.Button bI05;
        private System.Windows.Forms.Button bI04;
        private System.Windows.Forms.Button bI03;
        private System.Windows.Forms.Button bI02;
        private System.Windows.Forms.Button bI01;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label LabelBase;
        /// <summary>
        /// Starts at 0, which matches the all-black lamps that the designer code sets.
        /// </summary>
        private int indicatorValue;
    }
}
