/*
 * Drives a video capture card through the native RTV_DLL functions and turns its frames into
 * bitmaps shown in the v_FrameImage controls. The constructor checks that the library can be used,
 * reads the card's first driver port and its port count, sets per-port defaults and allocates
 * unmanaged frame buffers. Every later driver call adds a card-relative port index to
 * vw_rtv_StartPort. Most setters walk the v_CurrentPort bit mask, apply a change to each selected
 * port and cache the result in the v_FrameInfo_* arrays; the getters scan the mask from port 3
 * down and report the lowest selected port. During capture, ContinueGrab or SnapShot rebuild the
 * buffers and start the card, and the callback stores each delivered buffer address and signals
 * its port's event. Draw then copies, converts and crops a frame into a temporary buffer that a
 * Bitmap wraps, and it can feed per-pixel values to GetStatistics.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace ViewCreatorPro
{
    /// <summary>
    /// Implements the ViewDevice_WDM operations for one card. Port arguments are card-relative
    /// indexes below MAX_PORT_PER_CARD, and each is mapped to the driver's absolute port number by
    /// adding vw_rtv_StartPort.
    /// </summary>
    class RTV_WDM : ViewDevice_WDM
    {
        /// <summary>
        /// Port whose statistics HistogramDisplayThreadProc computes. Draw sets it to the port it
        /// is drawing, just before its own periodic GetStatistics call.
        /// </summary>
        private int g_port;
        /// <summary>
        /// Worker that runs HistogramDisplayThreadProc. Dispose stops and joins it only when this
        /// field is not null.
        /// </summary>
        private System.Threading.Thread HistogramDisplayThread = null;
        /// <summary>
        /// Stop signal for the histogram worker, created unsignalled. It is the fifth handle in
        /// HistogramDisplayEventHandle, so WaitAny reports it as index 4; the worker resets it on
        /// exit so the event starts unsignalled for any later worker.
        /// </summary>
        private ManualResetEvent HistogramDisplayEvent = new ManualResetEvent(false);
        /// <summary>
        /// Handles the histogram worker waits on: the four per-port v_HistogramDisplayEvent entries
        /// at indexes 0 to 3, then the stop event at index 4. HistogramDisplayThreadProc relies on
        /// this order.
        /// </summary>
        private WaitHandle[] HistogramDisplayEventHandle;

        /// <summary>
        /// Per-pixel red values of the area last drawn with statistics on, indexed row times Width
        /// plus column within the drawn rectangle; the green and blue arrays use the same layout.
        /// GetStatistics sorts the first StatisticsArea entries in place, so this layout lasts only
        /// until the next statistics pass.
        /// </summary>
        public byte[] AreaValueR = new byte[10000000];
        public byte[] AreaValueG = new byte[10000000];
        public byte[] AreaValueB = new byte[10000000];
        /// <summary>
        /// Four-byte scratch copy of one source pixel, used only by Draw's RGB555_BGR_Order path.
        /// </summary>
        public byte[] TmpValue = new byte[4];
        
        /// <summary>
        /// Absolute driver port number of this card's first port, from DortevexRTV_Get_Card_Info.
        /// Card port i becomes vw_rtv_StartPort + i in driver calls, and the callback subtracts it
        /// again.
        /// </summary>
        private ushort vw_rtv_StartPort;
        /// <summary>
        /// Latest buffer address reported by the callback for each card port and channel.
        /// </summary>
        private IntPtr[,] vw_rtv_FrameBuffer = new IntPtr[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];

        /// <summary>
        /// Ends the process when the library cannot be used. If the card info cannot be read, it
        /// leaves the device with zero ports and returns before any buffer, callback or further
        /// port is set up, so loops bounded by PORT_NUM_OF_DEVICE, such as those in Dispose, do
        /// nothing.
        /// </summary>
        public RTV_WDM(int DeviceNo, int start_port)
        {
            // A result of 0 means the library is usable; 1 selects the load-failure message and
            // any other nonzero value selects the version message.
            int ret = RTV_DLL.RTV_DLLInvoke();
            if (ret != 0)
            {
                if (ret == 1)
                {
                    MessageBox.Show("Dynamic link library DortevexRTV.dll could not be loaded!", "ViewCreatorPro", MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show("Incorrect DortevexRTV.dll version!", "ViewCreatorPro", MessageBoxButtons.OK);
                }

                // Exit code 0 ends the whole process once the message box closes, so nothing after
                // this point runs.
                Environment.Exit(0);
            }
            
            // Built before the card is queried, so the handle array exists even when the
            // constructor returns early after a card info failure.
            HistogramDisplayEventHandle = new WaitHandle[] { v_HistogramDisplayEvent[0], v_HistogramDisplayEvent[1],
                                                             v_HistogramDisplayEvent[2], v_HistogramDisplayEvent[3],
                                                             HistogramDisplayEvent };
            
            // v_DeviceNo identifies the card in the card-wide driver calls: card info, EEPROM
            // access and trigger start.
            v_DeviceNo = DeviceNo;

            // Defaults for the values passed by reference to DortevexRTV_Get_Card_Info; TotalPort
            // starts at 4.
            byte StartPort = 0;
            byte TotalPort = 4;
            byte DeviceType = 0;
            byte CH = 0;
            int i, j;
            ushort k;

            // Initialises the driver port given by start_port, and the next call overwrites this
            // result without checking it. The card's other ports are initialised at the end of the
            // constructor, counting from the StartPort the card reports.
            ret = RTV_DLL.DortevexRTV_Initial(((ushort)start_port));

            // Reads the card's first absolute port, its port count, a type code and a channel
            // value for device v_DeviceNo. A negative result marks the card as unusable.
            ret = RTV_DLL.DortevexRTV_Get_Card_Info((ushort)v_DeviceNo, ref StartPort, ref TotalPort, ref DeviceType, ref CH);
            if (ret < 0)
            {
                v_DeviceName = "Unknow";
                PORT_NUM_OF_DEVICE = 0;
                CHANNEL_NUM_OF_DEVICE = 0;
                CHANNEL_NUM_OF_DEVICE_REAL = 0;
                return;
            }

            vw_rtv_StartPort = StartPort;
            // Clamps the port count so that the loops below never index per-port arrays sized
            // MAX_PORT_PER_CARD past their end.
            if (TotalPort > MAX_PORT_PER_CARD)
            {
                TotalPort = MAX_PORT_PER_CARD;
            }
            
            PORT_NUM_OF_DEVICE = TotalPort;
            // The constructor gives buffers to channel 0 only, because CHANNEL_NUM_OF_DEVICE is 1.
            // Dispose uses CHANNEL_NUM_OF_DEVICE_REAL of 4, so it frees all four channels.
            CHANNEL_NUM_OF_DEVICE = 1;
            CHANNEL_NUM_OF_DEVICE_REAL = 4;

            // Type codes 4 and 5 select fixed names. Any other type is named by its port count: a
            // one-port card gets one name and any other count gets the other.
            if (DeviceType == 4)
            {
                v_DeviceName = "RTV-44";
            }
            else if (DeviceType == 5)
            {
                v_DeviceName = "MP4S";
            }
            else if (TotalPort == 1)
            {
                v_DeviceName = "RTV-21";
            }
            else
            {
                v_DeviceName = "RTV-24";
            }

            v_DeviceType = 2;
            // The delegate is kept in a field so that it stays reachable for as long as native
            // code may call it. OpenPort registers this same instance for each selected port.
            vw_callBack = new CallBack(RTV_CallBack);
            
            // Each port starts at 640 x 480 in RGB565 with 16 bits per pixel and size format 1,
            // which matches the SetColorFormat call at the end of the constructor.
            for (i = 0; i < PORT_NUM_OF_DEVICE; i++)
            {
                v_FrameInfo_Width[i] = 640;
                v_FrameInfo_Height[i] = 480;
                v_FrameInfo_VideoFormat[i] = 0;
                v_FrameInfo_ColorFormat[i] = ColorFormat.RGB565_RGB_Order;
                v_FrameInfo_BitCount[i] = 16;
                v_FrameInfo_BmpBits[i] = 16;
                v_FrameInfo_SizeFormat[i] = 1;

                // The ten adjustments are added in a fixed order and later addressed by position.
                // Position 5 is sent again by SetColorFormat. Positions 6 to 9 hold the X and Y
                // offsets and the active sizes, which are passed together to
                // DortevexRTV_Set_Image_Geometric.
                v_Adjustments[i].AddParameter("Brightness");
                v_Adjustments[i].AddParameter("Contrast");
                v_Adjustments[i].AddParameter("Hue");
                v_Adjustments[i].AddParameter("Saturation(U)");
                v_Adjustments[i].AddParameter("Saturation(V)");
                v_Adjustments[i].AddParameter("LUMA notch filter");
                v_Adjustments[i].AddParameter("X offset");
                v_Adjustments[i].AddParameter("Y offset");
                // The active width and height start at their maxima of 640 and 480. SetVideoFormat
                // raises these limits to 768 and 576 for the other standard.
                v_Adjustments[i].AddParameter("X active");
                ((Parameter)(v_Adjustments[i].parameter[8])).p_Max = 640;
                ((Parameter)(v_Adjustments[i].parameter[8])).p_Value = 640;
                v_Adjustments[i].AddParameter("Y active");
                ((Parameter)(v_Adjustments[i].parameter[9])).p_Max = 480;
                ((Parameter)(v_Adjustments[i].parameter[9])).p_Value = 480;

                for (j = 0; j < CHANNEL_NUM_OF_DEVICE; j++)
                {
                    // 1769472 bytes is 768 x 576 x 4, the largest frame at 32 bits per pixel, so
                    // one buffer holds any frame size and colour format set here. BuildFrameBuffer
                    // replaces these buffers when capture starts.
                    v_FrameAddress[i, j] = Marshal.AllocHGlobal(1769472);
                    v_TempBuffer[i, j] = Marshal.AllocHGlobal(1769472);
                }
            }

            CheckRegistry();

            // Ports after the first are initialised here by absolute number, counted from the
            // card's reported StartPort.
            for (k = 1; k < PORT_NUM_OF_DEVICE; k++)
            {
                ret = RTV_DLL.DortevexRTV_Initial((ushort)(vw_rtv_StartPort + k));
            }

            // Applies the default colour format to the ports in v_CurrentPort and sends each one's
            // notch filter setting again.
            SetColorFormat(ColorFormat.RGB565_RGB_Order);
        }

        /// <summary>
        /// Called by the driver with an absolute port number and a buffer address. It asks the
        /// driver which channel raised the call, stores the address at that card port and channel,
        /// and then signals the card port's event.
        /// </summary>
        private void RTV_CallBack(IntPtr BufferAddress, ushort PortNo)
        {
            uint V_INT = 0;
            int TempCH;

            RTV_DLL.DortevexRTV_Get_Int_Status(PortNo, ref V_INT);
            // A status of 1 has no channel bit above bit 0, so nothing is stored or signalled.
            if (V_INT == 1)
            {
                return;
            }
            // Channel bits start at bit 1, so shifting right by one and taking log2 gives the
            // channel: status 2 gives channel 0, 4 gives 1 and 16 gives 3. With two bits set the
            // higher one wins, so 6 gives 1.
            TempCH = (int)Math.Log(V_INT >> 1, 2);
            // PortNo is an absolute port number; less the card's start port, it is the port's
            // index on this card.
            vw_rtv_FrameBuffer[PortNo - vw_rtv_StartPort, TempCH] = BufferAddress;
            // The event is signalled only after the address is stored, so a waiter on v_Event
            // finds the new buffer in place.
            v_Event[PortNo - vw_rtv_StartPort].Set();

        }

        /// <summary>
        /// Stops the histogram worker, detaches each card port from the driver, and releases the
        /// unmanaged frame and temporary buffers of every port and channel.
        /// </summary>
        public override void Dispose()
        {
            if (HistogramDisplayThread != null)
            {
                // Signals the stop handle, which WaitAny reports as index 4, and waits for the
                // worker to return before the buffers it reads are freed.
                HistogramDisplayEvent.Set();
                HistogramDisplayThread.Join();
                HistogramDisplayThread = null;
            }

            for ( ushort i = 0; i < PORT_NUM_OF_DEVICE; i++ )
            {
                // For each port the callback is cleared first, then capture stops and the port is
                // closed.
                RTV_DLL.DortevexRTV_Set_Callback((ushort)(vw_rtv_StartPort + i), null);
                RTV_DLL.DortevexRTV_Capture_Stop((ushort)(vw_rtv_StartPort + i));
                RTV_DLL.DortevexRTV_Close((ushort)(vw_rtv_StartPort + i));
            }

            for (int i = 0; i < PORT_NUM_OF_DEVICE; i++)
            {
                for (int j = 0; j < CHANNEL_NUM_OF_DEVICE_REAL; j++)
                {
                    // The buffers of all four channels are freed, including those BuildFrameBuffer
                    // allocated for channels 1 to 3. Exceptions from FreeHGlobal are swallowed so
                    // the loop continues for the remaining ports.
                    try
                    {
                        Marshal.FreeHGlobal(v_TempBuffer[i, j]);
                        Marshal.FreeHGlobal(v_FrameAddress[i, j]);
                    }
                    catch
                    {
                    }
                }
                
            }
        }
        
        /// <summary>
        /// Loops until the stop event fires. Each time one of the four per-port events is
        /// signalled, it recomputes statistics for the port in g_port and resets that event.
        /// </summary>
        private void HistogramDisplayThreadProc()
        {
            while (true)
            {
                Thread.Sleep(1);
                int nIndex = WaitHandle.WaitAny(HistogramDisplayEventHandle);
                if (nIndex == 4)
                {
                    // Resetting it here leaves the stop event unsignalled for any later worker
                    // that waits on the same handle array.
                    HistogramDisplayEvent.Reset();
                    return;
                }
                GetStatistics(this.g_port,AreaValueR, AreaValueG, AreaValueB,
                                ref v_StatisticsR, ref v_StatisticsG, ref v_StatisticsB,
                                ref v_StatisticsSD_R, ref v_StatisticsSD_G, ref v_StatisticsSD_B,
                                v_StatisticsArea[g_port]);
                // Without this reset the ManualResetEvent would stay signalled, and WaitAny would
                // return it again at once and repeat the pass.
                v_HistogramDisplayEvent[nIndex].Reset();
            }
        }
        /// <summary>
        /// Registers the shared callback for each port whose bit is set in v_CurrentPort, bit i for
        /// card port i; a mask of 5 registers ports 0 and 2. The first nonzero driver result is
        /// returned at once, and later ports are left unregistered.
        /// </summary>
        public override int OpenPort()
        {
            int i;
            int ret;

            for (i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    ret = RTV_DLL.DortevexRTV_Set_Callback((ushort)(vw_rtv_StartPort + i), vw_callBack);
                    if (ret != 0)
                    {
                        return ret;
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// Makes no driver call and returns 0, since ports are closed only in Dispose. IsPortOpened
        /// reports true for any index.
        /// </summary>
        public override int ClosePort()
        {
            return 0;
        }
        public override bool IsPortOpened( int port )
        {
            return true;
        }
        /// <summary>
        /// For each selected port, probes every channel selected in v_CurrentChannel with
        /// DetectVideo and builds a mask of the channels that have a signal, then selects that mask
        /// on the driver. Probing switches the port's input, so the final
        /// DortevexRTV_Select_Channel has to come after the probe loop.
        /// </summary>
        public override int ConnectChannel()
        {
            int i, j;
            ushort ch = 0;
            int ret;
            for (i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    ch = 0;
                    for (j = 0; j < MAX_CHANNEL_PER_PORT; j++)
                    {
                        if ((v_CurrentChannel & (int)Math.Pow(2, j)) != 0)
                        {
                            DetectVideo(i,j);
                            if( !v_NoSignal[ i, j ] )
                            {
                                ch += (ushort)(Math.Pow(2,j));
                            }
                        }
                    }
                    // When no probed channel has a signal, a single-channel mask of 1, 2, 4 or 8
                    // is kept as it is, and any other mask falls back to channel 0. For
                    // v_CurrentChannel 6 with both channels silent, ch becomes 1.
                    if( ch == 0 )
                    {
                        if( v_CurrentChannel == 1 || v_CurrentChannel == 2 || v_CurrentChannel == 4 || v_CurrentChannel == 8 )
                        {
                            ch = (ushort)v_CurrentChannel;
                        }
                        else
                        {
                            ch = 1;
                        }
                    }

                    ret = RTV_DLL.DortevexRTV_Select_Channel((ushort)(vw_rtv_StartPort + i), ch);
                    if (ret != 0)
                    {
                        return ret;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Selects one channel by turning its index into a bit, so channel 2 becomes mask 4. No
        /// signal probe is made.
        /// </summary>
        public override int ConnectChannel(int port, int channel)
        {
            int ret;
            ushort ch = (ushort)(Math.Pow(2,channel));
            ret = RTV_DLL.DortevexRTV_Select_Channel((ushort)(vw_rtv_StartPort + port), ch);
            if (ret != 0)
            {
                return ret;
            }
            
            return 0;
        }

        /// <summary>
        /// Rebuilds the buffers of each selected port and then starts capture, passing the largest
        /// uint value where SnapShot passes 1. BuildFrameBuffer must run first because it frees and
        /// replaces the buffers that the driver copy and Draw use. The loop stops at the first
        /// failing port, and earlier ports keep capturing.
        /// </summary>
        public override int ContinueGrab()
        {
            int i;
            int ret;
            for (i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    BuildFrameBuffer(i);
                    ret = RTV_DLL.DortevexRTV_Capture_Start((ushort)(vw_rtv_StartPort + i), 0xffffffff);
                    if (ret != 0)
                    {
                        return ret;
                    }

                }
            }

            return 0;
        }
        /// <summary>
        /// Follows the same order as ContinueGrab, rebuilding buffers before starting each selected
        /// port, but passes 1 as the last argument.
        /// </summary>
        public override int SnapShot()
        {
            int i;
            int ret;
            for (i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    BuildFrameBuffer(i);
                    ret = RTV_DLL.DortevexRTV_Capture_Start((ushort)(vw_rtv_StartPort + i), 1);
                    if (ret != 0)
                    {
                        return ret;
                    }

                }
            }
            return 0;
        }
        /// <summary>
        /// Stops capture on each selected port. Driver results are ignored, so the method returns 0
        /// for any outcome.
        /// </summary>
        public override int Stop()
        {
            int i;
            for (i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    RTV_DLL.DortevexRTV_Capture_Stop((ushort)(vw_rtv_StartPort + i));
                }
            }

            return 0;
        }
        /// <summary>
        /// Makes the same calls as Stop and keeps no separate state, so ContinueGrab or SnapShot
        /// are what call Capture_Start again.
        /// </summary>
        public override int Pause()
        {
            int i;
            for (i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    RTV_DLL.DortevexRTV_Capture_Stop((ushort)(vw_rtv_StartPort + i));
                }
            }

            return 0;
        }
        /// <summary>
        /// Both recorder methods make no driver call and return 0.
        /// </summary>
        public override int StartRecorder(string filename)
        {
            return 0;
        }
        public override int StopRecorder()
        {
            return 0;
        }

        /// <summary>
        /// Applies one adjustment to every selected port. On success for a port, the value is
        /// stored in parameter[configindex], where later geometry calls and GetImageConfig read it.
        /// A driver failure returns at once, so earlier ports keep the new value and later ports
        /// are left untouched.
        /// </summary>
        public override int SetImageConfig(int configindex, int value)
        {
            int i;
            int ret = 0;
            for (i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    // Indexes 0 to 5 go to DortevexRTV_Set_Image_Config with the value cast to
                    // byte, so 300 would be sent as 44; GetImageConfigInfo gives 0 to 255 as the
                    // range. Indexes 6 to 9 send all four geometry values again, taking the new
                    // one from value and the other three from the stored parameters.
                    switch (configindex)
                    {
                        case 0:
                            ret = RTV_DLL.DortevexRTV_Set_Image_Config((ushort)(vw_rtv_StartPort + i), RTVConfigIndex.Brightness, (byte)value);
                            break;
                        case 1:
                            ret = RTV_DLL.DortevexRTV_Set_Image_Config((ushort)(vw_rtv_StartPort + i), RTVConfigIndex.Saturation_V, (byte)value);
                            break;
                        case 2:
                            ret = RTV_DLL.DortevexRTV_Set_Image_Config((ushort)(vw_rtv_StartPort + i), RTVConfigIndex.Contrast, (byte)value);
                            break;
                        case 3:
                            ret = RTV_DLL.DortevexRTV_Set_Image_Config((ushort)(vw_rtv_StartPort + i), RTVConfigIndex.Saturation_U, (byte)value);
                            break;
                        case 4:
                            ret = RTV_DLL.DortevexRTV_Set_Image_Config((ushort)(vw_rtv_StartPort + i), RTVConfigIndex.Hue, (byte)value);
                            break;
                        case 5:
                            ret = RTV_DLL.DortevexRTV_Set_Image_Config((ushort)(vw_rtv_StartPort + i), RTVConfigIndex.Notch_Filter, (byte)value);
                            break;
                        case 6:
                            ret = RTV_DLL.DortevexRTV_Set_Image_Geometric((ushort)(vw_rtv_StartPort + i),
                                                                         (UInt32)value,
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[7]).p_Value),
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[8]).p_Value),
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[9]).p_Value),
                                                                         1, 1);
                            break;
                        case 7:
                            ret = RTV_DLL.DortevexRTV_Set_Image_Geometric((ushort)(vw_rtv_StartPort + i),
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[6]).p_Value),
                                                                         (UInt32)value,
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[8]).p_Value),
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[9]).p_Value),
                                                                         1, 1);
                            break;
                        // A new active width also becomes the port's frame width and the width of
                        // each channel's v_FrameImage control. Case 9 does the same for the
                        // height.
                        case 8:
                            ret = RTV_DLL.DortevexRTV_Set_Image_Geometric((ushort)(vw_rtv_StartPort + i),
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[6]).p_Value),
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[7]).p_Value),
                                                                         (UInt32)value,
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[9]).p_Value),
                                                                         1, 1);
                            if (ret != 0)
                            {
                                return ret;
                            }
                            else
                            {
                                v_FrameInfo_Width[i] = value;
                                for (int j = 0; j < MAX_CHANNEL_PER_PORT; j++)
                                {
                                    v_FrameImage[i, j].Width = v_FrameInfo_Width[i];
                                }
                            }
                            break;
                        case 9:
                            ret = RTV_DLL.DortevexRTV_Set_Image_Geometric((ushort)(vw_rtv_StartPort + i),
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[6]).p_Value),
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[7]).p_Value),
                                                                         (UInt32)(((Parameter)v_Adjustments[i].parameter[8]).p_Value),
                                                                         (UInt32)value,
                                                                         1, 1);
                            if (ret != 0)
                            {
                                return ret;
                            }
                            else
                            {
                                v_FrameInfo_Height[i] = value;
                                for (int j = 0; j < MAX_CHANNEL_PER_PORT; j++)
                                {
                                    v_FrameImage[i, j].Height = v_FrameInfo_Height[i];
                                }
                            }
                            break;
                    }
                    // An index outside 0 to 9 makes no driver call and leaves ret at 0.
                    if (ret != 0)
                    {
                        return ret;
                    }

                    ((Parameter)v_Adjustments[i].parameter[configindex]).p_Value = value;
                }
            }

            return 0;
        }
        /// <summary>
        /// Indexes 0 to 5 are read from the driver through a byte, so their results lie between 0
        /// and 255. Indexes 6 to 9 come from the stored parameters with no driver call. A driver
        /// failure returns its code and leaves value unchanged; an unknown index also leaves value
        /// unchanged but returns 0.
        /// </summary>
        protected override int GetImageConfig(int port, int configindex, ref int value)
        {
            int ret = 0;
            byte retvalue = 0;
            switch (configindex)
            {
                case 0:
                    ret = RTV_DLL.DortevexRTV_Get_Image_Config((ushort)(vw_rtv_StartPort + port), RTVConfigIndex.Brightness, ref retvalue);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    value = retvalue;
                    break;
                case 1:
                    ret = RTV_DLL.DortevexRTV_Get_Image_Config((ushort)(vw_rtv_StartPort + port), RTVConfigIndex.Saturation_V, ref retvalue);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    value = retvalue;
                    break;
                case 2:
                    ret = RTV_DLL.DortevexRTV_Get_Image_Config((ushort)(vw_rtv_StartPort + port), RTVConfigIndex.Contrast, ref retvalue);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    value = retvalue;
                    break;
                case 3:
                    ret = RTV_DLL.DortevexRTV_Get_Image_Config((ushort)(vw_rtv_StartPort + port), RTVConfigIndex.Saturation_U, ref retvalue);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    value = retvalue;
                    break;
                case 4:
                    ret = RTV_DLL.DortevexRTV_Get_Image_Config((ushort)(vw_rtv_StartPort + port), RTVConfigIndex.Hue, ref retvalue);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    value = retvalue;
                    break;
                case 5:
                    ret = RTV_DLL.DortevexRTV_Get_Image_Config((ushort)(vw_rtv_StartPort + port), RTVConfigIndex.Notch_Filter, ref retvalue);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    value = retvalue;
                    break;
                case 6:
                    value = ((Parameter)v_Adjustments[port].parameter[6]).p_Value;
                    break;
                case 7:
                    value = ((Parameter)v_Adjustments[port].parameter[7]).p_Value;
                    break;
                case 8:
                    value = ((Parameter)v_Adjustments[port].parameter[8]).p_Value;
                    break;
                case 9:
                    value = ((Parameter)v_Adjustments[port].parameter[9]).p_Value;
                    break;
            }

            return 0;
        }
        /// <summary>
        /// Reports the range, step and default for one index without calling the driver. Every
        /// index has min 0 and flag 2, and index 5 is limited to 0 or 1. Geometry limits follow the
        /// port's cached standard, 640 x 480 for NTSC and 768 x 576 otherwise, and the active sizes
        /// step by 4. An unknown index keeps max 255 and step 1 and leaves defaultvalue unchanged.
        /// </summary>
        protected override int GetImageConfigInfo(int port, int configindex, ref int min, ref int max, ref int step, ref int defaultvalue, ref int flag)
        {
            min = 0;
            max = 255;
            step = 1;
            switch (configindex)
            {
                case 0:
                    defaultvalue = 128;
                    break;
                case 1:
                    defaultvalue = 124;
                    break;
                case 2:
                    defaultvalue = 0;
                    break;
                case 3:
                    defaultvalue = 127;
                    break;
                case 4:
                    defaultvalue = 90;
                    break;
                case 5:
                    defaultvalue = 0;
                    max = 1;
                    break;
                case 6:
                    defaultvalue = 0;
                    max = (v_FrameInfo_VideoFormat[port] == VideoFormat.NTSC) ? 640 : 768;
                    break;
                case 7:
                    defaultvalue = 0;
                    max = (v_FrameInfo_VideoFormat[port] == VideoFormat.NTSC) ? 480 : 576;
                    break;
                case 8:
                    step = 4;
                    defaultvalue = (v_FrameInfo_VideoFormat[port] == VideoFormat.NTSC) ? 640 : 768;
                    max = (v_FrameInfo_VideoFormat[port] == VideoFormat.NTSC) ? 640 : 768;
                    break;
                case 9:
                    step = 4;
                    defaultvalue = (v_FrameInfo_VideoFormat[port] == VideoFormat.NTSC) ? 480 : 576;
                    max = (v_FrameInfo_VideoFormat[port] == VideoFormat.NTSC) ? 480 : 576;
                    break;
            }
            flag = 2;

            return 0;
        }
        /// <summary>
        /// The value is stored as a bit mask rather than a single index: 1 selects port 0 and 3
        /// selects ports 0 and 1. The methods that loop over ports test bit i for card port i.
        /// </summary>
        public override void SetPortIndex(int port)
        {
            v_CurrentPort = port;
        }
        public override void GetPortIndex(ref int port)
        {
            port = v_CurrentPort;
        }
        /// <summary>
        /// Also a bit mask, with bit j for channel j. ConnectChannel and BuildFrameBuffer read it.
        /// </summary>
        public override void SetChannelIndex(int channel)
        {
            v_CurrentChannel = channel;
        }
        public override void GetChannelIndex(ref int channel)
        {
            channel = v_CurrentChannel;
        }
        /// <summary>
        /// Sends the standard combined with the port's cached size format, then resets the cached
        /// geometry and frame size for that standard. The driver code is videoformat plus 0, 2 or 4
        /// for size formats 1, 2 and 4, and GetVideoSizeFormat halves the code to recover the size
        /// format. A size format other than 1, 2 or 4 sends nothing but still updates the cache.
        /// </summary>
        public override int SetVideoFormat(Int16 videoformat)
        {
            int i;
            int ret = 0;
            for (i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    switch (v_FrameInfo_SizeFormat[i])
                    {
                        case 1:
                            ret = RTV_DLL.DortevexRTV_Set_Video_Format((ushort)(vw_rtv_StartPort + i), (byte)videoformat);
                            break;
                        case 2:
                            ret = RTV_DLL.DortevexRTV_Set_Video_Format((ushort)(vw_rtv_StartPort + i), (byte)((int)videoformat + 2));
                            break;
                        case 4:
                            ret = RTV_DLL.DortevexRTV_Set_Video_Format((ushort)(vw_rtv_StartPort + i), (byte)((int)videoformat + 4));
                            break;
                    }
                    if (ret != 0)
                    {
                        return ret;
                    }

                    v_FrameInfo_VideoFormat[i] = videoformat;

                    // NTSC resets both offsets to 0 and sets the active size to its 640 x 480
                    // maximum, while the other standard uses 768 x 576. At size format 1 the frame
                    // takes the active size; otherwise it is the full size divided by the size
                    // format, so PAL at size format 4 gives 768 / 4 x 576 / 4 = 192 x 144.
                    if (videoformat == VideoFormat.NTSC)
                    {
                        ((Parameter)v_Adjustments[i].parameter[6]).p_Max = 640;
                        ((Parameter)v_Adjustments[i].parameter[6]).p_Value = 0;
                        ((Parameter)v_Adjustments[i].parameter[7]).p_Max = 480;
                        ((Parameter)v_Adjustments[i].parameter[7]).p_Value = 0;
                        ((Parameter)v_Adjustments[i].parameter[8]).p_DefaultValue = 640;
                        ((Parameter)v_Adjustments[i].parameter[8]).p_Max = 640;
                        ((Parameter)v_Adjustments[i].parameter[8]).p_Value = 640;
                        ((Parameter)v_Adjustments[i].parameter[9]).p_DefaultValue = 480;
                        ((Parameter)v_Adjustments[i].parameter[9]).p_Max = 480;
                        ((Parameter)v_Adjustments[i].parameter[9]).p_Value = 480;
                        if (v_FrameInfo_SizeFormat[i] == 1)
                        {
                            v_FrameInfo_Width[i] = ((Parameter)v_Adjustments[i].parameter[8]).p_Value;
                            v_FrameInfo_Height[i] = ((Parameter)v_Adjustments[i].parameter[9]).p_Value;
                        }
                        else
                        {
                            v_FrameInfo_Width[i] = 640 / v_FrameInfo_SizeFormat[i];
                            v_FrameInfo_Height[i] = 480 / v_FrameInfo_SizeFormat[i];
                        }
                    }
                    else
                    {
                        ((Parameter)v_Adjustments[i].parameter[6]).p_Max = 768;
                        ((Parameter)v_Adjustments[i].parameter[6]).p_Value = 0;
                        ((Parameter)v_Adjustments[i].parameter[7]).p_Max = 576;
                        ((Parameter)v_Adjustments[i].parameter[7]).p_Value = 0;
                        ((Parameter)v_Adjustments[i].parameter[8]).p_DefaultValue = 768;
                        ((Parameter)v_Adjustments[i].parameter[8]).p_Max = 768;
                        ((Parameter)v_Adjustments[i].parameter[8]).p_Value = 768;
                        ((Parameter)v_Adjustments[i].parameter[9]).p_DefaultValue = 576;
                        ((Parameter)v_Adjustments[i].parameter[9]).p_Max = 576;
                        ((Parameter)v_Adjustments[i].parameter[9]).p_Value = 576;
                        if (v_FrameInfo_SizeFormat[i] == 1)
                        {
                            v_FrameInfo_Width[i] = ((Parameter)v_Adjustments[i].parameter[8]).p_Value;
                            v_FrameInfo_Height[i] = ((Parameter)v_Adjustments[i].parameter[9]).p_Value;
                        }
                        else
                        {
                            v_FrameInfo_Width[i] = 768 / v_FrameInfo_SizeFormat[i];
                            v_FrameInfo_Height[i] = 576 / v_FrameInfo_SizeFormat[i];
                        }
                    }

                    // Each channel's old picture is cleared before its control is resized, and
                    // Draw assigns a new picture of the new size.
                    for (int j = 0; j < MAX_CHANNEL_PER_PORT; j++)
                    {
                        v_FrameImage[i, j].Image = null;
                        v_FrameImage[i, j].Width = v_FrameInfo_Width[i];
                        v_FrameImage[i, j].Height = v_FrameInfo_Height[i];
                    }
                }
            }

            return 0;
        }
        /// <summary>
        /// Reads the standard for every selected port, scanning downward so that the lowest
        /// selected port ends up in portid. An even driver code is taken as NTSC and an odd
        /// one as PAL, matching the +0/+2/+4 encoding in SetVideoFormat. With no port selected, the
        /// result comes from port 0's cached value.
        /// </summary>
        public override int GetVideoFormat(ref Int16 videoformat)
        {
            int i;
            byte dectvidfmt = 0;
            int portid = 0;
            for (i = 3; i >= 0; i--)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    RTV_DLL.DortevexRTV_Get_Video_Format((ushort)(vw_rtv_StartPort + i), ref dectvidfmt);
                    // Only the parity of the driver code is used here. The frame size is
                    // recomputed from the cached size format and the active-size parameters.
                    if (dectvidfmt % 2 == 0)
                    {
                        v_FrameInfo_VideoFormat[i] = VideoFormat.NTSC;
                        if (v_FrameInfo_SizeFormat[i] == 1)
                        {
                            v_FrameInfo_Width[i] = ((Parameter)v_Adjustments[i].parameter[8]).p_Value;
                            v_FrameInfo_Height[i] = ((Parameter)v_Adjustments[i].parameter[9]).p_Value;
                        }
                        else
                        {
                            v_FrameInfo_Width[i] = 640 / v_FrameInfo_SizeFormat[i];
                            v_FrameInfo_Height[i] = 480 / v_FrameInfo_SizeFormat[i];
                        }
                    }
                    else
                    {
                        v_FrameInfo_VideoFormat[i] = VideoFormat.PAL;
                        if (v_FrameInfo_SizeFormat[i] == 1)
                        {
                            v_FrameInfo_Width[i] = ((Parameter)v_Adjustments[i].parameter[8]).p_Value;
                            v_FrameInfo_Height[i] = ((Parameter)v_Adjustments[i].parameter[9]).p_Value;
                        }
                        else
                        {
                            v_FrameInfo_Width[i] = 768 / v_FrameInfo_SizeFormat[i];
                            v_FrameInfo_Height[i] = 576 / v_FrameInfo_SizeFormat[i];
                        }
                    }
                    portid = i;
                }
            }
            videoformat = v_FrameInfo_VideoFormat[portid];

            return 0;
        }
        /// <summary>
        /// Sets the driver colour format on each selected port and caches the format with two bit
        /// counts: BitCount sizes the driver copy in CopyFullFrameBuffer, and BmpBits is the
        /// picture's bits per pixel. UYVY copies 16 bits per pixel but is shown at 24 because Draw
        /// converts it to 24-bit colour. RGB565_BGR_Order is cached as 24 bits for both counts. A
        /// failing port returns at once.
        /// </summary>
        public override int SetColorFormat(Int16 colorformat)
        {
            int i;
            int ret = 0;
            for (i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    switch (colorformat)
                    {
                        case ColorFormat.Y8:
                            ret = RTV_DLL.DortevexRTV_Set_Color_Format((ushort)(vw_rtv_StartPort + i), (byte)RTVColorFormat.Y8);
                            if (ret != 0)
                            {
                                return ret;
                            }
                            v_FrameInfo_ColorFormat[i] = colorformat;
                            v_FrameInfo_BitCount[i] = 8;
                            v_FrameInfo_BmpBits[i] = 8;
                            break;
                        case ColorFormat.RGB32:
                            ret = RTV_DLL.DortevexRTV_Set_Color_Format((ushort)(vw_rtv_StartPort + i), (byte)RTVColorFormat.RGB32_32Bits);
                            if (ret != 0)
                            {
                                return ret;
                            }
                            v_FrameInfo_ColorFormat[i] = colorformat;
                            v_FrameInfo_BitCount[i] = 32;
                            v_FrameInfo_BmpBits[i] = 32;
                            break;
                        case ColorFormat.RGB565_BGR_Order:
                            ret = RTV_DLL.DortevexRTV_Set_Color_Format((ushort)(vw_rtv_StartPort + i), (byte)RTVColorFormat.RGB565_BGR_Order);
                            if (ret != 0)
                            {
                                return ret;
                            }
                            v_FrameInfo_ColorFormat[i] = colorformat;
                            v_FrameInfo_BitCount[i] = 24;
                            v_FrameInfo_BmpBits[i] = 24;
                            break;
                        case ColorFormat.RGB565_RGB_Order:
                            ret = RTV_DLL.DortevexRTV_Set_Color_Format((ushort)(vw_rtv_StartPort + i), (byte)RTVColorFormat.RGB565_RGB_Order);
                            if (ret != 0)
                            {
                                return ret;
                            }
                            v_FrameInfo_ColorFormat[i] = colorformat;
                            v_FrameInfo_BitCount[i] = 16;
                            v_FrameInfo_BmpBits[i] = 16;
                            break;
                        case ColorFormat.RGB555_RGB_Order:
                            ret = RTV_DLL.DortevexRTV_Set_Color_Format((ushort)(vw_rtv_StartPort + i), (byte)RTVColorFormat.RGB555_RGB_Order);
                            if (ret != 0)
                            {
                                return ret;
                            }
                            v_FrameInfo_ColorFormat[i] = colorformat;
                            v_FrameInfo_BitCount[i] = 16;
                            v_FrameInfo_BmpBits[i] = 16;
                            break;
                        case ColorFormat.UYVY:
                            ret = RTV_DLL.DortevexRTV_Set_Color_Format((ushort)(vw_rtv_StartPort + i), (byte)RTVColorFormat.UYVY_422);
                            if (ret != 0)
                            {
                                return ret;
                            }
                            v_FrameInfo_ColorFormat[i] = colorformat;
                            v_FrameInfo_BitCount[i] = 16;
                            v_FrameInfo_BmpBits[i] = 24;
                            break;
                    }
                    // After a format change, the stored notch filter value in parameter 5 is sent
                    // again when it is not negative, and the result of that call is ignored. An
                    // unknown colorformat makes no format call but still reaches this step.
                    if (((Parameter)v_Adjustments[i].parameter[5]).p_Value >= 0)
                        RTV_DLL.DortevexRTV_Set_Image_Config((ushort)(vw_rtv_StartPort + i), RTVConfigIndex.Notch_Filter, (byte)((Parameter)v_Adjustments[i].parameter[5]).p_Value);
                }
            }

            return 0;
        }
        /// <summary>
        /// Reads each selected port's format from the driver, scanning from port 3 down to 0 so
        /// that the lowest selected port is reported, and refreshes that port's cached format and
        /// bit counts. A driver code not covered by the switch leaves the cache as it was. With no
        /// port selected, the result is port 0's cached format, and a failing read returns its code
        /// at once.
        /// </summary>
        public override int GetColorFormat(ref Int16 colorformat)
        {
            int i;
            int ret = 0;
            byte currentformat = 0;
            int portid = 0;
            for (i = 3; i >= 0; i--)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    ret = RTV_DLL.DortevexRTV_Get_Color_Format((ushort)(vw_rtv_StartPort + i), ref currentformat);
                    if (ret != 0)
                    {
                        return ret;
                    }
                    switch ((RTVColorFormat)currentformat)
                    {
                        case RTVColorFormat.RGB565_RGB_Order:
                            v_FrameInfo_ColorFormat[i] = ColorFormat.RGB565_RGB_Order;
                            v_FrameInfo_BitCount[i] = 16;
                            v_FrameInfo_BmpBits[i] = 16;
                            break;
                        case RTVColorFormat.Y8:
                            v_FrameInfo_ColorFormat[i] = ColorFormat.Y8;
                            v_FrameInfo_BitCount[i] = 8;
                            v_FrameInfo_BmpBits[i] = 8;
                            break;
                        case RTVColorFormat.RGB555_RGB_Order:
                            v_FrameInfo_ColorFormat[i] = ColorFormat.RGB555_RGB_Order;
                            v_FrameInfo_BitCount[i] = 16;
                            v_FrameInfo_BmpBits[i] = 16;
                            break;
                        case RTVColorFormat.RGB565_BGR_Order:
                            v_FrameInfo_ColorFormat[i] = ColorFormat.RGB565_BGR_Order;
                            v_FrameInfo_BitCount[i] = 24;
                            v_FrameInfo_BmpBits[i] = 24;
                            break;
                        case RTVColorFormat.RGB32_32Bits:
                            v_FrameInfo_ColorFormat[i] = ColorFormat.RGB32;
                            v_FrameInfo_BitCount[i] = 32;
                            v_FrameInfo_BmpBits[i] = 32;
                            break;
                        case RTVColorFormat.UYVY_422:
                            colorformat = ColorFormat.UYVY;
                            v_FrameInfo_ColorFormat[i] = ColorFormat.UYVY;
                            v_FrameInfo_BitCount[i] = 16;
                            v_FrameInfo_BmpBits[i] = 24;
                            break;
                    }
                    portid = i;
                }
            }
            colorformat = v_FrameInfo_ColorFormat[portid];

            return 0;
        }
        /// <summary>
        /// Size format 1 sends the plain standard, sends the stored geometry again and takes the
        /// frame size from the active width and height. Formats 2 and 4 send the reduced-size codes
        /// with fixed sizes of a half or a quarter of the full frame: 320 x 240 or 384 x 288, and
        /// 160 x 120 or 192 x 144. The standard is taken from the cache, not read from the driver.
        /// </summary>
        public override int SetVideoSizeFormat(short sizeformat)
        {
            int i;
            int ret = 0;
            for (i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    switch (sizeformat)
                    {
                        case 1:
                            if (v_FrameInfo_VideoFormat[i] == VideoFormat.NTSC)
                            {
                                ret = RTV_DLL.DortevexRTV_Set_Video_Format((ushort)(vw_rtv_StartPort + i), (byte)VideoFormat.NTSC);
                                if (ret != 0)
                                {
                                    return ret;
                                }
                                // The result of the geometry call is ignored, and the frame size
                                // is set from the stored active sizes in either case.
                                RTV_DLL.DortevexRTV_Set_Image_Geometric((ushort)(vw_rtv_StartPort + i),
                                                                      (UInt32)(((Parameter)v_Adjustments[i].parameter[6]).p_Value),
                                                                      (UInt32)(((Parameter)v_Adjustments[i].parameter[7]).p_Value),
                                                                      (UInt32)(((Parameter)v_Adjustments[i].parameter[8]).p_Value),
                                                                      (UInt32)(((Parameter)v_Adjustments[i].parameter[9]).p_Value),
                                                                      1, 1);
                                v_FrameInfo_Width[i] = ((Parameter)v_Adjustments[i].parameter[8]).p_Value;
                                v_FrameInfo_Height[i] = ((Parameter)v_Adjustments[i].parameter[9]).p_Value;
                            }
                            else
                            {
                                ret = RTV_DLL.DortevexRTV_Set_Video_Format((ushort)(vw_rtv_StartPort + i), (byte)VideoFormat.PAL);
                                if (ret != 0)
                                {
                                    return ret;
                                }
                                RTV_DLL.DortevexRTV_Set_Image_Geometric((ushort)(vw_rtv_StartPort + i),
                                                                      (UInt32)(((Parameter)v_Adjustments[i].parameter[6]).p_Value),
                                                                      (UInt32)(((Parameter)v_Adjustments[i].parameter[7]).p_Value),
                                                                      (UInt32)(((Parameter)v_Adjustments[i].parameter[8]).p_Value),
                                                                      (UInt32)(((Parameter)v_Adjustments[i].parameter[9]).p_Value),
                                                                      1, 1);
                                v_FrameInfo_Width[i] = ((Parameter)v_Adjustments[i].parameter[8]).p_Value;
                                v_FrameInfo_Height[i] = ((Parameter)v_Adjustments[i].parameter[9]).p_Value;
                            }
                            v_FrameInfo_SizeFormat[i] = 1;
                            break;
                        case 2:
                            if (v_FrameInfo_VideoFormat[i] == VideoFormat.NTSC)
                            {
                                ret = RTV_DLL.DortevexRTV_Set_Video_Format((ushort)(vw_rtv_StartPort + i), (byte)VideoFormat.NTSC_4CIF);
                                if (ret != 0)
                                {
                                    return ret;
                                }
                                v_FrameInfo_Width[i] = 320;
                                v_FrameInfo_Height[i] = 240;
                            }
                            else
                            {
                                ret = RTV_DLL.DortevexRTV_Set_Video_Format((ushort)(vw_rtv_StartPort + i), (byte)VideoFormat.PAL_4CIF);
                                if (ret != 0)
                                {
                                    return ret;
                                }
                                v_FrameInfo_Width[i] = 384;
                                v_FrameInfo_Height[i] = 288;
                            }
                            v_FrameInfo_SizeFormat[i] = 2;
                            break;
                        case 4:
                            if (v_FrameInfo_VideoFormat[i] == VideoFormat.NTSC)
                            {
                                ret = RTV_DLL.DortevexRTV_Set_Video_Format((ushort)(vw_rtv_StartPort + i), (byte)VideoFormat.NTSC_QVGA);
                                if (ret != 0)
                                {
                                    return ret;
                                }
                                v_FrameInfo_Width[i] = 160;
                                v_FrameInfo_Height[i] = 120;
                            }
                            else
                            {
                                ret = RTV_DLL.DortevexRTV_Set_Video_Format((ushort)(vw_rtv_StartPort + i), (byte)VideoFormat.PAL_QVGA);
                                if (ret != 0)
                                {
                                    return ret;
                                }
                                v_FrameInfo_Width[i] = 192;
                                v_FrameInfo_Height[i] = 144;
                            }
                            v_FrameInfo_SizeFormat[i] = 4;
                            break;
                    }

                    // Every selected port's channel pictures are cleared and resized, even for an
                    // unknown size format, which changes nothing else.
                    for (int j = 0; j < MAX_CHANNEL_PER_PORT; j++)
                    {
                        v_FrameImage[i, j].Image = null;
                        v_FrameImage[i, j].Width = v_FrameInfo_Width[i];
                        v_FrameImage[i, j].Height = v_FrameInfo_Height[i];
                    }

                }
            }
            return 0;
        }
        /// <summary>
        /// Recovers the size format by halving the driver's video code, which undoes the +0, +2 and
        /// +4 offsets added by SetVideoFormat: codes 0 and 1 give 1, codes 2 and 3 give 2, and
        /// codes 4 and 5 give 4. Reduced sizes are taken from the cached standard, and the lowest
        /// selected port's value is returned.
        /// </summary>
        public override int GetVideoSizeFormat(ref short sizeformat)
        {
            int i;
            int ret = 0;
            byte dectvidstd = 0;
            int portid = 0;
            for (i = 3; i >= 0; i--)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    ret = RTV_DLL.DortevexRTV_Get_Video_Format((ushort)(vw_rtv_StartPort + i), ref dectvidstd);
                    if (ret != 0)
                    {
                        return ret;
                    }

                    switch (dectvidstd / 2)
                    {
                        case 0:
                            v_FrameInfo_SizeFormat[i] = 1;
                            v_FrameInfo_Width[i] = ((Parameter)v_Adjustments[i].parameter[8]).p_Value;
                            v_FrameInfo_Height[i] = ((Parameter)v_Adjustments[i].parameter[9]).p_Value;
                            break;
                        case 1:
                            v_FrameInfo_SizeFormat[i] = 2;
                            v_FrameInfo_Width[i] = (v_FrameInfo_VideoFormat[i] == VideoFormat.NTSC) ? 320 : 384;
                            v_FrameInfo_Height[i] = (v_FrameInfo_VideoFormat[i] == VideoFormat.NTSC) ? 240 : 288;
                            break;
                        case 2:
                            v_FrameInfo_SizeFormat[i] = 4;
                            v_FrameInfo_Width[i] = (v_FrameInfo_VideoFormat[i] == VideoFormat.NTSC) ? 160 : 192;
                            v_FrameInfo_Height[i] = (v_FrameInfo_VideoFormat[i] == VideoFormat.NTSC) ? 120 : 144;
                            break;
                    }

                    portid = i;
                }
            }

            sizeformat = v_FrameInfo_SizeFormat[portid];

            return 0;
        }
        /// <summary>
        /// SetVideoSize and GetVideoSize make no driver call, leave their arguments unchanged and
        /// return 0. The frame size follows the size format and the geometry parameters instead.
        /// </summary>
        public override int SetVideoSize(int width, int height)
        {
            return 0;
        }
        public override int GetVideoSize(ref int width, ref int height)
        {
            return 0;
        }

        /// <summary>
        /// Reads the port's status from the driver and decodes the channel in the same way as
        /// RTV_CallBack, so status 8 gives log2(4) = 2.
        /// </summary>
        public int GetFrameChannel( int port )
        {
            UInt32 V_INT = 0;

            RTV_DLL.DortevexRTV_Get_Int_Status((ushort)(vw_rtv_StartPort + port), ref V_INT);
            return (int)Math.Log(V_INT >> 1, 2);
        }
        
     
        /// <summary>
        /// Copies height x width x BitCount / 8 bytes from the driver into the channel's frame
        /// buffer. At 640 x 480 and 16 bits that is 614400 bytes, and the largest case, 768 x 576
        /// at 32 bits, exactly fills the 1769472-byte buffer.
        /// </summary>
        protected override void CopyFullFrameBuffer( int port , int channel )
        {
            RTV_DLL.DortevexRTV_Copy_Frame((ushort)(vw_rtv_StartPort + port), v_FrameAddress[port, channel],
                             (uint)(v_FrameInfo_Height[port] * v_FrameInfo_Width[port] * v_FrameInfo_BitCount[port] / 8));
        }

        /// <summary>
        /// EEPROM access is addressed by device number, not by port, unlike the GPIO and
        /// trigger-interval calls below.
        /// </summary>
        public override int WriteEEPROM(byte address, byte value)
        {
	        int ret = RTV_DLL.DortevexRTV_Write_EEPROM((ushort)v_DeviceNo, address, value);
	        if (ret != 0)
	        {
		        return ret;
	        }

	        return 0;
        }

        public override int ReadEEPROM(byte address, ref byte value)
        {
	        int ret = RTV_DLL.DortevexRTV_Read_EEPROM((ushort)v_DeviceNo, address, ref value);
	        if (ret != 0)
	        {
		        return ret;
	        }

	        return 0;
        }

        public override int SetGPIO(int port, byte status)
        {
	        int ret = RTV_DLL.DortevexRTV_Set_GPIO_Sts((ushort)(vw_rtv_StartPort + port), status);
	        if (ret != 0)
	        {
		        return ret;
	        }

	        return 0;
        }

        public override int GetGPIO(int port, ref byte status)
        {
	        int ret = RTV_DLL.DortevexRTV_Get_GPIO_Sts((ushort)(vw_rtv_StartPort + port), ref status);
	        if (ret != 0)
	        {
		        return ret;
	        }

	        return 0;
        }

        /// <summary>
        /// The interval is cast to UInt16, so only values from 0 to 65535 pass through unchanged;
        /// 65536 becomes 0.
        /// </summary>
        public override int SetSoftwareTrigger_Config(int port, int interval)
        {
	        int ret = RTV_DLL.DortevexRTV_Trigger_Config((ushort)(vw_rtv_StartPort + port), (UInt16)interval);
	        if (ret != 0)
	        {
		        return ret;
	        }

	        return 0;
        }

        /// <summary>
        /// Starts the trigger for the whole device, passing multi_ch as a ushort without any check.
        /// </summary>
        public override int SoftwareTrigger_Start(int multi_ch)
        {
	        int ret = RTV_DLL.DortevexRTV_Trigger_Start((ushort)v_DeviceNo, (ushort)multi_ch);
	        if (ret != 0)
	        {
		        return ret;
	        }

	        return 0;
        }

        /// <summary>
        /// Saves from the first selected picture found by scanning v_Selecting port by port and
        /// channel by channel. Only the port is passed to the driver, and port 0 is used when
        /// nothing is selected. Types 3, 1 and 2 map to driver modes 0, 1 and 2, the last with an
        /// extra argument of 50; any other type saves nothing and returns 0.
        /// </summary>
        public override int SaveImage(string filename, int type)
        {
            int port = 0;
            int i;
            int j;
            for (i = 0; i < 4; i++)
            {
                for (j = 0; j < 4; j++)
                {
                    if (v_Selecting[i, j])
                    {
                        port = i;
                        // Setting i to 4 ends the outer loop once the inner break exits, so the
                        // first match wins.
                        i = 4;
                        break;
                    }
                }
            }
            switch (type)
            {
                case 3:
                    return RTV_DLL.DortevexRTV_Save_File((ushort)(vw_rtv_StartPort + port), filename, 0, 0);
                case 1:
                    return RTV_DLL.DortevexRTV_Save_File((ushort)(vw_rtv_StartPort + port), filename, 1, 0);
                case 2:
                    return RTV_DLL.DortevexRTV_Save_File((ushort)(vw_rtv_StartPort + port), filename, 2, 50);
            }

            return 0;
        }

        /// <summary>
        /// Turns a driver error code into its constant name. Unknown codes, 0 among them, give an
        /// empty string.
        /// </summary>
        public override void GetErrorMessage(int errorcode, ref string mesg)
        {
            switch (errorcode)
            {
                case -1:
                    mesg = "ERROR_PCIBios_Not_Exist";
                    break;
                case -2:
                    mesg = "ERROR_Card_Not_Exist";
                    break;
                case -3:
                    mesg = "ERROR_Card_Not_Accessible";
                    break;
                case -4:
                    mesg = "ERROR_UnKnow_Card_Type";
                    break;
                case -5:
                    mesg = "ERROR_Maximum_Number_Of_Card_Exceed";
                    break;
                case -6:
                    mesg = "ERROR_Event_Allocate_Failed";
                    break;
                case -7:
                    mesg = "ERROR_Not_Initialized";
                    break;
                case -8:
                    mesg = "ERROR_Failed_To_Create_INT_Thread";
                    break;
                case -9:
                    mesg = "ERROR_Invalid_PortNo";
                    break;
                case -10:
                    mesg = "ERROR_Invaild_Video_Format";
                    break;
                case -11:
                    mesg = "ERROR_Invalid_Color_Format";
                    break;
                case -12:
                    mesg = "ERROR_CPLD_Check_Failed";
                    break;
                case -13:
                    mesg = "ERROR_Invalid_Frame_Rate";
                    break;
                case -14:
                    mesg = "ERROR_Open_File_Fault";
                    break;
                case -15:
                    mesg = "ERROR_Invalid_Address";
                    break;
                case -100:
                    mesg = "ERROR_Invalid_Image_Offset";
                    break;
                case -101:
                    mesg = "ERROR_Invalid_Image_Size";
                    break;
                case -102:
                    mesg = "ERROR_Invalid_Image_Scale";
                    break;
                case -103:
                    mesg = "ERROR_No_Signal";
                    break;
                case -200:
                    mesg = "ERROR_Image_In_Processing";
                    break;
                case -201:
                    mesg = "ERROR_Already_Initialized";
                    break;
                default:
                    mesg = "";
                    break;
            }
        }

        /// <summary>
        /// Counts present devices whose hardware ID list has an entry starting with a fixed
        /// 37-character ID, compared without regard to case; each matching device is counted once.
        /// Any allocation or property failure returns 0. The method is static and hides the base
        /// one with new, so a call made through a ViewDevice_WDM reference does not reach it.
        /// </summary>
        public static new int GetDevicePortCount()
        {
            SP_DEVINFO_DATA DeviceInfoData;
            DeviceInfoData = new SP_DEVINFO_DATA();
            int member_index;
            int port_cnt = 0;
            IntPtr pDevInfo;
            Guid my_guid = System.Guid.Empty;

            // An empty GUID with flags 0x6, which is DIGCF_PRESENT | DIGCF_ALLCLASSES, lists the
            // present devices of all classes.
            pDevInfo = Windows_DLL.SetupDiGetClassDevs(ref my_guid,
                        0,
                        IntPtr.Zero,
                        0x00000006);

            // INVALID_HANDLE_VALUE is -1. Without a list there is nothing to free, and 0 devices
            // are reported.
            if (pDevInfo == (IntPtr)(-1))
            {
                return 0;
            }

            // SetupDiEnumDeviceInfo accepts the structure only when cbSize is set to its size.
            DeviceInfoData.cbSize = (uint)Marshal.SizeOf(DeviceInfoData);

            // Enumeration ends when SetupDiEnumDeviceInfo returns false after the last device.
            for (member_index = 0;
                 Windows_DLL.SetupDiEnumDeviceInfo(pDevInfo, (uint)member_index, ref DeviceInfoData);
                 member_index++)
            {
                UInt32 RegDataType = 0;
                UInt32 ReqBufSize = 1;//The return buffer size can not be 0, and this value must be 1 at least
                UInt32 ReqBufSize2 = 1;

                // Starts with a 2-byte buffer announced as 1 byte. When the property does not fit,
                // the call fails with ERROR_INSUFFICIENT_BUFFER and reports the size needed in
                // ReqBufSize2.
                IntPtr pPropBuff = Marshal.AllocHGlobal(2);

                if (pPropBuff == IntPtr.Zero)
                {
                    Windows_DLL.SetupDiDestroyDeviceInfoList(pDevInfo);
                    return 0;
                }

                // Retries until the property fits. ERROR_INVALID_DATA means the device has no such
                // property, and the loop stops. A buffer that is too small is freed and replaced
                // with one of the reported size. Any other error frees everything and returns 0.
                while (!Windows_DLL.SetupDiGetDeviceRegistryProperty(pDevInfo,
                                                ref DeviceInfoData,
                                                Windows_DLL.SPDRP_HARDWAREID,
                                                ref RegDataType,
                                                pPropBuff,
                                                ReqBufSize,
                                                ref ReqBufSize2))
                {
                    if (Marshal.GetLastWin32Error() == Windows_DLL.ERROR_INVALID_DATA)
                    {
                        break;
                    }
                    else if (Marshal.GetLastWin32Error() == Windows_DLL.ERROR_INSUFFICIENT_BUFFER)
                    {
                        ReqBufSize = ReqBufSize2;

                        Marshal.FreeHGlobal(pPropBuff);
                        pPropBuff = IntPtr.Zero;

                        pPropBuff = Marshal.AllocHGlobal((int)ReqBufSize);
                        if (pPropBuff == IntPtr.Zero)
                        {
                            Windows_DLL.SetupDiDestroyDeviceInfoList(pDevInfo);
                            return 0;
                        }
                    }
                    else
                    {
                        Marshal.FreeHGlobal(pPropBuff);
                        Windows_DLL.SetupDiDestroyDeviceInfoList(pDevInfo);
                        return 0;
                    }
                }

                // The hardware ID property is a list of NUL-terminated strings that ends with an
                // empty one, and offset moves past each string and its NUL. For "AB", "C", "" the
                // offset goes to 3 and then 5, and the empty string stops the loop; offset is also
                // kept below ReqBufSize - 1.
                int offset = 0;
                string str = Marshal.PtrToStringAnsi(pPropBuff);
                while (str != "" && offset < (ReqBufSize - 1))
                {
                    offset += str.Length + 1;

                    // Only the first 37 characters are compared, so longer IDs that begin with
                    // them also match. The break makes sure the device is counted once.
                    if (string.Compare("PCI\\VEN_109E&DEV_036E&SUBSYS_00000000",
                                0, str, 0, 37, true) == 0)
                    {
                        port_cnt++;
                        break;
                    }
                    str = Marshal.PtrToStringAnsi(new System.IntPtr(pPropBuff.ToInt64() + offset));
                }

                Marshal.FreeHGlobal(pPropBuff);
            }

            Windows_DLL.SetupDiDestroyDeviceInfoList(pDevInfo);

            return port_cnt;
        }

        /// <summary>
        /// Frees and reallocates the frame and temporary buffers for each channel selected in
        /// v_CurrentChannel, always at the maximum frame size. Buffers of unselected channels are
        /// left as they are. The channel's picture, which Draw builds on the temporary buffer, is
        /// taken off the display first.
        /// </summary>
        public override int BuildFrameBuffer(int port)
        {
            int i;
            // The mask test runs only up to MAX_CHANNEL_PER_PORT, so any bits above it in
            // v_CurrentChannel are ignored.
            for (i = 0; i < MAX_CHANNEL_PER_PORT; i++)
            {
                if ((v_CurrentChannel & (int)Math.Pow(2, i)) != 0)
                {
                    // An exception from freeing the frame buffer is swallowed, so the buffer is
                    // still replaced below.
                    try
                    {
                        Marshal.FreeHGlobal(v_FrameAddress[port, i]);
                    }
                    catch
                    {
                    }
                    v_FrameAddress[port, i] = Marshal.AllocHGlobal(1769472);

                    v_FrameImage[port, i].Image = null;
                    Marshal.FreeHGlobal(v_TempBuffer[port, i]);
                    v_TempBuffer[port, i] = Marshal.AllocHGlobal(1769472);
                }
            }
            return 0;
        }

        /// <summary>
        /// Switches the port to this one channel, waits 10 ms, then asks the driver for the video
        /// standard; a nonzero result counts as a signal. The outcome sets v_NoSignal and shows or
        /// clears the no-signal background. The port is left on this channel, so callers select
        /// their final mask afterwards.
        /// </summary>
        public override int DetectVideo(int port, int channel)
        {
            byte videostd = 0;

            RTV_DLL.DortevexRTV_Select_Channel((ushort)(vw_rtv_StartPort + port), (ushort)Math.Pow(2, channel));
            Thread.Sleep(10);
            RTV_DLL.DortevexRTV_Detect_Video_Format((ushort)(vw_rtv_StartPort + port), ref videostd);

            if (videostd != 0)
            {
                v_FrameImage[port, channel].BackgroundImage = null;
                v_NoSignal[port, channel] = false;
            }
            else
            {
                v_FrameImage[port, channel].BackgroundImage = ViewCreatorPro.Properties.Resources.NoSignal;
                v_NoSignal[port, channel] = true;
            }

            return 0;
        }
        /// <summary>
        /// Produces one channel's picture. It can copy the latest frame from the driver, then crops
        /// v_FrameRect out of the frame into the temporary buffer, converting UYVY,
        /// RGB555_BGR_Order and BGR24 to 24- or 32-bit colour on the way. It wraps that buffer in a
        /// Bitmap and shows it, scaled when a magnification is set. With statistics on, it also
        /// records each pixel's colours, and every 30th draw runs GetStatistics. It returns -1 when
        /// the picture is hidden or the frame is unusable, and 0 otherwise.
        /// </summary>
        public override unsafe int Draw(int port, int channel, bool realtime)
        {
            if (realtime)
            {
                // With realtime false, the frame buffer is redrawn as it already is.
                CopyFullFrameBuffer(port, channel);
            }
            // The copy above happens even while the picture is hidden, so the frame buffer is kept
            // up to date.
            if (v_FrameImageHide)
            {
                return -1;
            }            
            
            // A zero or negative width or height, or a frame buffer that was never allocated,
            // returns -1 before any pointer is formed.
            if ((v_FrameInfo_Width[port] <= 0) || (v_FrameInfo_Height[port] <= 0) || (v_FrameAddress[port, channel] == IntPtr.Zero))
            {
                return -1;
            }

            int image_width = v_FrameInfo_Width[port];

            // PixelBytes is the number of bytes per pixel written to the temporary buffer and the
            // bitmap, and BmpPixelBytes is the number per pixel in the driver's frame. They differ
            // only for UYVY, which reads 2 bytes and writes 3. Formats without a case here fall to
            // the default of 3 bytes in and out.
            int PixelBytes = 1;
            int BmpPixelBytes = 1;
            PixelFormat PxFormat;

            switch (v_FrameInfo_ColorFormat[port])
            {
                case ColorFormat.Y8:
                    PixelBytes = 1;
                    BmpPixelBytes = 1;
                    PxFormat = PixelFormat.Format8bppIndexed;
                    break;
                case ColorFormat.RGB555_BGR_Order:
                    PixelBytes = 4;
                    BmpPixelBytes = 4;
                    PxFormat = PixelFormat.Format32bppRgb;
                    break;
                case ColorFormat.RGB555_RGB_Order:
                    PixelBytes = 2;
                    BmpPixelBytes = 2;
                    PxFormat = PixelFormat.Format16bppRgb555;
                    break;
                case ColorFormat.RGB565_RGB_Order:
                    PixelBytes = 2;
                    BmpPixelBytes = 2;
                    PxFormat = PixelFormat.Format16bppRgb565;
                    break;
                case ColorFormat.UYVY:
                    PixelBytes = 3;
                    BmpPixelBytes = 2;
                    PxFormat = PixelFormat.Format24bppRgb;
                    break;
                case ColorFormat.RGB32:
                    PixelBytes = 4;
                    BmpPixelBytes = 4;
                    PxFormat = PixelFormat.Format32bppRgb;
                    break;
                case ColorFormat.BGR24:
                    PixelBytes = 3;
                    BmpPixelBytes = 3;
                    PxFormat = PixelFormat.Format24bppRgb;
                    break;
                case ColorFormat.BGR32:
                    PixelBytes = 3;
                    BmpPixelBytes = 3;
                    PxFormat = PixelFormat.Format24bppRgb;
                    break;
                default:
                    PixelBytes = 3;
                    BmpPixelBytes = 3;
                    PxFormat = PixelFormat.Format24bppRgb;
                    break;
            }

            // Source rows are padded to a multiple of 4 bytes: 640 pixels of 2 bytes give 1280,
            // and 642 pixels of 3 bytes give (1926 + 3) & ~3 = 1928. The output stride below is
            // padded the same way because Bitmap requires a stride that is a multiple of 4.
            int FrameStride = (image_width * BmpPixelBytes + 3) & ~3;
            int Width = v_FrameRect[port, channel].Right - v_FrameRect[port, channel].Left;
            int Height = v_FrameRect[port, channel].Bottom - v_FrameRect[port, channel].Top;
            // One pixel is added on each axis when the area ends inside the frame, so a rectangle
            // from 0 to 99 in a 640-wide frame yields 100 columns, while one ending at 640 keeps
            // its width.
            if (v_FrameRect[port, channel].Right < v_FrameInfo_Width[port])
            {
                Width += 1;
            }
            if (v_FrameRect[port, channel].Bottom < v_FrameInfo_Height[port])
            {
                Height += 1;
            }
            // Output row bytes use PixelBytes, so a 101-pixel UYVY area needs 303 bytes, which are
            // padded to 304.
            int stride = (Width * PixelBytes + 3) & ~3;
            // Byte offset of the area's top-left pixel in the frame. With Top 10 and Left 20 at
            // RGB565 and a 1280-byte stride, it is 10 x 1280 + 20 x 2 = 12840.
            int Location = v_FrameRect[port, channel].Top * FrameStride + v_FrameRect[port, channel].Left * BmpPixelBytes;
            IntPtr pFrame = new IntPtr(v_FrameAddress[port, channel].ToInt64() + Location);
            byte* pSrcRow = (byte*)pFrame.ToPointer();
            byte* temp = (byte*)v_TempBuffer[port, channel].ToPointer();
            
            if (v_IsCalculateStatistics[port, channel])
            {
                // StatisticsArea is the pixel count that GetStatistics later sorts and averages.
                // Only the first MAX_AREA_SIZE entries of each array are cleared.
                v_StatisticsArea[port] = Width * Height;
                for (int i = 0; i < MAX_AREA_SIZE; i++)
                {
                    AreaValueR[i] = 0x00;
                    AreaValueG[i] = 0x00;
                    AreaValueB[i] = 0x00;
                }
            }
            // UYVY source bytes come in 4-byte groups, and an odd Left starts the area 2 bytes
            // into a group, so the bytes at +1 and +3 exchange their roles as v and u. l_Mode
            // records which of the two layouts applies.
            int l_Mode = v_FrameRect[port, channel].Left % 2;
            for (int i = 0; i < Height; i++)
            {
                // pSrc walks one row of the frame, while pSrcRow keeps the row start and moves on
                // by FrameStride after each row.
                byte* pSrc = pSrcRow;
                if (v_FrameInfo_ColorFormat[port] == ColorFormat.UYVY)
                {
                    int Length = 0;
                    int PixelLocation = 0;
                    Length = Width * PixelBytes;
                    int j = 0;
                    double r = 0x00;
                    byte u = 0x00;
                    byte v = 0x00;
                    // Each pass reads 4 source bytes, takes the bytes at +0 and +2 as the luma of
                    // two pixels that share the chroma pair, and writes 6 output bytes in blue,
                    // green, red order for the 24-bit bitmap.
                    while (j < Length)
                    {
                        // The first pixel of the pair has index i x Width + j / 3 within the area,
                        // so with Width 100, row 2 and j 6 it is 202.
                        PixelLocation = j / PixelBytes + i * Width;
                        if (l_Mode == 0)
                        {
                            v = *(pSrc + 1);
                            u = *(pSrc + 3);
                        }
                        else
                        {
                            v = *(pSrc + 3);
                            u = *(pSrc + 1);
                        }

                        // With v and u at 128 the output equals the luma, so a luma of 100 gives
                        // 100, 100, 100. With v at 200 the first byte becomes 100 + 1.77 x 72 =
                        // 227.44, which is truncated to 227 before LimitValue is applied with
                        // bounds 255 and 0.
                        r = *(pSrc + 0) + 1.77 * (v - 128);
                        *(temp + j + 0 + i * stride) = LimitValue(255, 0, (int)r);
                        r = *(pSrc + 0) - 0.344 * (v - 128) - 0.714 * (u - 128);
                        *(temp + j + 1 + i * stride) = LimitValue(255, 0, (int)r);
                        r = *(pSrc + 0) + 1.403 * (u - 128);
                        *(temp + j + 2 + i * stride) = LimitValue(255, 0, (int)r);

                        // Both pixels of the pair are recorded in the statistics arrays; the
                        // second only when it lies inside the area.
                        if (v_IsCalculateStatistics[port, channel])
                        {
                            AreaValueB[PixelLocation] = *(temp + j + 0 + i * stride);
                            AreaValueG[PixelLocation] = *(temp + j + 1 + i * stride);
                            AreaValueR[PixelLocation] = *(temp + j + 2 + i * stride);
                        }

                        r = *(pSrc + 2) + 1.77 * (v - 128);
                        *(temp + j + 3 + i * stride) = LimitValue(255, 0, (int)r);
                        r = *(pSrc + 2) - 0.344 * (v - 128) - 0.714 * (u - 128);
                        *(temp + j + 4 + i * stride) = LimitValue(255, 0, (int)r);
                        r = *(pSrc + 2) + 1.403 * (u - 128);
                        *(temp + j + 5 + i * stride) = LimitValue(255, 0, (int)r);
                        if (v_IsCalculateStatistics[port, channel] && j + PixelBytes < Length)
                        {
                            AreaValueB[PixelLocation + 1] = *(temp + j + 3 + i * stride);
                            AreaValueG[PixelLocation + 1] = *(temp + j + 4 + i * stride);
                            AreaValueR[PixelLocation + 1] = *(temp + j + 5 + i * stride);
                        }

                        pSrc += 4;
                        // j counts output bytes, so it moves on by two 3-byte pixels while pSrc
                        // moves on by 4 source bytes.
                        j += PixelBytes * 2;
                    }

                }
                else if (v_FrameInfo_ColorFormat[port] == ColorFormat.RGB555_BGR_Order)
                {
                    int Length = 0;
                    int PixelLocation = 0;
                    Length = Width * PixelBytes;
                    int j = 0;
                    // Each 4-byte source pixel is read as one little-endian word w. The three
                    // output bytes are bits 29 to 22, 19 to 12 and 9 to 2 of w, the top eight bits
                    // of three 10-bit fields. They are written as the blue, green and red of a
                    // 32-bit pixel whose fourth byte is not written.
                    while (j < Length)
                    {
                        PixelLocation = j / PixelBytes + i * Width;
                        for (int k = 0; k < 4; k++)
                        {
                            TmpValue[k] = *(pSrc + k);
                        }

                        *(temp + j + 0 + i * stride) = (byte)((TmpValue[3] & 0x3f) << 2 | (TmpValue[2] & 0xF0) >> 0x06);
                        *(temp + j + 1 + i * stride) = (byte)((TmpValue[2] & 0x0F) << 4 | (TmpValue[1] & 0xFC) >> 0x04);
                        *(temp + j + 2 + i * stride) = (byte)((TmpValue[1] & 0x3) << 6 | TmpValue[0] >> 0x02);

                        if (v_IsCalculateStatistics[port, channel])
                        {
                            AreaValueB[PixelLocation] = *(temp + j + 0 + i * stride);
                            AreaValueG[PixelLocation] = *(temp + j + 1 + i * stride);
                            AreaValueR[PixelLocation] = *(temp + j + 2 + i * stride);
                        }

                        pSrc += BmpPixelBytes;
                        j += PixelBytes;
                    }
                }
                else if (v_FrameInfo_ColorFormat[port] == ColorFormat.BGR24)
                {
                    // Each 3-byte source pixel is converted as luma at +0, v at +1 and u at +2,
                    // using the same formulas as the UYVY path, producing one output pixel per
                    // pass.
                    int Length = 0;
                    int PixelLocation = 0;
                    Length = Width * PixelBytes;
                    int j = 0;
                    double r = 0x00;
                    byte u = 0x00;
                    byte v = 0x00;
                    while (j < Length)
                    {
                        PixelLocation = j / PixelBytes + i * Width;
                        v = *(pSrc + 1);
                        u = *(pSrc + 2);

                        r = *(pSrc + 0) + 1.77 * (v - 128);
                        *(temp + j + 0 + i * stride) = LimitValue(255, 0, (int)r);
                        r = *(pSrc + 0) - 0.344 * (v - 128) - 0.714 * (u - 128);
                        *(temp + j + 1 + i * stride) = LimitValue(255, 0, (int)r);
                        r = *(pSrc + 0) + 1.403 * (u - 128);
                        *(temp + j + 2 + i * stride) = LimitValue(255, 0, (int)r);

                        if (v_IsCalculateStatistics[port, channel])
                        {
                            AreaValueB[PixelLocation] = *(temp + j + 0 + i * stride);
                            AreaValueG[PixelLocation] = *(temp + j + 1 + i * stride);
                            AreaValueR[PixelLocation] = *(temp + j + 2 + i * stride);
                        }

                        pSrc += BmpPixelBytes;
                        j += PixelBytes;
                    }
                }
                else
                {
                    int j = 0;
                    int Length = 0;
                    int PixelLocation = 0;
                    Length = Width * PixelBytes;
                    while (j < Length)
                    {
                        PixelLocation = j / PixelBytes + i * Width;
                        // The byte-copy path covers the remaining formats. Y8 fills all three
                        // statistics channels with the grey value. Two-byte formats record each
                        // colour at its own depth, as GetDataValue reads it. Four-byte formats
                        // record only the first three bytes of each pixel.
                        if (PixelBytes == 1)
                        {
                            *(temp + j + 0 + i * stride) = *pSrc++;
                            if (v_IsCalculateStatistics[port, channel])
                            {
                                AreaValueB[PixelLocation] = *(temp + j + 0 + i * stride);
                                AreaValueG[PixelLocation] = *(temp + j + 0 + i * stride);
                                AreaValueR[PixelLocation] = *(temp + j + 0 + i * stride);
                            }
                        }
                        else if (PixelBytes == 2)
                        {
                            *(temp + j + 0 + i * stride) = *pSrc++;
                            *(temp + j + 1 + i * stride) = *pSrc++;
                            if (v_IsCalculateStatistics[port, channel])
                            {
                                // Blue is in the low 5 bits, then green (6 bits in RGB565, 5 in
                                // RGB555) and red in the next 5.
                                int Word = *(temp + j + 0 + i * stride) | *(temp + j + 1 + i * stride) << 8;
                                // GreenBits follows the bitmap format: RGB565 gives 6, which puts
                                // red at bit 11, and RGB555 gives 5, which puts red at bit 10. For
                                // the RGB565 word 0xF800 this gives blue 0, green 0 and red 31.
                                int GreenBits = (PxFormat == PixelFormat.Format16bppRgb565) ? 6 : 5;
                                AreaValueB[PixelLocation] = (byte)(Word & 0x1F);
                                AreaValueG[PixelLocation] = (byte)((Word >> 5) & ((1 << GreenBits) - 1));
                                AreaValueR[PixelLocation] = (byte)((Word >> (5 + GreenBits)) & 0x1F);
                            }
                        }
                        else if (PixelBytes == 3)
                        {
                            *(temp + j + 0 + i * stride) = *pSrc++;
                            *(temp + j + 1 + i * stride) = *pSrc++;
                            *(temp + j + 2 + i * stride) = *pSrc++;
                            if (v_IsCalculateStatistics[port, channel])
                            {
                                AreaValueB[PixelLocation] = *(temp + j + 0 + i * stride);
                                AreaValueG[PixelLocation] = *(temp + j + 1 + i * stride);
                                AreaValueR[PixelLocation] = *(temp + j + 2 + i * stride);
                            }
                        }
                        else if (PixelBytes == 4)
                        {
                            *(temp + j + 0 + i * stride) = *pSrc++;
                            *(temp + j + 1 + i * stride) = *pSrc++;
                            *(temp + j + 2 + i * stride) = *pSrc++;
                            if (v_IsCalculateStatistics[port, channel])
                            {
                                AreaValueB[PixelLocation] = *(temp + j + 0 + i * stride);
                                AreaValueG[PixelLocation] = *(temp + j + 1 + i * stride);
                                AreaValueR[PixelLocation] = *(temp + j + 2 + i * stride);
                            }
                            *(temp + j + 3 + i * stride) = *pSrc++;
                        }

                        j += PixelBytes;
                    }
                }

                pSrcRow += FrameStride;

            }

            if (v_IsCalculateStatistics[port, channel])
            {
                // The main window is found through its stored handle. Statistics run only when its
                // g_nDrawCount is a multiple of 30, such as 0, 30 or 60, and g_port is updated for
                // the histogram worker first.
                MainForm mainform = (MainForm)Form.FromHandle(MainForm.MainformHandle);
                if (mainform.g_nDrawCount % 30 == 0)
                {
                    this.g_port = port;
                    GetStatistics(this.g_port,AreaValueR, AreaValueG, AreaValueB,
                                    ref v_StatisticsR, ref v_StatisticsG, ref v_StatisticsB,
                                    ref v_StatisticsSD_R, ref v_StatisticsSD_G, ref v_StatisticsSD_B,
                                    v_StatisticsArea[g_port]);
                }                
            }

            // The bitmap wraps the temporary buffer without copying it. The buffer must therefore
            // stay allocated and unchanged while the bitmap is displayed; BuildFrameBuffer
            // replaces it only when capture restarts, after taking the picture off the display.
            // The former wrapper is released once it is replaced, unless it is also the displayed
            // bitmap, which is released when the display takes the new one.
            Bitmap FormerTailoredBmp = v_TailoredBmp[port, channel];
            v_TailoredBmp[port, channel] = new Bitmap(Width, Height, stride, PxFormat, v_TempBuffer[port, channel]);
            if (FormerTailoredBmp != null && FormerTailoredBmp != v_FrameBmp[port, channel])
            {
                FormerTailoredBmp.Dispose();
            }
            if (v_FrameInfo_ColorFormat[port] == ColorFormat.Y8)
            {
                // Bitmap.Palette returns a copy, so the grey ramp is built on that copy and
                // assigned back. Entry i becomes (i, i, i), so a pixel byte of 200 shows as 200,
                // 200, 200.
                ColorPalette cp = v_TailoredBmp[port, channel].Palette;
                for (int i = 0; i < cp.Entries.Length; i++)
                {
                    cp.Entries[i] = Color.FromArgb(255, i, i, i);
                }
                v_TailoredBmp[port, channel].Palette = cp;
            }
            // Magnified drawing scales the area size with truncation, so 321 columns at 1.5 give
            // 481. It draws into a new bitmap of that size, so the shown picture no longer shares
            // the temporary buffer.
            if (v_WidthMagnify[port, channel] != 1 || v_HeightMagnify[port, channel] != 1)
            {
                Width = (int)(Width * v_WidthMagnify[port, channel]);
                Height = (int)(Height * v_HeightMagnify[port, channel]);

                try
                {
                    // The previous display bitmap, if the port has drawn one, is disposed before
                    // it is replaced. Any failure in the scaled draw is swallowed, leaving the
                    // control showing its previous image.
                    if (v_FrameBmp[port, channel] != null)
                    {
                        v_FrameBmp[port, channel].Dispose();
                    }
                    v_FrameBmp[port, channel] = new Bitmap(Width, Height);
                    Graphics g = Graphics.FromImage(v_FrameBmp[port, channel]);
                    g.DrawImage(v_TailoredBmp[port, channel], new Rectangle(0, 0, Width, Height), new Rectangle(0, 0,v_FrameRect[port,channel].Width,v_FrameRect[port,channel].Height),GraphicsUnit.Pixel);
                    g.Dispose();

                    // The control shows the scaled copy, so later writes to the temporary buffer
                    // do not change what is on screen until the next draw.
                    v_FrameImage[port, channel].Image = v_FrameBmp[port, channel];
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    // At 1 : 1 the wrapped bitmap is shown directly, with no copy. The former
                    // display bitmap is released once it is replaced.
                    Bitmap FormerFrameBmp = v_FrameBmp[port, channel];
                    v_FrameBmp[port, channel] = v_TailoredBmp[port, channel];
                    v_FrameImage[port, channel].Image = v_FrameBmp[port, channel];
                    if (FormerFrameBmp != null)
                    {
                        FormerFrameBmp.Dispose();
                    }
                }
                catch
                {
                }
            }

            return 0;
        }

        /// <summary>
        /// For one port, computes each colour's mean, maximum and minimum over the first
        /// ArrayLength values, storing them at indexes 0, 1 and 2, and the standard deviation about
        /// that mean. The three arrays are sorted in place, so they no longer hold Draw's pixel
        /// layout afterwards. ArrayLength must be at least 1, because at 0 the minimum read uses
        /// index -1 and throws IndexOutOfRangeException.
        /// </summary>
        public override void GetStatistics(int port, byte[] AreaValueR, byte[] AreaValueG, byte[] AreaValueB,
                            ref byte[,] StatisticsR, ref byte[,] StatisticsG, ref byte[,] StatisticsB,
                            ref float[] StatisticsSD_R, ref float[] StatisticsSD_G, ref float[] StatisticsSD_B, int ArrayLength)
        {
            // Only the area's first ArrayLength entries are sorted; sorting the whole 10 million
            // entries held the window's thread for seconds on every statistics pass.
            Array.Sort(AreaValueR, 0, ArrayLength);
            Array.Sort(AreaValueG, 0, ArrayLength);
            Array.Sort(AreaValueB, 0, ArrayLength);

            // After the ascending sort, reversing puts the area in descending order, so index 0
            // is the largest value in the area.
            Array.Reverse(AreaValueR, 0, ArrayLength);
            Array.Reverse(AreaValueG, 0, ArrayLength);
            Array.Reverse(AreaValueB, 0, ArrayLength);

            // In descending order, index ArrayLength - 1 is the area minimum.
            StatisticsR[port, 2] = AreaValueR[ArrayLength - 1];
            StatisticsR[port, 1] = AreaValueR[0];
            StatisticsG[port, 2] = AreaValueG[ArrayLength - 1];
            StatisticsG[port, 1] = AreaValueG[0];
            StatisticsB[port, 2] = AreaValueB[ArrayLength - 1];
            StatisticsB[port, 1] = AreaValueB[0];

            long SumR;
            long SumG;
            long SumB;

            SumB = SumG = SumR = 0;
            // The sums accumulate in 64 bits: the squared deviations below reach 65025 a pixel,
            // about 28.8 billion for 768 x 576, where 32 bits hold only about 2.1 billion.
            for (int i = 0; i < ArrayLength; i++)
            {
                SumR += AreaValueR[i];
                SumG += AreaValueG[i];
                SumB += AreaValueB[i];
            }
            // Integer division truncates the mean, so values 10 and 11 sum to 21 and give a mean
            // of 10.
            StatisticsR[port, 0] = (byte)(SumR / ArrayLength);
            StatisticsG[port, 0] = (byte)(SumG / ArrayLength);
            StatisticsB[port, 0] = (byte)(SumB / ArrayLength);

            SumB = SumG = SumR = 0;
            int tempR, tempG, tempB;
            // Deviations are measured from the truncated mean, and their sum is divided by
            // ArrayLength with integer division before the square root is taken. For values 10 and
            // 11 the squares 0 and 1 sum to 1, 1 / 2 is 0, and so the deviation is 0.
            for (int i = 0; i < ArrayLength; i++)
            {
                tempR = Math.Abs(AreaValueR[i] - StatisticsR[port, 0]);
                tempG = Math.Abs(AreaValueG[i] - StatisticsG[port, 0]);
                tempB = Math.Abs(AreaValueB[i] - StatisticsB[port, 0]);
                SumR += (int)Math.Pow(tempR, 2);
                SumG += (int)Math.Pow(tempG, 2);
                SumB += (int)Math.Pow(tempB, 2);
            }
            StatisticsSD_R[port] = (float)Math.Sqrt(SumR / ArrayLength);
            StatisticsSD_G[port] = (float)Math.Sqrt(SumG / ArrayLength);
            StatisticsSD_B[port] = (float)Math.Sqrt(SumB / ArrayLength);
        }
    }
}
