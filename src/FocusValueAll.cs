/*
 * Plots up to three channels of per-pixel values on a PolyChart drawn into a panel, and lets the
 * user mark a pixel range with two draggable vertical lines. The two toolbar toggles open child
 * windows: one shows the marked samples and the other shows the differences between neighbouring
 * samples. The lines are kept as plot x-coordinates in m_SubsetStart and m_SubsetEnd and turned
 * into sample indices in m_SubsetDataStart and m_SubsetDataEnd by scaling against the plot
 * rectangle. RePaint is the shared path: new data, line drags and channel toggles all go through
 * it, and it refreshes any open child window. Window placement is restored on Load and saved on
 * FormClosing through ViewDevice's window registry record.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace ViewCreatorPro
{
    public partial class FocusValueAll : Form
    {
        public bool StartSubsetLineDragging;
        public bool EndSubsetLineDragging;
        /// <summary>
        /// Plot x-coordinates of the two marker lines in chart pixels; equal values, as after Load,
        /// mean no range has been chosen yet.
        /// </summary>
        private int m_SubsetStart;
        private int m_SubsetEnd;
        /// <summary>
        /// Sample indices derived from the marker lines, clamped to 0 and to the data count minus
        /// one.
        /// </summary>
        private int m_SubsetDataStart;
        private int m_SubsetDataEnd;
        /// <summary>
        /// X-axis value of sample index 0, added to subset indices so the child windows label
        /// samples with the same numbers as this chart.
        /// </summary>
        private int m_Start;
        public FocusValuePart FormFocusValuePart;
        public FocusValueDifference FormFocusValueDifference;
        /// <summary>
        /// Per-channel adjacent-sample differences, reused and cleared on each recompute rather
        /// than reallocated.
        /// </summary>
        private ArrayList[] m_DifferenceValueSource = new ArrayList[3];
        /// <summary>
        /// Last data passed to RePaint, kept so a channel toggle can redraw without new input; it
        /// holds null entries until the first RePaint.
        /// </summary>
        private ArrayList[] m_SourceBackup = new ArrayList[3];
        private IContainer components;
        public PolyChart FocusValueChart = new PolyChart();

            public FocusValueAll()
        {
            // The three difference lists are created here because the Difference paths call Clear
            // and Add on them without a null check.
            this.InitializeComponent();
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            StartSubsetLineDragging = false;
            EndSubsetLineDragging = false;

            for (int i = 0; i < 3; i++)
            {
                m_DifferenceValueSource[i] = new ArrayList();
            }
        }

        private void ToolButtonFocusValuePart_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped the state, so Checked holds the new state and
            // decides between opening and closing the child window.
            if (ToolButtonFocusValuePart.Checked)
            {
                Rectangle plt;

                plt = FocusValueChart.GetPlotRect();

                // With no range chosen yet, the default covers the left half of the plot. For
                // example, a plot spanning x 50 to 350 with 640 samples gives lines at 50 and 200,
                // which map to indices 0 and (150*640)/300 = 320.
                if (m_SubsetStart == m_SubsetEnd)
                {
                    m_SubsetStart = plt.Left;
                    m_SubsetEnd = plt.Left + ((plt.Right - plt.Left) / 2);

                    m_SubsetDataStart = ((m_SubsetStart - plt.Left) * FocusValueChart.GetDataCount() / (plt.Right - plt.Left));
                    m_SubsetDataEnd = ((m_SubsetEnd - plt.Left) * FocusValueChart.GetDataCount() / (plt.Right - plt.Left));

                    int count = FocusValueChart.GetDataCount();
                    if (m_SubsetDataStart < 0)
                    {
                        m_SubsetDataStart = 0;
                    }

                    if (m_SubsetDataEnd >= count)
                    {
                        m_SubsetDataEnd = count - 1;
                    }
                }

                // Inclusive sample count, so indices 0 to 320 give 321.
                int subsetWidth = m_SubsetDataEnd - m_SubsetDataStart + 1;
                int BitCount = FocusValueChart.GetBitCount();

                ArrayList[] source = FocusValueChart.GetData();
                ArrayList[] subset = new ArrayList[3];

                for (int i = 0; i < 3; i++)
                {
                    subset[i] = new ArrayList();
                }

                // Each non-empty channel is copied from the start index to the end of its list,
                // and the window width is passed alongside. Empty channels stay empty so the child
                // window sees the same channel layout.
                for (int i = 0; i < 3; i++)
                {
                    if (source[i].Count != 0)
                    {
                        for (int j = m_SubsetDataStart; j < source[i].Count; j++)
                        {
                            subset[i].Add(source[i][j]);
                        }
                    }
                }

                FocusValueChart.SetSubset(m_SubsetStart, m_SubsetEnd);
                FocusValueChart.ShowSubsetLines(true);
                // Called directly with a null event to redraw at once with the subset lines shown.
                pictureBox1_Paint(this, null);

                FormFocusValuePart = new FocusValuePart();
                // The start offset m_SubsetDataStart + m_Start keeps x labels matching this
                // chart's axis.
                FormFocusValuePart.RePaint(subset, BitCount, subsetWidth, m_SubsetDataStart + m_Start);
                FormFocusValuePart.Show();
            }
            else
            {
                // The lines stay visible while the other child window still uses them.
                if (!ToolButtonFocusValueDifference.Checked)
                {
                    FocusValueChart.ShowSubsetLines(false);
                }

                FormFocusValuePart.Close();
            }
        }

        private void ToolButtonFocusValueDifference_Click(object sender, EventArgs e)
        {
            if (ToolButtonFocusValueDifference.Checked)
            {
                Rectangle plt = FocusValueChart.GetPlotRect();

                // Unlike the Part path, the indices are always recomputed here, so the Difference
                // window follows the current line positions even when a range already exists.
                if (m_SubsetStart == m_SubsetEnd)
                {
                    m_SubsetStart = plt.Left;
                    m_SubsetEnd = plt.Left + ((plt.Right - plt.Left) / 2);
                }

                m_SubsetDataStart = ((m_SubsetStart - plt.Left) * FocusValueChart.GetDataCount() / (plt.Right - plt.Left));
                m_SubsetDataEnd = ((m_SubsetEnd - plt.Left) * FocusValueChart.GetDataCount() / (plt.Right - plt.Left));

                int count = FocusValueChart.GetDataCount();
                if (m_SubsetDataStart < 0)
                {
                    m_SubsetDataStart = 0;
                }

                if (m_SubsetDataEnd >= count)
                {
                    m_SubsetDataEnd = count - 1;
                }

                int subsetWidth = m_SubsetDataEnd - m_SubsetDataStart + 1;
                int BitCount = FocusValueChart.GetBitCount();

                ArrayList[] source = FocusValueChart.GetData();
                ArrayList[] subset = new ArrayList[3];

                for (int i = 0; i < 3; i++)
                {
                    subset[i] = new ArrayList();
                }

                for (int i = 0; i < 3; i++)
                {
                    if (source[i].Count != 0)
                    {
                        for (int j = m_SubsetDataStart; j < source[i].Count; j++)
                        {
                            subset[i].Add(source[i][j]);
                        }
                    }
                }

                FocusValueChart.SetSubset(m_SubsetStart, m_SubsetEnd);
                FocusValueChart.ShowSubsetLines(true);
                pictureBox1_Paint(this, null);

                // Each difference is sample j+1 minus sample j. Samples 10, 14, 13 give 4 and -1,
                // which is one fewer value than the window width.
                for (int i = 0; i < 3; i++)
                {
                    if (m_DifferenceValueSource[i].Count != 0)
                    {
                        m_DifferenceValueSource[i].Clear();
                    }

                    if (subset[i].Count != 0)
                    {
                        for (int j = 0; j < (subsetWidth - 1); j++)
                        {
                            m_DifferenceValueSource[i].Add((int)subset[i][j + 1] - (int)subset[i][j]);
                        }
                    }
                }

                FormFocusValueDifference = new FocusValueDifference();
                // The first difference lies between the start sample and the next one, so the
                // width is one less and the x offset one more than in the Part window.
                FormFocusValueDifference.RePaint(m_DifferenceValueSource, BitCount, subsetWidth - 1, m_SubsetDataStart + m_Start + 1);
                FormFocusValueDifference.Show();
            }
            else
            {
                if (!ToolButtonFocusValuePart.Checked)
                {
                    FocusValueChart.ShowSubsetLines(false);
                }

                FormFocusValueDifference.Close();
            }
        }

        private void FocusValueAll_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Child windows are closed before this form goes away, and their buttons are unchecked
            // so a later RePaint does not use them.
            if (ToolButtonFocusValuePart.Checked)
            {
                ToolButtonFocusValuePart.Checked = false;
                FormFocusValuePart.Close();
            }

            if (ToolButtonFocusValueDifference.Checked)
            {
                ToolButtonFocusValueDifference.Checked = false;
                FormFocusValueDifference.Close();

                for (int i = 0; i < 3; i++)
                {
                    if (m_DifferenceValueSource[i].Count != 0)
                    {
                        m_DifferenceValueSource[i].Clear();
                    }
                }
            }

            ((MainForm)Control.FromHandle(MainForm.MainformHandle)).ToolButtonFocusValue.Checked = false;

            for (int y = 0; y < 4; y++)
            {
                for (int x = 0; x < 4; x++)
                {
                    ((MainForm)Control.FromHandle(MainForm.MainformHandle)).Transparent[y, x].Visible = false;
                }
            }

            WindowsInfo reg;
            reg = new WindowsInfo();

            // The stored record is read first, and only the four FocusValueAll fields are changed
            // before it is saved again.
            ViewDevice.ReadWindowRegistry(ref reg);

            // Negative positions are stored as 0, and sizes below MinimumSize are raised to it, so
            // Load never restores an off-screen or undersized window.
            reg.FocusValueAllLeft = this.Left < 0 ? 0 : this.Left;
            reg.FocusValueAllTop = this.Top < 0 ? 0 : this.Top;
            reg.FocusValueAllWidth = this.Width < this.MinimumSize.Width ? this.MinimumSize.Width : this.Width;
            reg.FocusValueAllHeight = this.Height < this.MinimumSize.Height ? this.MinimumSize.Height : this.Height;

            ViewDevice.SaveWindowRegistry(reg);
        }

        /// <summary>
        /// Overload for data whose x-axis starts at 0.
        /// </summary>
        public void RePaint(ArrayList[] source, int BitCount, int width)
        {
            RePaint(source, BitCount, width, 0);
        }

        public void RePaint(ArrayList[] source, int BitCount, int width, int start)
        {
            // The array reference itself is kept, not a copy, and ToolButtonFocusValueRGB_Click
            // replays it.
            m_SourceBackup = source;
            m_Start = start;

            // When the first two channels are empty, the data is treated as a single channel: the
            // channel toggles are hidden and every channel is enabled so whatever remains is
            // drawn.
            if ((source[0].Count == 0) && (source[1].Count == 0))
            {
                ToolButtonFocusValueR.Visible = false;
                ToolButtonFocusValueG.Visible = false;
                ToolButtonFocusValueB.Visible = false;
                toolStripSeparator1.Visible = false;
                toolStripSeparator2.Visible = false;
                FocusValueChart.SetRGBEnable(true, true, true);
            }
            else
            {
                ToolButtonFocusValueR.Visible = true;
                ToolButtonFocusValueG.Visible = true;
                ToolButtonFocusValueB.Visible = true;
                toolStripSeparator1.Visible = true;
                toolStripSeparator2.Visible = true;
                FocusValueChart.SetRGBEnable(ToolButtonFocusValueR.Checked, ToolButtonFocusValueG.Checked, ToolButtonFocusValueB.Checked);
            }

            FocusValueChart.SetData(source);
            FocusValueChart.SetBitCount(BitCount);
            FocusValueChart.SetDataCount(width);
            FocusValueChart.SetXAxisMin(start);
            FocusValueChart.SetXAxisMax(start + width - 1);
            FocusValueChart.SetYAxisMin(0);
            // The Y range covers the full sample depth, for example BitCount 10 gives 0 to 1023.
            FocusValueChart.SetYAxisMax((1 << BitCount) - 1);

            // Drawing first gives the chart the panel's current client rectangle before the plot
            // rectangle is read below.
            pictureBox1_Paint(this, null);

            Rectangle plt = FocusValueChart.GetPlotRect();
            int width2;

            if (m_SubsetStart == m_SubsetEnd)
            {
                m_SubsetStart = plt.Left;
                m_SubsetEnd = plt.Left + ((plt.Right - plt.Left) / 2);
            }

            // The pixel-to-index mapping runs only when the plot has a non-zero width; otherwise
            // the previous indices are kept.
            if ((plt.Right - plt.Left) != 0)
            {
                m_SubsetDataStart = ((m_SubsetStart - plt.Left) * FocusValueChart.GetDataCount() / (plt.Right - plt.Left));
                m_SubsetDataEnd = ((m_SubsetEnd - plt.Left) * FocusValueChart.GetDataCount() / (plt.Right - plt.Left));

                width2 = FocusValueChart.GetDataCount();
                if (m_SubsetDataStart < 0)
                {
                    m_SubsetDataStart = 0;
                }

                if (m_SubsetDataEnd >= width2)
                {
                    m_SubsetDataEnd = width2 - 1;
                }
            }

            ArrayList[] subset = new ArrayList[3];
            for (int i = 0; i < 3; i++)
            {
                subset[i] = new ArrayList();
            }

            // Pushes the recomputed range to each open child window, so a drag or new data updates
            // them live. FormFocusValuePart exists whenever its button is checked, because
            // checking that button creates it.
            if (ToolButtonFocusValuePart.Checked)
            {
                width2 = m_SubsetDataEnd - m_SubsetDataStart + 1;

                for (int i = 0; i < 3; i++)
                {
                    if (source[i].Count != 0)
                    {
                        for (int j = m_SubsetDataStart; j < source[i].Count; j++)
                        {
                            subset[i].Add(source[i][j]);
                        }
                    }
                }

                FormFocusValuePart.RePaint(subset, BitCount, width2, m_SubsetDataStart + m_Start);
            }

            if (ToolButtonFocusValueDifference.Checked)
            {
                width2 = m_SubsetDataEnd - m_SubsetDataStart + 1;

                // The subset is cleared first because the Part branch above may already have
                // filled it.
                for (int i = 0; i < 3; i++)
                {
                    if (subset[i].Count != 0)
                    {
                        subset[i].Clear();
                    }

                    if (source[i].Count != 0)
                    {
                        for (int j = m_SubsetDataStart; j < source[i].Count; j++)
                        {
                            subset[i].Add(source[i][j]);
                        }

                        if (m_DifferenceValueSource[i].Count != 0)
                        {
                            m_DifferenceValueSource[i].Clear();
                        }

                        if (subset[i].Count != 0)
                        {
                            // Same adjacent-difference rule as
                            // ToolButtonFocusValueDifference_Click, applied to each non-empty
                            // channel.
                            for (int j = 0; j < (width2 - 1); j++)
                            {
                                m_DifferenceValueSource[i].Add((int)subset[i][j + 1] - (int)subset[i][j]);
                            }
                        }
                    }
                }

                FormFocusValueDifference.RePaint(m_DifferenceValueSource, BitCount, width2 - 1, m_SubsetDataStart + m_Start + 1);
            }
        }

        private void FocusValueAll_Load(object sender, EventArgs e)
        {
            WindowsInfo reg;
            reg = new WindowsInfo();

            ViewDevice.ReadWindowRegistry(ref reg);

            // Restores the geometry that FormClosing saved.
            this.Left = reg.FocusValueAllLeft;
            this.Top = reg.FocusValueAllTop;
            this.Width = reg.FocusValueAllWidth;
            this.Height = reg.FocusValueAllHeight;

            MainForm main_form;
            main_form = (MainForm)Control.FromHandle(MainForm.MainformHandle);

            // Colour-format codes of 6 and above relabel the three channels as luma and chroma and
            // switch the chart to format 2; lower codes keep the red, green and blue labels with
            // format 1.
            if (main_form.CurrentDevice.v_FrameInfo_ColorFormat[main_form.Para_Depend_Port] >= 6)
            {
                ToolButtonFocusValueR.Text = "Show/Hide Luma Values";
                ToolButtonFocusValueR.Image = ViewCreatorPro.Properties.Resources.Y;
                ToolButtonFocusValueG.Text = "Show/Hide ChromaU Values";
                ToolButtonFocusValueG.Image = ViewCreatorPro.Properties.Resources.U;
                ToolButtonFocusValueB.Text = "Show/Hide ChromaV Values";
                ToolButtonFocusValueB.Image = ViewCreatorPro.Properties.Resources.V;
                FocusValueChart.SetColorFormat(2);
            }
            else
            {
                ToolButtonFocusValueR.Text = "Show/Hide Red Values";
                ToolButtonFocusValueR.Image = ViewCreatorPro.Properties.Resources.R;
                ToolButtonFocusValueG.Text = "Show/Hide Green Values";
                ToolButtonFocusValueG.Image = ViewCreatorPro.Properties.Resources.G;
                ToolButtonFocusValueB.Text = "Show/Hide Blue Values";
                ToolButtonFocusValueB.Image = ViewCreatorPro.Properties.Resources.B;
                FocusValueChart.SetColorFormat(1);
            }

            FocusValueChart.SetHandle(pictureBox1.Handle);
            FocusValueChart.SetYAxisMin(0);
            // This 8-bit Y range is only an initial value; RePaint resets it from BitCount.
            FocusValueChart.SetYAxisMax(255);
            FocusValueChart.SetYAxisGridCount(8);
            FocusValueChart.SetTitle("Focus Value");
            FocusValueChart.SetXLabel("Pixel");
            FocusValueChart.SetYLabel("V\na\nl\nu\ne");
            // Zeroing both lines marks the range as unset, so the first Part, Difference or
            // RePaint call picks the default half-plot range.
            m_SubsetStart = 0;
            m_SubsetEnd = 0;
            m_SubsetDataStart = 0;
            m_SubsetDataEnd = 0;
            FocusValueChart.SetSubset(m_SubsetStart, m_SubsetEnd);
        }

        private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
        {
            // Dragging works only while the subset lines are shown, which means at least one child
            // window is open.
            if (!FocusValueChart.GetSubsetLinesVisible())
            {
                return;
            }

            Rectangle plt = FocusValueChart.GetPlotRect();

            if ((e.Y >= plt.Top) && (e.Y <= plt.Bottom))
            {
                // The cursor becomes a splitter within one pixel of either line, the same
                // tolerance MouseDown uses to start a drag.
                if ((e.X >= (m_SubsetStart - 1)) && (e.X <= (m_SubsetStart + 1)))
                {
                    this.Cursor = Cursors.VSplit;
                }
                else if ((e.X >= (m_SubsetEnd - 1)) && (e.X <= (m_SubsetEnd + 1)))
                {
                    this.Cursor = Cursors.VSplit;
                }
                else
                {
                    this.Cursor = Cursors.Default;
                }
            }
            else
            {
                this.Cursor = Cursors.Default;
            }

            if ((e.Y >= plt.Top) && (e.Y <= plt.Bottom))
            {
                // Minimum gap between the lines, equal to about five samples in pixels and never
                // less than 2. A 300-pixel plot with 640 samples gives 2, and with 100 samples it
                // gives 15.
                int subsetMinWidth = (plt.Right - plt.Left) * 5 / FocusValueChart.GetDataCount();
                if (subsetMinWidth < 2)
                {
                    subsetMinWidth = 2;
                }

                // The start line may move from the plot's left edge up to the minimum gap before
                // the end line, so the range never inverts.
                if (StartSubsetLineDragging)
                {
                    if ((e.X >= plt.Left) && (e.X < (m_SubsetEnd - subsetMinWidth)))
                    {
                        m_SubsetStart = e.X;
                        FocusValueChart.SetSubset(m_SubsetStart, m_SubsetEnd);

                        ArrayList[] source = FocusValueChart.GetData();
                        int BitCount = FocusValueChart.GetBitCount();
                        int width = FocusValueChart.GetDataCount();
                        // Re-running RePaint with the chart's own data remaps the new pixel
                        // position to indices and refreshes the open child windows.
                        RePaint(source, BitCount, width, m_Start);
                    }
                }
                else if (EndSubsetLineDragging)
                {
                    // Mirror of the start-line rule: the end line stays inside the plot and at
                    // least the minimum gap after the start line.
                    if ((e.X > (m_SubsetStart + subsetMinWidth)) && (e.X < plt.Right))
                    {
                        m_SubsetEnd = e.X;

                        FocusValueChart.SetSubset(m_SubsetStart, m_SubsetEnd);

                        ArrayList[] source = FocusValueChart.GetData();
                        int BitCount = FocusValueChart.GetBitCount();
                        int width = FocusValueChart.GetDataCount();
                        RePaint(source, BitCount, width, m_Start);
                    }
                }
            }
        }

        private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
        {
            if (!FocusValueChart.GetSubsetLinesVisible())
            {
                return;
            }

            Rectangle plt = FocusValueChart.GetPlotRect();

            StartSubsetLineDragging = false;
            EndSubsetLineDragging = false;

            // If the lines are within two pixels of each other, both flags can be set; MouseMove
            // tests the start flag first, so the start line is the one dragged.
            if ((e.Y >= plt.Top) && (e.Y <= plt.Bottom))
            {
                if ((e.X >= (m_SubsetStart - 1)) && (e.X <= (m_SubsetStart + 1)))
                {
                    StartSubsetLineDragging = true;
                }

                if ((e.X >= (m_SubsetEnd - 1)) && (e.X <= (m_SubsetEnd + 1)))
                {
                    EndSubsetLineDragging = true;
                }
            }
        }

        private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
        {
            if (!FocusValueChart.GetSubsetLinesVisible())
            {
                return;
            }

            StartSubsetLineDragging = false;
            EndSubsetLineDragging = false;
        }

        /// <summary>
        /// Public so other code can force a redraw; the event argument is unused, which is why null
        /// is passed everywhere. The chart always fills the whole panel.
        /// </summary>
        public void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            Rectangle r;
            r = new Rectangle();

            r.X = 0;
            r.Y = 0;
            r.Width = pictureBox1.Width;
            r.Height = pictureBox1.Height;

            FocusValueChart.SetClientRect(r);
            FocusValueChart.Draw();
        }

        private void FocusValueAll_ResizeBegin(object sender, EventArgs e)
        {
            pictureBox1_Paint(this, null);
        }

        private void FocusValueAll_Resize(object sender, EventArgs e)
        {
            // Drawing first updates the plot rectangle to the new size before the lines are
            // placed.
            pictureBox1_Paint(this, null);

            int dataCount = FocusValueChart.GetDataCount();
            Rectangle plt = FocusValueChart.GetPlotRect();
            int plotWidth = plt.Right - plt.Left;

            // Maps the stored sample indices back to pixels so the lines stay on the same samples.
            // For example, index 320 of 640 on a 400-pixel-wide plot lands at Left + 200.
            m_SubsetStart = plt.Left + (((m_SubsetDataStart * plotWidth) / dataCount));
            m_SubsetEnd = plt.Left + (((m_SubsetDataEnd * plotWidth) / dataCount));

            int count = FocusValueChart.GetDataCount();
            if (m_SubsetDataStart < 0)
            {
                m_SubsetDataStart = 0;
            }

            if (m_SubsetDataEnd >= count)
            {
                m_SubsetDataEnd = count - 1;
            }

            FocusValueChart.SetSubset(m_SubsetStart, m_SubsetEnd);
            pictureBox1_Paint(pictureBox1, null);
        }

        private void ToolButtonFocusValueRGB_Click(object sender, EventArgs e)
        {
            int BitCount = FocusValueChart.GetBitCount();
            int width = FocusValueChart.GetDataCount();

            // Replays the last data so RePaint reads the new checked state of the R, G and B
            // buttons into SetRGBEnable.
            RePaint(m_SourceBackup, BitCount, width, m_Start);
        }
    }
}
