/*
 * Shows a subset of focus-value data in a separate always-on-top window whose chart draws onto a
 * docked panel. Load restores saved window geometry from the registry, picks the chart's color
 * format from the main form's current device and binds the chart to the panel handle. RePaint then
 * receives per-channel data, an x range and a bit depth from the caller and redraws. Every redraw
 * goes through panel1_Paint, and closing unchecks the full-view form's subset button and writes
 * the window geometry back to the registry.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ViewCreatorPro
{
    /// <summary>
    /// FocusValuePart 的摘要描述。
    /// </summary>
    public class FocusValuePart : System.Windows.Forms.Form
    {
        /// <summary>
        /// 設計工具所需的變數。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;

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

        #region Windows Form Designer generated code
        /// <summary>
        /// 此為設計工具支援所需的方法，請勿使用程式碼編輯器
        /// 修改這個方法的內容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FocusValuePart));
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(292, 266);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // FocusValuePart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(0, 330);
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.Name = "FocusValuePart";
            this.Text = "Focus Value - Subset";
            this.Resize += new System.EventHandler(this.FocusValuePart_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FocusValuePart_FormClosing);
            this.ResizeEnd += new System.EventHandler(this.FocusValuePart_ResizeEnd);
            this.Load += new System.EventHandler(this.FocusValuePart_Load);
            this.ResumeLayout(false);

        }
        #endregion
        /// <summary>
        /// Chart owned by this form: Load configures it and binds it to panel1's handle before its
        /// first draw, and RePaint feeds it new data.
        /// </summary>
        private PolyChart FocusValueChart = new PolyChart();

        public FocusValuePart()
        {
            //
            // Windows Form 設計工具支援的必要項
            //
            InitializeComponent();
            this.TopMost = true;
        }

        public void RePaint(System.Collections.ArrayList[] source, int BitCount, int width, int start)
        {
            FocusValueAll p = MainForm.FormFocusValueAll;
            // When the first two data lists are both empty, all three channels are enabled
            // whatever the toggle buttons say; otherwise the R, G and B buttons on the full-view
            // form choose which channels show.
            if (source[0].Count == 0 && source[1].Count == 0)
            {
                this.FocusValueChart.SetRGBEnable(true, true, true);
            }
            else
            {
                this.FocusValueChart.SetRGBEnable(p.ToolButtonFocusValueR.Checked, p.ToolButtonFocusValueG.Checked, p.ToolButtonFocusValueB.Checked);
            }
            this.FocusValueChart.SetData(source);
            this.FocusValueChart.SetDataCount(width);


            // The y axis spans the full sample range for the bit depth, e.g. BitCount 10 gives (1
            // << 10) - 1 = 1023.
            int max = (1 << BitCount) - 1;
            this.FocusValueChart.SetYAxisMax(max);

            // The x axis labels absolute pixel positions of the subset, e.g. start 100 with width
            // 50 runs from 100 to 149.
            this.FocusValueChart.SetXAxisMin(start);
            this.FocusValueChart.SetXAxisMax(start + width - 1);
            this.panel1_Paint(this.panel1, null);
        }

        private void FocusValuePart_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            MainForm.FormFocusValueAll.ToolButtonFocusValuePart.Checked = false;
            // Subset lines on the full-view chart are hidden and that chart is redrawn only when
            // its difference button is off.
            if (!MainForm.FormFocusValueAll.ToolButtonFocusValueDifference.Checked)
            {
                MainForm.FormFocusValueAll.FocusValueChart.ShowSubsetLines(false);
                MainForm.FormFocusValueAll.pictureBox1_Paint(null, null);
            }

            WindowsInfo winfo = new WindowsInfo();
            ViewDevice.ReadWindowRegistry(ref winfo);
            // Position is clamped to be non-negative and size to at least MinimumSize before
            // saving, so a Left of -20 is stored as 0.
            winfo.FocusValuePartLeft = (this.Left < 0) ? 0 : this.Left;
            winfo.FocusValuePartTop = (this.Top < 0) ? 0 : this.Top;
            winfo.FocusValuePartWidth = (this.Width < this.MinimumSize.Width) ? this.MinimumSize.Width : this.Width;
            winfo.FocusValuePartHeight = (this.Height < this.MinimumSize.Height) ? this.MinimumSize.Height : this.Height;
            ViewDevice.SaveWindowRegistry(winfo);
        }

        private void FocusValuePart_Load(object sender, System.EventArgs e)
        {
            WindowsInfo winfo = new WindowsInfo();
            ViewDevice.ReadWindowRegistry(ref winfo);
            this.Left = winfo.FocusValuePartLeft;
            this.Top = winfo.FocusValuePartTop;
            this.Width = winfo.FocusValuePartWidth;
            this.Height = winfo.FocusValuePartHeight;

            MainForm mform = (MainForm)System.Windows.Forms.Control.FromHandle(MainForm.MainformHandle);
            // A color format at or above RGB16 for the port given by Para_Depend_Port selects
            // chart color format 2; any lower value selects 1.
            if (mform.CurrentDevice.v_FrameInfo_ColorFormat[mform.Para_Depend_Port] >= (int)eImageRGBMode.RGB16)
            {
                this.FocusValueChart.SetColorFormat(2);
            }
            else
            {
                this.FocusValueChart.SetColorFormat(1);
            }

            this.FocusValueChart.SetHandle(this.panel1.Handle);
            this.FocusValueChart.SetYAxisGridCount(8);
            this.FocusValueChart.SetTitle("Sub set");
            this.FocusValueChart.SetXLabel("Pixel");
            this.FocusValueChart.SetYLabel("V\na\nl\nu\ne");
            this.FocusValueChart.SetBoxColor(Color.Lime);
            this.panel1_Paint(null, null);
        }

        private void FocusValuePart_Resize(object sender, System.EventArgs e)
        {
            panel1_Paint(sender, null);
        }

        private void FocusValuePart_ResizeEnd(object sender, System.EventArgs e)
        {
            panel1_Paint(sender, null);
        }

        /// <summary>
        /// Both arguments are ignored, so resize handlers, Load and RePaint call this with null;
        /// the chart area is rebuilt from panel1's current size and the background color is copied
        /// from the full-view chart on each call.
        /// </summary>
        private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle rect = new Rectangle();
            rect.X = 0;
            rect.Y = 0;
            rect.Width = this.panel1.Width;
            rect.Height = this.panel1.Height;
            this.FocusValueChart.SetClientRect(rect);
            this.FocusValueChart.SetBackColor(MainForm.FormFocusValueAll.FocusValueChart.GetBackColor());
            this.FocusValueChart.Draw();
        }
    }
}
