/*
 * Plots hue, saturation and intensity values along a line of pixels and lets the user zoom into a
 * range of it. RePaint stores the source channels, sets up the chart axes and draws it at once. It
 * then turns the two subset-line pixel positions into data indices and, while the zoom button is
 * checked, sends that slice to a separate HsiConversionPart window. Mouse handlers drag the subset
 * lines and call RePaint again, and Resize maps the stored indices back to pixels. Load and
 * FormClosing restore and save the window bounds through ViewDevice's registry helpers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ViewCreatorPro;

public class HsiConversionAll : Form
{
	private IContainer components;

	public ToolStripButton ToolButtonHsiConversionH;

	private Panel pictureBox1;

	private ToolStripSeparator toolStripSeparator2;

	public ToolStripButton ToolButtonHsiConversionS;

	private ToolStripSeparator toolStripSeparator1;

	private ToolStrip toolStrip1;

	public ToolStripButton ToolButtonHsiConversionPart;

	public ToolStripButton ToolButtonHsiConversionI;

	/// <summary>
	/// Pixel x positions of the two subset lines in the panel; equal values (both zero after Load)
	/// mean no range has been chosen yet.
	/// </summary>
	private int m_SubsetStart;

	private int m_SubsetEnd;

	/// <summary>
	/// Data indices matching the subset lines, clamped to the data; Resize uses them to place the
	/// lines again after the plot rectangle changes.
	/// </summary>
	private int m_SubsetDataStart;

	private int m_SubsetDataEnd;

	/// <summary>
	/// X-axis value of the first sample, added to the subset start index so the zoom window's axis
	/// keeps the full line's numbering.
	/// </summary>
	private int m_Start;

	private ArrayList[] m_SourceBackup = new ArrayList[3];

	public bool StartSubsetLineDragging;

	public bool EndSubsetLineDragging;

	public PolyChart HsiConversionChart = new PolyChart();

	public HsiConversionPart FormHsiConversionPart;

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	private void InitializeComponent()
	{
		ComponentResourceManager resources = new ComponentResourceManager(typeof(HsiConversionAll));
		this.ToolButtonHsiConversionH = new System.Windows.Forms.ToolStripButton();
		this.pictureBox1 = new System.Windows.Forms.Panel();
		this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
		this.ToolButtonHsiConversionS = new System.Windows.Forms.ToolStripButton();
		this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		this.toolStrip1 = new System.Windows.Forms.ToolStrip();
		this.ToolButtonHsiConversionPart = new System.Windows.Forms.ToolStripButton();
		this.ToolButtonHsiConversionI = new System.Windows.Forms.ToolStripButton();
		this.toolStrip1.SuspendLayout();
		base.SuspendLayout();
		this.ToolButtonHsiConversionH.Checked = true;
		this.ToolButtonHsiConversionH.CheckOnClick = true;
		this.ToolButtonHsiConversionH.CheckState = System.Windows.Forms.CheckState.Checked;
		this.ToolButtonHsiConversionH.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.ToolButtonHsiConversionH.Image = (System.Drawing.Image)resources.GetObject("ToolButtonHsiConversionH.Image");
		this.ToolButtonHsiConversionH.ImageTransparentColor = System.Drawing.Color.Purple;
		this.ToolButtonHsiConversionH.Name = "ToolButtonHsiConversionH";
		this.ToolButtonHsiConversionH.Size = new System.Drawing.Size(33, 33);
		this.ToolButtonHsiConversionH.Text = "Show/Hide Hue Values";
		this.ToolButtonHsiConversionH.Click += new System.EventHandler(ToolButtonHsiConversionHSI_Click);
		this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
		this.pictureBox1.ForeColor = System.Drawing.Color.White;
		this.pictureBox1.Location = new System.Drawing.Point(0, 36);
		this.pictureBox1.Name = "pictureBox1";
		this.pictureBox1.Size = new System.Drawing.Size(392, 330);
		this.pictureBox1.TabIndex = 3;
		this.pictureBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(pictureBox1_MouseDown);
		this.pictureBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(pictureBox1_MouseMove);
		this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(pictureBox1_Paint);
		this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(pictureBox1_MouseUp);
		this.toolStripSeparator2.Name = "toolStripSeparator2";
		this.toolStripSeparator2.Size = new System.Drawing.Size(6, 36);
		this.ToolButtonHsiConversionS.Checked = true;
		this.ToolButtonHsiConversionS.CheckOnClick = true;
		this.ToolButtonHsiConversionS.CheckState = System.Windows.Forms.CheckState.Checked;
		this.ToolButtonHsiConversionS.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.ToolButtonHsiConversionS.Image = (System.Drawing.Image)resources.GetObject("ToolButtonHsiConversionS.Image");
		this.ToolButtonHsiConversionS.ImageTransparentColor = System.Drawing.Color.Purple;
		this.ToolButtonHsiConversionS.Name = "ToolButtonHsiConversionS";
		this.ToolButtonHsiConversionS.Size = new System.Drawing.Size(33, 33);
		this.ToolButtonHsiConversionS.Text = "Show/Hide Saturation Values";
		this.ToolButtonHsiConversionS.Click += new System.EventHandler(ToolButtonHsiConversionHSI_Click);
		this.toolStripSeparator1.Name = "toolStripSeparator1";
		this.toolStripSeparator1.Size = new System.Drawing.Size(6, 36);
		this.toolStrip1.ImageScalingSize = new System.Drawing.Size(29, 29);
		this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[6] { this.ToolButtonHsiConversionPart, this.toolStripSeparator1, this.toolStripSeparator2, this.ToolButtonHsiConversionH, this.ToolButtonHsiConversionS, this.ToolButtonHsiConversionI });
		this.toolStrip1.Location = new System.Drawing.Point(0, 0);
		this.toolStrip1.Name = "toolStrip1";
		this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
		this.toolStrip1.Size = new System.Drawing.Size(392, 36);
		this.toolStrip1.TabIndex = 2;
		this.toolStrip1.Text = "toolStrip1";
		this.ToolButtonHsiConversionPart.CheckOnClick = true;
		this.ToolButtonHsiConversionPart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.ToolButtonHsiConversionPart.Image = (System.Drawing.Image)resources.GetObject("ToolButtonHsiConversionPart.Image");
		this.ToolButtonHsiConversionPart.ImageTransparentColor = System.Drawing.Color.Lime;
		this.ToolButtonHsiConversionPart.Name = "ToolButtonHsiConversionPart";
		this.ToolButtonHsiConversionPart.Size = new System.Drawing.Size(33, 33);
		this.ToolButtonHsiConversionPart.Text = "Zoom In";
		this.ToolButtonHsiConversionPart.Click += new System.EventHandler(ToolButtonHsiConversionPart_Click);
		this.ToolButtonHsiConversionI.Checked = true;
		this.ToolButtonHsiConversionI.CheckOnClick = true;
		this.ToolButtonHsiConversionI.CheckState = System.Windows.Forms.CheckState.Checked;
		this.ToolButtonHsiConversionI.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
		this.ToolButtonHsiConversionI.Image = (System.Drawing.Image)resources.GetObject("ToolButtonHsiConversionI.Image");
		this.ToolButtonHsiConversionI.ImageTransparentColor = System.Drawing.Color.Purple;
		this.ToolButtonHsiConversionI.Name = "ToolButtonHsiConversionI";
		this.ToolButtonHsiConversionI.Size = new System.Drawing.Size(33, 33);
		this.ToolButtonHsiConversionI.Text = "Show/Hide Intensity Values";
		this.ToolButtonHsiConversionI.Click += new System.EventHandler(ToolButtonHsiConversionHSI_Click);
		base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
		base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		base.ClientSize = new System.Drawing.Size(392, 366);
		base.Controls.Add(this.pictureBox1);
		base.Controls.Add(this.toolStrip1);
		base.DoubleBuffered = true;
		base.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
		base.MaximizeBox = false;
		base.MaximumSize = new System.Drawing.Size(400, 400);
		base.MinimizeBox = false;
		base.MinimumSize = new System.Drawing.Size(400, 400);
		base.Name = "HsiConversionAll";
		this.Text = "HsiConversionAll";
		base.ResizeBegin += new System.EventHandler(HsiConversionAll_ResizeBegin);
		base.Resize += new System.EventHandler(HsiConversionAll_Resize);
		base.FormClosing += new System.Windows.Forms.FormClosingEventHandler(HsiConversionAll_FormClosing);
		base.Load += new System.EventHandler(HsiConversionAll_Load);
		this.toolStrip1.ResumeLayout(false);
		this.toolStrip1.PerformLayout();
		base.ResumeLayout(false);
		base.PerformLayout();
	}

	public HsiConversionAll()
	{
		InitializeComponent();
		base.StartPosition = FormStartPosition.CenterParent;
		base.TopMost = true;
		StartSubsetLineDragging = false;
		EndSubsetLineDragging = false;
	}

	public void RePaint(ArrayList[] source, int BitCount, int width)
	{
		RePaint(source, BitCount, width, 0);
	}

	public void RePaint(ArrayList[] source, int BitCount, int width, int start)
	{
		m_SourceBackup = source;
		m_Start = start;
		// When channels 0 and 1 are both empty, the toggle buttons are hidden and all three chart
		// channels are enabled regardless of button state.
		if (source[0].Count == 0 && source[1].Count == 0)
		{
			ToolButtonHsiConversionH.Visible = false;
			ToolButtonHsiConversionS.Visible = false;
			ToolButtonHsiConversionI.Visible = false;
			toolStripSeparator1.Visible = false;
			toolStripSeparator2.Visible = false;
			HsiConversionChart.SetRGBEnable(true, true, true);
		}
		else
		{
			ToolButtonHsiConversionH.Visible = true;
			ToolButtonHsiConversionS.Visible = true;
			ToolButtonHsiConversionI.Visible = true;
			toolStripSeparator1.Visible = true;
			toolStripSeparator2.Visible = true;
			HsiConversionChart.SetRGBEnable(ToolButtonHsiConversionH.Checked, ToolButtonHsiConversionS.Checked, ToolButtonHsiConversionI.Checked);
		}
		HsiConversionChart.SetData(source);
		HsiConversionChart.SetBitCount(BitCount);
		HsiConversionChart.SetDataCount(width);
		HsiConversionChart.SetXAxisMin(start);
		HsiConversionChart.SetXAxisMax(start + width - 1);
		MainForm mForm = (MainForm)Control.FromHandle(MainForm.MainformHandle);
		HsiConversionChart.SetYAxisMin(0);
		HsiConversionChart.SetYAxisMax(mForm.CurrentDevice.g_nHSIMaxValue);
		// Draws first, then reads the plot rectangle used for the pixel-to-index conversion below.
		pictureBox1_Paint(this, null);
		Rectangle rect = HsiConversionChart.GetPlotRect();
		// With no range chosen, the default covers the left half of the plot.
		if (m_SubsetStart == m_SubsetEnd)
		{
			m_SubsetStart = rect.Left;
			m_SubsetEnd = rect.Left + (rect.Right - rect.Left) / 2;
		}
		// Pixel-to-index conversion, skipped for a zero-width plot: a plot from x=50 to 350 with
		// 600 samples and lines at 50 and 200 gives indices 0*600/300=0 and 150*600/300=300.
		if (rect.Right - rect.Left != 0)
		{
			m_SubsetDataStart = (m_SubsetStart - rect.Left) * HsiConversionChart.GetDataCount() / (rect.Right - rect.Left);
			m_SubsetDataEnd = (m_SubsetEnd - rect.Left) * HsiConversionChart.GetDataCount() / (rect.Right - rect.Left);
			int count = HsiConversionChart.GetDataCount();
			if (m_SubsetDataStart < 0)
			{
				m_SubsetDataStart = 0;
			}
			if (m_SubsetDataEnd >= count)
			{
				m_SubsetDataEnd = count - 1;
			}
		}
		if (ToolButtonHsiConversionPart.Checked)
		{
			// Each non-empty channel is copied from the start index to its end; the zoom chart
			// gets subsetWidth (301 in the example) as its count and m_SubsetDataStart + m_Start
			// as its first x value.
			int subsetWidth = m_SubsetDataEnd - m_SubsetDataStart + 1;
			ArrayList[] subset = new ArrayList[3];
			for (int ch = 0; ch < 3; ch++)
			{
				subset[ch] = new ArrayList();
			}
			for (int ch = 0; ch < 3; ch++)
			{
				if (source[ch].Count != 0)
				{
					for (int j = m_SubsetDataStart; j < source[ch].Count; j++)
					{
						subset[ch].Add(source[ch][j]);
					}
				}
			}
			FormHsiConversionPart.RePaint(subset, BitCount, subsetWidth, m_SubsetDataStart + m_Start);
		}
	}

	private void HsiConversionAll_ResizeBegin(object sender, EventArgs e)
	{
		pictureBox1_Paint(this, null);
	}

	private void HsiConversionAll_FormClosing(object sender, FormClosingEventArgs e)
	{
		// The zoom window is closed and its button unchecked, then the main form's HSI button is
		// cleared and its 4 by 4 Transparent controls are hidden.
		if (ToolButtonHsiConversionPart.Checked)
		{
			ToolButtonHsiConversionPart.Checked = false;
			FormHsiConversionPart.Close();
		}
		((MainForm)Control.FromHandle(MainForm.MainformHandle)).ToolButtonHsiConversion.Checked = false;
		for (int i = 0; i < 4; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				((MainForm)Control.FromHandle(MainForm.MainformHandle)).Transparent[i, j].Visible = false;
			}
		}
		// The stored record is read first so its other fields are kept; left and top are floored
		// at 0, and width and height at MinimumSize.
		WindowsInfo windowsInfo = default(WindowsInfo);
		ViewDevice.ReadWindowRegistry(ref windowsInfo);
		windowsInfo.HsiConversionAllLeft = ((base.Left >= 0) ? base.Left : 0);
		windowsInfo.HsiConversionAllTop = ((base.Top >= 0) ? base.Top : 0);
		windowsInfo.HsiConversionAllWidth = ((base.Width >= base.MinimumSize.Width) ? base.Width : base.MinimumSize.Width);
		windowsInfo.HsiConversionAllHeight = ((base.Height >= base.MinimumSize.Height) ? base.Height : base.MinimumSize.Height);
		ViewDevice.SaveWindowRegistry(windowsInfo);
	}

	private void HsiConversionAll_Load(object sender, EventArgs e)
	{
		WindowsInfo info = default(WindowsInfo);
		ViewDevice.ReadWindowRegistry(ref info);
		base.Left = info.HsiConversionAllLeft;
		base.Top = info.HsiConversionAllTop;
		base.Width = info.HsiConversionAllWidth;
		base.Height = info.HsiConversionAllHeight;
		// The 0-360 Y range is only a starting value; RePaint replaces the maximum with the
		// device's g_nHSIMaxValue.
		HsiConversionChart.SetColorFormat(1);
		HsiConversionChart.SetHandle(pictureBox1.Handle);
		HsiConversionChart.SetYAxisMin(0);
		HsiConversionChart.SetYAxisMax(360);
		HsiConversionChart.SetYAxisGridCount(8);
		HsiConversionChart.SetTitle("HSI Value");
		HsiConversionChart.SetXLabel("Pixel");
		HsiConversionChart.SetYLabel("V\na\nl\nu\ne");
		// Zeroing both positions marks the range as unset, so the first RePaint or zoom click
		// picks the left-half default.
		m_SubsetStart = (m_SubsetEnd = 0);
		m_SubsetDataStart = (m_SubsetDataEnd = 0);
		HsiConversionChart.SetSubset(m_SubsetStart, m_SubsetEnd);
	}

	private void HsiConversionAll_Resize(object sender, EventArgs e)
	{
		pictureBox1_Paint(this, null);
		int dataWidth = HsiConversionChart.GetDataCount();
		Rectangle rect = HsiConversionChart.GetPlotRect();
		int width = rect.Right - rect.Left;
		// Index-to-pixel conversion, the inverse of RePaint's: with a 300-pixel plot starting at
		// x=50 and 600 samples, index 300 maps to 50 + 300*300/600 = 200.
		m_SubsetStart = rect.Left + m_SubsetDataStart * width / dataWidth;
		m_SubsetEnd = rect.Left + m_SubsetDataEnd * width / dataWidth;
		int count = HsiConversionChart.GetDataCount();
		if (m_SubsetDataStart < 0)
		{
			m_SubsetDataStart = 0;
		}
		if (m_SubsetDataEnd >= count)
		{
			m_SubsetDataEnd = count - 1;
		}
		HsiConversionChart.SetSubset(m_SubsetStart, m_SubsetEnd);
		pictureBox1_Paint(pictureBox1, null);
	}

	/// <summary>
	/// The event arguments are unused, so other handlers call this directly to size the chart to
	/// the panel and redraw it.
	/// </summary>
	public void pictureBox1_Paint(object sender, PaintEventArgs e)
	{
		Rectangle rect = default(Rectangle);
		rect.X = 0;
		rect.Y = 0;
		rect.Width = pictureBox1.Width;
		rect.Height = pictureBox1.Height;
		HsiConversionChart.SetClientRect(rect);
		HsiConversionChart.Draw();
	}

	private void pictureBox1_MouseDown(object sender, MouseEventArgs e)
	{
		if (!HsiConversionChart.GetSubsetLinesVisible())
		{
			return;
		}
		Rectangle rect = HsiConversionChart.GetPlotRect();
		StartSubsetLineDragging = false;
		// A press inside the plot's vertical span and within one pixel of a line starts dragging
		// that line; a press near both lines sets both flags.
		if (e.Y >= rect.Top && e.Y <= rect.Bottom)
		{
			if (e.X >= m_SubsetStart - 1 && e.X <= m_SubsetStart + 1)
			{
				StartSubsetLineDragging = true;
			}
			if (e.X >= m_SubsetEnd - 1 && e.X <= m_SubsetEnd + 1)
			{
				EndSubsetLineDragging = true;
			}
		}
	}

	private void pictureBox1_MouseMove(object sender, MouseEventArgs e)
	{
		if (!HsiConversionChart.GetSubsetLinesVisible())
		{
			return;
		}
		Rectangle rect = HsiConversionChart.GetPlotRect();
		if (e.Y >= rect.Top && e.Y <= rect.Bottom)
		{
			if (e.X >= m_SubsetStart - 1 && e.X <= m_SubsetStart + 1 || (e.X >= m_SubsetEnd - 1 && e.X <= m_SubsetEnd + 1))
			{
				base.Cursor = Cursors.VSplit;
			}
			else
			{
				base.Cursor = Cursors.Default;
			}
		}
		else
		{
			base.Cursor = Cursors.Default;
		}
		if (e.Y < rect.Top || e.Y > rect.Bottom)
		{
			return;
		}
		// The lines must stay at least five samples apart in pixels, with a floor of 2: a
		// 300-pixel plot with 60 samples gives 25, and with 600 samples gives 2.
		int subsetMinWidth = (rect.Right - rect.Left) * 5 / HsiConversionChart.GetDataCount();
		if (subsetMinWidth < 2)
		{
			subsetMinWidth = 2;
		}
		// The start line moves only between the plot's left edge and the end line minus the gap,
		// and takes precedence over the end line; each accepted move reruns RePaint with the
		// chart's own data so the indices and the zoom window follow.
		if (StartSubsetLineDragging)
		{
			if (e.X >= rect.Left && e.X < m_SubsetEnd - subsetMinWidth)
			{
				m_SubsetStart = e.X;
				HsiConversionChart.SetSubset(m_SubsetStart, m_SubsetEnd);
				ArrayList[] source = HsiConversionChart.GetData();
				int BitCount = HsiConversionChart.GetBitCount();
				int width = HsiConversionChart.GetDataCount();
				RePaint(source, BitCount, width, m_Start);
			}
		}
		else if (EndSubsetLineDragging && e.X > m_SubsetStart + subsetMinWidth && e.X < rect.Right)
		{
			m_SubsetEnd = e.X;
			HsiConversionChart.SetSubset(m_SubsetStart, m_SubsetEnd);
			ArrayList[] source = HsiConversionChart.GetData();
			int BitCount = HsiConversionChart.GetBitCount();
			int width = HsiConversionChart.GetDataCount();
			RePaint(source, BitCount, width, m_Start);
		}
	}

	private void pictureBox1_MouseUp(object sender, MouseEventArgs e)
	{
		if (HsiConversionChart.GetSubsetLinesVisible())
		{
			StartSubsetLineDragging = false;
			EndSubsetLineDragging = false;
		}
	}

	private void ToolButtonHsiConversionHSI_Click(object sender, EventArgs e)
	{
		// Redraws the last source so the chart's enabled channels match the buttons' Checked
		// states.
		int BitCount = HsiConversionChart.GetBitCount();
		int width = HsiConversionChart.GetDataCount();
		RePaint(m_SourceBackup, BitCount, width, m_Start);
	}

	private void ToolButtonHsiConversionPart_Click(object sender, EventArgs e)
	{
		// Checking computes the same default range and slice as RePaint, shows the subset lines
		// and opens a new HsiConversionPart; unchecking hides the lines and closes that window.
		if (ToolButtonHsiConversionPart.Checked)
		{
			Rectangle rect = HsiConversionChart.GetPlotRect();
			if (m_SubsetStart == m_SubsetEnd)
			{
				m_SubsetStart = rect.Left;
				m_SubsetEnd = rect.Left + (rect.Right - rect.Left) / 2;
				m_SubsetDataStart = (m_SubsetStart - rect.Left) * HsiConversionChart.GetDataCount() / (rect.Right - rect.Left);
				m_SubsetDataEnd = (m_SubsetEnd - rect.Left) * HsiConversionChart.GetDataCount() / (rect.Right - rect.Left);
				int count = HsiConversionChart.GetDataCount();
				if (m_SubsetDataStart < 0)
				{
					m_SubsetDataStart = 0;
				}
				if (m_SubsetDataEnd >= count)
				{
					m_SubsetDataEnd = count - 1;
				}
			}
			int subsetWidth = m_SubsetDataEnd - m_SubsetDataStart + 1;
			int BitCount = HsiConversionChart.GetBitCount();
			ArrayList[] source = HsiConversionChart.GetData();
			ArrayList[] subset = new ArrayList[3];
			for (int ch = 0; ch < 3; ch++)
			{
				subset[ch] = new ArrayList();
			}
			for (int ch = 0; ch < 3; ch++)
			{
				if (source[ch].Count != 0)
				{
					for (int j = m_SubsetDataStart; j < source[ch].Count; j++)
					{
						subset[ch].Add(source[ch][j]);
					}
				}
			}
			HsiConversionChart.SetSubset(m_SubsetStart, m_SubsetEnd);
			HsiConversionChart.ShowSubsetLines(true);
			pictureBox1_Paint(this, null);
			FormHsiConversionPart = new HsiConversionPart();
			FormHsiConversionPart.RePaint(subset, BitCount, subsetWidth, m_SubsetDataStart + m_Start);
			FormHsiConversionPart.Show();
		}
		else
		{
			HsiConversionChart.ShowSubsetLines(false);
			FormHsiConversionPart.Close();
		}
	}
}
