/*
 * Shows a subset of HSI conversion data in a separate always-on-top window of fixed 400 by 400
 * size, with the chart drawn onto a docked panel. Load restores saved geometry from the registry,
 * sets color format 1 and binds the chart to the panel handle. RePaint takes per-channel data and
 * an x range from the caller and takes the y maximum from the main form's current device. All
 * redraws go through panel1_Paint, and closing unchecks the full-view form's subset button, hides
 * its subset lines and saves this window's geometry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ViewCreatorPro
{
    /// <summary>
    /// HsiConversionPart 的摘要描述。
    /// </summary>
    public class HsiConversionPart : System.Windows.Forms.Form
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Owned by this form; Load configures it and RePaint updates it, and both end in a draw
        /// through panel1_Paint.
        /// </summary>
        private PolyChart HsiConversionChart = new PolyChart();

        public HsiConversionPart()
        {
            //
            // Windows Form 設計工具支援的必要項
            //
            InitializeComponent();
            this.TopMost = true;
        }

        /// <summary>
        /// 清除任何使用中的資源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        public void RePaint(System.Collections.ArrayList[] source, int BitCount, int width, int start)
        {
            HsiConversionAll p = MainForm.FormHsiConversionAll;
            if (source[0].Count == 0 && source[1].Count == 0)
            {
                this.HsiConversionChart.SetRGBEnable(true, true, true);
            }
            else
            {
                this.HsiConversionChart.SetRGBEnable(p.ToolButtonHsiConversionH.Checked, p.ToolButtonHsiConversionS.Checked, p.ToolButtonHsiConversionI.Checked);
            }
            this.HsiConversionChart.SetData(source);
            this.HsiConversionChart.SetDataCount(width);

            // The main form is found from its stored handle, so the y maximum follows the current
            // device's g_nHSIMaxValue rather than a bit depth.
            MainForm m = (MainForm)System.Windows.Forms.Control.FromHandle(MainForm.MainformHandle);
            this.HsiConversionChart.SetYAxisMax(m.CurrentDevice.g_nHSIMaxValue);

            // The x axis covers absolute pixel positions from start through start + width - 1,
            // e.g. start 20 with width 64 gives 20 to 83.
            this.HsiConversionChart.SetXAxisMin(start);
            this.HsiConversionChart.SetXAxisMax(start + width - 1);
            this.panel1_Paint(this.panel1, null);
        }

        /// <summary>
        /// Both arguments are ignored, so callers pass null; the chart area is rebuilt from
        /// panel1's current size and the background color is copied from the full-view chart on
        /// each call.
        /// </summary>
        private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle rect = new Rectangle();
            rect.X = 0;
            rect.Y = 0;
            rect.Width = this.panel1.Width;
            rect.Height = this.panel1.Height;
            this.HsiConversionChart.SetClientRect(rect);
            this.HsiConversionChart.SetBackColor(MainForm.FormHsiConversionAll.HsiConversionChart.GetBackColor());
            this.HsiConversionChart.Draw();
        }

        private void HsiConversionPart_ResizeEnd(object sender, System.EventArgs e)
        {
            this.panel1_Paint(sender, null);
        }

        private void HsiConversionPart_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            MainForm.FormHsiConversionAll.ToolButtonHsiConversionPart.Checked = false;
            // Subset lines on the full-view chart are hidden and that chart is redrawn on every
            // close.
            MainForm.FormHsiConversionAll.HsiConversionChart.ShowSubsetLines(false);
            MainForm.FormHsiConversionAll.pictureBox1_Paint(null, null);

            WindowsInfo winfo = new WindowsInfo();
            ViewDevice.ReadWindowRegistry(ref winfo);
            // Position is clamped to be non-negative before saving, so a Top of -5 is stored as 0.
            winfo.HsiConversionPartLeft = (this.Left < 0) ? 0 : this.Left;
            winfo.HsiConversionPartTop = (this.Top < 0) ? 0 : this.Top;
            // Size is raised to at least MinimumSize; because MinimumSize and MaximumSize are both
            // 400 by 400, the stored size is 400 by 400.
            winfo.HsiConversionPartWidth = (this.Width < this.MinimumSize.Width) ? this.MinimumSize.Width : this.Width;
            winfo.HsiConversionPartHeight = (this.Height < this.MinimumSize.Height) ? this.MinimumSize.Height : this.Height;
            ViewDevice.SaveWindowRegistry(winfo);
        }

        private void HsiConversionPart_Load(object sender, System.EventArgs e)
        {
            WindowsInfo winfo = new WindowsInfo();
            ViewDevice.ReadWindowRegistry(ref winfo);
            this.Left = winfo.HsiConversionPartLeft;
            this.Top = winfo.HsiConversionPartTop;
            this.Width = winfo.HsiConversionPartWidth;
            this.Height = winfo.HsiConversionPartHeight;

            this.HsiConversionChart.SetColorFormat(1);
            // The panel handle is bound here, before the first panel1_Paint call below, so that
            // draw has a target surface.
            this.HsiConversionChart.SetHandle(this.panel1.Handle);
            this.HsiConversionChart.SetYAxisGridCount(8);
            this.HsiConversionChart.SetTitle("Sub set");
            this.HsiConversionChart.SetXLabel("Pixel");
            this.HsiConversionChart.SetYLabel("V\na\nl\nu\ne");
            this.HsiConversionChart.SetBoxColor(Color.Lime);
            this.panel1_Paint(null, null);
        }

        private void HsiConversionPart_Resize(object sender, System.EventArgs e)
        {
            this.panel1_Paint(sender, null);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// 此為設計工具支援所需的方法，請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HsiConversionPart));
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(392, 366);
            this.panel1.TabIndex = 1;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // HsiConversionPart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 366);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(400, 400);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 400);
            this.Name = "HsiConversionPart";
            this.Text = "HSI Conversion - Subset";
            this.Resize += new System.EventHandler(this.HsiConversionPart_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HsiConversionPart_FormClosing);
            this.ResizeEnd += new System.EventHandler(this.HsiConversionPart_ResizeEnd);
            this.Load += new System.EventHandler(this.HsiConversionPart_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
