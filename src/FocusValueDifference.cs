/*
 * Shows a topmost chart window of per-pixel difference values, drawn by a PolyChart into a panel
 * that fills the form. Another window pushes data in through RePaint, which sets the channels, the
 * data and the axis ranges and then redraws. Load, resize and paint all go through panel1_Paint,
 * which sizes the chart to the panel and copies the back color of the chart owned by
 * MainForm.FormFocusValueAll. Window bounds are read from the stored window settings on load and
 * written back when the form closes.
 */
namespace ViewCreatorPro
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class FocusValueDifference : Form
    {
        private IContainer components = null;
        private PolyChart FocusValueChart = new PolyChart();
        private Panel panel1;

        public FocusValueDifference()
        {
            this.InitializeComponent();
            base.TopMost = true;
        }
        
        private void FocusValueDifference_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Unchecks the button on the main focus value window that opened this form; if its
            // part button is also off, hides the subset lines there and repaints that chart.
            MainForm.FormFocusValueAll.ToolButtonFocusValueDifference.Checked = false;
            if (!MainForm.FormFocusValueAll.ToolButtonFocusValuePart.Checked)
            {
                MainForm.FormFocusValueAll.FocusValueChart.ShowSubsetLines(false);
                MainForm.FormFocusValueAll.pictureBox1_Paint(null, null);
            }
            // The full stored record is read first, and only this form's four fields are changed
            // before it is saved back.
            WindowsInfo data = new WindowsInfo();
            ViewDevice.ReadWindowRegistry(ref data);
            // Negative positions are saved as 0 and sizes below MinimumSize as the minimum, so the
            // window reopens visible; for example, Left -40 is saved as 0.
            data.FocusValueDifferenceLeft = (base.Left < 0) ? 0 : base.Left;
            data.FocusValueDifferenceTop = (base.Top < 0) ? 0 : base.Top;
            data.FocusValueDifferenceWidth = (base.Width < base.MinimumSize.Width) ? base.MinimumSize.Width : base.Width;
            data.FocusValueDifferenceHeight = (base.Height < base.MinimumSize.Height) ? base.MinimumSize.Height : base.Height;
            ViewDevice.SaveWindowRegistry(data);
        }

        private void FocusValueDifference_Load(object sender, EventArgs e)
        {
            WindowsInfo data = new WindowsInfo();
            ViewDevice.ReadWindowRegistry(ref data);
            base.Left = data.FocusValueDifferenceLeft;
            base.Top = data.FocusValueDifferenceTop;
            base.Width = data.FocusValueDifferenceWidth;
            base.Height = data.FocusValueDifferenceHeight;
            // The main form is found through its stored window handle. A color format code of 6 or
            // more for the port in Para_Depend_Port selects chart format 2, and a lower code
            // selects format 1.
            MainForm dependentForm = (MainForm) Control.FromHandle(MainForm.MainformHandle);
            if (dependentForm.CurrentDevice.v_FrameInfo_ColorFormat[dependentForm.Para_Depend_Port] >= 6)
            {
                this.FocusValueChart.SetColorFormat(2);
            }
            else
            {
                this.FocusValueChart.SetColorFormat(1);
            }
            // SetHandle comes before the first panel1_Paint call below, which draws into this
            // handle.
            this.FocusValueChart.SetHandle(this.panel1.Handle);
            this.FocusValueChart.SetYAxisGridCount(8);
            this.FocusValueChart.SetTitle("Difference value");
            this.FocusValueChart.SetXLabel("Pixel");
            // The newlines put each letter of the Y label on its own line.
            this.FocusValueChart.SetYLabel("V\na\nl\nu\ne");
            this.FocusValueChart.SetBoxColor(Color.Lime);
            this.panel1_Paint(this.panel1, null);
        }

        /// <summary>
        /// Both Resize and ResizeEnd repaint, so the chart follows the new panel size.
        /// </summary>
        private void FocusValueDifference_Resize(object sender, EventArgs e)
        {
            this.panel1_Paint(sender, null);
        }

        private void FocusValueDifference_ResizeEnd(object sender, EventArgs e)
        {
            this.panel1_Paint(sender, null);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FocusValueDifference));
            this.panel1 = new Panel();
            base.SuspendLayout();
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x133, 0x10a);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new PaintEventHandler(this.panel1_Paint);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x133, 0x10a);
            base.Controls.Add(this.panel1);
            base.Icon = (Icon) resources.GetObject("$this.Icon");
            base.Location = new Point(0, 650);
            base.MinimumSize = new Size(0x13b, 300);
            base.Name = "FocusValueDifference";
            this.Text = "Focus Value - Difference Value";
            base.Resize += new EventHandler(this.FocusValueDifference_Resize);
            base.FormClosing += new FormClosingEventHandler(this.FocusValueDifference_FormClosing);
            base.ResizeEnd += new EventHandler(this.FocusValueDifference_ResizeEnd);
            base.Load += new EventHandler(this.FocusValueDifference_Load);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Fits the chart to the whole panel, takes the main focus value chart's back color and
        /// draws; the PaintEventArgs is not read, which is why callers here pass null.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            Rectangle clientrect = new Rectangle();
            clientrect.X = 0;
            clientrect.Y = 0;
            clientrect.Width = this.panel1.Width;
            clientrect.Height = this.panel1.Height;
            this.FocusValueChart.SetClientRect(clientrect);
            this.FocusValueChart.SetBackColor(MainForm.FormFocusValueAll.FocusValueChart.GetBackColor());
            this.FocusValueChart.Draw();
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
        /// Takes the three channel lists, the sample bit depth, the number of points and the first
        /// pixel index, then redraws.
        /// </summary>
        public void RePaint(ArrayList[] source, int BitCount, int width, int start)
        {
            FocusValueAll all = MainForm.FormFocusValueAll;
            // When the first two lists are both empty, all channels are enabled; otherwise the R,
            // G and B buttons on the main focus value window choose which channels are drawn.
            if ((source[0].Count == 0) && (source[1].Count == 0))
            {
                this.FocusValueChart.SetRGBEnable(true, true, true);
            }
            else
            {
                this.FocusValueChart.SetRGBEnable(all.ToolButtonFocusValueR.Checked, all.ToolButtonFocusValueG.Checked, all.ToolButtonFocusValueB.Checked);
            }
            this.FocusValueChart.SetData(source);
            this.FocusValueChart.SetDataCount(width);
            // Differences can span minus to plus the largest sample value: with BitCount 8, max is
            // 255 and the Y axis runs from -255 to 255. The X axis covers start to start+width-1,
            // so start 100 and width 50 give 100 to 149.
            int max = (1 << BitCount) - 1;
            this.FocusValueChart.SetYAxisMin(-max);
            this.FocusValueChart.SetYAxisMax(max);
            this.FocusValueChart.SetXAxisMin(start);
            this.FocusValueChart.SetXAxisMax((start + width) - 1);
            this.panel1_Paint(this.panel1, null);
        }
    }
}
