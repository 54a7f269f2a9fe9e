using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;

namespace ViewCreatorPro
{
    /// <summary>
    /// Single-polygon chart to draw RGB series data
    /// </summary>
    public class PolyChart
    {
        #region Function Prototypes
        /// <summary>
        /// Constructor
        /// </summary>
        public PolyChart()
        {
            m_hWnd = IntPtr.Zero;
            m_ClientRect.X = 0;
            m_ClientRect.Y = 0;
            m_ClientRect.Width = 100;
            m_ClientRect.Height = 100;

            m_TextColor = Color.White;
            m_BackColor = Color.Black;
            m_SeriesColor = Color.Red;
            m_BoxColor = Color.White;

            m_YAxisGridCount = 4;

            m_YAxisMax = 100;
            m_YAxisMin = 0;

            m_XAxisMax = 10;
            m_XAxisMin = 0;

            m_DataSource = IntPtr.Zero;
            for (int i = 0; i < 3; i++)
            {
                m_Data[i] = new ArrayList();
            }
            m_DataCount = 10;
            m_Title = "";
            m_XLabel = "";
            m_YLabel = "";

            m_SubsetStart = 0;
            m_SubsetEnd = 0;
            m_ShowSubsetLines = false;

            m_RGBEnable[0] = true;
            m_RGBEnable[1] = true;
            m_RGBEnable[2] = true;
        }

        /// <summary>
        /// Transform coordinate from data to client
        /// </summary>
        /// <param name="x">Original X, transform X</param>
        /// <param name="y">Original Y, transform Y</param>
        private void TransformCoordinate(
            ref int x, 
            ref int y)
        {
            // X spacing spreads m_DataCount points across the full plot width, so point 0 lands on
            // the left edge and point m_DataCount-1 on the right. Example: a 400-pixel-wide plot
            // with 101 points gives a factor of 4.0, so point 25 sits 100 pixels right of Left.
            // m_DataCount must be at least 2 or the divisor is zero; Draw only calls this when
            // m_DataCount > 2.
            double factor = Convert.ToDouble(m_PlotRect.Right - m_PlotRect.Left) / Convert.ToDouble(m_DataCount - 1);
            x = m_PlotRect.Left + (int)(x * factor);
            // Y is scaled with integer arithmetic and flipped so m_YAxisMin sits on Bottom and
            // m_YAxisMax on Top. Example: min 0, max 255, plot 200 high, value 128 gives
            // 128*200/255 = 100, so y = Bottom - 100. The multiply runs before the divide, so a
            // large value times the plot height must still fit in an int.
            y = m_PlotRect.Bottom - (y - m_YAxisMin) * (m_PlotRect.Bottom - m_PlotRect.Top) / (m_YAxisMax - m_YAxisMin);
        }

        /// <summary>
        /// Draw the image
        /// </summary>
        public void Draw()
        {
            // Without a handle there is no control to paint on, so the whole draw is skipped and
            // m_PlotRect keeps its last layout.
            if (m_hWnd == IntPtr.Zero)
            {
                return;
            }

            int i;
            int hMargin = 10;
            int vMargin = 10;
            int hGap = 10;
            int vGap = 10;
            int titleHeight = 0;
            int xLabelHeight = 0;
            int yLabelWidth = 0;
            int yLabelHeight = 0;
            int yAxisLabelWidth = 0;
            int yAxisLabelHeight = 0;

            Panel panel = new Panel();
            // The handle has to belong to a Panel in this process; any other control makes the
            // cast throw.
            panel = (Panel)(Control.FromHandle(m_hWnd));
            // This graphics object draws straight onto the panel, so whatever is drawn is lost at
            // the panel's next repaint unless Draw is called again.
            Graphics g = panel.CreateGraphics();
            g.Clear(m_BackColor);

            // Setup drawing resources 
            Pen pen;
            SolidBrush brsh;
            RectangleF rcf = new RectangleF();
            Font font = new Font("Arial", 9);
            StringFormat sf = new StringFormat();
            SizeF szf = new SizeF();

            // Draw the border
            Color color = m_TextColor;
            Brush brush = new SolidBrush(color);
            brsh = new SolidBrush(color);
            pen = new Pen(color, 1);
            pen.DashStyle = DashStyle.Solid;
            g.DrawRectangle(pen, m_ClientRect);

            sf.Alignment = StringAlignment.Center;
            // Draw title
            if (m_Title.Length > 0)
            {
                rcf.X = m_ClientRect.Left;
                // The title's vertical offset uses the horizontal margin, which works only while
                // both margins are equal.
                rcf.Y = m_ClientRect.Top + hMargin;
                rcf.Width = m_ClientRect.Width;
                rcf.Height = m_ClientRect.Height;
                g.DrawString(m_Title, font, brsh, rcf, sf);

                szf = g.MeasureString(m_Title, font);
                titleHeight = (int)szf.Height;
                titleHeight += vGap;
            }

            // Calculate the Y-aaxis labels
            int yAxisLabelCount = m_YAxisGridCount + 1;
            // A grid count of 0 or 1 still gets two labels, bottom and top, so the divisions below
            // are by the steps between labels, never by zero.
            if (m_YAxisGridCount <= 1)
            {
                yAxisLabelCount = 2;
            }
            for (i = 0; i < yAxisLabelCount; i++)
            {
                // This pass only measures label text to find the widest and tallest label, which
                // sets the left gutter. It measures offsets from m_YAxisMin rather than the values
                // drawn later, so the width taken for negative labels can differ.
                int val = i * (m_YAxisMax - m_YAxisMin) / (yAxisLabelCount - 1);
                string str = val.ToString();
                rcf.Y += 20;

                szf = g.MeasureString(str, font);
                int width = (int)szf.Width;
                int height = (int)szf.Height;

                if (width > yAxisLabelWidth)
                {
                    yAxisLabelWidth = width;
                }

                if (height > yAxisLabelHeight)
                {
                    yAxisLabelHeight = height;
                }
            }

            // Draw the X-axis label
            if (m_XLabel.Length > 0)
            {
                szf = g.MeasureString(m_XLabel, font);
                xLabelHeight = (int)szf.Height;
                xLabelHeight += vGap;
            }

            // Draw the Y-axis label
            if (m_YLabel.Length > 0)
            {
                szf = g.MeasureString(m_YLabel, font);
                yLabelWidth = (int)szf.Width;
                yLabelWidth += hGap;
                yLabelHeight = (int)szf.Height;
            }

            // Setup plot area coordinates
            m_PlotRect.X = m_ClientRect.Left + hMargin + yLabelWidth + yAxisLabelWidth;
            m_PlotRect.Y = m_ClientRect.Top + vMargin + titleHeight;
            m_PlotRect.Width = m_ClientRect.Right - hMargin - m_PlotRect.Left;
            m_PlotRect.Height = m_ClientRect.Bottom - vMargin - xLabelHeight - m_PlotRect.Top;

            // Draw X-axis label
            if (m_XLabel.Length > 0)
            {
                rcf.X = m_PlotRect.Left;
                // The X label sits in the strip reserved at the bottom. Adding vGap back pushes
                // the text below the spacing that xLabelHeight already includes.
                rcf.Y = m_ClientRect.Bottom - vMargin - xLabelHeight + vGap;
                rcf.Width = m_PlotRect.Width;
                rcf.Height = m_ClientRect.Bottom - rcf.Top;
                g.DrawString(m_XLabel, font, brsh, rcf, sf);
            }

            // Draw the X-axis labels
            string xAxisText = m_XAxisMin.ToString();
            rcf.X = m_PlotRect.Left;
            rcf.Y = m_PlotRect.Bottom;
            // The X-axis end labels are drawn with the rectangle height left over from earlier
            // steps, and the minimum is drawn without a format so it starts at the left edge of
            // the plot.
            g.DrawString(xAxisText, font, brsh, rcf);

            xAxisText = m_XAxisMax.ToString();
            rcf.Width = m_PlotRect.Width;
            rcf.Y = m_PlotRect.Bottom;
            // Far alignment right-aligns the maximum label against the right edge of the plot.
            sf.Alignment = StringAlignment.Far;
            g.DrawString(xAxisText, font, brsh, rcf, sf);

            if (m_YLabel.Length > 0)
            {
                rcf.X = m_ClientRect.Left + hMargin;
                rcf.Y = m_PlotRect.Top + (m_PlotRect.Bottom - m_PlotRect.Top - yLabelHeight) / 2;
                rcf.Width = m_ClientRect.Right - rcf.Left;
                rcf.Height = m_PlotRect.Bottom - rcf.Top;
                sf.Alignment = StringAlignment.Near;
                g.DrawString(m_YLabel, font, brsh, rcf, sf);
            }

            pen.Dispose();
            pen = new Pen(color, 1);
            pen.DashStyle = DashStyle.Dot;
            rcf.X = m_ClientRect.Left;
            rcf.Width = hMargin + yLabelWidth + yAxisLabelWidth;

            // Draw Y-axis labels and Y-axis grids
            for (i = 0; i < yAxisLabelCount; i++)
            {
                // Label rows are spaced with integer division, so positions can drift by a pixel
                // when the plot height is not a multiple of the grid count.
                rcf.Y = m_PlotRect.Bottom - (i * (m_PlotRect.Bottom - m_PlotRect.Top) / (yAxisLabelCount - 1));

                // Draw grid 
                if (i != 0 && i != yAxisLabelCount - 1)
                {
                    g.DrawLine(pen, m_PlotRect.Left, rcf.Top, m_PlotRect.Right, rcf.Top);
                }

                // Draw the axis label
                int val = m_YAxisMin + (i * (m_YAxisMax - m_YAxisMin) / (yAxisLabelCount - 1));
                // Moving the rectangle up by half a label height centres the text on its grid
                // line.
                rcf.Y -= yAxisLabelHeight / 2;
                string str = val.ToString();
                sf.Alignment = StringAlignment.Far;
                // NoClip lets label text draw past the narrow label rectangle instead of being cut
                // off.
                sf.FormatFlags = StringFormatFlags.NoClip;
                g.DrawString(str, font, brsh, rcf, sf);
            }

            // Draw the plot border
            pen.Dispose();
            pen = new Pen(m_BoxColor, 1);
            pen.DashStyle = DashStyle.Solid;
            g.DrawRectangle(pen, m_PlotRect);

            for (int rgb = 0; rgb < 3; rgb++)
            {
                // Draw the series
                if ((m_DataCount > 2) && (m_Data[rgb].Count != 0) && m_RGBEnable[rgb])
                {
                    // Index 0 is drawn as the blue channel, 1 as green and 2 as red, matching the
                    // order SetRGBEnable uses. Colour format 2 swaps in a different palette. This
                    // overwrites the series colour set through SetSeriesColor.
                    if (rgb == 0)
                    {
                        if (m_ColorFormat == 2)
                        {
                            m_SeriesColor = Color.Orange;
                        }
                        else
                        {
                            m_SeriesColor = Color.Blue;
                        }
                    }
                    else if (rgb == 1)
                    {
                        if (m_ColorFormat == 2)
                        {
                            m_SeriesColor = Color.DarkTurquoise;
                        }
                        else
                        {
                            m_SeriesColor = Color.Green;
                        }
                    }
                    else
                    {
                        if (m_ColorFormat == 2)
                        {
                            m_SeriesColor = Color.Gainsboro;
                        }
                        else
                        {
                            m_SeriesColor = Color.Red;
                        }
                    }

                    pen.Dispose();
                    pen = new Pen(m_SeriesColor, 1);
                    pen.DashStyle = DashStyle.Solid;

                    int x = 0;
                    // Points are stored as boxed ints and only unbox to int; any other element
                    // type throws InvalidCastException.
                    int y = (int)(m_Data[rgb])[x];
                    TransformCoordinate(ref x, ref y);
                    int preX = x;
                    int preY = y;

                    // Draw the series line
                    for (i = 1; i < m_DataCount; i++)
                    {
                        x = i;
                        y = (int)(m_Data[rgb])[x];
                        TransformCoordinate(ref x, ref y);
                        g.DrawLine(pen, preX, preY, x, y);
                        preX = x;
                        preY = y;
                    }

                    // Draw subset lines
                    if (m_ShowSubsetLines)
                    {
                        pen.Dispose();
                        pen = new Pen(Color.Lime, 1);
                        pen.DashStyle = DashStyle.Solid;

                        int istart;
                        if (m_SubsetStart < m_PlotRect.Left)
                        {
                            istart = m_PlotRect.Left;
                        }
                        else
                        {
                            istart = m_SubsetStart;
                        }

                        int iend;
                        if (m_SubsetEnd < m_PlotRect.Left)
                        {
                            iend = m_PlotRect.Left;
                        }
                        else
                        {
                            iend = m_SubsetEnd;
                        }

                        // If end is less than start the width is negative, and then GDI+ draws
                        // nothing.
                        g.DrawRectangle(pen, istart, m_PlotRect.Top, iend - istart, m_PlotRect.Bottom - m_PlotRect.Top);
                    }
                }
            }
            pen.Dispose();
            font.Dispose();
            brush.Dispose();
            brsh.Dispose();
            sf.Dispose();
            g.Dispose();
            g = null;
        }
        #endregion

        #region Properties Prototypes
        /// <summary>
        /// Sets the title
        /// </summary>
        /// <param name="title">The title</param>
        public void SetTitle(string title) { m_Title = title; }

        /// <summary>
        /// Sets the X label
        /// </summary>
        /// <param name="label">The label</param>
        public void SetXLabel(string label) { m_XLabel = label; }

        /// <summary>
        /// Sets the Y label
        /// </summary>
        /// <param name="label">The label</param>
        public void SetYLabel(string label) { m_YLabel = label; }

        /// <summary>
        /// Sets the window handle
        /// </summary>
        /// <param name="hWnd">The HWND of window</param>
        public void SetHandle(IntPtr hWnd) 
        {
            if (hWnd == IntPtr.Zero)
            {
                return;
            }
            m_hWnd = hWnd; 
        }

        /// <summary>
        /// Sets the client rectangle
        /// </summary>
        /// <param name="rect">The client rectangle</param>
        public void SetClientRect(Rectangle rect) 
        {
            // An empty rectangle is ignored so the chart keeps its last usable area.
            if (rect == Rectangle.Empty)
            {
                return;
            }
            m_ClientRect = rect; 
        }

        /// <summary>
        /// Sets the text color
        /// </summary>
        /// <param name="color">The color for text</param>
        public void SetTextColor(Color color) 
        {
            if (color == Color.Empty)
            {
                return;
            }
            m_TextColor = color; 
        }

        /// <summary>
        /// Sets the background color
        /// </summary>
        /// <param name="color">The color for background</param>
        public void SetBackColor(Color color) 
        {
            if (color == Color.Empty)
            {
                return;
            }
            m_BackColor = color; 
        }

        /// <summary>
        /// Sets the series color
        /// </summary>
        /// <param name="color">The color for series</param>
        public void SetSeriesColor(Color color) 
        { 
            if (color == Color.Empty)
            {
                return;
            }
            m_SeriesColor = color; 
        }

        /// <summary>
        /// Sets the box color
        /// </summary>
        /// <param name="color">The color for the box</param>
        public void SetBoxColor(Color color) { 
            if (color == Color.Empty)
            {
                return;
            }
            m_BoxColor = color; 
        }

        /// <summary>
        /// Sets the grid count on Y-axis
        /// </summary>
        /// <param name="count">The grid count</param>
        public void SetYAxisGridCount(int count) { m_YAxisGridCount = count; }

        /// <summary>
        /// Sets the max value on the Y-axis
        /// </summary>
        /// <param name="max">Maximum value</param>
        public void SetYAxisMax(int max) 
        {
            // The max is rejected unless it is greater than the current min, so the Y range can
            // never become zero or negative, which would break the scaling division. Order
            // matters: to move both limits up, set the max first.
            if (m_YAxisMin >= max)
            {
                return;
            }
            m_YAxisMax = max; 
        }

        /// <summary>
        /// Sets the minimum value on the Y-axis
        /// </summary>
        /// <param name="min">Minimum value</param>
        public void SetYAxisMin(int min) { 
            // The min has to stay below the current max; to lower both limits, set the min first.
            if (min >= m_YAxisMax)
            {
                return;
            }
            m_YAxisMin = min; 
        }

        /// <summary>
        /// Sets the max value on the X-axis
        /// </summary>
        /// <param name="max">Maximum value</param>
        public void SetXAxisMax(int max) { m_XAxisMax = max; }

        /// <summary>
        /// Sets the minimum value on the X-axis
        /// </summary>
        /// <param name="min">Minimum value</param>
        public void SetXAxisMin(int min) { m_XAxisMin = min; }

        /// <summary>
        /// Sets the data source
        /// </summary>
        /// <param name="source">Data source</param>
        public void SetDataSource(IntPtr source) 
        { 
            if (source == IntPtr.Zero)
            {
                return;
            }
            m_DataSource = source; 
        }

        /// <summary>
        /// Sets the data 
        /// </summary>
        /// <param name="source">Data </param>
        public void SetData(ArrayList[] source) 
        { 
            // The array is shared by reference, not copied, and Draw expects it to hold three
            // lists.
            m_Data = source; 
        }

        /// <summary>
        /// Sets the data count
        /// </summary>
        /// <param name="count">The count</param>
        public void SetDataCount(int count) 
        {
            // Zero or negative counts are ignored so the X spacing keeps a positive divisor.
            if (count <= 0)
            {
                return;
            }
            m_DataCount = count; 
        }

        /// <summary>
        /// Sets the bit count
        /// </summary>
        /// <param name="BitCount">The count</param>
        public void SetBitCount(int BitCount)
        {
            m_BitCount = BitCount;
        }

        /// <summary>
        /// Sets the subset start and end points, in pixels
        /// </summary>
        /// <param name="start">Subset start pixel</param>
        /// <param name="end">Subset end pixel</param>
        public void SetSubset(int start, int end) 
        {
            m_SubsetStart = start;
            m_SubsetEnd = end;
        }

        /// <summary>
        /// The arguments are stored in reverse order: red goes to index 2 and blue to index 0, to
        /// match the series order used in Draw.
        /// </summary>
        public void SetRGBEnable(bool REnable, bool GEnable, bool BEnable)
        {
            m_RGBEnable[2] = REnable;
            m_RGBEnable[1] = GEnable;
            m_RGBEnable[0] = BEnable;
        }

        public bool[] GetRGBEnable()
        {
            // This returns the live array, so a caller who changes it also changes which channels
            // are drawn.
            return m_RGBEnable;
        }

        public void SetColorFormat(int colorformat)
        {
            m_ColorFormat = colorformat;
        }

        /// <summary>
        /// Shows or hides subset lines
        /// </summary>
        /// <param name="show">Show if true</param>
        public void ShowSubsetLines(bool show) { m_ShowSubsetLines = show; }


        /// <summary>
        /// Gets the client rectangle
        /// </summary>
        /// <returns>The rectangle</returns>
        public Rectangle GetClientRect() { return m_ClientRect; }

        /// <summary>
        /// Gets the text color
        /// </summary>
        /// <returns>The color</returns>
        public Color GetTextColor() { return m_TextColor; }

        /// <summary>
        /// Gets the background color
        /// </summary>
        /// <returns>The color</returns>
        public Color GetBackColor() { return m_BackColor; }

        /// <summary>
        /// Gets the series color
        /// </summary>
        /// <returns>The color</returns>
        public Color GetSeriesColor() { return m_SeriesColor; }

        /// <summary>
        /// Gets the count for a Y-axis grid
        /// </summary>
        /// <returns>The count for Y grid</returns>
        public int GetYAxisGridCount() { return m_YAxisGridCount; }

        /// <summary>
        /// Gets the max value for Y-axis
        /// </summary>
        /// <returns>The max value</returns>
        public int GetYAxisMax() { return m_YAxisMax; }

        /// <summary>
        /// Gets the min value for Y-axis
        /// </summary>
        /// <returns>The min value</returns>
        public int GetYAxisMin() { return m_YAxisMin; }

        /// <summary>
        /// Gets the max value for X-axis
        /// </summary>
        /// <returns>The max value</returns>
        public int GetXAxisMax() { return m_XAxisMax; }

        /// <summary>
        /// Gets the min value for X-axis
        /// </summary>
        /// <returns>The min value</returns>
        public int GetXAxisMin() { return m_XAxisMin; }

        /// <summary>
        /// Gets the specified data source
        /// </summary>
        /// <returns>The data source</returns>
        public IntPtr GetDataSource() { return m_DataSource; }

        /// <summary>
        /// Gets the data 
        /// </summary>
        /// <returns>The data array</returns>
        public ArrayList[] GetData() { return m_Data; }

        /// <summary>
        /// Gets the data count
        /// </summary>
        /// <returns>The count</returns>
        public int GetDataCount() { return m_DataCount; }

        /// <summary>
        /// Gets the bit count
        /// </summary>
        /// <returns>The count</returns>
        public int GetBitCount() { return m_BitCount; }

        /// <summary>
        /// Gets the subset start and end points
        /// </summary>
        /// <param name="start">The subset start</param>
        /// <param name="end">The subset end</param>
        public void GetSubSet(ref int start, ref int end) 
        {
            start = m_SubsetStart;
            end = m_SubsetEnd;
        }


        /// <summary>
        /// Gets the client rectangle of plot area
        /// </summary>
        /// <returns>The plot area rectangle</returns>
        public Rectangle GetPlotRect() { return m_PlotRect; }

        /// <summary>
        /// Checks if the subset lines are visible
        /// </summary>
        /// <returns>true for visible</returns>
        public bool GetSubsetLinesVisible() { return (m_ShowSubsetLines); }
        #endregion

	    #region Member Variables Prototypes
        // The HWND of Windows
        IntPtr m_hWnd;

        // Chart area
        Rectangle m_ClientRect = new Rectangle();

        // Plot rectangle
        Rectangle m_PlotRect = new Rectangle();

        // Plot series colors
        Color  m_TextColor;
        Color  m_BackColor;
        Color  m_SeriesColor;
        Color  m_BoxColor;

        // Grid params
        int m_YAxisGridCount;

        // Axis params
        int m_YAxisMax;
        int m_YAxisMin;
        int m_XAxisMax;
        int m_XAxisMin;

        // Data
        IntPtr m_DataSource;
        ArrayList[] m_Data = new ArrayList[3];
        bool[] m_RGBEnable = new bool[3];
        int m_ColorFormat = 1;
        int m_DataCount;
        int m_BitCount;

        // Captions
        string m_Title;
        string m_XLabel;
        string m_YLabel;

        int m_SubsetStart;
        int m_SubsetEnd;
        bool m_ShowSubsetLines;
	    #endregion 
    } // End of class
}
