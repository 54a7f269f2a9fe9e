/*
 * Shows a topmost histogram window whose PolyChart draws count-per-value curves for three channels
 * into a panel below a toolbar. A caller passes the channel lists through RePaint, which keeps
 * them and the start offset, sets the X axis to every value a BitCount-bit sample can take, scales
 * the Y axis to the largest per-channel maximum held by the main form's current device, and
 * redraws. A subset range is kept both as pixel positions on the plot and as data indices; each
 * form is recomputed from the other when the plot is drawn or resized. The channel buttons replay
 * the stored data through RePaint, and closing clears the difference lists, turns statistics off
 * and saves the window bounds.
 */
namespace ViewCreatorPro
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ViewCreatorPro.Properties;

    public class HistogramAll : Form
    {
        /// <summary>
        /// m_SubsetStart and m_SubsetEnd hold the subset edges as pixel X positions passed to
        /// SetSubset; equal values mean no subset is placed yet, and RePaint then sets a default.
        /// </summary>
        private int m_SubsetEnd;
        private int m_SubsetStart;
        /// <summary>
        /// The same edges as data indices, kept within 0 to data count minus one, so they can be
        /// mapped back to pixels after the plot width changes.
        /// </summary>
        private int m_SubsetDataEnd = 0;
        private int m_SubsetDataStart = 0;
        /// <summary>
        /// One list per channel, created empty in the constructor and cleared when the form closes.
        /// </summary>
        private ArrayList[] m_DifferenceValueSource = new ArrayList[3];
        private IContainer components = null;
        /// <summary>
        /// Start offset from the last RePaint, reused when a channel button replays that call.
        /// </summary>
        private int m_Start;
        public PolyChart HistogramChart = new PolyChart();
        /// <summary>
        /// Channel lists from the last RePaint, replaced by reference; they hold three empty lists
        /// until the first call.
        /// </summary>
        private ArrayList[] m_SourceBackup = new ArrayList[3];
        private Panel pictureBox1;
        /// <summary>
        /// Public flags for dragging the two subset lines, both false after construction.
        /// </summary>
        public bool StartSubsetLineDragging;
        public bool EndSubsetLineDragging;
        private ToolStrip toolStrip1;
        public ToolStripButton ToolButtonHistogramB;
        public ToolStripButton ToolButtonHistogramDifference;
        public ToolStripButton ToolButtonHistogramG;
        public ToolStripButton ToolButtonHistogramPart;
        public ToolStripButton ToolButtonHistogramR;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;

        public HistogramAll()
        {
            this.InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;
            base.TopMost = true;
            this.StartSubsetLineDragging = false;
            this.EndSubsetLineDragging = false;
            for (int i = 0; i < 3; i++)
            {
                this.m_DifferenceValueSource[i] = new ArrayList();
                this.m_SourceBackup[i] = new ArrayList();
            }
        }

        private void HistogramAll_FormClosing(object sender, FormClosingEventArgs e)
        {
            for (int i = 0; i < 3; i++)
            {
                if (this.m_DifferenceValueSource[i].Count != 0)
                {
                    this.m_DifferenceValueSource[i].Clear();
                }
            }
            MainForm dependentForm = (MainForm) Control.FromHandle(MainForm.MainformHandle);
            dependentForm.ToolButtonHistogram.Checked = false;
            // Unchecks the main form's histogram button and turns off statistics for the port and
            // channel this window depends on.
            dependentForm.CurrentDevice.v_IsCalculateStatistics[dependentForm.Para_Depend_Port, dependentForm.Para_Depend_Channel] = false;
            WindowsInfo data = new WindowsInfo();
            ViewDevice.ReadWindowRegistry(ref data);
            // Off-screen positions are saved as 0 and undersized dimensions as MinimumSize, so the
            // window reopens visible.
            data.HistogramAllLeft = (base.Left < 0) ? 0 : base.Left;
            data.HistogramAllTop = (base.Top < 0) ? 0 : base.Top;
            data.HistogramAllWidth = (base.Width < base.MinimumSize.Width) ? base.MinimumSize.Width : base.Width;
            data.HistogramAllHeight = (base.Height < base.MinimumSize.Height) ? base.MinimumSize.Height : base.Height;
            ViewDevice.SaveWindowRegistry(data);
        }

        private void HistogramAll_Load(object sender, EventArgs e)
        {
            WindowsInfo data = new WindowsInfo();
            ViewDevice.ReadWindowRegistry(ref data);
            base.Left = data.HistogramAllLeft;
            base.Top = data.HistogramAllTop;
            base.Width = data.HistogramAllWidth;
            base.Height = data.HistogramAllHeight;
            MainForm dependentForm = (MainForm) Control.FromHandle(MainForm.MainformHandle);
            // Color format codes of 6 or more relabel the three buttons as luma and chroma U and V
            // and use chart format 2; lower codes keep red, green and blue with format 1.
            if (dependentForm.CurrentDevice.v_FrameInfo_ColorFormat[dependentForm.Para_Depend_Port] >= 6)
            {
                this.ToolButtonHistogramR.Text = "Show/Hide Luma Values";
                this.ToolButtonHistogramR.Image = Resources.Y;
                this.ToolButtonHistogramG.Text = "Show/Hide ChromaU Values";
                this.ToolButtonHistogramG.Image = Resources.U;
                this.ToolButtonHistogramB.Text = "Show/Hide ChromaV Values";
                this.ToolButtonHistogramB.Image = Resources.V;
                this.HistogramChart.SetColorFormat(2);
            }
            else
            {
                this.ToolButtonHistogramR.Text = "Show/Hide Red Values";
                this.ToolButtonHistogramR.Image = Resources.R;
                this.ToolButtonHistogramG.Text = "Show/Hide Green Values";
                this.ToolButtonHistogramG.Image = Resources.G;
                this.ToolButtonHistogramB.Text = "Show/Hide Blue Values";
                this.ToolButtonHistogramB.Image = Resources.B;
                this.HistogramChart.SetColorFormat(1);
            }
            this.HistogramChart.SetHandle(this.pictureBox1.Handle);
            // RePaint later replaces this Y range with the largest channel maximum.
            this.HistogramChart.SetYAxisMin(0);
            this.HistogramChart.SetYAxisMax(255);
            this.HistogramChart.SetYAxisGridCount(12);
            this.HistogramChart.SetTitle("Histogram");
            this.HistogramChart.SetXLabel("Value");
            this.HistogramChart.SetYLabel("C\no\nu\nn\nt");
            // Both subset forms start at zero; the equal pixel edges make the next RePaint place a
            // default subset.
            this.m_SubsetStart = 0;
            this.m_SubsetEnd = 0;
            this.m_SubsetDataStart = 0;
            this.m_SubsetDataEnd = 0;
            this.HistogramChart.SetSubset(this.m_SubsetStart, this.m_SubsetEnd);
        }

        /// <summary>
        /// Repaints first so GetPlotRect reflects the new size, then maps the stored data indices
        /// back to pixel edges. For a plot from 40 to 540 (width 500) with 256 values, data start
        /// 64 gives 40 + 64*500/256 = 165.
        /// </summary>
        private void HistogramAll_Resize(object sender, EventArgs e)
        {
            this.pictureBox1_Paint(this, null);
            int dataCount = this.HistogramChart.GetDataCount();
            Rectangle plotRect = this.HistogramChart.GetPlotRect();
            int plotWidth = plotRect.Right - plotRect.Left;
            this.m_SubsetStart = plotRect.Left + ((this.m_SubsetDataStart * plotWidth) / dataCount);
            this.m_SubsetEnd = plotRect.Left + ((this.m_SubsetDataEnd * plotWidth) / dataCount);
            int count = this.HistogramChart.GetDataCount();
            // The data indices are then clamped to 0..count-1 for the next mapping; the pixel
            // edges just computed go to the chart unchanged.
            if (this.m_SubsetDataStart < 0)
            {
                this.m_SubsetDataStart = 0;
            }
            if (this.m_SubsetDataEnd >= count)
            {
                this.m_SubsetDataEnd = count - 1;
            }
            this.HistogramChart.SetSubset(this.m_SubsetStart, this.m_SubsetEnd);
            this.pictureBox1_Paint(this.pictureBox1, null);
        }

        private void HistogramAll_ResizeBegin(object sender, EventArgs e)
        {
            this.pictureBox1_Paint(this, null);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(HistogramAll));
            this.toolStrip1 = new ToolStrip();
            this.ToolButtonHistogramPart = new ToolStripButton();
            this.ToolButtonHistogramDifference = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.ToolButtonHistogramR = new ToolStripButton();
            this.ToolButtonHistogramG = new ToolStripButton();
            this.ToolButtonHistogramB = new ToolStripButton();
            this.pictureBox1 = new Panel();
            this.toolStrip1.SuspendLayout();
            base.SuspendLayout();
            this.toolStrip1.ImageScalingSize = new Size(0x1d, 0x1d);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.ToolButtonHistogramPart, this.ToolButtonHistogramDifference, this.toolStripSeparator1, this.toolStripSeparator2, this.ToolButtonHistogramR, this.ToolButtonHistogramG, this.ToolButtonHistogramB });
            this.toolStrip1.Location = new Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = ToolStripRenderMode.Professional;
            this.toolStrip1.Size = new Size(0x179, 0x24);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            this.ToolButtonHistogramPart.CheckOnClick = true;
            this.ToolButtonHistogramPart.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ToolButtonHistogramPart.Image = (Image) resources.GetObject("ToolButtonHistogramPart.Image");
            this.ToolButtonHistogramPart.ImageTransparentColor = Color.Lime;
            this.ToolButtonHistogramPart.Name = "ToolButtonHistogramPart";
            this.ToolButtonHistogramPart.Size = new Size(0x21, 0x21);
            this.ToolButtonHistogramPart.Text = "Zoom In";
            this.ToolButtonHistogramPart.Visible = false;
            this.ToolButtonHistogramDifference.CheckOnClick = true;
            this.ToolButtonHistogramDifference.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ToolButtonHistogramDifference.Image = (Image) resources.GetObject("ToolButtonHistogramDifference.Image");
            this.ToolButtonHistogramDifference.ImageTransparentColor = Color.Lime;
            this.ToolButtonHistogramDifference.Name = "ToolButtonHistogramDifference";
            this.ToolButtonHistogramDifference.Size = new Size(0x21, 0x21);
            this.ToolButtonHistogramDifference.Text = "Differential";
            this.ToolButtonHistogramDifference.Visible = false;
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 0x24);
            this.toolStripSeparator1.Visible = false;
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new Size(6, 0x24);
            this.toolStripSeparator2.Visible = false;
            this.ToolButtonHistogramR.Checked = true;
            this.ToolButtonHistogramR.CheckOnClick = true;
            this.ToolButtonHistogramR.CheckState = CheckState.Checked;
            this.ToolButtonHistogramR.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ToolButtonHistogramR.Image = Resources.R;
            this.ToolButtonHistogramR.ImageTransparentColor = Color.Purple;
            this.ToolButtonHistogramR.Name = "ToolButtonHistogramR";
            this.ToolButtonHistogramR.Size = new Size(0x21, 0x21);
            this.ToolButtonHistogramR.Text = "Show/Hide Red Values";
            this.ToolButtonHistogramR.Click += new EventHandler(this.ToolButtonHistogramRGB_Click);
            this.ToolButtonHistogramG.Checked = true;
            this.ToolButtonHistogramG.CheckOnClick = true;
            this.ToolButtonHistogramG.CheckState = CheckState.Checked;
            this.ToolButtonHistogramG.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ToolButtonHistogramG.Image = Resources.G;
            this.ToolButtonHistogramG.ImageTransparentColor = Color.Purple;
            this.ToolButtonHistogramG.Name = "ToolButtonHistogramG";
            this.ToolButtonHistogramG.Size = new Size(0x21, 0x21);
            this.ToolButtonHistogramG.Text = "Show/Hide Green Values";
            this.ToolButtonHistogramG.Click += new EventHandler(this.ToolButtonHistogramRGB_Click);
            this.ToolButtonHistogramB.Checked = true;
            this.ToolButtonHistogramB.CheckOnClick = true;
            this.ToolButtonHistogramB.CheckState = CheckState.Checked;
            this.ToolButtonHistogramB.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.ToolButtonHistogramB.Image = Resources.B;
            this.ToolButtonHistogramB.ImageTransparentColor = Color.Purple;
            this.ToolButtonHistogramB.Name = "ToolButtonHistogramB";
            this.ToolButtonHistogramB.Size = new Size(0x21, 0x21);
            this.ToolButtonHistogramB.Text = "Show/Hide Blue Values";
            this.ToolButtonHistogramB.Click += new EventHandler(this.ToolButtonHistogramRGB_Click);
            this.pictureBox1.Dock = DockStyle.Fill;
            this.pictureBox1.ForeColor = Color.White;
            this.pictureBox1.Location = new Point(0, 0x24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(0x179, 0xff);
            this.pictureBox1.TabIndex = 2;
            this.pictureBox1.Paint += new PaintEventHandler(this.pictureBox1_Paint);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x179, 0x123);
            base.Controls.Add(this.pictureBox1);
            base.Controls.Add(this.toolStrip1);
            base.DoubleBuffered = true;
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.MinimumSize = new Size(0x181, 0x145);
            base.Name = "HistogramAll";
            this.Text = "HistogramAll";
            base.ResizeBegin += new EventHandler(this.HistogramAll_ResizeBegin);
            base.Resize += new EventHandler(this.HistogramAll_Resize);
            base.FormClosing += new FormClosingEventHandler(this.HistogramAll_FormClosing);
            base.Load += new EventHandler(this.HistogramAll_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Public so other code can force a redraw. It fits the chart to the panel and draws; the
        /// PaintEventArgs is not read, so callers here pass null.
        /// </summary>
        public void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            Rectangle clientrect = new Rectangle();
            clientrect.X = 0;
            clientrect.Y = 0;
            clientrect.Width = this.pictureBox1.Width;
            clientrect.Height = this.pictureBox1.Height;
            this.HistogramChart.SetClientRect(clientrect);
            this.HistogramChart.Draw();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Overload for data whose start offset is 0.
        /// </summary>
        public void RePaint(ArrayList[] source, int BitCount, int width)
        {
            this.RePaint(source, BitCount, width, 0);
        }

        public void RePaint(ArrayList[] source, int BitCount, int width, int start)
        {
            // Keeps the lists and the start offset so the channel buttons can replay this call.
            this.m_SourceBackup = source;
            this.m_Start = start;
            // When the first two lists are both empty, the channel buttons and separators are
            // hidden and all channels are drawn. Otherwise the buttons are shown and their checked
            // states choose the channels.
            if ((source[0].Count == 0) && (source[1].Count == 0))
            {
                this.ToolButtonHistogramR.Visible = false;
                this.ToolButtonHistogramG.Visible = false;
                this.ToolButtonHistogramB.Visible = false;
                this.toolStripSeparator1.Visible = false;
                this.toolStripSeparator2.Visible = false;
                this.HistogramChart.SetRGBEnable(true, true, true);
            }
            else
            {
                this.ToolButtonHistogramR.Visible = true;
                this.ToolButtonHistogramG.Visible = true;
                this.ToolButtonHistogramB.Visible = true;
                this.toolStripSeparator1.Visible = true;
                this.toolStripSeparator2.Visible = true;
                this.HistogramChart.SetRGBEnable(this.ToolButtonHistogramR.Checked, this.ToolButtonHistogramG.Checked, this.ToolButtonHistogramB.Checked);
            }
            this.HistogramChart.SetData(source);
            this.HistogramChart.SetBitCount(BitCount);
            // The X axis covers every value a BitCount-bit sample can take: BitCount 10 gives 1024
            // points, from 0 to 1023.
            this.HistogramChart.SetDataCount(1 << BitCount);
            this.HistogramChart.SetXAxisMin(0);
            this.HistogramChart.SetXAxisMax((1 << BitCount) - 1);
            MainForm dependentForm = (MainForm) Control.FromHandle(MainForm.MainformHandle);
            this.HistogramChart.SetYAxisMin(0);
            // Uses the largest of the device's three per-channel maxima as the Y top, and ties go
            // to R, then G. For example, R 900, G 1200 and B 1200 selects G.
            if ((dependentForm.CurrentDevice.v_MaxHistogramR >= dependentForm.CurrentDevice.v_MaxHistogramG) && (dependentForm.CurrentDevice.v_MaxHistogramR >= dependentForm.CurrentDevice.v_MaxHistogramB))
            {
                this.HistogramChart.SetYAxisMax(dependentForm.CurrentDevice.v_MaxHistogramR);
            }
            else if ((dependentForm.CurrentDevice.v_MaxHistogramG >= dependentForm.CurrentDevice.v_MaxHistogramR) && (dependentForm.CurrentDevice.v_MaxHistogramG >= dependentForm.CurrentDevice.v_MaxHistogramB))
            {
                this.HistogramChart.SetYAxisMax(dependentForm.CurrentDevice.v_MaxHistogramG);
            }
            else if ((dependentForm.CurrentDevice.v_MaxHistogramB >= dependentForm.CurrentDevice.v_MaxHistogramR) && (dependentForm.CurrentDevice.v_MaxHistogramB >= dependentForm.CurrentDevice.v_MaxHistogramG))
            {
                this.HistogramChart.SetYAxisMax(dependentForm.CurrentDevice.v_MaxHistogramB);
            }
            // Drawing first lets GetPlotRect below return the plot area for the current size and
            // data.
            this.pictureBox1_Paint(this, null);
            Rectangle plotRect = this.HistogramChart.GetPlotRect();
            // With no subset yet (equal edges), the default runs from the plot's left edge to its
            // middle.
            if (this.m_SubsetStart == this.m_SubsetEnd)
            {
                this.m_SubsetStart = plotRect.Left;
                this.m_SubsetEnd = plotRect.Left + ((plotRect.Right - plotRect.Left) / 2);
            }
            // Skipped when the plot has zero width, since that width is the divisor below.
            if ((plotRect.Right - plotRect.Left) != 0)
            {
                // Converts pixel edges to data indices and clamps them to 0..count-1. For a plot
                // from 40 to 540 with 256 values, the default edges 40 and 290 give 0 and
                // 250*256/500 = 128.
                this.m_SubsetDataStart = ((this.m_SubsetStart - plotRect.Left) * this.HistogramChart.GetDataCount()) / (plotRect.Right - plotRect.Left);
                this.m_SubsetDataEnd = ((this.m_SubsetEnd - plotRect.Left) * this.HistogramChart.GetDataCount()) / (plotRect.Right - plotRect.Left);
                int dataCount = this.HistogramChart.GetDataCount();
                if (this.m_SubsetDataStart < 0)
                {
                    this.m_SubsetDataStart = 0;
                }
                if (this.m_SubsetDataEnd >= dataCount)
                {
                    this.m_SubsetDataEnd = dataCount - 1;
                }
            }
        }

        /// <summary>
        /// Replays the stored data with the chart's current bit depth, so the button's new checked
        /// state, already toggled by CheckOnClick before Click fires, takes effect.
        /// </summary>
        private void ToolButtonHistogramRGB_Click(object sender, EventArgs e)
        {
            int bitCount = this.HistogramChart.GetBitCount();
            int dataCount = this.HistogramChart.GetDataCount();
            this.RePaint(this.m_SourceBackup, bitCount, dataCount, this.m_Start);
        }
    }
}
