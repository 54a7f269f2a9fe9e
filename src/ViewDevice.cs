/*
 * Holds the state of one capture device of up to four ports with four channels each, and reads
 * that state back as pixel values for the viewer's analysis windows. The frame state lives in
 * per-port and per-slot arrays: a PictureBox, an unmanaged frame buffer, format fields, statistics
 * and redraw events. Most hardware operations are virtual and here do nothing and return 0. The
 * concrete helpers decode pixels from v_FrameAddress according to v_FrameInfo_ColorFormat and
 * v_FrameInfo_BitCount. OpenImage or a grab in a derived class must fill both before any reader
 * runs. Window layout is saved to and read from the current user's registry.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using Microsoft.Win32.SafeHandles;
using System.Threading;
using System.Windows.Forms;
using DirectShowLib;
using Hdv62ProxyLib;
using System.Drawing.Imaging;

namespace ViewCreatorPro
{
	/// <summary>
	/// Base for the per-device classes: the virtual members are the hooks a derived device fills
	/// in. The non-virtual members work only on the arrays declared here, so they behave the same
	/// for every device type.
	/// </summary>
	public class ViewDevice
	{
		/// <summary>
		/// Sizes the first index of every per-port array. The loops over the bitmask v_CurrentPort
		/// test bits 0 to 3 against it.
		/// </summary>
		public const int MAX_PORT_PER_CARD = 4;					//max. port num of one video capture card
		public const int MAX_CHANNEL_PER_PORT = 4;					//max. channel number of one port
		/// <summary>
		/// The base hooks all return 0, so a device that leaves a hook unoverridden reports success
		/// for that call.
		/// </summary>
		public const int VP_SUCCESS = 0;				//return code of a call that succeeded

		/// <summary>
		/// Kept in v_DeviceType, which the constructor sets to DEVICE_TYPE_LOCAL.
		/// </summary>
		public const int DEVICE_TYPE_LOCAL = 0;			//Local File
		public const int DEVICE_TYPE_RTV_DS = 1;		//RTV DS
		public const int DEVICE_TYPE_RTV_WDM = 2;		//RTV WDM
		public const int DEVICE_TYPE_HDV62_DS = 3;		//HDV62

		//ADJUSTMENT_FLAG
		public const int ADJUSTMENT_FLAG_AUTO = 1;
		public const int ADJUSTMENT_FLAG_MANUAL = 2;

		//VIDEO_FORMAT
		public const Int16 VIDEO_FORMAT_NTSC = (Int16)0;
		/// <summary>
		/// Stored per port in v_FrameInfo_VideoFormat as an Int16, unlike the UInt32 format
		/// families below.
		/// </summary>
		public const Int16 VIDEO_FORMAT_PAL = (Int16)1;

		/// <summary>
		/// The RGB, YPbPr and HDMI families each start again at 0, so a value such as 2 only has a
		/// meaning once it is known which input family it is for.
		/// </summary>
		public const UInt32 VIDEO_FORMAT_RGB_VGA_60fps    = (UInt32)0;
		public const UInt32 VIDEO_FORMAT_RGB_SVGA_60fps   = (UInt32)1;
		public const UInt32 VIDEO_FORMAT_RGB_XGA_60fps    = (UInt32)2;
		public const UInt32 VIDEO_FORMAT_RGB_SXGA_60fps   = (UInt32)3;
		public const UInt32 VIDEO_FORMAT_RGB_UXGA_60fps   = (UInt32)4;
		public const UInt32 VIDEO_FORMAT_RGB_WXGA_60fps   = (UInt32)5;
		public const UInt32 VIDEO_FORMAT_RGB_WSXGA_60fps  = (UInt32)6;

		public const UInt32 VIDEO_FORMAT_YPbPr_525i_30fps = (UInt32)0;
        public const UInt32 VIDEO_FORMAT_YPbPr_625i_25fps = (UInt32)1;
        public const UInt32 VIDEO_FORMAT_YPbPr_525p_60fps = (UInt32)2;
        public const UInt32 VIDEO_FORMAT_YPbPr_625p_50fps = (UInt32)3;
        public const UInt32 VIDEO_FORMAT_YPbPr_720p_30fps = (UInt32)4;
        public const UInt32 VIDEO_FORMAT_YPbPr_720p_50fps = (UInt32)5;
        public const UInt32 VIDEO_FORMAT_YPbPr_720p_60fps = (UInt32)6;
        public const UInt32 VIDEO_FORMAT_YPbPr_1080i_25fps = (UInt32)7;
        public const UInt32 VIDEO_FORMAT_YPbPr_1080i_30fps = (UInt32)8;
        public const UInt32 VIDEO_FORMAT_YPbPr_1080p_50fps = (UInt32)9;
        public const UInt32 VIDEO_FORMAT_YPbPr_1080p_60fps = (UInt32)10;

        /// <summary>
        /// The HDMI list runs 0 to 36 without gaps and mixes YCrCb and RGB inputs of the same
        /// timing under different values.
        /// </summary>
        public const UInt32 VIDEO_FORMAT_HDMI_720p_50fps_YCRCB_IN = (UInt32)0;
        public const UInt32 VIDEO_FORMAT_HDMI_720p_60fps_YCRCB_IN = (UInt32)1;
        public const UInt32 VIDEO_FORMAT_HDMI_1080i_25fps_YCRCB_IN = (UInt32)2;
        public const UInt32 VIDEO_FORMAT_HDMI_1080i_30fps_YCRCB_IN = (UInt32)3;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_25fps_YCRCB_IN = (UInt32)4;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_30fps_YCRCB_IN = (UInt32)5;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_50fps_YCRCB_IN = (UInt32)6;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_60fps_YCRCB_IN = (UInt32)7;
        public const UInt32 VIDEO_FORMAT_HDMI_VGA_60fps = (UInt32)8;
        public const UInt32 VIDEO_FORMAT_HDMI_SVGA_60fps = (UInt32)9;
        public const UInt32 VIDEO_FORMAT_HDMI_XGA_60fps = (UInt32)10;
        public const UInt32 VIDEO_FORMAT_HDMI_SXGA_60fps = (UInt32)11;
        public const UInt32 VIDEO_FORMAT_HDMI_UXGA_60fps = (UInt32)12;
        public const UInt32 VIDEO_FORMAT_HDMI_720p_50fps_RGB_IN = (UInt32)13;
        public const UInt32 VIDEO_FORMAT_HDMI_720p_60fps_RGB_IN = (UInt32)14;
        public const UInt32 VIDEO_FORMAT_HDMI_1080i_25fps_RGB_IN = (UInt32)15;
        public const UInt32 VIDEO_FORMAT_HDMI_1080i_30fps_RGB_IN = (UInt32)16;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_25fps_RGB_IN = (UInt32)17;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_30fps_RGB_IN = (UInt32)18;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_50fps_RGB_IN = (UInt32)19;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_60fps_RGB_IN = (UInt32)20;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_24fps_YCRCB_IN = (UInt32)21;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_48fps_YCRCB_IN = (UInt32)22;
        public const UInt32 VIDEO_FORMAT_HDMI_WXGA_60fps_YCRCB_IN = (UInt32)23;
        public const UInt32 VIDEO_FORMAT_HDMI_1200p_50fps_YCRCB_IN = (UInt32)24;
        public const UInt32 VIDEO_FORMAT_HDMI_1200p_60fps_YCRCB_IN = (UInt32)25;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_24fps_RGB_IN = (UInt32)26;
        public const UInt32 VIDEO_FORMAT_HDMI_1080p_48fps_RGB_IN = (UInt32)27;
        public const UInt32 VIDEO_FORMAT_HDMI_WXGA_60fps_RGB_IN = (UInt32)28;
        public const UInt32 VIDEO_FORMAT_HDMI_1200p_50fps_RGB_IN = (UInt32)29;
        public const UInt32 VIDEO_FORMAT_HDMI_1200p_60fps_RGB_IN = (UInt32)30;
        public const UInt32 VIDEO_FORMAT_HDMI_525i_30fps_YCRCB_IN = (UInt32)31;
        public const UInt32 VIDEO_FORMAT_HDMI_625i_25fps_YCRCB_IN = (UInt32)32;
        public const UInt32 VIDEO_FORMAT_HDMI_525i_30fps_RGB_IN = (UInt32)33;
        public const UInt32 VIDEO_FORMAT_HDMI_625i_25fps_RGB_IN = (UInt32)34;
        public const UInt32 VIDEO_FORMAT_HDMI_WXGA_30fps_RGB_IN = (UInt32)35;
        public const UInt32 VIDEO_FORMAT_HDMI_WSXGA_25fps_RGB_IN = (UInt32)36;


        //SIZE_FORMAT
        public const Int16 SIZE_FORMAT_FULL = (Int16)0x0001;
		/// <summary>
		/// The size formats are single bits (1, 2, 4), so they can be tested or combined as a mask.
		/// </summary>
		public const Int16 SIZE_FORMAT_CIF  = (Int16)0x0002;
		public const Int16 SIZE_FORMAT_QCIF = (Int16)0x0004;

		//COLOR_FORMAT
		public const Int16 COLOR_FORMAT_GRAY   = (Int16)0;
		/// <summary>
		/// These values select the decoding branch in GetDataValue, GetFocusValueLineData and
		/// GetHsiConversionLineData. OpenImage itself only ever sets GRAY, RGB565, RGB24 or RGB32.
		/// </summary>
		public const Int16 COLOR_FORMAT_RGB24  = (Int16)1;
		public const Int16 COLOR_FORMAT_RGB565 = (Int16)2;
		public const Int16 COLOR_FORMAT_RGB555 = (Int16)3;
		public const Int16 COLOR_FORMAT_RGB32  = (Int16)4;
		public const Int16 COLOR_FORMAT_BGR30  = (Int16)5;
		public const Int16 COLOR_FORMAT_YUY2   = (Int16)6;
		public const Int16 COLOR_FORMAT_YUV8   = (Int16)7;
        public const Int16 COLOR_FORMAT_YU10   = (Int16)8; //FENVEVIA DVP-7006,motion,3010

		//STATUS
		public const Int16 STATUS_RUN      = (Int16)0;
		/// <summary>
		/// Values for v_Status.
		/// </summary>
		public const Int16 STATUS_STOP     = (Int16)1;
		public const Int16 STATUS_PAUSE    = (Int16)2;
		public const Int16 STATUS_SNAPSHOT = (Int16)3;
        public const int MAX_AREA_SIZE = 10000000;
        public const int GET_STAT_RATE = 30;
		public int v_DeviceNo;
		public int v_DeviceType;						//Device Type,ex: local,RTV_DS,RTV_WDM,HDV...
		public short v_Status;							//RUN,STOP,PAUSE.
		public bool v_FrameImageHide;

		public int PORT_NUM_OF_DEVICE;					//port number
		public int CHANNEL_NUM_OF_DEVICE;				//channel number
		public int CHANNEL_NUM_OF_DEVICE_REAL;			//real channel number
		public int CHANNEL_NUM_OF_DIO;					//DIO Pin number

		public string v_DeviceName = "";				//Card Name
        /// <summary>
        /// The constructor sets it to -1.
        /// </summary>
        public int v_Hdv62Channel;

		//Channel Info
		public bool[,]	v_Selecting = new bool[MAX_PORT_PER_CARD,MAX_CHANNEL_PER_PORT];
		/// <summary>
		/// Bitmask of active ports: bit i stands for port i, so the starting value 15 (binary 1111)
		/// selects all four. DrawAllCurCH, the LoadAdjustments methods and LoadHDelay act only on
		/// ports whose bit is set.
		/// </summary>
		public int		v_CurrentPort = 15;
		/// <summary>
		/// Bitmask of channels with the same layout as v_CurrentPort. DrawAllCurCH draws channel j
		/// of a selected port only when bit j is set here.
		/// </summary>
		public int		v_CurrentChannel = 15;
		/// <summary>
		/// DrawAllCurCH skips a slot marked true here, even when its port and channel bits are set.
		/// </summary>
		public bool[,]  v_NoSignal = new bool[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];
		/// <summary>
		/// The constructor gives every slot its own grey PictureBox. OpenImage puts the opened
		/// Bitmap into its Image, and GetDataValue returns zeros while Image is null.
		/// </summary>
		public PictureBox[,]	v_FrameImage = new PictureBox[MAX_PORT_PER_CARD,MAX_CHANNEL_PER_PORT];	//PictureBox
		/// <summary>
		/// Frame size and format are kept per port, not per slot, so every channel of a port is
		/// decoded with the same values. All start at -1.
		/// </summary>
		public int[]	v_FrameInfo_Width    = new int[MAX_PORT_PER_CARD];		//Frame Information
		public int[]	v_FrameInfo_Height   = new int[MAX_PORT_PER_CARD];
		/// <summary>
		/// Bits per pixel. Each reader divides it by 8 for the byte step between pixels, so 24
		/// gives 3 and 32 gives 4.
		/// </summary>
		public Int16[]	v_FrameInfo_BitCount = new Int16[MAX_PORT_PER_CARD];	//record the color of image
		public Int16[]	v_FrameInfo_BmpBits = new Int16[MAX_PORT_PER_CARD];		//bmp info bit count
		/// <summary>
		/// Decides which branch of the readers' switches decodes a pixel. A value no switch lists
		/// gives zeros from GetDataValue and a message box from the line readers.
		/// </summary>
		public Int16[]	v_FrameInfo_ColorFormat = new Int16[MAX_PORT_PER_CARD];
		public Int16[]	v_FrameInfo_VideoFormat = new Int16[MAX_PORT_PER_CARD];
		public Int16[]	v_FrameInfo_SizeFormat = new Int16[MAX_PORT_PER_CARD];
		public int[]	v_TotalFrame = new int[MAX_PORT_PER_CARD];
		/// <summary>
		/// One Adjustments object per port. The position of an entry in its parameter list is the
		/// config index passed to GetImageConfig and GetImageConfigInfo.
		/// </summary>
		public Adjustments[] v_Adjustments = new Adjustments[MAX_PORT_PER_CARD];
		public double[] v_Pre = new double[MAX_PORT_PER_CARD];						//for calculating the fps
		public double[] v_Cur = new double[MAX_PORT_PER_CARD];						//for calculating the fps
		public double[] v_DisplayPre = new double[MAX_PORT_PER_CARD];						//for calculating the display fps
		public double[] v_DisplayCur = new double[MAX_PORT_PER_CARD];						//for calculating the display fps
		public double[] v_CaptureFPS = new double[MAX_PORT_PER_CARD];				//the fps of driver captured 
		public double[] v_DisplayFPS = new double[MAX_PORT_PER_CARD];				//the fps of Display
		/// <summary>
		/// Unmanaged copy of each slot's frame. Rows are padded to a multiple of 4 bytes, matching
		/// the (width*bytes+3)&amp;~3 row length every reader computes. IntPtr.Zero means no frame.
		/// GetDataValue checks for that, while the line readers read through the pointer directly,
		/// so their callers must make sure a frame is loaded.
		/// </summary>
		public IntPtr[,] v_FrameAddress = new IntPtr[MAX_PORT_PER_CARD,MAX_CHANNEL_PER_PORT];//record the pointer of memory
        /// <summary>
        /// OpenImage allocates this at the same size as the frame buffer but does not fill it.
        /// </summary>
        public IntPtr[,] v_TempBuffer = new IntPtr[MAX_PORT_PER_CARD,MAX_CHANNEL_PER_PORT];
		public bool[]   v_FrameInfo_Interlace = new bool[MAX_PORT_PER_CARD];
		public Bitmap[,] v_FrameBmp = new Bitmap[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];			//snapshot image
		public Bitmap[,] v_TailoredBmp = new Bitmap[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];			//tailored image
		public Bitmap[,] v_OpenedImage = new Bitmap[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];		//opened image
		/// <summary>
		/// The constructor starts each at (-1, -1), a point outside any frame.
		/// </summary>
		public Point[,] v_ImageCursorCoordinate = new Point[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];
		/// <summary>
		/// Display scale of a slot, starting at 1.0. TranslateCoordinate divides control
		/// coordinates by it to get frame coordinates.
		/// </summary>
		public double[,] v_WidthMagnify = new double[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];
		public double[,] v_HeightMagnify = new double[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];
		/// <summary>
		/// Only Left and Top are read here: TranslateCoordinate adds them as the frame offset of
		/// the displayed area.
		/// </summary>
		public Rectangle[,] v_FrameRect = new Rectangle[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];
		/// <summary>
		/// All four event arrays get one ManualResetEvent per port, created unsignalled. A
		/// manual-reset event stays signalled until something resets it.
		/// </summary>
		public ManualResetEvent[] v_Event = new ManualResetEvent[MAX_PORT_PER_CARD];					//to control when to redraw
		public ManualResetEvent[] v_DisplayEvent = new ManualResetEvent[MAX_PORT_PER_CARD];			//to control when to display
		public ManualResetEvent[] v_FFTDisplayEvent = new ManualResetEvent[MAX_PORT_PER_CARD];			//to control when to FFT display

		public ManualResetEvent[] v_HistogramDisplayEvent = new ManualResetEvent[MAX_PORT_PER_CARD];	//to control when to Histogram display
		public bool[,] v_IsCalculateStatistics = new bool[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];
		public byte[,] v_StatisticsR = new byte[MAX_PORT_PER_CARD, 3];					//0: Min, 1: Max, 2: Average
		public byte[,] v_StatisticsG = new byte[MAX_PORT_PER_CARD, 3];					//0: Min, 1: Max, 2: Average
		public byte[,] v_StatisticsB = new byte[MAX_PORT_PER_CARD, 3];					//0: Min, 1: Max, 2: Average
		public float[]  v_StatisticsSD_R = new float[MAX_PORT_PER_CARD];
		public float[]  v_StatisticsSD_G = new float[MAX_PORT_PER_CARD];
		public float[] 	v_StatisticsSD_B = new float[MAX_PORT_PER_CARD];
		public int[] 	v_StatisticsArea = new int[MAX_PORT_PER_CARD];
		/// <summary>
		/// Three arrays of 4 ports by 2304000 ints take about 110 MB together (3 × 4 × 2304000 × 4
		/// bytes). GetHistogramData copies from them but does not compute them.
		/// </summary>
		public int[,]	v_HistogramR = new int[MAX_PORT_PER_CARD,2304000];
		public int[,]	v_HistogramG = new int[MAX_PORT_PER_CARD,2304000];
		public int[,]	v_HistogramB = new int[MAX_PORT_PER_CARD,2304000];
		public int[]	v_SortHistogramR = new int[2304000];
        public int	g_nHSIMaxValue;
		public int	v_MaxHistogramR;
		public int	v_MaxHistogramG;
		public int	v_MaxHistogramB;
		public int[]	v_SortHistogramG = new int[2304000];
		public int[]	v_SortHistogramB = new int[2304000];

		//FFT
		public bool[,] v_IsFFT = new bool[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];		//If FFT is opened
		public IntPtr[,] v_FFTBuffer = new IntPtr[MAX_PORT_PER_CARD, MAX_CHANNEL_PER_PORT];								//Buffer for copying posted frame before FFT
		
		/// <summary>
		/// Constructor
		/// </summary>
		public ViewDevice()
		{
			// Sets up every one of the 16 slots and then the per-port fields, so all arrays hold
			// usable objects before any other member runs.
			for(int i=0; i<MAX_PORT_PER_CARD; i++)
			{
				for(int j=0; j<MAX_CHANNEL_PER_PORT; j++)
				{
					v_Selecting[i,j] = false;
					// A fresh PictureBox per slot, grey until an image is set.
					v_FrameImage[i,j] = new PictureBox();
					v_FrameImage[i,j].BackColor = Color.Gray;					
					// ImageLayout.None draws any background image at the control's top-left,
					// unscaled.
					v_FrameImage[i,j].BackgroundImageLayout = ImageLayout.None;
					v_Selecting[i,j] = false;

					//for magnify
					v_WidthMagnify[i,j] = 1.0;
					v_HeightMagnify[i,j] = 1.0;

					//Cursor
					v_ImageCursorCoordinate[i,j].X = -1;
					v_ImageCursorCoordinate[i,j].Y = -1;

					//statistics
					v_IsCalculateStatistics[i,j] = false;

					//FFT
					v_IsFFT[i,j] = false;

				}

				// Each port gets its own Adjustments, so the parameter loops can index
				// v_Adjustments[port] for any port without a null check.
				v_Adjustments[i] = new Adjustments();

				// -1 marks the frame as not yet described. In the readers it divides to 0 bytes
				// per pixel, because C# integer division truncates toward zero (-1/8 == 0).
				v_FrameInfo_Width[i]    = -1;
				v_FrameInfo_Height[i]   = -1;
				v_FrameInfo_BitCount[i] = -1;
				v_FrameInfo_BmpBits[i]	= -1;
				v_FrameInfo_ColorFormat[i] = -1;
				v_FrameInfo_VideoFormat[i] = -1;
				v_FrameInfo_SizeFormat[i]  = -1;
				// A single field, so the assignment in the port loop just leaves it at -1.
				v_Hdv62Channel = -1;

				v_FrameInfo_Interlace[i] = false;

				// Created unsignalled, so a thread waiting on one of these events blocks until it
				// is set.
				v_Event[i] = new ManualResetEvent(false);
				v_DisplayEvent[i] = new ManualResetEvent(false);
				v_FFTDisplayEvent[i] = new ManualResetEvent(false);
				v_HistogramDisplayEvent[i] = new ManualResetEvent(false);
				
			}
			// Every instance starts as a local-file device. A derived class can assign another
			// type afterwards.
			v_DeviceType = DEVICE_TYPE_LOCAL;

		}

		/// <summary>
		/// The base version releases nothing. The events, bitmaps and HGlobal buffers held in the
		/// fields stay allocated unless an override frees them.
		/// </summary>
		public virtual void Dispose()
		{

		}

		//port
		public virtual int OpenPort()
		{
			// Port and channel control below follows one pattern: each base hook does nothing and
			// returns 0.
			return (0);
		}


		public virtual int ClosePort()
		{
			return(0);
		}


		public virtual int OpenPort(int port)
		{
			return (0);
		}


		public virtual int ClosePort(int port)
		{
			return(0);
		}

		/// <summary>
		/// Unlike the other hooks this returns false, so a base device reports every port as
		/// closed.
		/// </summary>
		public virtual bool IsPortOpened(int port)
		{
            return false;
		}

		//Channel
		public virtual int ConnectChannel()
		{
			return (0);
		}


		public virtual int ConnectChannel(int port,int channel)
		{
			return (0);
		}


		public virtual int ContinueGrab()
		{
			return (0);
		}


		public virtual int SnapShot()
		{
			return(0);
		}


		public virtual int Stop()
		{
			return (0);
		}


		public virtual int ContinueGrab(int port)
		{
			return (0);
		}


		public virtual int Stop(int port)
		{
			return(0);
		}


		public virtual int Pause()
		{
			
			return (0);
		}


		//Algorithm
		public virtual int StartRecorder(string filename)
		{

			return (0);
		}
		public virtual int StopRecorder()
		{
			return (0);
		}


		//Property
		public virtual int SetImageConfig(int configindex,  int value)
		{
			return(0);
		}


		/// <summary>
		/// LoadAdjustmentsParameters and LoadHDelay call this. The base version leaves value
		/// untouched and returns 0, so those loops store whatever value already held.
		/// </summary>
		protected virtual int GetImageConfig(int port, int configindex, ref int value)
		{
			
			return (0);
		}


		/// <summary>
		/// LoadAdjustmentsParametersInfo calls this once per parameter. The base version returns 0
		/// without writing any ref argument.
		/// </summary>
		protected virtual int GetImageConfigInfo(int port,int configindex,ref int min, ref int max, ref int step, ref int defaultvalue, ref int flag)
		{
			
			return (0);
		}


		public virtual void SetPortIndex(int port)
		{
			return ;
		}


		public virtual void GetPortIndex(ref int port)
		{
			return ;
		}


		public virtual void SetChannelIndex(int channel)
		{
			return ;
		}


		public virtual void GetChannelIndex(ref int channel)
		{
			return ;
		}


		public virtual int SetVideoFormat(Int16 videoformat)
		{
			return(0);
		}


		public virtual int GetVideoFormat(ref Int16 videoformat)
		{
			return(0);
		}


		public virtual int SetColorFormat(Int16 colorformat)
		{
			return(0);
		}


		public virtual int GetColorFormat(ref Int16 colorformat)
		{
			return(0);
		}


		public virtual int SetVideoSizeFormat(Int16 sizeformat)
		{
			return (0);
		}


		public virtual int GetVideoSizeFormat(ref Int16 sizeformat)
		{
			return(0);
		}


		public virtual int SetVideoSize(int width, int height)
		{
			return (0);
		}


		public virtual int GetVideoSize(ref int width, ref int height)
		{
			return(0);
		}


		public virtual void GetErrorMessage(int errorcode,ref string mesg)
		{
			return;
		}


		protected virtual void CopyFullFrameBuffer(int port,int channel)
		{
			return;
		}


		public virtual int WriteEEPROM(byte address,byte value)
		{
			return(0);
		}


		public virtual int ReadEEPROM(byte address,ref byte value)
		{
			return(0);
		}


		public virtual int SetGPIO(int port,byte status)
		{
			return(0);
		}



		public virtual int GetGPIO(int port, ref byte status)
		{
			
			return(0);
		}


		public virtual int SetSoftwareTrigger_Config(int port, int interval)
		{

			return (0);
		}


		public virtual int SoftwareTrigger_Start(int multi_ch)
		{

			return (0);
		}


        public virtual int SaveImage(string filename, int type)
        {
            
            return(0);
        }


		public virtual int ReadDeviceInfo(System.Collections.ArrayList deviceinfo)
		{
			

			return (0);
		}


		public virtual int DetectVideo(int port, int channel)
		{

			return (0);
		}


        /// <summary>
        /// The base version leaves every statistics array as it was.
        /// </summary>
        public virtual void GetStatistics(int port, byte[] AreaValueR, byte[] AreaValueG, byte[] AreaValueB, ref byte[,] StatisticsR, ref byte[,] StatisticsG, ref byte[,] StatisticsB, ref float[] StatisticsSD_R,ref float[] StatisticsSD_G, ref float[] StatisticsSD_B, int ArrayLength)
        {
			
			
        }

		public virtual int WriteSensorFormat(uint Format)
		{
			return 0;
		}
		/// <summary>
		/// Reads with an out parameter must assign it, so each base version sets it to 0. Reads
		/// with a ref parameter leave the caller's value unchanged.
		/// </summary>
		public virtual int ReadSensorFormat(out uint Format)
		{
			Format = 0;
			return 0;
		}
		public virtual int WriteOutputFormat(uint Format)
		{
			return 0;
		}
		public virtual int ReadOutputFormat(ref uint Format)
		{
			return 0;
		}
		public virtual int WriteHDelay(int Delay)
		{
			return 0;
		}
		public virtual int ReadHDelay(out int Delay)
		{
			Delay = 0;
			return 0;
		}
		public virtual int WriteVDelay(uint Delay)
		{
			return 0;
		}
		public virtual int ReadVDelay(ref uint Delay)
		{
			return 0;
		}
		public virtual int WriteCropping(RECT Rect)
		{
			return 0; ;
		}
		/// <summary>
		/// An out struct must be fully assigned before return, hence all four fields are zeroed.
		/// </summary>
		public virtual int ReadCropping(out RECT Rect)
		{
			Rect.left = 0;
			Rect.top = 0;
			Rect.right = 0;
			Rect.bottom = 0;
			return 0;
		}
		public virtual int WriteRegister(uint RegNum, uint RegValue)
		{
			return 0;
		}
		public virtual int ReadRegister(uint RegNum, out uint RegValue)
		{
			RegValue = 0;
			return 0;
		}
		public virtual int I2C_WriteRegister(uint DevAddr, uint RegAddr, uint RegValue)
		{
			return 0;
		}
		public virtual int I2C_ReadRegister(uint DevAddr, uint RegAddr, out uint RegValue)
		{
			RegValue = 0;
			return 0;
		}
		public virtual int DIO_WritePins(uint StartPin, uint StopPin, uint Value)
		{
			return 0;
		}
		public virtual int DIO_ReadPins(uint StartPin, uint StopPin, out uint Value)
		{
			Value = 0;
			return 0;
		}
		public virtual int DIO_ReadDOs(uint StartPin, uint StopPin, out uint Value)
		{
			Value = 0;
			return 0;
		}
		public virtual int DIO_EnableInterrupt()
		{
			return 0;
		}
		public virtual int DIO_DisableInterrupt()
		{
			return 0;
		}
		public virtual int TriggerIn_WriteMode(uint Value)
		{
			return 0;
		}
		public virtual int TriggerIn_ReadMode(out uint Value)
		{
			Value = 0;
			return 0;
		}
		public virtual int TriggerIn_WritePolarity(uint Value)
		{
			return 0;
		}
		public virtual int TriggerIn_ReadPolarity(out uint Value)
		{
			Value = 0;
			return 0;
		}
		public virtual int TriggerIn_SoftwareTrigger()
		{
			return 0;
		}
		public virtual int TriggerOut_WriteMode(uint Value)
		{
			return 0;
		}
		public virtual int TriggerOut_ReadMode(out uint Value)
		{
			Value = 0;
			return 0;
		}
		public virtual int TriggerOut_WritePolarity(uint Value)
		{
			return 0;
		}
		public virtual int TriggerOut_ReadPolarity(out uint Value)
		{
			Value = 0;
			return 0;
		}
		public virtual int TriggerOut_WritePulseWidth(uint Value)
		{
			return 0;
		}
		public virtual int TriggerOut_ReadPulseWidth(out uint Value)
		{
			Value = 0;
			return 0;
		}
		public virtual int TriggerOut_OnePulseOut()
		{
			return 0;
		}
		
		public virtual int EDID_WriteWriteProtection(uint Value)
		{
			return 0;
		}
		public virtual int EDID_ReadWriteProtection(out uint Value)
		{
			Value = 0;
			return 0;
		}
		public virtual int EDID_WriteRom(uint Offset, uint Value)
		{
			return 0;
		}
		public virtual int EDID_ReadRom(uint Offset, out uint Value)
		{
			Value = 0;
			return 0;
		}
		public virtual int EDID_WriteReadyStatus(uint Value)
		{
			return 0;
		}
		public virtual int EDID_ReadReadyStatus(out uint Value)
		{
			Value = 0;
			return 0;
		}
		public virtual int EDID_WriteAccessPermission(uint Value)
		{
			return 0;
		}
		public virtual int EDID_ReadAccessPermission(out uint Value)
		{
			Value = 0;
			return 0;
		}
		
		public virtual int GetHardwareVersion(out uint Version)
		{
			Version = 0;
			return 0;
		}
		public virtual int GetFirmwareVersion(out uint Version)
		{
			Version = 0;
			return 0;
		}
		public virtual int GetDriverVersion(out uint Version)
		{
			Version = 0;
			return 0;
		}
		public virtual int GetCardID(out uint ID)
		{
			ID = 0;
			return 0;
		}

		public virtual int AddBitmapData(uint X, uint Y, uint Width, int Height, uint Line, IntPtr Buffer, Color TransparentColor)
		{
			return 0;
		}
		public virtual int AddBitmapFile(uint X, uint Y, IntPtr FileName, Color TransparentColor)
		{
			return 0;
		}
		public virtual int Update()
		{
			return 0;
		}
		public virtual int Clear()
		{
			return 0;
		}
		public virtual int EnableEvent(uint EventID, SafeWaitHandle EventHandle,  out IntPtr Cookie)
		{
			Cookie = IntPtr.Zero;
			return 0;
		}
		public virtual int DisableEvent(uint EventID, IntPtr Cookie)
		{
			return 0;
		}
		public virtual int GetEventData(uint EventID, IntPtr Cookie, uint BufLen, IntPtr Buf, out uint DataSize)
		{
			DataSize = 0;
			return 0;
		}

		/// <summary>
		/// Draws every slot whose port bit and channel bit are both set and which has a signal.
		/// Math.Pow(2, i) yields the masks 1, 2, 4 and 8. For example, v_CurrentPort 5 (0101) with
		/// v_CurrentChannel 1 draws only (0,0) and (2,0). Always returns 0, whatever Draw returns.
		/// </summary>
		public int DrawAllCurCH()
		{
			for(int i=0; i<MAX_PORT_PER_CARD; i++)
			{
				// Math.Pow returns a double, so the cast to int is needed before masking.
				if((v_CurrentPort & (int)Math.Pow(2, (double)i)) != 0)
				{
					for(int j=0; j<MAX_CHANNEL_PER_PORT; j++)
					{
						if((v_CurrentChannel & (int)Math.Pow(2, (double)j))!= 0 && !v_NoSignal[i,j])
						{
							Draw(i,j);
						}
					}
				}
			}
			return 0;
		}

		/// <summary>
		/// Goes to the virtual three-argument Draw with realtime false. The base version of that
		/// does nothing and returns 0.
		/// </summary>
		public int Draw(int port, int channel)
		{

			return (Draw(port, channel, false));
		}

        /// <summary>
        /// Clamps value into [min, max] and returns it as a byte. Note that max comes first:
        /// LimitValue(255, 0, 300) gives 255 and LimitValue(255, 0, -5) gives 0.
        /// </summary>
        protected byte LimitValue(int max, int min, int value )
        {
            byte bValue;

            if(value > max)
                bValue = (byte)max;
            else if(value < min)
                bValue = (byte)min;
            else
                bValue = (byte)value;

            return bValue;
        }

		/// <summary>
		/// Loads an image file into the first selected slot, describes it in the port's frame
		/// fields, and copies its pixels into that slot's unmanaged frame buffer so the pixel
		/// readers can use it. Returns -1 if the file cannot be loaded and 0 otherwise.
		/// </summary>
		public int OpenImage(string FileName)
		{
			int i, j;
			int port = 0;
			int channel = 0;
			PixelFormat Format;
			BitmapData Bmpdata;
			Bitmap Previous;

			for(i=0; i<MAX_PORT_PER_CARD; i++)
			{
				for(j=0; j<MAX_CHANNEL_PER_PORT; j++)
				{
					// Slots are searched port by port. If no slot is selected, port and channel
					// stay 0 and the image goes to slot (0,0).
					if(v_Selecting[i,j])
					{
						port = i;
						channel = j;

						// break leaves only the inner loop; setting i to the limit also ends the
						// outer one, so the first selected slot wins.
						i = MAX_PORT_PER_CARD;
						break;
					}
				}
			}

			try
			{
				// The bitmap keeps the file locked for as long as it lives. The one it replaces is
				// disposed once the view shows the new one.
				Previous = v_OpenedImage[port,channel];
				// If the Bitmap constructor throws, for example on a missing or unreadable file,
				// the slot keeps its old image and the catch returns before any frame field
				// changes.
				v_OpenedImage[port,channel] = new Bitmap(FileName);
			}
			catch(Exception Ex)
			{
				// The error is shown to the user here, and the caller only sees -1.
				MessageBox.Show(Ex.Message, "Exception", MessageBoxButtons.OK);
				return (-1);
			}

			// The size is stored per port, so every other channel of this port is now read with
			// this image's dimensions.
			v_FrameInfo_Width[port] = v_OpenedImage[port,channel].Width;
			v_FrameInfo_Height[port] = v_OpenedImage[port,channel].Height;

			Format = v_OpenedImage[port,channel].PixelFormat;
			// Each listed format is locked in its own layout, so the buffer's bytes per pixel
			// match v_FrameInfo_BitCount.
			switch(Format)
			{
				// RGB565 stays two bytes per pixel, and the readers split it into 5-6-5 fields.
				case PixelFormat.Format16bppRgb565:
					v_FrameInfo_BitCount[port] = (Int16)16;
					v_FrameInfo_BmpBits[port]  = (Int16)16;
					v_FrameInfo_ColorFormat[port] = ViewDevice.COLOR_FORMAT_RGB565;
					break;
				case PixelFormat.Format24bppRgb:
					v_FrameInfo_BitCount[port] = (Int16)24;
					v_FrameInfo_BmpBits[port]  = (Int16)24;
					v_FrameInfo_ColorFormat[port] = ViewDevice.COLOR_FORMAT_RGB24;
					break;
				// The three 32-bit layouts are treated alike: the readers take bytes 0, 1 and 2 as
				// blue, green and red and ignore the fourth.
				case PixelFormat.Format32bppRgb:
				case PixelFormat.Format32bppPArgb:
				case PixelFormat.Format32bppArgb:
					v_FrameInfo_BitCount[port] = (Int16)32;
					v_FrameInfo_BmpBits[port]  = (Int16)32;
					v_FrameInfo_ColorFormat[port] = ViewDevice.COLOR_FORMAT_RGB32;
					break;
				default:
					// An 8-bit picture whose palette is the grey ramp is read as 8-bit grey. Any
					// other pixel format not listed (1, 4 or 8 bits with a palette of colours, 16
					// bits 555, 48 or 64 bits) is read as 32-bit RGB, which LockBits converts it to.
					Color[] Palette = v_OpenedImage[port,channel].Palette.Entries;
					// Only an 8-bit indexed image can count as grey. Any other unlisted format
					// starts with Grey false and goes straight to 32-bit.
					bool Grey = (Format == PixelFormat.Format8bppIndexed);
					// Entry i must be exactly (i, i, i), and the loop stops at the first that is
					// not. A 256-entry ramp from black to white passes, and so does an 8-bit image
					// with an empty palette.
					for(i=0; Grey && i<Palette.Length; i++)
						Grey = (Palette[i].R == i && Palette[i].G == i && Palette[i].B == i);
					if(!Grey)
					{
						// Changing Format here makes LockBits below hand out 32-bit pixels, so the
						// buffer matches the RGB32 description.
						Format = PixelFormat.Format32bppRgb;
						v_FrameInfo_BitCount[port] = (Int16)32;
						v_FrameInfo_BmpBits[port]  = (Int16)32;
						v_FrameInfo_ColorFormat[port] = ViewDevice.COLOR_FORMAT_RGB32;
						break;
					}
					v_FrameInfo_BitCount[port] = (Int16)8;
					v_FrameInfo_BmpBits[port]  = (Int16)8;
					v_FrameInfo_ColorFormat[port] = ViewDevice.COLOR_FORMAT_GRAY;
					break;
			}

			// ReadOnly is enough because the pixels are only copied out. The lock must end before
			// the Bitmap is shown or disposed.
			Bmpdata = v_OpenedImage[port,channel].LockBits(new Rectangle(0, 0, v_OpenedImage[port,channel].Width, v_OpenedImage[port,channel].Height), ImageLockMode.ReadOnly, 
				Format);

			// The rows are copied into memory the port owns, which BuildFrameBuffer frees and
			// replaces when the port grabs again.
			try{Marshal.FreeHGlobal(v_FrameAddress[port,channel]);}catch{}
			// Sized from the locked stride, so it holds the whole padded image. For example,
			// 640×480 at 24 bits has a stride of 1920 and takes 921,600 bytes.
			v_FrameAddress[port,channel] = Marshal.AllocHGlobal(Bmpdata.Height*Bmpdata.Stride);
			// The copy goes through a managed array of the same size, so for a moment the image is
			// held twice more in memory.
			byte[] Rows = new byte[Bmpdata.Height*Bmpdata.Stride];
			Marshal.Copy(Bmpdata.Scan0, Rows, 0, Rows.Length);
			Marshal.Copy(Rows, 0, v_FrameAddress[port,channel], Rows.Length);

			// As with the frame buffer, the first call frees IntPtr.Zero, which does nothing, and
			// the catch swallows any failure.
			try{Marshal.FreeHGlobal(v_TempBuffer[port,channel]);}catch{}
			v_TempBuffer[port,channel] = Marshal.AllocHGlobal(Bmpdata.Height*Bmpdata.Stride);

			// After this Bmpdata.Scan0 may no longer be read, so both copies above must come
			// first.
			v_OpenedImage[port,channel].UnlockBits(Bmpdata);

			// The control shows the Bitmap object itself, not the copied buffer, so later writes
			// to v_FrameAddress do not change what is displayed here.
			v_FrameImage[port,channel].Image = v_OpenedImage[port,channel];
			if(Previous != null)
				Previous.Dispose();

			// Success. Other selected slots are left untouched.
			return (0);
		}

		/// <summary>
		/// Returns three ints for one pixel of a slot's frame. For the RGB layouts index 2 is red,
		/// 1 green and 0 blue, read from bytes B, G, R. The values are the raw field widths, not
		/// rescaled to 8 bits. Any point outside the frame, a missing buffer or a format with no
		/// case gives {0, 0, 0}.
		/// </summary>
		public int[] GetDataValue(int port, int channel,Point p)
		{
			int[] DataValue = new int [3];
			//
			// wAdress = 	Total	+ 	offset
			//				=(Width*Bits/8 4 byte alignment  + 	offset
			//
			if(p.X > v_FrameInfo_Width[port]-1 ||
				p.Y > v_FrameInfo_Height[port]-1 ||
				p.X < 0 || p.Y < 0)
			{
			    // Width and height come from the port, so the bounds are those of the last frame
			    // described for any channel of the port.
			    return DataValue;//{0,0,0}}
			}
			// The Image check means a slot with a buffer but nothing shown still reads as zeros.
			if( v_FrameAddress[port,channel] == IntPtr.Zero || v_FrameInfo_BitCount[port] == 0 || v_FrameImage[port,channel].Image == null)
			{
			    return DataValue;//{0,0,0};
			}

			long wBmpAddress = (long)v_FrameAddress[port,channel];

			// Integer division: 16 gives 2, 24 gives 3 and 32 gives 4.
			int wBytesCount = v_FrameInfo_BitCount[port]/8;
			int wWidth = v_FrameInfo_Width[port];

			int wTotalByte;
			// Row length rounded up to a multiple of 4. For example, 641 pixels at 3 bytes is
			// 1923, and (1923 + 3) & ~3 = 1924.
			wTotalByte = (((wWidth*wBytesCount) + 3) & ~3 );

			switch(v_FrameInfo_ColorFormat[port])
			{
				case ViewDevice.COLOR_FORMAT_GRAY:
					DataValue[0] = (int)Marshal.ReadByte((IntPtr)wBmpAddress, p.Y*wTotalByte+p.X*wBytesCount);
					DataValue[0] = DataValue[0] & (byte)0xff;	//to avoid overflow
					break;

				// ReadInt16 sign-extends, but every shift is masked afterwards, so the sign bits
				// drop out. For example, 0xF800 reads as -2048, and (-2048 >> 11) & 0x1F = 31 for
				// red, with green 0..63 and blue 0..31.
				case ViewDevice.COLOR_FORMAT_RGB565:
					DataValue[0] = (int)Marshal.ReadInt16((IntPtr)wBmpAddress, p.Y*wTotalByte+ p.X*wBytesCount);
					DataValue[2]  = (DataValue[0]>>11) & 0x001F;
					DataValue[1]= (DataValue[0]>> 5) & 0x003F;
					DataValue[0]  = DataValue[0] & 0x001F;
					break;

				// Three 5-bit fields. Bit 15 is never used.
				case ViewDevice.COLOR_FORMAT_RGB555:
					DataValue[0] = (int)Marshal.ReadInt16((IntPtr)wBmpAddress, p.Y*wTotalByte + p.X*wBytesCount);
					DataValue[2]  = (DataValue[0]>>10) & 0x001F;
					DataValue[1]= (DataValue[0]>> 5) & 0x001F;
					DataValue[0]  = DataValue[0] & 0x001F;
					break;

				case ViewDevice.COLOR_FORMAT_RGB24:
					// A 24-bit pixel is read as its three bytes, so the last pixel of a row
					// without padding reads nothing past the frame.
					DataValue[2] = Marshal.ReadByte((IntPtr)wBmpAddress, p.Y*wTotalByte + p.X*wBytesCount + 2);
					DataValue[1] = Marshal.ReadByte((IntPtr)wBmpAddress, p.Y*wTotalByte + p.X*wBytesCount + 1);
					DataValue[0] = Marshal.ReadByte((IntPtr)wBmpAddress, p.Y*wTotalByte + p.X*wBytesCount);
					break;

                // ReadInt32 is little-endian, so byte 0 is the lowest field. For example,
                // 0x00FF8040 gives red 255, green 128 and blue 64.
                case ViewDevice.COLOR_FORMAT_RGB32:
					DataValue[0] = Marshal.ReadInt32((IntPtr)wBmpAddress, p.Y*wTotalByte + p.X*wBytesCount);
					DataValue[2]  = (DataValue[0]>>16) & 0x000000ff;
					DataValue[1]= (DataValue[0]>> 8) & 0x000000ff;
					DataValue[0]  = DataValue[0] & 0x000000ff;
					break;

				// Index 2 always takes byte 0. Bytes 1 and 3 go to indexes 1 and 0, swapped
				// between odd and even positions. GetHsiConversionLineData takes the same bytes as
				// U and V.
				case ViewDevice.COLOR_FORMAT_YUY2:
					DataValue[0] = Marshal.ReadInt32((IntPtr)wBmpAddress, p.Y*wTotalByte + p.X*wBytesCount);
					DataValue[2]  = (DataValue[0] & 0x000000ff);
					// The parity test uses p.Y*wTotalByte+p.X. For example, (3, 0) is odd, so byte
					// 3 goes to index 1 and byte 1 to index 0.
					if((p.Y*wTotalByte+p.X)%2 == 0)
					{
						DataValue[1] = (DataValue[0] >> 8) & 0x000000ff;
						DataValue[0] = (DataValue[0] >> 24) & 0x000000ff;
					}
					else
					{
						DataValue[1] = (DataValue[0] >> 24) & 0x000000ff;
						DataValue[0] = (DataValue[0] >> 8) & 0x000000ff;
					}
					break;

				// The 10-bit fields sit at bits 0–9, 10–19 and 20–29. The lowest field goes to
				// index 2, and bits 30–31 are ignored.
				case ViewDevice.COLOR_FORMAT_BGR30:
					DataValue[0] = Marshal.ReadInt32((IntPtr)wBmpAddress, p.Y*wTotalByte + p.X*wBytesCount);
					// For BGR30 the high 8 of each 10-bit field are kept, which scales it to 8 bits.
					DataValue[2]  = (DataValue[0]>> 2) & 0x000000ff;
					DataValue[1]= (DataValue[0]>> 12) & 0x000000ff;
					DataValue[0]  = (DataValue[0]>> 22) & 0x000000ff;
					break;

				// The byte order rotates with the position modulo 3. At 0, bytes 0, 1, 2 go to
				// indexes 2, 1, 0. At 1 they go to 1, 0, 2, and at 2 to 0, 2, 1.
				case ViewDevice.COLOR_FORMAT_YUV8:
					DataValue[0] = Marshal.ReadInt32((IntPtr)wBmpAddress, p.Y*wTotalByte + p.X*wBytesCount);
					if((p.Y*wTotalByte+p.X)%3 == 0)
					{
						DataValue[2] = (DataValue[0]) & 0x000000ff;
						DataValue[1] = (DataValue[0]>> 8) & 0x000000ff;
						DataValue[0] = (DataValue[0] >> 16) & 0x000000ff;
					}
					else if((p.Y*wTotalByte+p.X)%3 == 1)
					{	
						DataValue[2] = (DataValue[0] >> 16) & 0x000000ff;
						DataValue[1] = (DataValue[0]) & 0x000000ff;
						DataValue[0] = (DataValue[0] >> 8) & 0x000000ff;					
					}
					else
					{
						DataValue[2] = (DataValue[0] >> 8) & 0x000000ff;
						DataValue[1] = (DataValue[0] >> 16) & 0x000000ff;
						DataValue[0] = (DataValue[0]) & 0x000000ff;
					}
					break;
                //FOR FENVEVIA DVP-7006
                case ViewDevice.COLOR_FORMAT_YU10:
                    // Decoded exactly as RGB32: byte 2 to index 2, byte 1 to index 1, byte 0 to
                    // index 0.
                    DataValue[0] = Marshal.ReadInt32((IntPtr)wBmpAddress, p.Y * wTotalByte + p.X * wBytesCount);
                    DataValue[2] = (DataValue[0]>>16) & 0x000000ff;
                    DataValue[1] = (DataValue[0]>> 8) & 0x000000ff;
                    DataValue[0] = DataValue[0] & 0x000000ff;
                    break;                        
			}

			// For a format with no case the bounds checks still pass, and the zeros the array was
			// created with come back.
			return DataValue;
		}



		/// <summary>
		/// The whole row: XStart 0 and Width equal to the frame width.
		/// </summary>
		public void GetFocusValueLineData(int port, int channel, int Line,ref ArrayList[] FocusValueLine, ref int BitCount)
		{
			int Width = v_FrameInfo_Width[port];

			GetFocusValueLineData (port, channel, 0, Width, Line, ref FocusValueLine, ref BitCount);
			return;
		}


		/// <summary>
		/// Fills the three ArrayLists with one row segment of the frame: red or the only grey value
		/// in index 2, green in 1, blue in 0. The caller passes three non-null lists, which are
		/// cleared first. Line, XStart and Width are not checked, so the caller must keep Line
		/// below the height and XStart+Width within the width. BitCount comes back as bits per
		/// value.
		/// </summary>
		public void GetFocusValueLineData(int port, int channel, int XStart, int Width, int Line, ref ArrayList[] FocusValueLine, ref int BitCount)
		{
			int FrameWidth = v_FrameInfo_Width[port];
			int BytesCount = v_FrameInfo_BitCount[port]/8;
			int wTotalByte;
			wTotalByte = ((FrameWidth*BytesCount) + 3) & ~3 ;

			IntPtr pBmpAddress = v_FrameAddress[port,channel];
			pBmpAddress = new IntPtr(pBmpAddress.ToInt64() + Line*wTotalByte + XStart*BytesCount);

			// Stale values from the previous call are removed, so the lists hold exactly this
			// segment afterwards.
			for(int color=0; color<3; color++)
			{
				if(FocusValueLine[color].Count != 0) 
					FocusValueLine[color].Clear();
		
			}

			// Pixel i is read at i*BytesCount bytes from the segment start, with no per-row
			// padding inside the segment.
			for(int i=0; i<Width; i++)
			{
				unsafe
				{
					byte	*pByte;
					Int16	*pInt16;
					Int32   *pInt32;
                    switch (v_FrameInfo_ColorFormat[port] )
					{
						case ViewDevice.COLOR_FORMAT_GRAY: 
							pByte = (byte*)(pBmpAddress.ToInt64() + i*BytesCount);
							FocusValueLine[2].Add((*pByte) & (0x00ff));
							break;
						case ViewDevice.COLOR_FORMAT_RGB565:
							pInt16 = (Int16*)(pBmpAddress.ToInt64() + i*BytesCount);
							FocusValueLine[2].Add((*pInt16 >> 11) & (0x001f));	//Red
							FocusValueLine[1].Add((*pInt16 >>  5) & (0x003f));	//Green
							FocusValueLine[0].Add((*pInt16 >>  0) & (0x001f));	//Blue
							break;
						case ViewDevice.COLOR_FORMAT_RGB555:
							pInt16 = (Int16*)(pBmpAddress.ToInt64() + i*BytesCount);
							FocusValueLine[2].Add((*pInt16 >> 10) & (0x001f));	//Red
							FocusValueLine[1].Add((*pInt16 >>  5) & (0x001f));	//Green
							FocusValueLine[0].Add((*pInt16 >>  0) & (0x001f));	//Blue
							break;
						case ViewDevice.COLOR_FORMAT_RGB24:
							pByte = (byte*)(pBmpAddress.ToInt64() + i*BytesCount);
							FocusValueLine[2].Add((int)pByte[2]);	//Red
							FocusValueLine[1].Add((int)pByte[1]);	//Green
							FocusValueLine[0].Add((int)pByte[0]);	//Blue
							break;
						case ViewDevice.COLOR_FORMAT_RGB32:
							pInt32 = (Int32*)(pBmpAddress.ToInt64() + i*BytesCount);
							FocusValueLine[2].Add((*pInt32 >> 16) & (0x000000ff));	//Red
							FocusValueLine[1].Add((*pInt32 >>  8) & (0x000000ff));	//Green
							FocusValueLine[0].Add((*pInt32 >>  0) & (0x000000ff));	//Blue
							break;
						case ViewDevice.COLOR_FORMAT_YUY2:
							pInt32 = (Int32*)(pBmpAddress.ToInt64() + i*BytesCount);
							FocusValueLine[2].Add(*pInt32 & (0x000000ff));
							if((Line*FrameWidth+XStart+i)%2 == 0)
							{
								FocusValueLine[1].Add((*pInt32 >>  8) & (0x000000ff));
								FocusValueLine[0].Add((*pInt32 >> 24) & (0x000000ff));
							}
							else
							{
								FocusValueLine[1].Add((*pInt32 >> 24) & (0x000000ff));
								FocusValueLine[0].Add((*pInt32 >>  8) & (0x000000ff));
							}
							break;
						case ViewDevice.COLOR_FORMAT_BGR30:
							pInt32 = (Int32*)(pBmpAddress.ToInt64() + i*BytesCount);
							FocusValueLine[2].Add((*pInt32 >>  2) & (0x000000ff));				//Red
							FocusValueLine[1].Add((*pInt32 >> 12) & (0x000000ff));				//Green
							FocusValueLine[0].Add((*pInt32 >> 22) & (0x000000ff));				//Blue
							break;
						// Unlike GetDataValue there is no rotation here: every pixel sends bytes
						// 0, 1 and 2 to the red, green and blue lists.
						case ViewDevice.COLOR_FORMAT_YUV8:
							pInt32 = (Int32*)(pBmpAddress.ToInt64() + i*BytesCount);
							FocusValueLine[2].Add(*pInt32 & (0x000000ff));							//Red
							FocusValueLine[1].Add((*pInt32 >>  8) & (0x000000ff));					//Green
							FocusValueLine[0].Add((*pInt32 >> 16) & (0x000000ff));					//Blue
							break;
                        //FOR FENVEVIA DVP-7006
                        case ViewDevice.COLOR_FORMAT_YU10:
                            pInt32 = (Int32*)(pBmpAddress.ToInt64() + i * BytesCount);
                            FocusValueLine[2].Add((*pInt32 >> 16) & (0x000000ff));	//Red
                            FocusValueLine[1].Add((*pInt32 >> 8) & (0x000000ff));	//Green
                            FocusValueLine[0].Add((*pInt32) & (0x000000ff));	//Blue
                            break;
						// The first pixel already hits this, so the lists stay empty and BitCount
						// keeps its incoming value. A Width of 0 skips the loop and shows no
						// message.
						default:
							MessageBox.Show("Unkonw input bit", "ViewCreatorPro", MessageBoxButtons.OK);
							return;
					}

				}
			}

			// Order matters: any 4-byte pixel returns 8 before the BGR30 test, so BGR30 only
			// reaches 10 when its bit count is not 32. The last branches divide the caller's
			// incoming BitCount: passing 24 for RGB24 gives (24+2)/3 = 8, and passing 16 for
			// RGB565 gives 6.
			if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_GRAY) 
				BitCount = 8;
			else if(BytesCount == 4) 
				BitCount = 8;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_RGB555) 
				BitCount = 5;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_YUY2)
				BitCount = 8;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_BGR30)
				BitCount = 10;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_YUV8)
				BitCount = 8;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_YU10)
                BitCount = (BitCount + 2) / 3;
            else
				BitCount = (BitCount + 2) / 3;

			return;

		}
        
		public void GetHistogramData(int port, int channel, int Line, ref ArrayList[] HistogramData, ref int BitCount)
		{
			int Width = v_FrameInfo_Width[port];

			GetHistogramData (port, channel, 0, Width, Line, ref HistogramData, ref BitCount);
			return;
		}


		/// <summary>
		/// Copies the port's precomputed histogram arrays into the cleared lists, red to index 2,
		/// green to 1 and blue to 0, one entry per pixel of Width × frame height. For example, 640
		/// × 480 gives 307,200 boxed ints per list. BitCount follows the same rules as in
		/// GetFocusValueLineData.
		/// </summary>
		public void GetHistogramData(int port, int channel, int XStart, int Width,  int Line,ref ArrayList[] HistogramData, ref int BitCount)
		{
			int FrameWidth = v_FrameInfo_Width[port];
			int BytesCount = v_FrameInfo_BitCount[port]/8;

			for(int color=0; color<3; color++)
			{
				if(HistogramData[color].Count != 0) 
					HistogramData[color].Clear();
		
			}

			// The loop reads Width*height entries per port, at most as many as the histogram arrays
			// hold: 2304000, which is 1920*1200.
			for(int i=0; i<Width*v_FrameInfo_Height[port] && i<v_HistogramR.GetLength(1); i++)
			{
				// ArrayList stores object, so each int is boxed on the way in.
				HistogramData[2].Add(v_HistogramR[port,i]);					//Red 
				HistogramData[1].Add(v_HistogramG[port, i]);				//Green
				HistogramData[0].Add(v_HistogramB[port, i]);				//Blue
			}

			// The same chain as in GetFocusValueLineData, including its dependence on the incoming
			// BitCount for the last branches.
			if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_GRAY) 
				BitCount = 8;
			else if(BytesCount == 4) 
				BitCount = 8;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_RGB555) 
				BitCount = 5;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_YUY2)
				BitCount = 8;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_BGR30)
				BitCount = 10;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_YUV8)
				BitCount = 8;
			else if (v_FrameInfo_ColorFormat[port] == ViewDevice.COLOR_FORMAT_YU10)
				BitCount = (BitCount + 2) / 3;
			else
				BitCount = (BitCount + 2) / 3;

			return;

		}

		/// <summary>
		/// Converts one colour to hue in degrees (0..360), saturation in percent and intensity as
		/// the truncated mean. The results are appended to index 2, 1 and 0 of the lists. For
		/// example, (255, 0, 0) gives 0, 100 and 85, and (0, 0, 255) gives 240, 100 and 85.
		/// </summary>
		public void RGBtoHSI(int R_val, int G_val, int B_val,  ref ArrayList[] HsiConversionLine )
		{
			double R_dVal = R_val;
			double G_dVal = G_val;
			double B_dVal = B_val;

			// If R == G == B the denominator is 0 and Acos gets NaN: such a grey pixel has no hue
			// and is given 0.
			double dTheta = Math.Acos((R_dVal-G_dVal+R_dVal-B_dVal)*0.5/Math.Pow((Math.Pow(R_dVal-G_dVal,2)+(R_dVal-B_dVal)*(G_dVal-B_dVal)),0.5));
			if(double.IsNaN(dTheta))
				dTheta = 0;
			// Acos returns 0..π, so this is 0..180, truncated. For pure blue the cosine is
			// -127.5/255 = -0.5, which gives 120.
			int nTheta = (int)(180.0 * dTheta /Math.PI);
			if(nTheta<0)
			{
				nTheta = 360 + (nTheta%360);
			}
			if(nTheta > 360)
			{
				nTheta %= 360;
			}

			// When blue exceeds green the angle is mirrored, so pure blue's 120 becomes 240 and
			// hue covers the full circle.
			int H_val = B_val <= G_val ? nTheta : (360-nTheta);
			// The saturation is given in percent.
			int S_val = 0;
			// Black gives a zero sum, so saturation is set to 0 instead of dividing by zero.
			if(R_val+G_val+B_val == 0)
				S_val = 0;
			else
				S_val = (int)(100*(1.0-3.0/(R_val+G_val+B_val)*(Math.Min(Math.Min(R_val,G_val), B_val))));
			// For example, (200, 100, 100) gives intensity 133. Its saturation is 100 × (1 − 3/400
			// × 100) = 25.
			int I_val = (int)((R_val+G_val+B_val) / 3.0);

			// Updated on every call, including calls made outside GetHsiConversionLineData.
			g_nHSIMaxValue = Math.Max(Math.Max(Math.Max(H_val,S_val), I_val),g_nHSIMaxValue);
			HsiConversionLine[2].Add(H_val);
			HsiConversionLine[1].Add(S_val);
			HsiConversionLine[0].Add(I_val);
		}

		/// <summary>
		/// Turns YUV into RGB and passes it on to RGBtoHSI. For example, Y=128 with U=V=128 gives
		/// R=G=B=128, which yields hue 0, saturation 0 and intensity 128.
		/// </summary>
		public void YUVtoHSI(int Y_val, int U_val, int V_val,  ref ArrayList[] HsiConversionLine )
		{
			int R_val = 0;
			int G_val = 0;
			int B_val = 0;
			// U and V are centred on 128.
			R_val = Y_val + (int)((V_val-128)*1.139837398373983740);  
			G_val = Y_val - (int)((U_val-128)*0.394651704358970348) - (int)((V_val-128)*0.580598606667497642);
			B_val = Y_val + (int)((U_val-128)*2.032110091743119267);
			// Abs keeps G from going negative. R and B are not clamped, so they can go past 255
			// or below 0.
			G_val = Math.Abs(G_val);
			// The lists and g_nHSIMaxValue are updated by RGBtoHSI.
			RGBtoHSI( R_val, G_val, B_val,  ref HsiConversionLine );
		}
		
		/// <summary>
		/// Uses the BT.601 conversion for Y in 16..235 with Cb and Cr centred on 128, scaled by
		/// 256. For example, Y=16 with Cb=Cr=128 gives about (0, 0, 0) after truncation.
		/// </summary>
		public void YCbCrtoHSI(int Y_val, int Cb_val, int Cr_val,  ref ArrayList[] HsiConversionLine )
		{
			int R_val = 0;
			int G_val = 0;
			int B_val = 0;
			// Each channel is truncated toward zero by the int cast, so a result such as 254.999
			// becomes 254.
			R_val = (int)((298.082*Y_val /256) + (408.583*Cr_val /256) - 222.921);
			G_val = (int)((298.082*Y_val /256) - (100.291*Cb_val /256) - (208.120*Cr_val /256) + 135.576);
			B_val = (int)((298.082*Y_val /256) + (516.412*Cb_val /256) - 276.836);
			// Abs turns a negative result into its magnitude, so -5 becomes 5. Values above 255
			// are kept.
			R_val = Math.Abs(R_val);
			G_val = Math.Abs(G_val);
			B_val = Math.Abs(B_val);
			RGBtoHSI( R_val, G_val, B_val,  ref HsiConversionLine );
		}

		public void GetHsiConversionLineData(int port, int channel, int Line, ref ArrayList[] HsiConversionLine, ref int BitCount)
		{
			int Width = v_FrameInfo_Width[port];
			GetHsiConversionLineData (port, channel, 0, Width, Line, ref HsiConversionLine, ref BitCount);
			return ;
		}

		public void GetHsiConversionLineData(int port, int channel, int XStart, int Width, int Line, ref ArrayList[] HsiConversionLine, ref int BitCount)
		{
			int FrameWidth = v_FrameInfo_Width[port];
			int BytesCount = v_FrameInfo_BitCount[port]/8;
			int wTotalByte;
			wTotalByte = ((FrameWidth*BytesCount) + 3) & ~3 ;

			IntPtr pBmpAddress = v_FrameAddress[port, channel];
			// The segment start is computed as in GetFocusValueLineData, with padded rows.
			pBmpAddress = new IntPtr(pBmpAddress.ToInt64() + Line*wTotalByte + XStart*BytesCount);

			for(int color=0; color<3; color++)
			{
				if(HsiConversionLine[color].Count != 0) 
					HsiConversionLine[color].Clear();
		
			}

			int R_val = 0, G_val = 0, B_val = 0;//Gray , RGB
			int U_val = 0, V_val = 0, Y_val = 0;//YUV
			int Cb_val = 0, Cr_val = 0;//YCbCr

			// Reset here so the maximum reflects only this segment.
			g_nHSIMaxValue = 0;
			for(int i=0; i<Width; i++)
			{
				unsafe
				{
					// Reset per pixel, so the components a format does not read stay 0 for the
					// converter.
					R_val = 0; G_val = 0; B_val = 0;
					Y_val = 0; U_val = 0; V_val = 0;
					Cb_val = 0; Cr_val = 0;
					byte	*pByte;
					Int16	*pInt16;
					Int32   *pInt32;

                    switch (v_FrameInfo_ColorFormat[port])
					{
						case ViewDevice.COLOR_FORMAT_GRAY: 
							pByte = (byte*)(pBmpAddress.ToInt64() + i*BytesCount);
							// A grey pixel feeds R, G and B alike, so its HSI result is a neutral
							// grey.
							R_val = G_val = B_val = (*pByte) & (0x00ff);
							break;
						case ViewDevice.COLOR_FORMAT_RGB565:
							pInt16 = (Int16*)(pBmpAddress.ToInt64() + i*BytesCount);
							R_val = (*pInt16 >> 11) & (0x001f);	//Red
							G_val = (*pInt16 >>  5) & (0x003f);	//Green
							B_val = (*pInt16 >>  0) & (0x001f);	//Blue
							break;
						case ViewDevice.COLOR_FORMAT_RGB555:						
							pInt16 = (Int16*)(pBmpAddress.ToInt64() + i*BytesCount);
							R_val = (*pInt16 >> 10) & (0x001f);	//Red
							G_val = (*pInt16 >>  5) & (0x001f);	//Green
							B_val = (*pInt16 >>  0) & (0x001f);	//Blue
							break;
						case ViewDevice.COLOR_FORMAT_RGB24:
							pByte = (byte*)(pBmpAddress.ToInt64() + i*BytesCount);
							R_val = pByte[2];	//Red
							G_val = pByte[1];	//Green
							B_val = pByte[0];	//Blue
							break;
						case ViewDevice.COLOR_FORMAT_RGB32:
							pInt32 = (Int32*)(pBmpAddress.ToInt64() + i*BytesCount);
							R_val = (*pInt32 >> 16) & (0x000000ff);	//Red
							G_val = (*pInt32 >>  8) & (0x000000ff);	//Green
							B_val = (*pInt32 >>  0) & (0x000000ff);	//Blue
							break;
						case ViewDevice.COLOR_FORMAT_YUY2:
							pInt32 = (Int32*)(pBmpAddress.ToInt64() + i*BytesCount);
							Y_val = (*pInt32) & (0x000000ff);
							// The parity test is the pixel's frame index, as in
							// GetFocusValueLineData.
							if((Line*FrameWidth+XStart+i)%2 == 0)
							{
								U_val = (*pInt32 >>  8) & (0x000000ff);
								V_val = (*pInt32 >> 24) & (0x000000ff);
							}
							else
							{
								U_val = (*pInt32 >> 24) & (0x000000ff);
								V_val = (*pInt32 >>  8) & (0x000000ff);
							}
							break;
						case ViewDevice.COLOR_FORMAT_BGR30:
							pInt32 = (Int32*)(pBmpAddress.ToInt64() + i*BytesCount);
							R_val = (*pInt32 >>  2) & (0x000000ff);				//Red
							G_val = (*pInt32 >> 12) & (0x000000ff);				//Green
							B_val = (*pInt32 >> 22) & (0x000000ff);				//Blue
							break;
						// YUV8 bytes 0, 1 and 2 are taken as Y, Cb and Cr, with no rotation, and
						// handed to YCbCrtoHSI.
						case ViewDevice.COLOR_FORMAT_YUV8:
							pInt32 = (Int32*)(pBmpAddress.ToInt64() + i*BytesCount);
							Y_val = (*pInt32) & (0x000000ff);
							Cb_val = (*pInt32 >>  8) & (0x000000ff);
							Cr_val = (*pInt32 >> 16) & (0x000000ff);
							break;
                        //FOR FENVEVIA DVP-7006
                        case ViewDevice.COLOR_FORMAT_YU10:
                            // The frame holds these pixels as B, G, R bytes, as the other readers
                            // take them.
                            pInt32 = (Int32*)(pBmpAddress.ToInt64() + i * BytesCount);
                            R_val = (*pInt32 >> 16) & (0x000000ff);	//Red
                            G_val = (*pInt32 >> 8) & (0x000000ff);	//Green
                            B_val = (*pInt32) & (0x000000ff);	//Blue
                            break;
						// As in GetFocusValueLineData, the lists stay empty and BitCount is left
						// as passed in.
						default:
							MessageBox.Show("Unkonw input bit", "ViewCreatorPro", MessageBoxButtons.OK);
							return ;
					}

					//RGB to HSI
                    switch (v_FrameInfo_ColorFormat[port])
					{
						// Every format that filled R, G and B in the first switch shares this
						// call. Only YUY2 and YUV8 need a colour-space conversion first.
						case ViewDevice.COLOR_FORMAT_GRAY: 
						case ViewDevice.COLOR_FORMAT_RGB24: 
						case ViewDevice.COLOR_FORMAT_RGB565: 
						case ViewDevice.COLOR_FORMAT_RGB555: 
						case ViewDevice.COLOR_FORMAT_RGB32: 
						case ViewDevice.COLOR_FORMAT_BGR30: 
                        case ViewDevice.COLOR_FORMAT_YU10: 
							RGBtoHSI( R_val, G_val, B_val,  ref HsiConversionLine );
							break;
						case ViewDevice.COLOR_FORMAT_YUY2:
							YUVtoHSI( Y_val, U_val, V_val,  ref HsiConversionLine );
							break;
						case ViewDevice.COLOR_FORMAT_YUV8: 
							YCbCrtoHSI( Y_val, Cb_val, Cr_val,  ref HsiConversionLine );
							break;
					}
				}
			}

			if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_GRAY) 
				BitCount = 8;
			else if(BytesCount == 4) 
				BitCount = 8;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_RGB555) 
				BitCount = 5;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_YUY2)
				BitCount = 8;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_BGR30)
				BitCount = 10;
			else if(v_FrameInfo_ColorFormat[port] ==  ViewDevice.COLOR_FORMAT_YUV8)
				BitCount = 8;
            else if (v_FrameInfo_ColorFormat[port] == ViewDevice.COLOR_FORMAT_YU10)
                BitCount = (BitCount + 2) / 3;
            else
				BitCount = (BitCount + 2) / 3;


			return;
		}

		//Initialial the image adjustmens setting
		public int LoadAdjustmentsParametersInfo()
		{
			// Fills each selected port's parameter list with the range, step, default and flag
			// from GetImageConfigInfo. It stops at the first nonzero return and hands that code
			// back, leaving earlier parameters already updated.
			int wResult;
			int port = 0;

			// These locals are shared across all calls. An override that skips one ref argument
			// passes on the previous parameter's value, and with the base hook every parameter
			// gets zeros.
			int min=0, max=0, step=0, value=0, flag=0;

			for(port=0; port<ViewDevice.MAX_PORT_PER_CARD; port++)
			{
				// Only ports whose bit is set in v_CurrentPort are queried. The other ports keep
				// their earlier settings.
				if((v_CurrentPort & (int)Math.Pow(2,(double)port)) != 0)
				{
					for(int i=0; i<v_Adjustments[port].parameter.Count; i++)
					{
						// The loop index is the config index, so the parameter list must be
						// ordered as the device numbers its configs.
						if((wResult = GetImageConfigInfo(port, i, ref min, ref max, ref step, ref value, ref flag)) != 0)
							return wResult;

						((Parameter)v_Adjustments[port].parameter[i]).Set_Parameter(min, max, step, value, flag);
					}
				}
			}

			return (0);
		}

		
		
		/// <summary>
		/// Refreshes only the current value of each parameter on the selected ports. The first
		/// nonzero return is passed back, and later parameters are not read.
		/// </summary>
		public int LoadAdjustmentsParameters()
		{
			int wResult;
			int port = 0;

			int value = 0;

			for(port=0; port<ViewDevice.MAX_PORT_PER_CARD; port++)
			{
				if((v_CurrentPort & (int)Math.Pow(2,(double)port)) != 0)
				{
					for(int i=0; i<v_Adjustments[port].parameter.Count; i++)
					{
						// value is reused, so an override that leaves it unwritten gives this
						// parameter the previous one's value.
						if((wResult = GetImageConfig(port, i, ref value)) != 0)
							return wResult;

						((Parameter)v_Adjustments[port].parameter[i]).p_Value = value;
					}
				}

			}

			return (0);
		}


		/// <summary>
		/// Reads only the horizontal-delay item of each selected port, using the enum value both as
		/// the config index and as the list position.
		/// </summary>
		public int  LoadHDelay()
		{
			int wResult;
			int port = 0;
			int value = 0;

			for(port=0; port<ViewDevice.MAX_PORT_PER_CARD; port++)
			{
				if((v_CurrentPort & (int)Math.Pow(2,(double)port)) != 0)
				{
					// A nonzero code ends the loop, so ports after the failing one are not
					// updated.
					if((wResult = GetImageConfig(port, (int)ADJUSTMENT_ITEM.IDS_H_Delay, ref value)) != 0)
						return wResult;

					((Parameter)v_Adjustments[port].parameter[(int)ADJUSTMENT_ITEM.IDS_H_Delay]).p_Value = value;
				}
			}

			return (0);
		}


		/// <summary>
		/// Maps a point in the control to frame pixels. The point is scaled down by the
		/// magnification, offset by the displayed area's top-left, and clamped to the frame. For
		/// example, Left 100, Top 50, scale 2 and (30, 41) give (115, 70).
		/// </summary>
		public Point TranslateCoordinate(int port, int channel, Point p)
		{
			Point Pt = new Point();

			// The cast truncates the fractional part, so 50 + 20.5 becomes 70.
			Pt.X = (int)(v_FrameRect[port,channel].Left + p.X/v_WidthMagnify[port, channel]);
			Pt.Y = (int)(v_FrameRect[port, channel].Top + p.Y/v_HeightMagnify[port, channel]);

			if(Pt.X < v_FrameRect[port,channel].Left) Pt.X = v_FrameRect[port,channel].Left;
			if(Pt.Y < v_FrameRect[port,channel].Top) Pt.Y = v_FrameRect[port,channel].Top;

			// The upper clamp runs after the lower one, so when the offset lies beyond the frame
			// the result is width − 1 or height − 1.
			if(Pt.X >= v_FrameInfo_Width[port]) Pt.X = v_FrameInfo_Width[port] -1;
			if(Pt.Y >= v_FrameInfo_Height[port]) Pt.Y = v_FrameInfo_Height[port] -1;

			return Pt;
		}


		/// <summary>
		/// Makes sure the application's registry key exists and holds a default for each listed
		/// value. Values already present are kept.
		/// </summary>
		public virtual void CheckRegistry()
		{
			RegistryKey rsKey = Registry.CurrentUser;

			// CreateSubKey opens the key if it already exists and creates it otherwise, under the
			// current user only.
			rsKey = rsKey.CreateSubKey("SOFTWARE\\FENVEVIA\\ViewCreatorPro");
	
			// An int passed to SetValue is stored as a DWORD, which the (int) casts in
			// ReadWindowRegistry expect.
			if(rsKey.GetValue("X") == null)	rsKey.SetValue("X", 0);
			if(rsKey.GetValue("Y") == null) rsKey.SetValue("Y", 0);
			if(rsKey.GetValue("Width") == null) rsKey.SetValue("Width", 0);
			if(rsKey.GetValue("Height") == null) rsKey.SetValue("Height", 0);
			if(rsKey.GetValue("Maximize") == null) rsKey.SetValue("Maximize", 1);
			if(rsKey.GetValue("Minimize") == null) rsKey.SetValue("Minimize", 1);
			if(rsKey.GetValue("DevicesWidth") == null) rsKey.SetValue("DevicesWidth", 192);
			if(rsKey.GetValue("DevicesVisible") == null) rsKey.SetValue("DevicesVisible", 1);
			if(rsKey.GetValue("AdjustmentsHeight") == null) rsKey.SetValue("AdjustmentsHeight", 101);
			if(rsKey.GetValue("AdjustmentsVisible") == null) rsKey.SetValue("AdjustmentsVisible", 0);
			if(rsKey.GetValue("FocusValueAllLeft") == null) rsKey.SetValue("FocusValueAllLeft", 0);
			if(rsKey.GetValue("FocusValueAllTop") == null) rsKey.SetValue("FocusValueAllTop", 0);
			if(rsKey.GetValue("FocusValueAllWidth") == null) rsKey.SetValue("FocusValueAllWidth", 428);
			if(rsKey.GetValue("FocusValueAllHeight") == null) rsKey.SetValue("FocusValueAllHeight", 302);
			if(rsKey.GetValue("FocusValuePartLeft") == null) rsKey.SetValue("FocusValuePartLeft", 0);
			if(rsKey.GetValue("FocusValuePartTop") == null) rsKey.SetValue("FocusValuePartTop", 302);
			if(rsKey.GetValue("FocusValuePartWidth") == null) rsKey.SetValue("FocusValuePartWidth", 428);
			if(rsKey.GetValue("FocusValuePartHeight") == null) rsKey.SetValue("FocusValuePartHeight", 302);
			if(rsKey.GetValue("FocusValueDifferenceLeft") == null) rsKey.SetValue("FocusValueDifferenceLeft", 428);
			if(rsKey.GetValue("FocusValueDifferenceTop") == null) rsKey.SetValue("FocusValueDifferenceTop", 0);
			if(rsKey.GetValue("FocusValueDifferenceWidth") == null) rsKey.SetValue("FocusValueDifferenceWidth", 428);
			if(rsKey.GetValue("FocusValueDifferenceHeight") == null) rsKey.SetValue("FocusValueDifferenceHeight", 302);
			if(rsKey.GetValue("HistogramAllLeft") == null) rsKey.SetValue("HistogramAllLeft", 0);
			if(rsKey.GetValue("HistogramAllTop") == null) rsKey.SetValue("HistogramAllTop", 0);
			if(rsKey.GetValue("HistogramAllWidth") == null) rsKey.SetValue("HistogramAllWidth", 428);
			if(rsKey.GetValue("HistogramAllHeight") == null) rsKey.SetValue("HistogramAllHeight", 302);
			if(rsKey.GetValue("HsiConversionAllLeft") == null) rsKey.SetValue("HsiConversionAllLeft", 0);
			if(rsKey.GetValue("HsiConversionAllTop") == null) rsKey.SetValue("HsiConversionAllTop", 0);
			if(rsKey.GetValue("HsiConversionAllWidth") == null) rsKey.SetValue("HsiConversionAllWidth", 428);
			if(rsKey.GetValue("HsiConversionAllHeight") == null) rsKey.SetValue("HsiConversionAllHeight", 302);
			if(rsKey.GetValue("HsiConversionPartLeft") == null) rsKey.SetValue("HsiConversionPartLeft", 0);
			if(rsKey.GetValue("HsiConversionPartTop") == null) rsKey.SetValue("HsiConversionPartTop", 302);
			if(rsKey.GetValue("HsiConversionPartWidth") == null) rsKey.SetValue("HsiConversionPartWidth", 428);
			if(rsKey.GetValue("HsiConversionPartHeight") == null) rsKey.SetValue("HsiConversionPartHeight", 302);


			rsKey.Close();

			return;
		}

		/// <summary>
		/// Fills info from the registry. The first ten fields get defaults first. Every field is
		/// overwritten by a stored value where one exists. The focus, histogram and HSI fields have
		/// no defaults here, so they keep whatever the caller passed when nothing is stored.
		/// </summary>
		public static void ReadWindowRegistry(ref WindowsInfo info)
		{
			// These defaults apply only when the matching value is missing from the registry.
			info.left = 0;
			info.top = 0;
			info.width = 0;
			info.height = 0;
			info.maximize = 1;
			info.minimize = 0;
			info.DevicesWidth = 192;
			info.DevicesVisible = 1;
			info.AdjustmentsHeight = 101;
			info.AdjustmentsVisible = 0;

			RegistryKey rsKey = Registry.CurrentUser;

			rsKey = rsKey.CreateSubKey("SOFTWARE\\FENVEVIA\\ViewCreatorPro");
	
			// GetValue returns object, so each unboxing (int) cast throws if the value was stored
			// as anything other than a DWORD.
			if(rsKey.GetValue("Left") != null)	info.left = (int)rsKey.GetValue("Left");
			if(rsKey.GetValue("Top") != null)	info.top = (int)rsKey.GetValue("Top");
			if(rsKey.GetValue("Width") != null)	info.width = (int)rsKey.GetValue("Width");
			if(rsKey.GetValue("Height") != null)	info.height = (int)rsKey.GetValue("Height");
			if(rsKey.GetValue("Maximize") != null)	info.maximize = (int)rsKey.GetValue("Maximize");
			if(rsKey.GetValue("Minimize") != null)	info.minimize = (int)rsKey.GetValue("Minimize");
			if(rsKey.GetValue("DevicesWidth") != null)	info.DevicesWidth = (int)rsKey.GetValue("DevicesWidth");
			if(rsKey.GetValue("DevicesVisible") != null)	info.DevicesVisible = (int)rsKey.GetValue("DevicesVisible");
			if(rsKey.GetValue("AdjustmentsHeight") != null)	info.AdjustmentsHeight = (int)rsKey.GetValue("AdjustmentsHeight");
			if(rsKey.GetValue("AdjustmentsVisible") != null)	info.AdjustmentsVisible = (int)rsKey.GetValue("AdjustmentsVisible");
			
			if(rsKey.GetValue("FocusValueAllLeft") != null)	info.FocusValueAllLeft = (int)rsKey.GetValue("FocusValueAllLeft");
			if(rsKey.GetValue("FocusValueAllTop") != null)	info.FocusValueAllTop = (int)rsKey.GetValue("FocusValueAllTop");
			if(rsKey.GetValue("FocusValueAllWidth") != null)	info.FocusValueAllWidth = (int)rsKey.GetValue("FocusValueAllWidth");
			if(rsKey.GetValue("FocusValueAllHeight") != null)	info.FocusValueAllHeight = (int)rsKey.GetValue("FocusValueAllHeight");
			if(rsKey.GetValue("FocusValuePartLeft") != null)	info.FocusValuePartLeft = (int)rsKey.GetValue("FocusValuePartLeft");
			if(rsKey.GetValue("FocusValuePartTop") != null)	info.FocusValuePartTop = (int)rsKey.GetValue("FocusValuePartTop");
			if(rsKey.GetValue("FocusValuePartWidth") != null)	info.FocusValuePartWidth = (int)rsKey.GetValue("FocusValuePartWidth");
			if(rsKey.GetValue("FocusValuePartHeight") != null)	info.FocusValuePartHeight = (int)rsKey.GetValue("FocusValuePartHeight");
			if(rsKey.GetValue("FocusValueDifferenceLeft") != null)	info.FocusValueDifferenceLeft = (int)rsKey.GetValue("FocusValueDifferenceLeft");
			if(rsKey.GetValue("FocusValueDifferenceTop") != null)	info.FocusValueDifferenceTop = (int)rsKey.GetValue("FocusValueDifferenceTop");
			if(rsKey.GetValue("FocusValueDifferenceWidth") != null)	info.FocusValueDifferenceWidth = (int)rsKey.GetValue("FocusValueDifferenceWidth");
			if(rsKey.GetValue("FocusValueDifferenceHeight") != null)	info.FocusValueDifferenceHeight = (int)rsKey.GetValue("FocusValueDifferenceHeight");

			if(rsKey.GetValue("HistogramAllLeft") != null)	info.HistogramAllLeft =(int) rsKey.GetValue("HistogramAllLeft");
			if(rsKey.GetValue("HistogramAllTop") != null)	info.HistogramAllTop = (int)rsKey.GetValue("HistogramAllTop");
			if(rsKey.GetValue("HistogramAllWidth") != null)	info.HistogramAllWidth = (int)rsKey.GetValue("HistogramAllWidth");
			if(rsKey.GetValue("HistogramAllHeight") != null)	info.HistogramAllHeight = (int)rsKey.GetValue("HistogramAllHeight");

			if(rsKey.GetValue("HsiConversionAllLeft") != null)	info.HsiConversionAllLeft = (int)rsKey.GetValue("HsiConversionAllLeft");
			if(rsKey.GetValue("HsiConversionAllTop") != null)	info.HsiConversionAllTop = (int)rsKey.GetValue("HsiConversionAllTop");
			if(rsKey.GetValue("HsiConversionAllWidth") != null)	info.HsiConversionAllWidth = (int)rsKey.GetValue("HsiConversionAllWidth");
			if(rsKey.GetValue("HsiConversionAllHeight") != null)	info.HsiConversionAllHeight = (int)rsKey.GetValue("HsiConversionAllHeight");
			if(rsKey.GetValue("HsiConversionPartLeft") != null)	info.HsiConversionPartLeft = (int)rsKey.GetValue("HsiConversionPartLeft");
			if(rsKey.GetValue("HsiConversionPartTop") != null)	info.HsiConversionPartTop = (int)rsKey.GetValue("HsiConversionPartTop");
			if(rsKey.GetValue("HsiConversionPartWidth") != null)	info.HsiConversionPartWidth = (int)rsKey.GetValue("HsiConversionPartWidth");
			if(rsKey.GetValue("HsiConversionPartHeight") != null)	info.HsiConversionPartHeight = (int)rsKey.GetValue("HsiConversionPartHeight");

			rsKey.Close();
		}

		/// <summary>
		/// Writes every field of info to the key as a DWORD, overwriting what is there. Reading it
		/// back with ReadWindowRegistry returns the same values.
		/// </summary>
		public static void SaveWindowRegistry(WindowsInfo info)
		{
			RegistryKey rsKey = Registry.CurrentUser;

			rsKey = rsKey.CreateSubKey("SOFTWARE\\FENVEVIA\\ViewCreatorPro");

			// The window position is saved as Left and Top, the names ReadWindowRegistry reads.
			rsKey.SetValue("Left", info.left);
			rsKey.SetValue("Top", info.top);
			rsKey.SetValue("Width", info.width);
			rsKey.SetValue("Height", info.height);
			rsKey.SetValue("Maximize", info.maximize);
			rsKey.SetValue("Minimize", info.minimize);
			rsKey.SetValue("DevicesWidth", info.DevicesWidth);
			rsKey.SetValue("DevicesVisible", info.DevicesVisible);
			rsKey.SetValue("AdjustmentsHeight", info.AdjustmentsHeight);
			rsKey.SetValue("AdjustmentsVisible", info.AdjustmentsVisible);
			rsKey.SetValue("FocusValueAllLeft", info.FocusValueAllLeft);
			rsKey.SetValue("FocusValueAllTop", info.FocusValueAllTop);
			rsKey.SetValue("FocusValueAllWidth", info.FocusValueAllWidth);
			rsKey.SetValue("FocusValueAllHeight", info.FocusValueAllHeight);
			rsKey.SetValue("FocusValuePartLeft", info.FocusValuePartLeft);
			rsKey.SetValue("FocusValuePartTop", info.FocusValuePartTop);
			rsKey.SetValue("FocusValuePartWidth", info.FocusValuePartWidth);
			rsKey.SetValue("FocusValuePartHeight", info.FocusValuePartHeight);
			rsKey.SetValue("FocusValueDifferenceLeft", info.FocusValueDifferenceLeft);
			rsKey.SetValue("FocusValueDifferenceTop", info.FocusValueDifferenceTop);
			rsKey.SetValue("FocusValueDifferenceWidth", info.FocusValueDifferenceWidth);
			rsKey.SetValue("FocusValueDifferenceHeight", info.FocusValueDifferenceHeight);

			rsKey.SetValue("HistogramAllLeft", info.HistogramAllLeft);
			rsKey.SetValue("HistogramAllTop", info.HistogramAllTop);
			rsKey.SetValue("HistogramAllWidth", info.HistogramAllWidth);
			rsKey.SetValue("HistogramAllHeight", info.HistogramAllHeight);

			rsKey.SetValue("HsiConversionAllLeft", info.HsiConversionAllLeft);
			rsKey.SetValue("HsiConversionAllTop", info.HsiConversionAllTop);
			rsKey.SetValue("HsiConversionAllWidth", info.HsiConversionAllWidth); 
			rsKey.SetValue("HsiConversionAllHeight", info.HsiConversionAllHeight);
			rsKey.SetValue("HsiConversionPartLeft", info.HsiConversionPartLeft);
			rsKey.SetValue("HsiConversionPartTop", info.HsiConversionPartTop);
			rsKey.SetValue("HsiConversionPartWidth", info.HsiConversionPartWidth);
			rsKey.SetValue("HsiConversionPartHeight", info.HsiConversionPartHeight);

			rsKey.Close();
		}
		/// <summary>
		/// Both DrawAllCurCH and the two-argument Draw end here with realtime false. The base
		/// version draws nothing and returns 0.
		/// </summary>
		public virtual int Draw(int port, int channel, bool realtime)
		{
			return(0);
		}
	}
}
