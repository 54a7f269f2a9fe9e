/*
 * Runs the capture and display pipeline for the main form. ThreadProc waits on a set of handles
 * whose index names a port. For each frame it counts the frame, measures the capture rate and sets
 * that port's display event. DisplayThreadProc waits on those display events, picks the channel to
 * draw and sends a window message to the form's handle. DefWndProc handles that message: it fills
 * the status strip, draws the frame and refreshes the focus value, histogram and HSI charts for
 * the selected port and channel, and on the multiplexed path moves the crossbar to another input
 * that has a signal. The constructor allocates the view arrays, builds the adjustment controls,
 * and records the form handle, the counter frequency and the chart lists that DefWndProc clears
 * and refills.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.VisualBasic.Devices;
using System.Threading;


namespace ViewCreatorPro
{
    public partial class MainForm : System.Windows.Forms.Form
    {

        //---function name: DefWndProc
        //---parameter : m
        //---return : void
        //---description: receive messages from device for various purpose
        protected override void DefWndProc( ref System.Windows.Forms.Message m)
        {
            // WinForms passes messages the form's WndProc does not handle on to DefWndProc, so the
            // custom IDs sent by DisplayThreadProc end up in this switch. Each case reads its port
            // from WParam. Only the single-channel and WDM_RTV case also reads its channel from
            // LParam.
            switch(m.Msg)
            {
                #region //---Notify GUI to draw grabbed frame image...
                // Several bits are set in v_CurrentChannel, and the port's one decoder is shared
                // by its inputs in turn. The message's LParam is 0; this case ignores it and takes
                // the channel from the crossbar state instead.
                case DirectShow_MultiChannel:
                    int nSinglePort, nSingleChannel;
                    int[] nSingleRGB = new int[3];
                    
                    Point SingleCrossXY;
                    
                    // WParam carries the display thread's wait index i, which this case uses as
                    // the port.
                    nSinglePort			= (int)m.WParam;
                    nSingleChannel		= 0;
                    
                    // The channel drawn is the crossbar input the port is now set to.
                    // DisplayThreadProc sends this message only for odd v_DeviceType values, and
                    // the cast throws InvalidCastException if CurrentDevice is not a
                    // ViewDevice_DS.
                    nSingleChannel		= ((ViewDevice_DS)CurrentDevice).vd_crossbarNextChannel[nSinglePort];

                    // These three texts are refreshed on every multiplexed frame message, whatever
                    // its port, and always show the selected port Para_Depend_Port. The
                    // single-channel case below only updates them for the selected view.
                    ToolStripStatusFrames.Text			= "total : " + CurrentDevice.v_TotalFrame[Para_Depend_Port].ToString() + " frames";
                    // The custom format keeps two decimals, so a rate of 30 is shown as "30.00".
                    ToolStripCaptureFrameRate.Text		= "capture rate = " + CurrentDevice.v_CaptureFPS[Para_Depend_Port].ToString( "#.#0") + " fps";
                    ToolStripDisplayFrameRate.Text		= "display rate = " + CurrentDevice.v_DisplayFPS[Para_Depend_Port].ToString( "#.#0") + " fps";

                    // The sampled value and the statistics are shown only when this frame belongs
                    // to the selected port and channel and continuous grabbing is on. Other frames
                    // of the port are still drawn further down.
                    if (((nSinglePort == Para_Depend_Port) && (nSingleChannel == Para_Depend_Channel))
                        && (ToolButtonContinueGrab.Checked == true))
                    {
                        // While the focus cross is shown, the value is sampled at the cross
                        // position. Otherwise it is sampled at the view's stored image cursor
                        // coordinate.
                        if (ToolButtonFocusCross.Checked == true)
                        { 
                            SingleCrossXY = new Point(FocusCrossXPosition, FocusCrossYPosition);
                            nSingleRGB =  CurrentDevice.GetDataValue(Para_Depend_Port, Para_Depend_Channel, SingleCrossXY);
                        }
                        else
                        {
                            nSingleRGB = CurrentDevice.GetDataValue(Para_Depend_Port, Para_Depend_Channel, CurrentDevice.v_ImageCursorCoordinate[Para_Depend_Port, Para_Depend_Channel]);
                        }
                    
                        // Below 15 bits per pixel only component 0 is shown, as a single value
                        // such as "v = 128". At 15 bits and above the colour format chooses
                        // between YUV and RGB labels. The bit count is read for the message's port
                        // and the colour format for the selected port, and inside this branch both
                        // are the same port.
                        if (CurrentDevice.v_FrameInfo_BitCount[nSinglePort] < 15)
                        {   
                            ToolStripStatusValue.Text = "v = " + nSingleRGB[0].ToString();

                            // Each statistics line gives min, max, average and SD for one
                            // component. The first three come from a [port, ImageInfo index] array
                            // and the SD from a separate per-port array.
                            ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_R[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_G[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_B[Para_Depend_Port].ToString() 
                                                        + ")";
                        }
                        else if (CurrentDevice.v_FrameInfo_ColorFormat[Para_Depend_Port] >= (int)ImageInfo.MEDIASUBTYPE_YVYU)
                        {
                            // Colour formats at or above MEDIASUBTYPE_YVYU are shown as YUV. The
                            // sampled components are printed from index 2 down to 0, the same
                            // order the RGB branch uses.
                            ToolStripStatusValue.Text = "v = YUV(" + nSingleRGB[2].ToString()+ "," + nSingleRGB[1].ToString()+ "," + nSingleRGB[0].ToString() + ")";

                            // Y, U and V reuse the R, G and B statistics arrays in that order;
                            // only the labels differ from the RGB branch.
                            ToolStripStatisticsR.Text = "Y(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_R[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsG.Text = "U(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_G[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsB.Text = "V(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_B[Para_Depend_Port].ToString() 
                                                        + ")";
                        }
                        else
                        {   
                            // Element 2 is printed as R and element 0 as B, so the array from
                            // GetDataValue is read in reverse of the label order. For example {10,
                            // 20, 30} is shown as RGB(30,20,10).
                            ToolStripStatusValue.Text = "v = RGB(" + nSingleRGB[2].ToString()+ "," + nSingleRGB[1].ToString()+ "," + nSingleRGB[0].ToString() + ")";

                            ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_R[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_G[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_B[Para_Depend_Port].ToString() 
                                                        + ")";
                        }
                    
	                }

                    // Every multiplexed frame message draws its port and crossbar channel, whether
                    // or not that view is selected. The chart updates that follow apply only to
                    // the selected view.
                    CurrentDevice.Draw(nSinglePort, nSingleChannel, true);

                    
                    
                    #region // Draw Focus Value Line
                    // The focus value line is rebuilt on each selected frame while both the focus
                    // value button and continuous grab are on.
                    if (nSinglePort == Para_Depend_Port && nSingleChannel == Para_Depend_Channel)
                    {
                        if (ToolButtonFocusValue.Checked == true && ToolButtonContinueGrab.Checked == true)
                        {
                            // The three shared lists are emptied first. If the row then falls
                            // outside the frame, the chart is repainted empty instead of with the
                            // previous frame's data.
                            for(int i=0; i<3; i++)
                            {
                                if(FocusValueLine[i].Count !=0)
                                    FocusValueLine[i].Clear();
                            }

                            // FrameBitCount is passed by ref to GetFocusValueLineData before it
                            // reaches RePaint. When the row is out of range, RePaint gets the
                            // pixel bit count unchanged.
                            int FrameBitCount				= CurrentDevice.v_FrameInfo_BitCount[Para_Depend_Port];
                            // The sampled line spans the width of this view's tailored bitmap.
                            int FrameBmpWidth				= CurrentDevice.v_TailoredBmp[Para_Depend_Port, Para_Depend_Channel].Width;
                            int PosY						= FocusValueLineYPosition;

                            Point Pos						= new Point(0,0);
                            // The view origin (0,0) is mapped through TranslateCoordinate, and the
                            // X of the result is passed as the starting column of the line.
                            Point OriginalPos				= CurrentDevice.TranslateCoordinate(Para_Depend_Port, Para_Depend_Channel, Pos);

                            // The row must lie in [Top, Bottom) of the view's frame rectangle. The
                            // starting value of -1 falls outside it whenever Top is not negative,
                            // so no data is read and the lists stay empty.
                            if (PosY >= CurrentDevice.v_FrameRect[Para_Depend_Port, Para_Depend_Channel].Top && PosY < CurrentDevice.v_FrameRect[Para_Depend_Port, Para_Depend_Channel].Bottom)
                            {
                                CurrentDevice.GetFocusValueLineData(Para_Depend_Port, Para_Depend_Channel, OriginalPos.X, FrameBmpWidth, PosY, ref FocusValueLine, ref FrameBitCount);
                            }
            
                            // The background colour is set again before every repaint. RePaint
                            // also receives the frame rectangle's left edge.
                            FormFocusValueAll.FocusValueChart.SetBackColor(Color.DimGray);
                            FormFocusValueAll.RePaint(FocusValueLine, FrameBitCount, FrameBmpWidth, CurrentDevice.v_FrameRect[Para_Depend_Port, Para_Depend_Channel].Left);
                        }
                    }
                    #endregion
                    #region // Draw Histogram
                    // g_nDrawCount is shared with the single-channel case and advances on every
                    // selected frame, even with the histogram off. The histogram is rebuilt only
                    // when the count is a multiple of 30 (0, 30, 60, ...), so on at most one
                    // selected frame in thirty. DrawHistogram() comes last in the && chain, so it
                    // is only called on those frames.
                    if (nSinglePort == Para_Depend_Port && nSingleChannel == Para_Depend_Channel)
                    {
                        //updating histogram every 30 frames
                        if (ToolButtonHistogram.Checked == true && ToolButtonContinueGrab.Checked == true && ((g_nDrawCount % 30) == 0) && DrawHistogram())
                        {
                            // The lists are cleared so that after GetHistogramData fills them they
                            // hold only this frame's data.
                            for(int i=0; i<3; i++)
                            {
                                if(HistogramData[i].Count !=0)
                                    HistogramData[i].Clear();
                            }

                            int HistogramBitCount			= CurrentDevice.v_FrameInfo_BitCount[Para_Depend_Port];
                            int PosY						= HistogramYPosition;
                        
                            Point Pos						= new Point(0,0);
                            Point OriginalPos				= CurrentDevice.TranslateCoordinate(Para_Depend_Port, Para_Depend_Channel, Pos);
                            // Unlike the line charts, the histogram does not check the row against
                            // the frame rectangle; HistogramYPosition is passed straight through.
                            CurrentDevice.GetHistogramData(Para_Depend_Port, Para_Depend_Channel, PosY, ref this.HistogramData, ref HistogramBitCount);
                            // This is the largest value for the bit depth, for example 8 bits
                            // gives (1<<8)-1 = 255. It is taken after GetHistogramData, which
                            // turns the pixel's bit count into that of one component.
                            int maxValue					= (1 << HistogramBitCount) - 1;

                            FormHistogramAll.HistogramChart.SetBackColor(Color.DimGray);
                            // The chart receives the component bit count, the largest value for
                            // that depth and the frame's left edge.
                            FormHistogramAll.RePaint(HistogramData, HistogramBitCount, maxValue, CurrentDevice.v_FrameRect[Para_Depend_Port, Para_Depend_Channel].Left);
                        }
                        g_nDrawCount++;
                    }
                    #endregion
                    #region //Draw HSI Conversion Line
                    // The HSI conversion line follows the same steps as the focus value line,
                    // using its own row position, its own lists and its own chart.
                    if (nSinglePort == Para_Depend_Port && nSingleChannel == Para_Depend_Channel)
                    {
                        if (ToolButtonHsiConversion.Checked == true && ToolButtonContinueGrab.Checked == true)
                        {
                            for(int i=0; i<3; i++)
                            {
                                if(HsiConversionLine[i].Count !=0)
                                    HsiConversionLine[i].Clear();
                            }

                            int FrameBitCount				= CurrentDevice.v_FrameInfo_BitCount[Para_Depend_Port]; 
                            int FrameBmpWidth				= CurrentDevice.v_TailoredBmp[Para_Depend_Port, Para_Depend_Channel].Width;
                            int PosY						= HsiConversionLineYPosition;

                            Point Pos						= new Point(0,0);
                            Point OriginalPos				= CurrentDevice.TranslateCoordinate(Para_Depend_Port, Para_Depend_Channel, Pos);

                            if (PosY >= CurrentDevice.v_FrameRect[Para_Depend_Port, Para_Depend_Channel].Top && PosY < CurrentDevice.v_FrameRect[Para_Depend_Port, Para_Depend_Channel].Bottom)
                            {
                                // As with the focus line, FrameBitCount may be changed through ref
                                // before it is handed to RePaint.
                                CurrentDevice.GetHsiConversionLineData(Para_Depend_Port, Para_Depend_Channel, OriginalPos.X, FrameBmpWidth, PosY, ref this.HsiConversionLine, ref FrameBitCount);
                            }
            
                            FormHsiConversionAll.HsiConversionChart.SetBackColor(Color.DimGray);
                            FormHsiConversionAll.RePaint(HsiConversionLine, FrameBitCount, FrameBmpWidth, CurrentDevice.v_FrameRect[Para_Depend_Port, Para_Depend_Channel].Left);
                        }
                    }
                    #endregion
                
                    // Crossbar cycling runs when this port's frame count is a nonzero multiple of
                    // MAX_ADJUSTMENTS, the same constant that sizes the adjustment controls. The
                    // zero test stops a switch before any frame has been counted. v_TotalFrame is
                    // incremented by ThreadProc on its own thread.
                    if (((CurrentDevice.v_TotalFrame[nSinglePort]%MAX_ADJUSTMENTS)==0) && (CurrentDevice.v_TotalFrame[nSinglePort]!=0))
                    {
                        // NextChannel starts at the current channel. If the search loop does not
                        // run, the comparison below then sees no change.
                        int PreChannel, NextChannel = nSingleChannel;

                        PreChannel = nSingleChannel;
                        // The loop tries at most the card's multiplexed inputs, wrapping modulo 4.
                        // For example, from 1, with no signal on 2 and a signal on 3, it stops at
                        // 3. If every step finds no signal, four increments bring it back to the
                        // starting channel; a card without multiplexed inputs is never switched.
                        for(int i=0;i<CurrentDevice.CHANNEL_NUM_OF_DEVICE_REAL;i++)
                        {
                            ((ViewDevice_DS)CurrentDevice).vd_crossbarNextChannel[nSinglePort] = (((ViewDevice_DS)CurrentDevice).vd_crossbarNextChannel[nSinglePort] + 1) % 4;
                            NextChannel = ((ViewDevice_DS)CurrentDevice).vd_crossbarNextChannel[nSinglePort];
                            // v_NoSignal is indexed by port and channel. The first input found
                            // with a signal ends the search and stays stored in
                            // vd_crossbarNextChannel.
                            if(!CurrentDevice.v_NoSignal[nSinglePort, NextChannel]) break;
                        }
                        // When the search lands back on the current channel, the method returns at
                        // once and the port keeps running on the same input. For this custom
                        // message that has the same effect as the break.
                        if(PreChannel==NextChannel) return;
                        // The port's capture is stopped before its input is changed, then
                        // restarted on the new channel.
                        CurrentDevice.Stop(nSinglePort);
                        CurrentDevice.ConnectChannel(nSinglePort, NextChannel);
                        CurrentDevice.ContinueGrab(nSinglePort);
                    }
                    break;
                #endregion
                #region //---Notify GUI to draw grabbed frame image...
                // Single-channel DirectShow frames and WDM_RTV frames share this case. Here WParam
                // is the port and LParam is the channel to draw.
                case DirectShow_SingleChannel:
                case WDM_RTV_DrawChannel:
                    // WParam is the display thread's port index and LParam the channel. For
                    // DirectShow the channel is the log2 of a single-bit v_CurrentChannel; for
                    // WDM_RTV it is GetFrameChannel's result.
                    int nFrameThread		= (int)m.WParam;
                    int nMultiChannel		= (int)m.LParam;
                    int[] nMultiRGB			= new int[3];
                    
                    Point MultiCrossXY;

                    // Frames from a channel marked as having no signal are dropped completely: no
                    // status text, no draw and no chart refresh.
                    if(CurrentDevice.v_NoSignal[nFrameThread, nMultiChannel])
                        break;
                    
                    // Unlike the multiplexed case, the frame count and the rate texts change only
                    // for the selected port and channel.
                    if ((nFrameThread == Para_Depend_Port && nMultiChannel == Para_Depend_Channel))
                    {
                        ToolStripStatusFrames.Text		= "total : " + CurrentDevice.v_TotalFrame[Para_Depend_Port].ToString() + " frames";
                        ToolStripCaptureFrameRate.Text	= "capture rate = " + CurrentDevice.v_CaptureFPS[Para_Depend_Port].ToString( "#.#0") + " fps";
                        ToolStripDisplayFrameRate.Text	= "display rate = " + CurrentDevice.v_DisplayFPS[Para_Depend_Port].ToString( "#.#0") + " fps";
                    }

                    if (((nFrameThread == Para_Depend_Port) && (nMultiChannel == Para_Depend_Channel))
                        && (ToolButtonContinueGrab.Checked == true))
                    {
                        if (ToolButtonFocusCross.Checked == true)
                        { 
                            MultiCrossXY = new Point(FocusCrossXPosition, FocusCrossYPosition);
                            // The sample uses the message's own port and channel, which equal
                            // Para_Depend_Port and Para_Depend_Channel inside this branch.
                            nMultiRGB =  CurrentDevice.GetDataValue(nFrameThread, nMultiChannel, MultiCrossXY);
                        }
                        else
                        {
                            nMultiRGB = CurrentDevice.GetDataValue(nFrameThread, nMultiChannel, CurrentDevice.v_ImageCursorCoordinate[nFrameThread, nMultiChannel]);
                        }
                    
                        // The display rules are the same as in the multiplexed case. The
                        // statistics still index by Para_Depend_Port, which equals nFrameThread
                        // here.
                        if (CurrentDevice.v_FrameInfo_BitCount[nFrameThread] < 15)
                        {   
                            ToolStripStatusValue.Text = "v = " + nMultiRGB[0].ToString();

                            ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_R[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_G[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_B[Para_Depend_Port].ToString() 
                                                        + ")";
                        }
                        else if (CurrentDevice.v_FrameInfo_ColorFormat[Para_Depend_Port] >= (int)ImageInfo.MEDIASUBTYPE_YVYU)
                        {
                            ToolStripStatusValue.Text = "v = YUV(" + nMultiRGB[2].ToString()+ "," + nMultiRGB[1].ToString()+ "," + nMultiRGB[0].ToString() + ")";

                            ToolStripStatisticsR.Text = "Y(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_R[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsG.Text = "U(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_G[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsB.Text = "V(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_B[Para_Depend_Port].ToString() 
                                                        + ")";
                        }
                        else
                        {   
                            ToolStripStatusValue.Text = "v = RGB(" + nMultiRGB[2].ToString()+ "," + nMultiRGB[1].ToString()+ "," + nMultiRGB[0].ToString() + ")";

                            ToolStripStatisticsR.Text = "R(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsR[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_R[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsG.Text = "G(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsG[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_G[Para_Depend_Port].ToString() 
                                                        + ")";

                            ToolStripStatisticsB.Text = "B(Min,Max,Avg,SD) = ("
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MIN].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_MAX].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsB[Para_Depend_Port, (int)ImageInfo.IMAGE_AVG].ToString()
                                                        +","
                                                        +CurrentDevice.v_StatisticsSD_B[Para_Depend_Port].ToString() 
                                                        + ")";
                        }
                    
	                }

                    // Every channel that has a signal is drawn, whether it is the selected one or
                    // not.
                    CurrentDevice.Draw(nFrameThread, nMultiChannel, true);
                    
                    #region // Draw Focus Value Line
                    // The three chart blocks below repeat the multiplexed case. They are indexed
                    // by the message's port and channel, which equal the selected ones inside
                    // these checks.
                    if (nFrameThread == Para_Depend_Port && nMultiChannel == Para_Depend_Channel)
                    {
                        if (ToolButtonFocusValue.Checked == true && ToolButtonContinueGrab.Checked == true)
                        {
                            for(int i=0; i<3; i++)
                            {
                                if(FocusValueLine[i].Count !=0)
                                    FocusValueLine[i].Clear();
                            }

                            int FrameBitCount				= CurrentDevice.v_FrameInfo_BitCount[nFrameThread];
                            int FrameBmpWidth				= CurrentDevice.v_TailoredBmp[nFrameThread, nMultiChannel].Width;
                            int PosY						= FocusValueLineYPosition;

                            Point Pos						= new Point(0,0);
                            Point OriginalPos				= CurrentDevice.TranslateCoordinate(nFrameThread, nMultiChannel, Pos);

                            if (PosY >= CurrentDevice.v_FrameRect[nFrameThread, nMultiChannel].Top && PosY < CurrentDevice.v_FrameRect[nFrameThread, nMultiChannel].Bottom)
                            {
                                CurrentDevice.GetFocusValueLineData(nFrameThread, nMultiChannel, OriginalPos.X, FrameBmpWidth, PosY, ref FocusValueLine, ref FrameBitCount);
                            }
            
                            FormFocusValueAll.FocusValueChart.SetBackColor(Color.DimGray);
                            FormFocusValueAll.RePaint(FocusValueLine, FrameBitCount, FrameBmpWidth, CurrentDevice.v_FrameRect[nFrameThread, nMultiChannel].Left);
                        }
                    }
                    #endregion			
                    #region // Draw Histogram
                    // Because the counter is shared, frames from either message type advance the
                    // same thirty-frame histogram cycle.
                    if (nFrameThread == Para_Depend_Port && nMultiChannel == Para_Depend_Channel)
                    {
                        //updating histogram every 30 frames
                        if (ToolButtonHistogram.Checked == true && ToolButtonContinueGrab.Checked == true && ((g_nDrawCount % 30) == 0) && DrawHistogram())
                        {
                            for(int i=0; i<3; i++)
                            {
                                if(HistogramData[i].Count !=0)
                                    HistogramData[i].Clear();
                            }

                            int HistogramBitCount			= CurrentDevice.v_FrameInfo_BitCount[nFrameThread];
                            int PosY						= HistogramYPosition;
                        
                            Point Pos						= new Point(0,0);
                            Point OriginalPos				= CurrentDevice.TranslateCoordinate(nFrameThread, nMultiChannel, Pos);
                            // GetHistogramData rewrites HistogramBitCount through ref before
                            // maxValue is derived from it.
                            CurrentDevice.GetHistogramData(nFrameThread, nMultiChannel, PosY, ref this.HistogramData, ref HistogramBitCount);
                            // This is the largest component value; 10 bits, for example, gives
                            // (1<<10)-1 = 1023.
                            int maxValue					= (1 << HistogramBitCount) - 1;

                            FormHistogramAll.HistogramChart.SetBackColor(Color.DimGray);
                            FormHistogramAll.RePaint(HistogramData, HistogramBitCount, maxValue, CurrentDevice.v_FrameRect[nFrameThread, nMultiChannel].Left);
                        }
                        g_nDrawCount++;
                    }
                    #endregion		
                    #region // Draw HSI Conversion Line
                    if (nFrameThread == Para_Depend_Port && nMultiChannel == Para_Depend_Channel)
                    {
                        if (ToolButtonHsiConversion.Checked == true && ToolButtonContinueGrab.Checked == true)
                        {
                            for(int i=0; i<3; i++)
                            {
                                if(HsiConversionLine[i].Count !=0)
                                    HsiConversionLine[i].Clear();
                            }

                            int FrameBitCount				= CurrentDevice.v_FrameInfo_BitCount[nFrameThread]; 
                            int FrameBmpWidth				= CurrentDevice.v_TailoredBmp[nFrameThread, nMultiChannel].Width;
                            int PosY						= HsiConversionLineYPosition;

                            Point Pos						= new Point(0,0);
                            Point OriginalPos				= CurrentDevice.TranslateCoordinate(nFrameThread, nMultiChannel, Pos);

                            // A row outside [Top, Bottom) of this view's frame rectangle leaves
                            // the cleared lists empty, and the chart below is repainted blank.
                            if (PosY >= CurrentDevice.v_FrameRect[nFrameThread, nMultiChannel].Top && PosY < CurrentDevice.v_FrameRect[nFrameThread, nMultiChannel].Bottom)
                            {
                                CurrentDevice.GetHsiConversionLineData(nFrameThread, nMultiChannel, OriginalPos.X, FrameBmpWidth, PosY, ref this.HsiConversionLine, ref FrameBitCount);
                            }
            
                            FormHsiConversionAll.HsiConversionChart.SetBackColor(Color.DimGray);
                            FormHsiConversionAll.RePaint(HsiConversionLine, FrameBitCount, FrameBmpWidth, CurrentDevice.v_FrameRect[nFrameThread, nMultiChannel].Left);
                        }
                    }
                    #endregion

                break;
                #endregion

                //---Process system messages
                default:
                    // Every other message, system messages included, goes to the base handler
                    // unchanged.
                    base.DefWndProc( ref m);
                    break;
            }
        }

        //---function name: ThreadProc
        //---parameter : none
        //---return : void
        //---description: Main working thread of this application..., process capture and display frames for signal view..
        private void ThreadProc()
        {
            while(true)
            {	
                // The loop sleeps at least a millisecond on each pass before it waits again.
                Thread.Sleep(1);

                // WaitAny blocks until a handle in WaitEventHandle is signaled and returns its
                // index; when several are signaled, the lowest index is returned. An index below
                // MAX_VIEW is used as the port whose frame arrived. After the counters are
                // updated, that port's display event is set and its v_Event is reset.
                int i = WaitHandle.WaitAny(WaitEventHandle);
                
                // The handle at index MAX_VIEW ends the loop. Main_Event is reset before the
                // break, and no display event is set for this index.
                if (i == (int)DEVICE.MAX_VIEW)
                {
                    //---terminate thread
                    Main_Event.Reset();
                    break;
                }
                else
                {	
                    //---Calculate capture/display frame rates of the frame thread
                    CurrentDevice.v_TotalFrame[i]++;
                    Windows_DLL.QueryPerformanceCounter(ref CurrentDevice.v_Cur[i]);
                    // Clock is the performance-counter frequency in ticks per second, so dividing
                    // it by the ticks since the previous frame gives frames per second. For
                    // example, a frequency of 10,000,000 and a gap of 400,000 ticks gives 25.
                    CurrentDevice.v_CaptureFPS[i]	= Clock / (CurrentDevice.v_Cur[i] - CurrentDevice.v_Pre[i]);
                    // The current stamp becomes the previous one, so each rate covers only the
                    // last frame interval with no averaging.
                    CurrentDevice.v_Pre[i]			= CurrentDevice.v_Cur[i];
                }
                
                //---Signal to display thread for displaying channels of the frame..
                CurrentDevice.v_DisplayEvent[i].Set();

                //---Set capture signal event for next frame capture..
                CurrentDevice.v_Event[i].Reset();
            }
        }

        //---function name: DisplayThreadProc
        //---parameter : none
        //---return : void
        //---description: Main working thread of this application..., draw captured frames signal for view creator..
        private void DisplayThreadProc()
        {
            while (true)
            {	
                Thread.Sleep(1);

                // Waits on DisplayEventHandle in the same way. Index i is the port whose display
                // event ThreadProc set.
                int i = WaitHandle.WaitAny(DisplayEventHandle);

                // Index MAX_VIEW stops this thread; DisplayEvent is reset before the break.
                if (i == (int)DEVICE.MAX_VIEW)
                {
                    //---terminate thread
                    DisplayEvent.Reset();
                    break;
                }

                //---Draw the frame on the GUI panel
                int j = CurrentDevice.v_CurrentChannel;
                
                // Odd device types take the DirectShow path. On this path v_CurrentChannel is read
                // as a bit mask of channels.
                if(CurrentDevice.v_DeviceType % 2 == 1)
                {
                    // A mask with exactly one of these four bits set names one channel, whose
                    // index is the log2 of the mask, so 1 gives 0 and 2 gives 1. Any other mask,
                    // such as 3 or 0, goes to the multiplexed message, which ignores LParam and
                    // reads the crossbar state instead.
                    if( j == 1 || j == 2 || j == 4 || j ==8)
                    {
                        int channel = (int)Math.Log(j, 2);
                        // The message goes to MainformHandle, where DefWndProc's single-channel
                        // case takes i as the port and channel as the channel.
                        SendMessage( MainformHandle, DirectShow_SingleChannel, i, channel);
                    }
                    else
                    {
                        SendMessage( MainformHandle, DirectShow_MultiChannel, i, 0);
                    }
                }
                else if(CurrentDevice.v_DeviceType == (int)DEVICE.WDM_RTV)
                {
                    // A WDM_RTV device reports which channel the port's latest frame belongs to.
                    int channel = ((RTV_WDM)CurrentDevice).GetFrameChannel(i);
                    // A negative channel means there is nothing to draw. v_Event[i] is reset, and
                    // continue skips the message, the display rate update and the reset of
                    // v_DisplayEvent[i].
                    if(channel<0) 
                    {
                        CurrentDevice.v_Event[i].Reset();
                        continue;
                    }
                    SendMessage( MainformHandle, WDM_RTV_DrawChannel, i, channel);
                }

                // This point is also reached by an even device type other than WDM_RTV, which
                // sends no message. The display rate uses the same Clock division as the capture
                // rate, timed from one display pass to the next.
                Windows_DLL.QueryPerformanceCounter(ref CurrentDevice.v_DisplayCur[i]);
                CurrentDevice.v_DisplayFPS[i]		= Clock / (CurrentDevice.v_DisplayCur[i] - CurrentDevice.v_DisplayPre[i]);
                CurrentDevice.v_DisplayPre[i]		= CurrentDevice.v_DisplayCur[i];
                
                // The display event is reset last, so ThreadProc's next Set for this port starts
                // the next pass.
                CurrentDevice.v_DisplayEvent[i].Reset();
            }
        }
        //*function name  : MainForm
        //*description	: default constructor of this class
        public MainForm()
        {
            // The count starts at one device, while the device table has room for DEVICE.MAX_DEV
            // entries.
            DeviceCount						= 1;

            device							= new ViewDevice[(int)DEVICE.MAX_DEV];

            // The DirectShow paths cast CurrentDevice to ViewDevice_DS and the WDM_RTV path casts
            // it to RTV_WDM, so those paths need a CurrentDevice of that class rather than this
            // plain ViewDevice.
            CurrentDevice					= new ViewDevice();
            // Main_Event starts unsignaled, and ThreadProc resets it again when it stops.
            Main_Event						= new ManualResetEvent(false);
            CurrentKey						= new Keyboard();

            // Each view array has 16 entries in its first dimension, like PortFrameBox, and
            // MAX_VIEW in its second. Rec holds four panels per view and Cross two. Only the
            // scroll bars are created below; the other slots stay null here.
            Transparent						= new System.Windows.Forms.Panel[16, (int)DEVICE.MAX_VIEW];
            PortFrameBox					= new System.Windows.Forms.Panel[16];
            ChannelFrameBox					= new System.Windows.Forms.Panel[16, (int)DEVICE.MAX_VIEW];
            Rec								= new System.Windows.Forms.Panel[16, (int)DEVICE.MAX_VIEW, 4];
            Cross							= new System.Windows.Forms.Panel[16, (int)DEVICE.MAX_VIEW, 2]; 
            VScro							= new System.Windows.Forms.VScrollBar[16, (int)DEVICE.MAX_VIEW];
            HScro							= new System.Windows.Forms.HScrollBar[16, (int)DEVICE.MAX_VIEW];
            ZoomState						= new Zoom_State[16, (int)DEVICE.MAX_VIEW];

            // One panel, label, track bar and text box is made for each adjustment slot,
            // MAX_ADJUSTMENTS in all.
            PanelAdjustmentElement			= new System.Windows.Forms.Panel[MAX_ADJUSTMENTS];
            LabelAdjustmentElement			= new System.Windows.Forms.Label[MAX_ADJUSTMENTS];
            TrackBarAdjustmentElement		= new System.Windows.Forms.TrackBar[MAX_ADJUSTMENTS];
            TextBoxAdjustmentElement		= new System.Windows.Forms.TextBox[MAX_ADJUSTMENTS];

			selnode = -1;
			this.FocusValueLineAddress = new IntPtr();

			// Each chart has three lists, one per component. The arrays are created here and the
			// lists after InitializeComponent, and DefWndProc clears and refills them on every
			// chart update.
			this.FocusValueLine = new System.Collections.ArrayList[3];
            this.SelectedChannel = new Boolean[3];

			#region // Initializeing the Event Display Main Thread
			// DisplayEvent starts unsignaled, and DisplayThreadProc resets it when it stops.
			this.DisplayEvent = new ManualResetEvent(false);
			#endregion

			#region // Initializing the Histogram
			this.HistogramData = new ArrayList[3];
			#endregion

			#region // Initializing the WaveForm
			this.HsiConversionLine = new ArrayList[3];
			#endregion

			// The loop below reads the sizes of PanelAdjustmentBase and PanelAdjustmentTitle, so
			// it has to run after this call.
			InitializeComponent();
            
            #region // Initiate VideoProcAmps Components and Attributes
            
            for( int i=0; i<MAX_ADJUSTMENTS; i++)
            {
                PanelAdjustmentElement[i]				= new System.Windows.Forms.Panel();
                LabelAdjustmentElement[i]				= new System.Windows.Forms.Label();
                TrackBarAdjustmentElement[i]			= new System.Windows.Forms.TrackBar();
                TextBoxAdjustmentElement[i]				= new System.Windows.Forms.TextBox();
				
                // Each panel is 80 pixels wide and as tall as the base panel minus its title. For
                // example, a 120-pixel base with a 20-pixel title gives 100.
                PanelAdjustmentElement[i].Size			= new System.Drawing.Size(80, PanelAdjustmentBase.Height - PanelAdjustmentTitle.Height);
                LabelAdjustmentElement[i].Size			= new System.Drawing.Size(80, 16);
                TrackBarAdjustmentElement[i].Size		= new System.Drawing.Size(78, 45);
                TextBoxAdjustmentElement[i].Size		= new System.Drawing.Size(35, 22);
                
                // Left docking lines the 80-pixel panels up side by side in whatever parent holds
                // them.
                PanelAdjustmentElement[i].Dock			= System.Windows.Forms.DockStyle.Left;
                LabelAdjustmentElement[i].Location		= new System.Drawing.Point(0, 2);
                TrackBarAdjustmentElement[i].Location	= new System.Drawing.Point(2, 19);
                TextBoxAdjustmentElement[i].Location	= new System.Drawing.Point(23, 48);
                
                TrackBarAdjustmentElement[i].TickStyle	= System.Windows.Forms.TickStyle.None;
                
        		LabelAdjustmentElement[i].TextAlign		= System.Drawing.ContentAlignment.MiddleCenter; 
									
				// Every element shares the same three handlers, so any behaviour specific to one
				// element has to come from the sender argument.
				TrackBarAdjustmentElement[i].Scroll		+= new System.EventHandler(TrackBar_Scroll);
				TextBoxAdjustmentElement[i].Leave		+= new System.EventHandler(TextBoxAdjustment_Leave);
				TextBoxAdjustmentElement[i].KeyUp		+= new System.Windows.Forms.KeyEventHandler(TextBoxAdjustment_KeyUp);
                
                // The text box, track bar and label are made children of their own panel.
                PanelAdjustmentElement[i].Controls.Add(TextBoxAdjustmentElement[i]);
                PanelAdjustmentElement[i].Controls.Add(TrackBarAdjustmentElement[i]);
                PanelAdjustmentElement[i].Controls.Add(LabelAdjustmentElement[i]);
                
            }

            #endregion

			#region // Initializing the handles for the frameViews
			// Each of the 16 by MAX_VIEW views gets its own horizontal and vertical scroll bar,
			// with the bar's thickness set to DEVICE.SCROLLBAR_SIDE.
			for (int i = 0; i < 16; i ++)
			{
				for (int j = 0; j < (int)DEVICE.MAX_VIEW; j ++)
				{
					HScro[i, j] = new System.Windows.Forms.HScrollBar();
					HScro[i, j].Height = (int)DEVICE.SCROLLBAR_SIDE;
					VScro[i, j] = new System.Windows.Forms.VScrollBar();
					VScro[i, j].Width = (int)DEVICE.SCROLLBAR_SIDE;
				}
			}
			#endregion
			
            #region // Initializing the Focus Value Variables
			// A row of -1 keeps the focus line outside the frame rectangle while its Top is not
			// negative, so the range check in DefWndProc reads no data until a real row is set.
			this.FocusValueLineAddress = IntPtr.Zero;
			this.FocusValueLineYPosition = -1;
			#endregion
			
            #region // Initializing the Image Drag Variables
			// At start no drag is in progress and the drag rectangle is empty.
			ImageDragging = false;
			ImageDragRect = new Rectangle(0,0,0,0);
			#endregion			
			
			#region // Initializing the MainForm Handle 
			// Reading Handle creates the window handle if it does not exist yet. Both worker
			// threads send their draw messages to this stored value, so it must be set before they
			// run.
			MainformHandle = this.Handle;
			#endregion
            
            #region // Initializing the QPC
            // Clock receives the counter frequency in ticks per second, the numerator of both
            // frame-rate formulas.
            Windows_DLL.QueryPerformanceFrequency(ref Clock);
			#endregion

			#region // Initializing the Focus Value Chart
			// These lists must exist before the first focus chart update, which calls Count and
			// Clear on each of them.
			FocusValueLine[0] = new ArrayList();
			FocusValueLine[1] = new ArrayList();
			FocusValueLine[2] = new ArrayList();
			#endregion

			#region // Initializing the Histogram
			// HistogramYPosition starts at -1 and is passed to GetHistogramData with no range
			// check.
			this.HistogramYPosition = -1;
			this.HistogramData[0] = new ArrayList();
			this.HistogramData[1] = new ArrayList();
			this.HistogramData[2] = new ArrayList();
			#endregion

			#region // Initializing the WaveForm
			// Like the focus line row, -1 fails the [Top, Bottom) check while Top is not negative,
			// so the HSI chart stays empty until a row is set.
			this.HsiConversionLineYPosition = -1;
			this.HsiConversionLine[0] = new ArrayList();
			this.HsiConversionLine[1] = new ArrayList();
			this.HsiConversionLine[2] = new ArrayList();
			#endregion
        }
    }
}
