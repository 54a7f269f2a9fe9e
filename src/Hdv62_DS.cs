using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Collections;

using DirectShowLib;
using Hdv62ProxyLib;
using Microsoft.Win32.SafeHandles;



namespace ViewCreatorPro
{
	#region HDV62 DS

	/// <summary>
	/// Inherited arrays are indexed [port] or [port, channel], and bit i of v_CurrentPort or
	/// v_CurrentChannel selects index i; this card is set up with one port and one channel in the
	/// constructor.
	/// </summary>
	class HDV62_DS : ViewDevice_DS
	{
		#region FFT
		/// <summary>
		/// g_SrcWidth through g_channel describe the crop the FFT worker transforms; Draw writes
		/// them and FFTDisplayThreadProc reads them, both inside FFTLock, so the worker never pairs
		/// a width from one frame with a stride from another.
		/// </summary>
		private int g_SrcWidth; 				//Source Image width
		private int g_SrcHeight;				//Source Image heigth
		private int g_SrcLineWidth;			//Source Image Line width
		/// <summary>
		/// g_port is also the port whose statistics GetStatistics computes, both from Draw and from
		/// HistogramDisplayThreadProc.
		/// </summary>
		private int g_port;
		private int g_channel;
		private PixelFormat g_colorformat;		//Source Image color format
		/// <summary>
		/// The FFT worker thread; it runs until FFTDisplayEvent is set, which Dispose does before
		/// joining it.
		/// </summary>
		Thread FFTDisplayThread = null;
		/// <summary>
		/// Holds the four per-port v_FFTDisplayEvent handles at indexes 0 to 3 and the stop event
		/// at index 4, so the index WaitAny returns is either a port number or the stop signal.
		/// </summary>
		WaitHandle[] FFTDisplayEventHandle;
		/// <summary>
		/// Manual-reset, so once set it stays signaled until the worker resets it on its way out.
		/// </summary>
		private ManualResetEvent FFTDisplayEvent = new ManualResetEvent(false);
		#endregion

		#region Calculate Histogram
		Thread HistogramDisplayThread = null;
		WaitHandle[] HistogramDisplayEventHandle;
		private ManualResetEvent HistogramDisplayEvent = new ManualResetEvent(false);

		/// <summary>
		/// Per-pixel blue, green and red values of the current crop, filled by Draw at row times
		/// crop width plus column and then sorted in place by GetStatistics; a 1920x1080 crop uses
		/// the first 2,073,600 of the 10,000,000 entries.
		/// </summary>
		public byte[] AreaValueR = new byte[10000000];
		public byte[] AreaValueG = new byte[10000000];
		public byte[] AreaValueB = new byte[10000000];
		#endregion

		#region private variables
		/// <summary>
		/// Scratch bytes for one packed BGR30 pixel in Draw; as a single instance field it is
		/// overwritten for every pixel.
		/// </summary>
		public byte[] TmpValue_HDV62DS = new byte[4];

		/// <summary>
		/// FFTLock guards v_TempBuffer, v_FFTBuffer and the g_ crop fields between Draw on the
		/// caller's thread and the FFT worker.
		/// </summary>
		private object FFTLock = new object();
		private object HistogramLock = new object();

		#endregion

		#region Constuctors and Destructors


		/// <summary>
		/// Checks the native FFT library first and ends the process if it cannot be used. It then
		/// fixes this card's port and channel counts, allocates three frame buffers per port and
		/// channel, registers the adjustment names and starts the FFT worker. The wait-handle
		/// arrays are built before the thread starts because the worker waits on them at once.
		/// </summary>
		public HDV62_DS(int DeviceNo)
		{
			// 0 means ready; 1 is reported as a load failure and any other nonzero value as a
			// version mismatch, and both end the process with exit code 0.
			int ret = FFT_DLL.FFT_DLLInvoke();
			if (ret != 0)
			{//failed to open FFT_DLL
				if (ret == 1)
				{
					MessageBox.Show("Dynamic link library AD_FFT.dll could not be loaded!",
						"ViewCreatorPro", MessageBoxButtons.OK);
				}
				else
				{
					MessageBox.Show("Incorrect AD_FFT.dll version!",
						"ViewCreatorPro", MessageBoxButtons.OK);
				}
				System.Environment.Exit(0);
			}

			// The four v_FFTDisplayEvent entries must already exist here, since they are read when
			// this array is built.
			FFTDisplayEventHandle = new WaitHandle[5] {
				v_FFTDisplayEvent[0],
				v_FFTDisplayEvent[1],
				v_FFTDisplayEvent[2],
				v_FFTDisplayEvent[3],
				FFTDisplayEvent
			};

			HistogramDisplayEventHandle = new WaitHandle[5] {
				v_HistogramDisplayEvent[0],
				v_HistogramDisplayEvent[1],
				v_HistogramDisplayEvent[2],
				v_HistogramDisplayEvent[3],
				HistogramDisplayEvent
			};

			this.v_DeviceNo = DeviceNo;
			this.v_DeviceType = DEVICE_TYPE_HDV62_DS;

			// BuildGraph adds the capture and crossbar filters to the graph under these names, and
			// GetDeviceCount matches installed devices against the same capture filter name.
			this.vd_previewFilterName = "FENVEVIA HDV62 Video Capture";
			this.vd_crossbarName = "FENVEVIA HDV62 Crossbar";

			// One port with one channel, so every loop over PORT_NUM_OF_DEVICE or
			// CHANNEL_NUM_OF_DEVICE in this class runs once, for index 0.
			this.PORT_NUM_OF_DEVICE = 1;
			this.CHANNEL_NUM_OF_DEVICE = 1;
			this.CHANNEL_NUM_OF_DIO = 4;
			this.v_DeviceName = "HDV62";
			int i;
			int j;
			for (i = 0; i < this.PORT_NUM_OF_DEVICE; i++)
			{
				for (j = 0; j < this.CHANNEL_NUM_OF_DEVICE; j++)
				{
					// Each buffer is 1920*1080*4*CHANNEL_NUM_OF_DEVICE = 8,294,400 bytes, room for
					// a 1920x1080 frame at 4 bytes per pixel; BuildFrameBuffer reallocates them at
					// the same size.
					v_FrameAddress[i, j] = Marshal.AllocHGlobal(
						/* width*heigh*BPP/8 */ 1920 * 1080 * 4 * this.CHANNEL_NUM_OF_DEVICE);
					v_TempBuffer[i, j] = Marshal.AllocHGlobal(
						/* width*heigh*BPP/8 */ 1920 * 1080 * 4 * this.CHANNEL_NUM_OF_DEVICE);
					v_FFTBuffer[i, j] = Marshal.AllocHGlobal(
						/* width*heigh*BPP/8 */ 1920 * 1080 * 4 * this.CHANNEL_NUM_OF_DEVICE);

					vd_callbackClass[i].SetFrameAddress(j, v_FrameAddress[i, j]);
				}

				// SetImageConfig writes the accepted value to parameter[configindex], so this
				// order decides which entry each ADJUSTMENT_ITEM index updates.
				v_Adjustments[i].AddParameter("Contrast");
				v_Adjustments[i].AddParameter("Hue");
				v_Adjustments[i].AddParameter("Saturation");
				v_Adjustments[i].AddParameter("H Delay");
				
			}

			this.CheckRegistry();

			if (FFTDisplayThread != null)
			{   //re-open device? close the thread first

				FFTDisplayEvent.Set();

				FFTDisplayThread.Join();
				FFTDisplayThread = null;
			}
			// Starts the FFT worker; it blocks in WaitAny until Draw signals a port's event or
			// Dispose signals the stop event.
			if (FFTDisplayThread == null)
			{  //open the thread
				FFTDisplayThread = new Thread(new ThreadStart(FFTDisplayThreadProc));
				FFTDisplayThread.Start();
			}

			if (HistogramDisplayThread != null)
			{   //re-open device? close the thread first
				HistogramDisplayEvent.Set();

				HistogramDisplayThread.Join();
				HistogramDisplayThread = null;
			}


		}

		/// <summary>
		/// Stops the worker threads before freeing the unmanaged buffers: the FFT worker reads
		/// v_TempBuffer and writes v_FFTBuffer, so joining first keeps it from touching freed
		/// memory. Exceptions from FreeHGlobal are swallowed so the other buffers and base.Dispose
		/// are still handled.
		/// </summary>
		public override void Dispose()
		{
			if (FFTDisplayThread != null)
			{
				FFTDisplayEvent.Set();
				// Join blocks until the worker has seen the stop event and returned; a transform
				// already under way finishes first.
				FFTDisplayThread.Join();
				FFTDisplayThread = null;
			}
			if (HistogramDisplayThread != null)
			{
				HistogramDisplayEvent.Set();
				HistogramDisplayThread.Join();
				HistogramDisplayThread = null;
			}
			for (int i = 0; i < PORT_NUM_OF_DEVICE; i++)
			{
				for (int j = 0; j < CHANNEL_NUM_OF_DEVICE; j++)
				{
					try
					{
						Marshal.FreeHGlobal(v_TempBuffer[i, j]);
                        Marshal.FreeHGlobal(v_FrameAddress[i, j]);
						Marshal.FreeHGlobal(v_FFTBuffer[i, j]);
					}
					catch
					{
					}
				}
			}

			base.Dispose();
		}

		#endregion
		/// <summary>
		/// Worker loop for the FFT view: each wake-up for a port transforms the crop Draw last
		/// described in the g_ fields and draws the result on the FFT window, and the stop event
		/// ends the loop.
		/// </summary>
		private void FFTDisplayThreadProc()
		{
			while (true)
			{
				Thread.Sleep(1);

				// When a port event and the stop event are both signaled, WaitAny returns the
				// smaller index, so one more pending frame is transformed before the thread exits.
				int Index = WaitHandle.WaitAny(FFTDisplayEventHandle);

				if (Index == 4)
				{	//FFTDisplayEvent is invoked..
					// The event is manual-reset, so it is cleared here on exit; otherwise it would
					// stay signaled for any later wait on it.
					FFTDisplayEvent.Reset();
					return;
				}
				else              //V_FrameEvent[Channel] is invoked..
				{
					// Cleared before the work, so a Set that Draw makes during the transform is
					// kept and wakes the loop again; a manual-reset event left set would make
					// WaitAny return at once on every pass.
					v_FFTDisplayEvent[Index].Reset();

					lock (FFTLock)
					{   //Lock the FFTBuffer..
						// Width and height stay 0 until Draw has stored a crop with FFT enabled,
						// so an early wake-up draws nothing.
						if ((g_SrcWidth > 0) && (g_SrcHeight > 0))
						{
							// Do FFT
							if (v_FrameInfo_ColorFormat[g_port] == (int)COLOR_FORMAT.VIDEOINFO_MONOCHROME)
							{
								// The transform reads the crop Draw left in v_TempBuffer for the
								// same port and channel and writes into v_FFTBuffer; monochrome
								// frames take the 8-bit routine and every other format the 24-bit
								// one.
								FFT_DLL.AD_FFT_Gray8(v_TempBuffer[g_port, g_channel], v_FFTBuffer[g_port, g_channel], g_SrcWidth, g_SrcHeight);
							}
							else
							{
								FFT_DLL.AD_FFT_RGB24(v_TempBuffer[g_port, g_channel], v_FFTBuffer[g_port, g_channel], g_SrcWidth, g_SrcHeight);
							}

							// The Bitmap wraps v_FFTBuffer directly with Draw's stride and pixel
							// format, so the FFT output has to keep that same layout.
							Bitmap bmp = new Bitmap(g_SrcWidth, g_SrcHeight, g_SrcLineWidth, g_colorformat, v_FFTBuffer[g_port, g_channel]);
							// The FFT window is looked up by its stored handle, and Draw is called
							// from this worker thread.
							// The window may have been closed while this frame was transformed.
							FFTDisplay CopyForm = (FFTDisplay)Control.FromHandle(FFTDisplay.handle);
							if (CopyForm != null)
							{
								CopyForm.Draw(bmp);
							}
						}
					}
				}
			}

		}

		/// <summary>
		/// Same wait pattern as the FFT worker, but a wake-up recomputes statistics for g_port from
		/// the AreaValue arrays, and the signaled event is reset after the computation rather than
		/// before.
		/// </summary>
		private void HistogramDisplayThreadProc()
		{
			while (true)
			{
				Thread.Sleep(1);

				int Index = WaitHandle.WaitAny(HistogramDisplayEventHandle);

				if (Index == 4)
				{	//HistogramDisplayEvent is invoked..
					HistogramDisplayEvent.Reset();
					return;
				}

				GetStatistics(g_port, AreaValueR, AreaValueG, AreaValueB,
                               ref v_StatisticsR,
                               ref v_StatisticsG,
                               ref v_StatisticsB,
                               ref v_StatisticsSD_R,
                               ref v_StatisticsSD_G,
                               ref v_StatisticsSD_B,
                               v_StatisticsArea[g_port]);

				// Resetting after GetStatistics also clears any Set that arrived while it ran, so
				// each wake-up runs at most one pass.
				v_HistogramDisplayEvent[Index].Reset();
			}

		}

		#region build video buffer
		/// <summary>
		/// Replaces the three unmanaged buffers of each selected channel of the given port with
		/// fresh ones of the constructor's size; with v_CurrentChannel = 1 only channel 0 is
		/// rebuilt. Old contents are not kept, and the result is SUCCESS in every case.
		/// </summary>
		public override int BuildFrameBuffer(int port)
		{
			for (int i = 0; i < this.CHANNEL_NUM_OF_DEVICE; i++)
			{
				// (int)Math.Pow(2, i) is the channel's bit: 1, 2, 4 and 8 for channels 0 to 3.
				if ((this.v_CurrentChannel & (int)Math.Pow(2, i)) != 0)
				{
					try
					{
						// A failed free is ignored so the allocation below still happens.
						Marshal.FreeHGlobal(v_FrameAddress[port, i]);
					}
					catch
					{
					}
                    v_FrameAddress[port, i] = Marshal.AllocHGlobal(
						/* width*heigh*BPP/8 */ 1920 * 1080 * 4 * CHANNEL_NUM_OF_DEVICE);

					try
					{
						Marshal.FreeHGlobal(v_TempBuffer[port, i]);
					}
					catch
					{
					}
                    v_TempBuffer[port, i] = Marshal.AllocHGlobal(
						/* width*heigh*BPP/8 */ 1920 * 1080 * 4 * CHANNEL_NUM_OF_DEVICE);

					try
					{
						Marshal.FreeHGlobal(v_FFTBuffer[port, i]);
					}
					catch
					{
					}
                    v_FFTBuffer[port, i] = Marshal.AllocHGlobal(
						/* width*heigh*BPP/8 */ 1920 * 1080 * 4 * CHANNEL_NUM_OF_DEVICE);

				}
			}

			return (int)ERROR_CODE.SUCCESS;
		}

		#endregion build video buffer

		#region Build Graph

		/// <summary>
		/// Rebuilds the port's capture graph from scratch: releases the old interfaces, gets new
		/// ones, sets the capture pin's format from the stored frame settings, adds the sample
		/// grabber, capture, crossbar and null renderer filters, and connects them. The first
		/// failing step's code is returned.
		/// </summary>
		public override int BuildGraph(int port)
		{
			ReleaseInterface(port);

			int hr;

			hr = GetInterface(port);
			if (hr != 0)
			{
				return hr;
			}

			// When the capture filter has no pin named Capture, format setup is skipped and the
			// graph is built with the pin's current format.
			IPin pStill = DsFindPin.ByName(vd_previewFilter[port], "Capture");
			if (pStill != null)
			{
				hr = this.SetConfigParms(pStill, v_FrameInfo_Width[port], v_FrameInfo_Height[port], v_FrameInfo_ColorFormat[port], v_FrameInfo_BitCount[port]);
				if (hr != 0)
				{
					// Retry with width and height 0, which SetConfigParms treats as keep the pin's
					// current size, so only the colour format and bit count change.
					hr = this.SetConfigParms(pStill, 0, 0, v_FrameInfo_ColorFormat[port], v_FrameInfo_BitCount[port]);
				}

				// The pin is released on both paths before the result is checked.
				Marshal.ReleaseComObject(pStill);
				if (hr != 0)
				{
					return hr;
				}
			}

			// Callback mode 1 makes the grabber call the callback's BufferCB with a copy of each
			// sample buffer instead of SampleCB.
			vd_sampleGrabber[port].SetCallback(vd_callbackClass[port], 1);
			// Every AddFilter failure maps to ADD_SAMPLEGRABBERFILTER_FAIL, whichever filter was
			// refused; the filters must be in the graph before RenderStream can connect them.
			hr = vd_graphBuilder[port].AddFilter((IBaseFilter)vd_sampleGrabber[port], "Sample Grabber");
			if (hr != 0)
			{
				return (int)ERROR_CODE.ADD_SAMPLEGRABBERFILTER_FAIL;
			}

			hr = vd_graphBuilder[port].AddFilter(vd_previewFilter[port], vd_previewFilterName);
			if (hr != 0)
			{
				return (int)ERROR_CODE.ADD_SAMPLEGRABBERFILTER_FAIL;
			}

			hr = vd_graphBuilder[port].AddFilter((IBaseFilter)vd_crossbar[port], vd_crossbarName);
			if (hr != 0)
			{
				return (int)ERROR_CODE.ADD_SAMPLEGRABBERFILTER_FAIL;
			}

			hr = vd_graphBuilder[port].AddFilter((IBaseFilter)vd_nullRenderer[port], "Null Renderer");
			if (hr != 0)
			{
				return (int)ERROR_CODE.ADD_SAMPLEGRABBERFILTER_FAIL;
			}
			// The first RenderStream connects the crossbar to the capture filter's input; the
			// second runs the capture filter's video output through the grabber into the null
			// renderer, so frames reach the callback without a display window.
			hr = vd_captureGraphBuilder[port].RenderStream(null, null, vd_crossbar[port], null, vd_previewFilter[port]);
			if (hr != 0)
			{
				return (int)ERROR_CODE.BUILD_VIDEO_GRAPH_FAIL;
			}

			hr = vd_captureGraphBuilder[port].RenderStream(null, MediaType.Video, vd_previewFilter[port], (IBaseFilter)vd_sampleGrabber[port], (IBaseFilter)vd_nullRenderer[port]);
			if (hr != 0)
			{
				return (int)ERROR_CODE.BUILD_VIDEO_GRAPH_FAIL;
			}

			return (int)ERROR_CODE.SUCCESS;
		}

		/// <summary>
		/// Counts installed capture devices whose name equals the HDV62 capture filter name and
		/// disposes each DsDevice; it needs no instance and no built graph.
		/// </summary>
		public static int GetDeviceCount()
		{
			int count = 0;
			DsDevice[] captureDevices;
			captureDevices = DsDevice.GetDevicesOfCat(FilterCategory.AMKSCapture);
			foreach (DsDevice device in captureDevices)
			{
				if (device.Name != null)
				{
					if ((device.Name.CompareTo("FENVEVIA HDV62 Video Capture") == 0))
					{
						count++;
					}
				}
				device.Dispose();
			}

			return count;
		}

		#endregion Build Graph
        #region device info

        /// <summary>
        /// Reads the card ID and the hardware, firmware and driver versions from the port 0 capture
        /// filter, then appends five entries to deviceinfo: those four, then the application
        /// version. The returned code is GetCardID's, the last of the four reads, since each read
        /// overwrites hr.
        /// </summary>
        public override int ReadDeviceInfo(ArrayList deviceinfo)
		{
			int hr;
			uint HardwareVersion = 0;
			uint FirmwareVersion = 0;
			uint DriverVersion = 0;
			uint CardID = 0;


			AboutDeviceInfo[] dispinfo = new AboutDeviceInfo[5];

			for (int i = 0; i < 5; i++)
			{
				dispinfo[i] = new AboutDeviceInfo();
			}

			// Needs vd_previewFilter[0] to be built already, as OpenPort does.
			ICardInfo CardInfo = (ICardInfo)vd_previewFilter[0];
			hr = CardInfo.GetHardwareVersion(ref HardwareVersion);
			hr = CardInfo.GetFirmwareVersion(ref FirmwareVersion);
			hr = CardInfo.GetDriverVersion(ref DriverVersion);
			hr = CardInfo.GetCardID(ref CardID);


            dispinfo[0].AddDeviceInfo("Card ID", CardID.ToString());
            deviceinfo.Add(dispinfo[0]);

			//Hardware Version
			uint Year;
			// Bits 0 to 7 give the device ID and bits 16 to 23 the version ID, both shown in hex:
			// 0x00020011 gives 2/11, and a zero version ID shows the device ID alone, 11.
			uint Deviceid = (HardwareVersion & 0xff);
			uint Versionid = (HardwareVersion >> 16) & 0xff;

			if (Versionid == 0)
			{
                dispinfo[1].AddDeviceInfo("Hardware Version", Deviceid.ToString("X"));
				deviceinfo.Add(dispinfo[1]);
			}
			else
			{
                dispinfo[1].AddDeviceInfo("Hardware Version", Versionid.ToString("X") + "/" + Deviceid.ToString("X"));
				deviceinfo.Add(dispinfo[1]);
			}

			//FPGA firmware version 
			Year = ((FirmwareVersion >> 28) + 2000);
			uint Month = (FirmwareVersion >> 24) & 0xf;
			uint Date = (FirmwareVersion >> 20) & 0xf;
			uint Hour = (FirmwareVersion >> 16) & 0xf;
			uint Min1 = (FirmwareVersion >> 12) & 0xf;
			uint Min2 = (FirmwareVersion >> 8) & 0xf;
			uint Sec1 = (FirmwareVersion >> 4) & 0xf;
			uint Sec2 = (FirmwareVersion) & 0xf;

            dispinfo[2].AddDeviceInfo("Firmware Version", Year.ToString() + "/" +
				Month.ToString() + "/" + Date.ToString() + Hour.ToString()
				+ " " + Min1.ToString() + Min2.ToString() + ":" + Sec1.ToString() + Sec2.ToString());

            deviceinfo.Add(dispinfo[2]);

			//windows driver version
			uint a = DriverVersion >> 24;
			uint b = (DriverVersion >> 16) & 0xff;
			uint c = (DriverVersion >> 8) & 0xff;
			uint d = (DriverVersion) & 0xff;

            dispinfo[3].AddDeviceInfo("Driver Version", a.ToString() + "." + b.ToString() + "." + c.ToString() + "." + d.ToString());
			deviceinfo.Add(dispinfo[3]);

            //dll version
            dispinfo[4].AddDeviceInfo("ViewCreatorPro", MainForm.v_informationversion);
            deviceinfo.Add(dispinfo[4]);
			return hr;
		}
        #endregion device info

        #region open & close port

		/// <summary>
		/// For each selected port, replaces any setting still at -1 with a default (1280x720,
		/// format code 6, RGB at 24 bits, crossbar input 1). It then builds the device filter, the
		/// graph and the video format in that order and returns the first error. SetVideoFormat
		/// rebuilds the graph again after writing the format, so the final graph uses that format's
		/// frame size.
		/// </summary>
		public override int OpenPort()
		{
			for (int i = 0; i < this.PORT_NUM_OF_DEVICE; i++)
			{
				if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
				{
					if (v_FrameInfo_Width[i] == -1)
					{
						v_FrameInfo_Width[i] = 1280;
					}
					if (v_FrameInfo_Height[i] == -1)
					{
						v_FrameInfo_Height[i] = 720;
					}
					if (v_FrameInfo_VideoFormat[i] == -1)
					{
						v_FrameInfo_VideoFormat[i] = 6;
					}
					if (v_FrameInfo_ColorFormat[i] == -1)
					{
						v_FrameInfo_ColorFormat[i] = (short)COLOR_FORMAT.VIDEOINFO_RGB;
					}
					if (v_FrameInfo_BitCount[i] == -1)
					{
						v_FrameInfo_BitCount[i] = 24;
					}
					if (v_FrameInfo_BmpBits[i] == -1)
					{
						v_FrameInfo_BmpBits[i] = 24;
					}
					// v_Hdv62Channel is the crossbar input ConnectChannel routes, and it also
					// picks which format table SetVideoFormat and GetVideoFormat use.
					if (this.v_Hdv62Channel == -1)
					{
						this.v_Hdv62Channel = 1;
					}


					int ret;

					ret = this.BuildDeviceFilter(i);
					if (ret != 0)
					{
						return ret;
					}

					ret = this.BuildGraph(i);
					if (ret != 0)
					{
						return ret;
					}


					ret = this.SetVideoFormat(v_FrameInfo_VideoFormat[i]);
					if (ret != 0)
					{
						return ret;
					}

				}
			}

			return (int)ERROR_CODE.SUCCESS;
		}

        #endregion open & close port
        #region connect channel

		/// <summary>
		/// Routes crossbar output 0 to input channel for the port, then tells the port's callback
		/// which channel index its frames belong to. It needs the crossbar from a built device
		/// filter; ReleaseInterface is called first, as in BuildGraph, and SetVideoFormat calls
		/// BuildGraph afterwards.
		/// </summary>
		public override int ConnectChannel(int port, int channel)
		{
			if (vd_crossbar[port] == null)
			{
				return (int)ERROR_CODE.HAVE_NOT_INITIALIZE_DEVICE;
			}

			this.ReleaseInterface(port);

			int ret;
			// Route takes the output pin index first and the input pin index second, so channel
			// here is a crossbar input number, not a v_CurrentChannel bit.
			ret = vd_crossbar[port].Route(0, channel);
			if (ret != 0)
			{
				return (int)ERROR_CODE.SET_CROSSBAR_FAIL;
			}

			// With one channel per device this passes 0 when bit 0 of v_CurrentChannel is set and
			// makes no call otherwise.
			for (int j = 0; j < CHANNEL_NUM_OF_DEVICE; j++)
			{
				if ((v_CurrentChannel & (int)Math.Pow(2, j)) != 0)
				{
					vd_callbackClass[port].SetChannel(j);
				}
			}

			return (int)ERROR_CODE.SUCCESS;
		}

		#endregion connect channel

        #region video configuration

		/// <summary>
		/// For each selected port: routes the crossbar to v_Hdv62Channel, writes the format code to
		/// the driver and looks up the frame size and interlace for that code in the current
		/// input's table. It then stores the code, rebuilds the graph so the capture pin takes the
		/// new size, and resets the callback and frame images to that size. A code missing from the
		/// input's table leaves the previous width and height in place.
		/// </summary>
		public override int SetVideoFormat(short videoformat)
		{
			for (int i = 0; i < this.PORT_NUM_OF_DEVICE; i++)
			{
				if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
				{
					int ret = this.ConnectChannel(i, v_Hdv62Channel);
					if (ret != 0)
					{
						return ret;
					}

					ret = this.WriteSensorFormat((uint)videoformat);
					if (ret != 0)
					{
						return ret;
					}

					// Each input numbers its formats differently, so the same code means different
					// sizes: code 1 is 800x600 on SDI, 720x576 interlaced on SD and 1280x720 on
					// VGA.
					if (v_Hdv62Channel == (int)CHANNEL.CHANNEL_SDI)
					{
						switch ((uint)videoformat)
						{
							case 0:
								v_FrameInfo_Width[i] = 640;
								v_FrameInfo_Height[i] = 480;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 1:
								v_FrameInfo_Width[i] = 800;
								v_FrameInfo_Height[i] = 600;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 2:
								v_FrameInfo_Width[i] = 1024;
								v_FrameInfo_Height[i] = 768;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 3:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 1024;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 4:
								v_FrameInfo_Width[i] = 1600;
								v_FrameInfo_Height[i] = 1200;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 5:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 768;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 6:
								v_FrameInfo_Width[i] = 1680;
								v_FrameInfo_Height[i] = 1050;
								v_FrameInfo_Interlace[i] = false;
								break;
						}

					}
					else if (v_Hdv62Channel == (int)CHANNEL.CHANNEL_SD)
					{
						// SD codes 0 and 2 both give 720x480 and codes 1 and 3 give 720x576, with
						// 0 and 1 interlaced; 7 and 8 are interlaced 1920x1080, and 9 and 10
						// progressive.
						switch ((uint)videoformat)
						{
							case 0:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 480;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 2:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 480;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 1:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 576;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 3:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 576;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 4:
							case 5:
							case 6:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 720;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 7:
							case 8:
								v_FrameInfo_Width[i] = 1920;
								v_FrameInfo_Height[i] = 1080;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 9:
							case 10:
								v_FrameInfo_Width[i] = 1920;
								v_FrameInfo_Height[i] = 1080;
								v_FrameInfo_Interlace[i] = false;
								break;
						}
					}
					else if (v_Hdv62Channel == (int)CHANNEL.CHANNEL_VGA)
					{
						// VGA codes run up to 36 and several share a size: 23 and 28 both give
						// 1360x768, while 12 gives 1600x1200.
						switch ((uint)videoformat)
						{
							case 8:
								v_FrameInfo_Width[i] = 640;
								v_FrameInfo_Height[i] = 480;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 9:
								v_FrameInfo_Width[i] = 800;
								v_FrameInfo_Height[i] = 600;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 10:
								v_FrameInfo_Width[i] = 1024;
								v_FrameInfo_Height[i] = 768;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 11:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 1024;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 0:
							case 1:
							case 13:
							case 14:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 720;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 2:
							case 3:
							case 15:
							case 16:
								v_FrameInfo_Width[i] = 1920;
								v_FrameInfo_Height[i] = 1080;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 4:
							case 5:
							case 6:
							case 7:
							case 17:
							case 18:
							case 19:
							case 20:
							case 21:
							case 22:
							case 26:
							case 27:
								v_FrameInfo_Width[i] = 1920;
								v_FrameInfo_Height[i] = 1080;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 12:
								v_FrameInfo_Width[i] = 1600;
								v_FrameInfo_Height[i] = 1200;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 23:
							case 28:
								v_FrameInfo_Width[i] = 1360;
								v_FrameInfo_Height[i] = 768;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 24:
							case 25:
							case 29:
							case 30:
								v_FrameInfo_Width[i] = 1920;
								v_FrameInfo_Height[i] = 1200;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 31:
							case 33:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 480;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 32:
							case 34:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 576;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 35:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 768;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 36:
								v_FrameInfo_Width[i] = 1680;
								v_FrameInfo_Height[i] = 1050;
								v_FrameInfo_Interlace[i] = false;
								break;
						}
					}

					// Stored even when the code had no table entry.
					v_FrameInfo_VideoFormat[i] = videoformat;

					// BuildGraph reconfigures the capture pin from v_FrameInfo_Width and
					// v_FrameInfo_Height, so it has to come after the table lookup.
					ret = this.BuildGraph(i);
					if (ret != 0)
					{
						return ret;
					}

					// The callback and each channel's frame image learn the new size only after
					// the graph is rebuilt; clearing Image releases the bitmap of the old size
					// from display.
					vd_callbackClass[i].SetFrameSize(v_FrameInfo_Width[i], v_FrameInfo_Height[i]);
					for (int j = 0; j < this.CHANNEL_NUM_OF_DEVICE; j++)
					{
						this.v_FrameImage[i, j].Image = null;
						this.v_FrameImage[i, j].Width = v_FrameInfo_Width[i];
						this.v_FrameImage[i, j].Height = v_FrameInfo_Height[i];
					}
				}
			}

			return (int)ERROR_CODE.SUCCESS;
		}

		/// <summary>
		/// Reads the current format code back from the driver and refreshes frame size and
		/// interlace from the matching table. It then passes the frame settings by reference to
		/// GetConfigParms on the capture filter's first output pin. Ports are walked from highest
		/// to lowest, so videoformat ends up as the lowest selected port's code; with no port
		/// selected it is port 0's stored code and the result is still SUCCESS.
		/// </summary>
		public override int GetVideoFormat(ref short videoformat)
		{
			int ret;
			int portid = 0;

			for (int i = this.PORT_NUM_OF_DEVICE - 1; i >= 0; i--)
			{
				if ((this.v_CurrentPort & (int)Math.Pow(2, i)) != 0)
				{
					uint format;
					ret = this.ReadSensorFormat(out format);
					if (ret != 0)
					{
						return ret;
					}

					if (v_Hdv62Channel == (int)CHANNEL.CHANNEL_SDI)
					{
						switch (format)
						{
							case 0:
								v_FrameInfo_Width[i] = 640;
								v_FrameInfo_Height[i] = 480;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 1:
								v_FrameInfo_Width[i] = 800;
								v_FrameInfo_Height[i] = 600;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 2:
								v_FrameInfo_Width[i] = 1024;
								v_FrameInfo_Height[i] = 768;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 3:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 1024;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 4:
								v_FrameInfo_Width[i] = 1600;
								v_FrameInfo_Height[i] = 1200;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 5:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 768;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 6:
								v_FrameInfo_Width[i] = 1680;
								v_FrameInfo_Height[i] = 1050;
								v_FrameInfo_Interlace[i] = false;
								break;
						}
					}
					else if (v_Hdv62Channel == (int)CHANNEL.CHANNEL_SD)
					{
						switch (format)
						{
							case 0:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 480;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 2:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 480;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 1:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 576;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 3:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 576;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 4:
							case 5:
							case 6:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 720;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 7:
							case 8:
								v_FrameInfo_Width[i] = 1920;
								v_FrameInfo_Height[i] = 1080;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 9:
							case 10:
								v_FrameInfo_Width[i] = 1920;
								v_FrameInfo_Height[i] = 1080;
								v_FrameInfo_Interlace[i] = false;
								break;
						}
					}
					else if (v_Hdv62Channel == (int)CHANNEL.CHANNEL_VGA)
					{
						switch (format)
						{
							case 8:
								v_FrameInfo_Width[i] = 640;
								v_FrameInfo_Height[i] = 480;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 9:
								v_FrameInfo_Width[i] = 800;
								v_FrameInfo_Height[i] = 600;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 10:
								v_FrameInfo_Width[i] = 1024;
								v_FrameInfo_Height[i] = 768;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 11:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 1024;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 0:
							case 1:
							case 13:
							case 14:
								v_FrameInfo_Width[i] = 1280;
								v_FrameInfo_Height[i] = 720;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 2:
							case 3:
							case 15:
							case 16:
								v_FrameInfo_Width[i] = 1920;
								v_FrameInfo_Height[i] = 1080;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 4:
							case 5:
							case 6:
							case 7:
							case 17:
							case 18:
							case 19:
							case 20:
							case 21:
							case 22:
							case 26:
							case 27:
								v_FrameInfo_Width[i] = 1920;
								v_FrameInfo_Height[i] = 1080;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 12:
								v_FrameInfo_Width[i] = 1600;
								v_FrameInfo_Height[i] = 1200;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 23:
							case 28:
								v_FrameInfo_Width[i] = 1360;
								v_FrameInfo_Height[i] = 768;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 24:
							case 25:
							case 29:
							case 30:
								v_FrameInfo_Width[i] = 1920;
								v_FrameInfo_Height[i] = 1200;
								v_FrameInfo_Interlace[i] = false;
								break;
							case 31:
							case 33:
								v_FrameInfo_Width[i] = 720;
								v_FrameInfo_Height[i] = 480;
								v_FrameInfo_Interlace[i] = true;
								break;
							case 32:
							case 34:
								v_FrameInfo_Width[i] = (720);
								v_FrameInfo_Height[i] = (576);
								v_FrameInfo_Interlace[i] = true;
								break;
							case 35:
								v_FrameInfo_Width[i] = (1280);
								v_FrameInfo_Height[i] = (768);
								v_FrameInfo_Interlace[i] = false;
								break;
							case 36:
								v_FrameInfo_Width[i] = 1680;
								v_FrameInfo_Height[i] = 1050;
								v_FrameInfo_Interlace[i] = false;
								break;
						}
					}

					v_FrameInfo_VideoFormat[i] = (short)format;

					// The first output pin is found by index, not by name as in BuildGraph; a
					// missing pin returns DID_NOT_PREVIEW.
					IPin pStill = DsFindPin.ByDirection(vd_previewFilter[i], PinDirection.Output, 0);
					if (pStill == null)
					{
						return (int)ERROR_CODE.DID_NOT_PREVIEW;
					}

					// Width, height, colour format and bit counts go by reference, so the pin's
					// reported format can replace the table values just set.
					ret = this.GetConfigParms(pStill, ref v_FrameInfo_Width[i], ref v_FrameInfo_Height[i], ref v_FrameInfo_ColorFormat[i], ref v_FrameInfo_BitCount[i], ref v_FrameInfo_BmpBits[i]);

					Marshal.ReleaseComObject(pStill);

					if (ret != 0)
					{
						return ret;
					}

					portid = i;
				}
			}

			videoformat = v_FrameInfo_VideoFormat[portid];

			return (int)ERROR_CODE.SUCCESS;
		}

		/// <summary>
		/// Maps the colour code to a capture bit count and a bitmap bit count and stores them with
		/// the code for each selected port. It rebuilds the graph so the pin is renegotiated, then
		/// passes all three to the port's callback. YUV422 is captured at 16 bits but marked 24 for
		/// the bitmap because Draw expands it to RGB; codes not listed keep 24 and 24.
		/// </summary>
		public override int SetColorFormat(short colorformat)
		{
			short bitcount = 24;
			short bitmapbits = 24;

			switch ((COLOR_FORMAT)colorformat)
			{
				case COLOR_FORMAT.VIDEOINFO_MONOCHROME:
					bitcount = 8;
					bitmapbits = 8;
					break;
				case COLOR_FORMAT.VIDEOINFO_ARGB:
					bitcount = 32;
					bitmapbits = 32;
					break;
				case COLOR_FORMAT.VIDEOINFO_RGB:
					bitcount = 24;
					bitmapbits = 24;
					break;
				case COLOR_FORMAT.VIDEOINFO_RGB565:
					bitcount = 16;
					bitmapbits = 16;
					break;
				case COLOR_FORMAT.VIDEOINFO_RGB555:
					bitcount = 16;
					bitmapbits = 16;
					break;
				case COLOR_FORMAT.VIDEOINFO_YUV422:
					bitcount = 16;
					bitmapbits = 24;
					break;
				case COLOR_FORMAT.VIDEOINFO_RGB10:
					bitcount = 32;
					bitmapbits = 32;
					break;
				case COLOR_FORMAT.VIDEOINFO_Y8:
					bitcount = 24;
					bitmapbits = 24;
					break;
				case COLOR_FORMAT.VIDEOINFO_Y10:
					bitcount = 24;
					bitmapbits = 24;
					break;
			}

			int ret;
			for (int i = 0; i < this.PORT_NUM_OF_DEVICE; i++)
			{
				if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
				{
					// Without the capture filter from OpenPort this returns before changing this
					// port.
					if (vd_previewFilter[i] == null)
					{
						return (int)ERROR_CODE.DID_NOT_PREVIEW;
					}


					if (colorformat == (short)COLOR_FORMAT.VIDEOINFO_MONOCHROME)
					{
						v_FrameInfo_ColorFormat[i] = (short)COLOR_FORMAT.VIDEOINFO_MONOCHROME;
						v_FrameInfo_BitCount[i] = 8;
						v_FrameInfo_BmpBits[i] = 8;
						ret = this.BuildGraph(i);
						if (ret != 0)
						{
							return ret;
						}
					}
					else
					{
						v_FrameInfo_ColorFormat[i] = colorformat;
						v_FrameInfo_BitCount[i] = bitcount;
						v_FrameInfo_BmpBits[i] = bitmapbits;
						ret = this.BuildGraph(i);
						if (ret != 0)
						{
							return ret;
						}
					}

					// Pushed to the callback only after BuildGraph returned 0.
					vd_callbackClass[i].SetFrameBitCount(v_FrameInfo_BitCount[i]);
					vd_callbackClass[i].SetFrameBmpBits(v_FrameInfo_BmpBits[i]);
					vd_callbackClass[i].SetFrameColorFormat(v_FrameInfo_ColorFormat[i]);
				}
			}

			return (int)ERROR_CODE.SUCCESS;
		}

		/// <summary>
		/// Asks the capture filter's first output pin for its format through GetConfigParms, by
		/// reference, passes the resulting layout to the callback, and returns the colour code of
		/// the lowest selected port, or port 0's stored code when none is selected.
		/// </summary>
		public override int GetColorFormat(ref short colorformat)
		{
			int ret;
			int portid = 0;

			for (int i = this.PORT_NUM_OF_DEVICE - 1; i >= 0; i--)
			{
				if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
				{
					if (vd_previewFilter[i] == null)
					{
						return (int)ERROR_CODE.DID_NOT_PREVIEW;
					}


					IPin pStill = DsFindPin.ByDirection(vd_previewFilter[i], PinDirection.Output, 0);
					if (pStill == null)
					{
						return (int)ERROR_CODE.DID_NOT_PREVIEW;
					}

					ret = this.GetConfigParms(pStill, ref v_FrameInfo_Width[i], ref v_FrameInfo_Height[i], ref v_FrameInfo_ColorFormat[i], ref v_FrameInfo_BitCount[i], ref v_FrameInfo_BmpBits[i]);

					Marshal.ReleaseComObject(pStill);

					if (ret != 0)
					{
						return ret;
					}


					vd_callbackClass[i].SetFrameBitCount(v_FrameInfo_BitCount[i]);
					vd_callbackClass[i].SetFrameBmpBits(v_FrameInfo_BmpBits[i]);
					vd_callbackClass[i].SetFrameColorFormat(v_FrameInfo_ColorFormat[i]);

					portid = i;
				}
			}

			colorformat = v_FrameInfo_ColorFormat[portid];

			return (int)ERROR_CODE.SUCCESS;
		}
		#endregion video configuration
        #region color adjustment
		/// <summary>
		/// Applies one adjustment to each selected port: contrast, hue and saturation go through
		/// the filter's IAMVideoProcAmp, and H Delay goes through WriteHDelay on port 0's filter.
		/// An index matching none of the four leaves result at 0, so the value is still saved at
		/// that index.
		/// </summary>
		public override int SetImageConfig(int configindex, int value)
		{
			// Port bits are tested up to MAX_PORT_PER_CARD here, not PORT_NUM_OF_DEVICE.
			for (int i = 0; i < MAX_PORT_PER_CARD; i++)
			{
				if ((v_CurrentPort & (int)Math.Pow(2, i)) != 0)
				{
					if (vd_previewFilter[i] == null)
					{
						return (int)ERROR_CODE.DID_NOT_PREVIEW;
					}

					IAMVideoProcAmp pVideoProcAmp = vd_previewFilter[i] as IAMVideoProcAmp;
					// The Manual flag is passed for every property, so the value set applies. H
					// Delay goes through the card interface instead of the proc amp.
					VideoProcAmpFlags Flags = VideoProcAmpFlags.Manual;
					int result = 0;
					switch (configindex)
					{
						case (int)ADJUSTMENT_ITEM.IDS_Contrast:
							result = pVideoProcAmp.Set(VideoProcAmpProperty.Contrast, value, Flags);
							break;
						case (int)ADJUSTMENT_ITEM.IDS_Hue:
							result = pVideoProcAmp.Set(VideoProcAmpProperty.Hue, value, Flags);
							break;
						case (int)ADJUSTMENT_ITEM.IDS_Saturation:
							result = pVideoProcAmp.Set(VideoProcAmpProperty.Saturation, value, Flags);
							break;
						case (int)ADJUSTMENT_ITEM.IDS_H_Delay:
							result = this.WriteHDelay(value);
							break;
					}

					// A nonzero HRESULT returns before the value is recorded, so v_Adjustments
					// keeps the last value the device accepted.
					if (result != 0)
					{
						return (int)ERROR_CODE.CHANNEL_ADJUST_FAIL;
					}

                    ((Parameter)v_Adjustments[i].parameter[configindex]).p_Value = value;

				}
			}

			return (int)ERROR_CODE.SUCCESS;
		}

		/// <summary>
		/// Reads one adjustment for port cport into value. The HRESULTs of the reads are not
		/// checked, so the result is SUCCESS whenever the filter exists, and an unknown index
		/// leaves value as passed in; the flags read back are not returned.
		/// </summary>
		protected override int GetImageConfig(int cport, int configindex, ref int value)
		{
			if (vd_previewFilter[cport] == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			IAMVideoProcAmp pVideoProcAmp = vd_previewFilter[cport] as IAMVideoProcAmp;
			VideoProcAmpFlags Flags = VideoProcAmpFlags.Auto;

			switch (configindex)
			{
				case (int)ADJUSTMENT_ITEM.IDS_Contrast:
					pVideoProcAmp.Get(VideoProcAmpProperty.Contrast, out value, out Flags);
					break;
				case (int)ADJUSTMENT_ITEM.IDS_Hue:
					pVideoProcAmp.Get(VideoProcAmpProperty.Hue, out value, out Flags);
					break;
				case (int)ADJUSTMENT_ITEM.IDS_Saturation:
					pVideoProcAmp.Get(VideoProcAmpProperty.Saturation, out value, out Flags);
					break;
				case (int)ADJUSTMENT_ITEM.IDS_H_Delay:
					this.ReadHDelay(out value);
					break;
			}

			return (int)ERROR_CODE.SUCCESS;
		}

		/// <summary>
		/// Reports fixed ranges instead of asking the filter: contrast and saturation 0 to 255 with
		/// default 128, hue -128 to 127 with default 0, H Delay -3 to 3 with default 0, all with
		/// step 1 and manual. An unknown index leaves the refs untouched.
		/// </summary>
		protected override int GetImageConfigInfo(int cport, int configindex, ref int min, ref int max, ref int step, ref int defaultvalue, ref int flag)
		{
			if (vd_previewFilter[cport] == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			IAMVideoProcAmp pVideoProcAmp = vd_previewFilter[cport] as IAMVideoProcAmp;
			int hr = 0;

			switch (configindex)
			{
				case (int)ADJUSTMENT_ITEM.IDS_Contrast:
					min = 0;
					max = 255;
					step = 1;
					defaultvalue = 128;
					flag = (int)VideoProcAmpFlags.Manual;
					break;
				case (int)ADJUSTMENT_ITEM.IDS_Hue:
					min = -128;
					max = 127;
					step = 1;
					defaultvalue = 0;
					flag = (int)VideoProcAmpFlags.Manual;
					break;
				case (int)ADJUSTMENT_ITEM.IDS_Saturation:
					min = 0;
					max = 255;
					step = 1;
					defaultvalue = 128;
					flag = (int)VideoProcAmpFlags.Manual;
					break;
				case (int)ADJUSTMENT_ITEM.IDS_H_Delay:
					min = -3;
					max = 3;
					step = 1;
					defaultvalue = 0;
					flag = (int)VideoProcAmpFlags.Manual;
					break;
			}

			if (hr != 0)
			{
				return (int)ERROR_CODE.SET_CHANNEL_FORMAT_IS_NOT_SUPPORTED;
			}

			return (int)ERROR_CODE.SUCCESS;
		}
		#endregion color adjustment
        #region image process
		/// <summary>
		/// Copies the callback's latest frame for port and channel into v_FrameAddress, flipping it
		/// so the source's bottom row becomes the destination's first row. Y210 frames are unpacked
		/// and converted to 24-bit BGR on the way; every other format is copied byte for byte with
		/// no stride padding on either side.
		/// </summary>
		protected override unsafe void CopyFullFrameBuffer(int port, int channel)
		{
			byte* realsource;
			byte* dest;

			realsource = (byte*)vd_callbackClass[port].CB_FrameAddress[channel].ToPointer();
			dest = (byte*)v_FrameAddress[port, channel].ToPointer();

			if (v_FrameInfo_ColorFormat[port] == (int)FENVEVIA_COLOR_FORMAT.YUV10_Y210)
			{
				int width = v_FrameInfo_Width[port];
				int height = v_FrameInfo_Height[port];

				// Source rows hold 16 bytes per group of 6 pixels, rounded up to a multiple of 16,
				// since + binds tighter than &: width 1920 gives 5120 bytes, width 1280 gives 3413
				// + 15 = 3428 & ~15 = 3424. Destination rows are 3 bytes per pixel rounded up to 4
				// bytes, 5760 for width 1920.
				int SrcLineWidth = width * 16 / 6 + 15 & ~15;
				int DstLineWidth = ((width * 3) + 3) & ~3;
				// Starts at the last source row and steps back one row per output row, which flips
				// the image vertically.
				int SrcOffsetLine = ((v_FrameInfo_Height[port] - 1) * SrcLineWidth);
				IntPtr SrcAddress = new IntPtr(vd_callbackClass[port].CB_FrameAddress[channel].ToInt64() + SrcOffsetLine);

				int GroupCount = 0;
				int ExtractionCount = 0;

				// GroupCount is width / 6 rounded up: width 1280 gives 213 full groups plus 1 for
				// the remaining 2 pixels, 214 in all, and the PixelCount checks stop the last
				// group after those 2 pixels.
				GroupCount = GroupCount + (width) / 6;
				if (((width) % 6) > 0)
				{
					GroupCount++;
				}

				realsource = (byte*)SrcAddress.ToPointer();
				for (int j = 0; j < height; j++)
				{
					byte* SrcLine = realsource;

					int PixelCount = 0;
					int DstOffset = 0;
					int PixelsToSkip = ExtractionCount;
					byte Y0, Y1, U, V;

					for (int i = 0; i < GroupCount; i++)
					{
						// Each group yields three pixel pairs, each pair sharing one U and one V;
						// the shifts and masks rebuild an 8-bit value per sample from bits split
						// across neighbouring bytes.
						Y0 = (byte)((((SrcLine[1]) & 0x03) << 6) | ((SrcLine[0]) >> 2));
						Y1 = (byte)((((SrcLine[3]) & 0x3F) << 2) | ((SrcLine[2]) & 0xC0) >> 6);
						U = (byte)((((SrcLine[2]) & 0x0F) << 4) | ((SrcLine[1]) & 0xF0) >> 4);
						V = (byte)((((SrcLine[4]) & 0xFF)));

						if (PixelsToSkip-- <= 0)
						{
							// Three bytes are written per pixel in blue, green, red order, the
							// byte order of a 24bpp GDI+ bitmap; each result goes through
							// LimitValue with bounds 255 and 0 before the byte store.
							double colorValue = ((Y0) + 1.77 * (U - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y0) - 0.344 * (U - 128) - 0.714 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y0) + 1.403 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							PixelCount++;
							// This break leaves the group loop, not just the pair, so nothing
							// beyond width pixels is written to the row.
							if (PixelCount >= width)
							{
								break;
							}
						}

						if (PixelsToSkip-- <= 0)
						{
							double colorValue = ((Y1) + 1.77 * (U - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y1) - 0.344 * (U - 128) - 0.714 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y1) + 1.403 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							PixelCount++;
							if (PixelCount >= width)
							{
								break;
							}
						}

						Y0 = (byte)((((SrcLine[6]) & 0x03) << 6) | ((SrcLine[5]) >> 2));
						Y1 = (byte)((((SrcLine[9]) & 0x03) << 6) | ((SrcLine[8]) >> 2));
						U = (byte)((((SrcLine[7]) & 0x0F) << 4) | ((SrcLine[6]) & 0xF0) >> 4);
						V = (byte)((((SrcLine[10]) & 0x0F) << 4) | ((SrcLine[9]) & 0xF0) >> 4);

						if (PixelsToSkip-- <= 0)
						{
							double colorValue = ((Y0) + 1.77 * (U - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y0) - 0.344 * (U - 128) - 0.714 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y0) + 1.403 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							PixelCount++;
							if (PixelCount >= width)
							{
								break;
							}
						}

						if (PixelsToSkip-- <= 0)
						{
							double colorValue = ((Y1) + 1.77 * (U - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y1) - 0.344 * (U - 128) - 0.714 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y1) + 1.403 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							PixelCount++;
							if (PixelCount >= width)
							{
								break;
							}
						}

						Y0 = (byte)((((SrcLine[11]) & 0x3F) << 2) | ((SrcLine[10]) & 0xC0) >> 6);
						Y1 = (byte)(((SrcLine[14] & 0x03) << 6) | (((SrcLine[13]) & 0xFF) >> 2));
						U = (byte)((((SrcLine[12]) & 0xFF)));
						V = (byte)((((SrcLine[15]) & 0x0F) << 4) | (((SrcLine[14]) & 0xF0) >> 4));

						if (PixelsToSkip-- <= 0)
						{
							double colorValue = ((Y0) + 1.77 * (U - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y0) - 0.344 * (U - 128) - 0.714 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y0) + 1.403 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							PixelCount++;
							if (PixelCount >= width)
							{
								break;
							}
						}

						if (PixelsToSkip-- <= 0)
						{
							double colorValue = ((Y1) + 1.77 * (U - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y1) - 0.344 * (U - 128) - 0.714 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							colorValue = ((Y1) + 1.403 * (V - 128));
							dest[(DstOffset) + (j) * DstLineWidth] = LimitValue(255, 0, (int)colorValue);
							DstOffset++;

							PixelCount++;
						}

						SrcLine = SrcLine + 16;
					}

					realsource = realsource - SrcLineWidth;
				}
			}
			else
			{
				// Other formats have rows of width * bitcount / 8 bytes, 3840 for 1280 pixels at
				// 24 bits; output row i is read from the mirrored source row height - 1 - i and
				// written contiguously.
				int linebyte = v_FrameInfo_Width[port] * v_FrameInfo_BitCount[port] / 8;

				for (int i = 0; i < v_FrameInfo_Height[port]; i++)
				{
					byte* source = realsource + (v_FrameInfo_Height[port] - 1 - i) * v_FrameInfo_Width[port] * v_FrameInfo_BitCount[port] / 8;
					for (int j = 0; j < linebyte; j++)
					{
						try
						{
							*(dest++) = *(source++);
						}
						catch
						{
							return;
						}

					}
				}

			}
		}

		/// <summary>
		/// Crops the port's current frame to v_FrameRect, converts it into v_TempBuffer, wraps that
		/// in v_TailoredBmp and shows it, scaled when a magnification is set. With realtime true a
		/// fresh frame is copied first; otherwise the frame already in v_FrameAddress is redrawn.
		/// Returns -1 when the image is hidden or no frame exists, otherwise SUCCESS.
		/// </summary>
		public unsafe override int Draw(int port, int channel, bool realtime)
		{
			if (realtime)
			{
				CopyFullFrameBuffer(port, channel);
			}

			if (v_FrameImageHide == true)
			{
				return -1;
			}

			if (v_FrameInfo_Width[port] <= 0 || v_FrameInfo_Height[port] <= 0 || v_FrameAddress[port, channel] == IntPtr.Zero)
			{
				return -1;
			}

			// SrcPixsize is bytes per pixel in v_FrameAddress and DestPixsize in v_TempBuffer;
			// they differ only for YUV422, 2 bytes in and 3 out. Y210 counts as 3 because
			// CopyFullFrameBuffer has already converted it to 24-bit rows.
			int SrcPixsize = 1;
			int DestPixsize = 1;
			PixelFormat PixelFormatType;
			switch (v_FrameInfo_ColorFormat[port])
			{
				case (int)COLOR_FORMAT.VIDEOINFO_MONOCHROME:
					SrcPixsize = 1;
					DestPixsize = 1;
					PixelFormatType = PixelFormat.Format8bppIndexed;
					break;
				case (int)COLOR_FORMAT.VIDEOINFO_RGB:
					SrcPixsize = 3;
					DestPixsize = 3;
					PixelFormatType = PixelFormat.Format24bppRgb;
					break;
				case (int)COLOR_FORMAT.VIDEOINFO_ARGB:
					SrcPixsize = 4;
					DestPixsize = 4;
					PixelFormatType = PixelFormat.Format32bppRgb;
					break;
				case (int)COLOR_FORMAT.VIDEOINFO_RGB565:
					SrcPixsize = 2;
					DestPixsize = 2;
					PixelFormatType = PixelFormat.Format16bppRgb565;
					break;
				case (int)COLOR_FORMAT.VIDEOINFO_RGB555:
					SrcPixsize = 2;
					DestPixsize = 2;
					PixelFormatType = PixelFormat.Format16bppRgb555;
					break;
				case (int)COLOR_FORMAT.VIDEOINFO_YUV422:
					SrcPixsize = 2;
					DestPixsize = 3;
					PixelFormatType = PixelFormat.Format24bppRgb;
					break;
				case (int)FENVEVIA_COLOR_FORMAT.RGB10_BGR30:
					SrcPixsize = 4;
					DestPixsize = 4;
					PixelFormatType = PixelFormat.Format32bppRgb;
					break;
				case (int)FENVEVIA_COLOR_FORMAT.YUV8_YUVS:
					SrcPixsize = 3;
					DestPixsize = 3;
					PixelFormatType = PixelFormat.Format24bppRgb;
					break;
				case (int)FENVEVIA_COLOR_FORMAT.YUV10_Y210:
					SrcPixsize = 3;
					DestPixsize = 3;
					PixelFormatType = PixelFormat.Format24bppRgb;
					break;
				default:
					SrcPixsize = 3;
					DestPixsize = 3;
					PixelFormatType = PixelFormat.Format24bppRgb;
					break;
			}

			int nWidth = v_FrameInfo_Width[port];

			int nHeight = v_FrameInfo_Height[port];
			// The source stride is rounded up to 4 bytes, matching the Y210 rows from
			// CopyFullFrameBuffer; for other formats it equals their unpadded rows when width
			// times bytes per pixel is a multiple of 4, as for 1280 or 1920 pixels.
			int SrcLineWidth = ((nWidth * SrcPixsize) + 3) & ~3;

			int destwidth =
				v_FrameRect[port, channel].Right - v_FrameRect[port, channel].Left;
			// The crop width in pixels is rounded up to a multiple of 4: a 641-pixel rectangle
			// becomes 644.
			destwidth = (destwidth + 3) & ~3;


			int destheight =
			v_FrameRect[port, channel].Bottom - v_FrameRect[port, channel].Top;
			// Outside FFT mode one more column and row are taken when the rectangle ends before
			// the frame edge, as with Right 640 in a 1280 frame; in FFT mode the crop keeps its
			// rounded size.
			if (v_IsFFT[port, channel] == false)
			{
				if (v_FrameRect[port, channel].Right < v_FrameInfo_Width[port])
				{
					destwidth = destwidth + 1;
				}
				if (v_FrameRect[port, channel].Bottom < v_FrameInfo_Height[port])
				{
					destheight = destheight + 1;
				}
			}

			// The destination stride is rounded to 4 bytes again: 645 pixels at 3 bytes is 1935,
			// stored as 1936.
			int DestLineWidth = (destwidth * DestPixsize + 3) & ~3;

			// Byte offset of the rectangle's top-left corner: with Top 10, Left 20 and a
			// 1280-pixel RGB frame, 10 * 3840 + 20 * 3 = 38460.
			int offsetposition = (v_FrameRect[port, channel].Top * SrcLineWidth) + (v_FrameRect[port, channel].Left * SrcPixsize);
			IntPtr SrcAddress = new IntPtr(v_FrameAddress[port, channel].ToInt64() + offsetposition);

																		//copy data to its own temp bitmap

			lock (FFTLock)
			{   //Lock the FFTBuffer..
				byte* pSrcRow = (byte*)SrcAddress.ToPointer();
				byte* pdest = (byte*)v_TempBuffer[port, channel].ToPointer();

				//Set the table to zero
				if (v_IsCalculateStatistics[port, channel] == true)
				{
					// The statistics area is the full output size, extra column and rounding
					// included; MAX_AREA_SIZE entries are cleared first, so pixels that record
					// nothing count as 0.
					v_StatisticsArea[port] = destwidth * destheight;

					for (int i = 0; i < MAX_AREA_SIZE; i++)
					{
						AreaValueR[i] = 0;
						AreaValueG[i] = 0;
						AreaValueB[i] = 0;
					}
				}

				// YUYV stores two pixels in four bytes, Y0 U Y1 V. An odd Left puts pSrc on Y1, so
				// the next bytes are V, then the following pair's Y0 and U, which is why U and V
				// swap offsets.
				int LeftParity = v_FrameRect[port, channel].Left % 2;
				for (int j = 0; j < destheight; j++)
				{
					byte* pSrc = pSrcRow;
					if (v_FrameInfo_ColorFormat[port] == (int)COLOR_FORMAT.VIDEOINFO_YUV422)
					{
						int MaxLength = destwidth * DestPixsize;
						for (int i = 0; i < MaxLength; i = i + DestPixsize * 2)
						{
							int Position = i / DestPixsize + j * destwidth;
							byte U;
							byte V;
							if (LeftParity == 0)
							{
								U = *(pSrc + 1);
								V = *(pSrc + 3);
							}
							else
							{
								U = *(pSrc + 3);
								V = *(pSrc + 1);
							}
							// With Y 100, U 128 and V 228 the three bytes come out as 100, 28 and
							// 240: blue stays at Y, green is 100 - 71.4 truncated to 28, and red
							// is 100 + 140.3 truncated to 240.
							double colorValue = ((*pSrc) + 1.77 * (U - 128));
							*(pdest + (i) + j * DestLineWidth) = LimitValue(255, 0, (int)colorValue);
							colorValue = ((*pSrc) - 0.344 * (U - 128) - 0.714 * (V - 128));
							*(pdest + (i + 1) + j * DestLineWidth) = LimitValue(255, 0, (int)colorValue);
							colorValue = ((*pSrc) + 1.403 * (V - 128));
							*(pdest + (i + 2) + j * DestLineWidth) = LimitValue(255, 0, (int)colorValue);

							if (v_IsCalculateStatistics[port, channel] == true)
							{
								//Statistics.. R G B..
								AreaValueB[Position] = *(pdest + (i) + j * DestLineWidth);
								AreaValueG[Position] = *(pdest + (i + 1) + j * DestLineWidth);
								AreaValueR[Position] = *(pdest + (i + 2) + j * DestLineWidth);
							}

							colorValue = ((*(pSrc + 2)) + 1.77 * (U - 128));
							*(pdest + (i + 3) + j * DestLineWidth) = LimitValue(255, 0, (int)colorValue);
							colorValue = ((*(pSrc + 2)) - 0.344 * (U - 128) - 0.714 * (V - 128));
							*(pdest + (i + 4) + j * DestLineWidth) = LimitValue(255, 0, (int)colorValue);
							colorValue = ((*(pSrc + 2)) + 1.403 * (V - 128));
							*(pdest + (i + 5) + j * DestLineWidth) = LimitValue(255, 0, (int)colorValue);

							// The second pixel of the pair is recorded too, unless it lies past an
							// odd crop width.
							if (v_IsCalculateStatistics[port, channel] == true && i + DestPixsize < MaxLength)
							{
								AreaValueB[Position + 1] = *(pdest + (i + 3) + j * DestLineWidth);
								AreaValueG[Position + 1] = *(pdest + (i + 4) + j * DestLineWidth);
								AreaValueR[Position + 1] = *(pdest + (i + 5) + j * DestLineWidth);
							}

							// Each pass writes two output pixels, 6 bytes, and consumes 4 source
							// bytes.
							pSrc = pSrc + SrcPixsize * 2;//YUYV
						}
					}
					else if (v_FrameInfo_ColorFormat[port] == (int)FENVEVIA_COLOR_FORMAT.RGB10_BGR30)
					{
						// Each 4-byte source pixel is copied to TmpValue_HDV62DS and three 8-bit
						// channels are assembled from bit fields across its bytes; with
						// DestPixsize 4 the fourth output byte of each pixel is left as it was,
						// which a 32bppRgb bitmap does not display.
						int MaxLength = destwidth * DestPixsize;
						for (int i = 0; i < MaxLength; i = i + DestPixsize)
						{
							int Position = i / DestPixsize + j * destwidth;

							for (int k = 0; k < 4; k++)
							{
								TmpValue_HDV62DS[k] = *(pSrc + k);
							}

							*(pdest + (i) + j * DestLineWidth) = (byte)(((TmpValue_HDV62DS[3] & 0x3f) << 2) | ((TmpValue_HDV62DS[2] & 0xf0) >> 6));
							*(pdest + (i + 1) + j * DestLineWidth) = (byte)(((TmpValue_HDV62DS[2] & 0x0f) << 4) | ((TmpValue_HDV62DS[1] & 0xfc) >> 4));
							*(pdest + (i + 2) + j * DestLineWidth) = (byte)(((TmpValue_HDV62DS[1] & 0x03) << 6) | ((TmpValue_HDV62DS[0] & 0xff) >> 2));

							if (v_IsCalculateStatistics[port, channel] == true)
							{
								//Statistics.. R G B..
								AreaValueB[Position] = *(pdest + (i) + j * DestLineWidth);
								AreaValueG[Position] = *(pdest + (i + 1) + j * DestLineWidth);
								AreaValueR[Position] = *(pdest + (i + 2) + j * DestLineWidth);
							}

							pSrc = pSrc + SrcPixsize;
						}
					}
					else if (v_FrameInfo_ColorFormat[port] == (int)FENVEVIA_COLOR_FORMAT.YUV8_YUVS)
					{
						// Three source bytes per pixel, Y, U and V, converted with the same
						// coefficients as YUV422.
						int MaxLength = destwidth * DestPixsize;
						for (int i = 0; i < MaxLength; i = i + DestPixsize)
						{
							int Position = i / DestPixsize + j * destwidth;
							byte U = *(pSrc + 1);
							byte V = *(pSrc + 2);
							double colorValue = ((*pSrc) + 1.77 * (U - 128));
							*(pdest + (i) + j * DestLineWidth) = LimitValue(255, 0, (int)colorValue);
							colorValue = ((*pSrc) - 0.344 * (U - 128) - 0.714 * (V - 128));
							*(pdest + (i + 1) + j * DestLineWidth) = LimitValue(255, 0, (int)colorValue);
							colorValue = ((*pSrc) + 1.403 * (V - 128));
							*(pdest + (i + 2) + j * DestLineWidth) = LimitValue(255, 0, (int)colorValue);

							if (v_IsCalculateStatistics[port, channel] == true)
							{
								//Statistics.. R G B..
								AreaValueB[Position] = *(pdest + (i) + j * DestLineWidth);
								AreaValueG[Position] = *(pdest + (i + 1) + j * DestLineWidth);
								AreaValueR[Position] = *(pdest + (i + 2) + j * DestLineWidth);
							}

							pSrc = pSrc + SrcPixsize;
						}
					}
					else
					{
						// Plain copy for RGB, ARGB, monochrome and the 16-bit formats. Gray pixels
						// feed the same byte to all three statistics arrays, 2-byte pixels are
						// copied without being recorded so their entries stay 0, and 4-byte pixels
						// record only their first three bytes.
						int MaxLength = destwidth * DestPixsize;

						for (int i = 0; i < MaxLength; i = i + DestPixsize)
						{
							int Position = i / DestPixsize + j * destwidth;
							int DestPosition = i + j * DestLineWidth;
							if (DestPixsize == 1)
							{
								*(pdest + DestPosition) = *pSrc++;

								if (v_IsCalculateStatistics[port, channel] == true)
								{
									//Statistics.. R G B..
									AreaValueB[Position] = *(pdest + (DestPosition));
									AreaValueG[Position] = *(pdest + (DestPosition));
									AreaValueR[Position] = *(pdest + (DestPosition));

								}
							}
							else if (DestPixsize == 2)
							{
								*(pdest + DestPosition) = *pSrc++;
								*(pdest + DestPosition + 1) = *pSrc++;
							}
							else if (DestPixsize == 3)
							{
								*(pdest + DestPosition) = *pSrc++;
								*(pdest + DestPosition + 1) = *pSrc++;
								*(pdest + DestPosition + 2) = *pSrc++;

								if (v_IsCalculateStatistics[port, channel] == true)
								{
									//Statistics.. R G B..
									AreaValueB[Position] = *(pdest + (DestPosition));
									AreaValueG[Position] = *(pdest + (DestPosition + 1));
									AreaValueR[Position] = *(pdest + (DestPosition + 2));
								}
							}
							else if (DestPixsize == 4)
							{
								*(pdest + DestPosition) = *pSrc++;
								*(pdest + DestPosition + 1) = *pSrc++;
								*(pdest + DestPosition + 2) = *pSrc++;

								if (v_IsCalculateStatistics[port, channel] == true)
								{
									//Statistics.. R G B..
									AreaValueB[Position] = *(pdest + (DestPosition));
									AreaValueG[Position] = *(pdest + (DestPosition + 1));
									AreaValueR[Position] = *(pdest + (DestPosition + 2));
								}
								*(pdest + DestPosition + 3) = *pSrc++;
							}


						}
					}

					// The source advances by the full frame stride, so only the rectangle's
					// columns are read from each row.
					pSrcRow = pSrcRow + SrcLineWidth;
				}

				//Draw the histogram
				if (v_IsCalculateStatistics[port, channel] == true)
				{
					// MainForm is found by its stored handle, and g_nDrawCount % 30 limits
					// statistics to one draw in 30; they are computed here on the drawing thread
					// while FFTLock is held.
					MainForm mainForm = (MainForm)Control.FromHandle(MainForm.MainformHandle);
					if (mainForm.g_nDrawCount % 30 == 0)
					{
						g_port = port;
						GetStatistics(g_port, AreaValueR, AreaValueG, AreaValueB,
                               ref v_StatisticsR,
                               ref v_StatisticsG,
                               ref v_StatisticsB,
                               ref v_StatisticsSD_R,
                               ref v_StatisticsSD_G,
                               ref v_StatisticsSD_B,
                               v_StatisticsArea[g_port]);
					}
				}
			}

			if ((destheight > 0) && (destwidth > 0))
			{
				// The previous bitmap is disposed before a new one wraps v_TempBuffer; the Bitmap
				// uses that memory without copying, so the buffer must stay allocated while the
				// bitmap is in use.
				if (v_TailoredBmp[port, channel] != null)
				{
					v_TailoredBmp[port, channel].Dispose();
				}
				v_TailoredBmp[port, channel] = new Bitmap(destwidth, destheight, DestLineWidth, PixelFormatType, v_TempBuffer[port, channel]);
			}

			// The crop geometry is published under FFTLock and then the port's event wakes
			// FFTDisplayThreadProc, using the same g_nDrawCount % 30 test as the statistics. Any
			// exception here, such as from a missing main form, is swallowed so drawing continues.
			if (v_IsFFT[port, channel] == true)
			{
				try
				{
					MainForm mainForm = (MainForm)Control.FromHandle(MainForm.MainformHandle);
					if ((destwidth > 0) && (destheight > 0))
					{
						if (mainForm.g_nDrawCount % 30 == 0)
						{
							lock (FFTLock)
							{
								g_SrcWidth = destwidth;
								g_SrcHeight = destheight;
								g_SrcLineWidth = DestLineWidth;
								g_colorformat = PixelFormatType;
								g_port = port;
								g_channel = channel;
							}

							//Set FFT Event.. 
							v_FFTDisplayEvent[port].Set();
						}
					}
				}
				catch
				{
				}

			}

			// An 8bppIndexed bitmap needs a palette, and Palette returns a copy, so the gray ramp
			// with entry i = (i, i, i) takes effect only when assigned back.
			if (v_FrameInfo_ColorFormat[port] == (int)COLOR_FORMAT.VIDEOINFO_MONOCHROME)
			{
				ColorPalette ncp = v_TailoredBmp[port, channel].Palette;
				for (int i = 0; i < ncp.Entries.Length; ++i)
				{
					ncp.Entries[i] = Color.FromArgb(255, i, i, i);
				}
				v_TailoredBmp[port, channel].Palette = ncp;
			}


			if (v_WidthMagnify[port, channel] == 1 && v_HeightMagnify[port, channel] == 1)
			{
				try
				{
					// At 1:1 no copy is made: v_FrameBmp and the displayed image refer to the
					// tailored bitmap itself.
					v_FrameBmp[port, channel] = v_TailoredBmp[port, channel];
					v_FrameImage[port, channel].Image = v_FrameBmp[port, channel];
				}
				catch
				{
				}
			}
			else
			{//need to resize
				// The output size is the crop size times the magnification, truncated: 640 at 1.5
				// gives 960. The source rectangle is v_FrameRect's own size, without the rounding
				// or extra column added above.
				destwidth = (int)(destwidth * v_WidthMagnify[port, channel]);
				destheight = (int)(destheight * v_HeightMagnify[port, channel]);

				try
				{
					if ((destwidth > 0) && (destheight > 0))
					{
						v_FrameBmp[port, channel].Dispose();
						v_FrameBmp[port, channel] = new Bitmap(destwidth, destheight);
						Graphics mg = Graphics.FromImage(v_FrameBmp[port, channel]);
						mg.DrawImage(v_TailoredBmp[port, channel],
									 new Rectangle(0, 0,
												   destwidth,
												   destheight),
									 new Rectangle(0, 0,
												   v_FrameRect[port, channel].Width,
												   v_FrameRect[port, channel].Height),
									 GraphicsUnit.Pixel);
						mg.Dispose();
						v_FrameImage[port, channel].Image = v_FrameBmp[port, channel];
					}
				}
				catch
				{
				}
			}

			return (int)ERROR_CODE.SUCCESS;
		}
		#endregion image process
        #region Configure Captrue Pin.. for Setting Width/ Height/ ColorFormat/ BPP

		//////////////////////////////////////////////////////////////////////////
		//  Configure a capture pin's GETCONFIG/SETCONFIG interface (IAMStreamConfig)
		//////////////////////////////////////////////////////////////////////////
		public override int SetConfigParms(IPin pStill, int iWidth, int iHeight, short iColorFormat, short iBPP)
		{
			// Reads the pin's current media type and replaces the subtype for the requested colour
			// code; an unlisted code keeps the current one. Width, height and bit count are
			// overridden only where the argument is above 0, then SetFormat writes the result
			// back; BuildGraph's retry relies on 0 keeping the pin's size.
			AMMediaType media;

			// Get the interface for the capture pin
			IAMStreamConfig videoStreamConfig = pStill as IAMStreamConfig;

			// Get the existing format block
			videoStreamConfig.GetFormat(out media);

			int hr;
			switch (iColorFormat)
			{
				case (int)COLOR_FORMAT.VIDEOINFO_ARGB:
					media.subType = MediaSubType.RGB32;
					break;
				case (int)COLOR_FORMAT.VIDEOINFO_RGB:
					media.subType = MediaSubType.RGB24;
					break;
				case (int)COLOR_FORMAT.VIDEOINFO_RGB565:
					media.subType = MediaSubType.RGB565;
					break;
				case (int)COLOR_FORMAT.VIDEOINFO_RGB555:
					media.subType = MediaSubType.RGB555;
					break;
				case (int)COLOR_FORMAT.VIDEOINFO_MONOCHROME:
					media.subType = MediaSubType.RGB8;
					break;
				case (int)COLOR_FORMAT.VIDEOINFO_YUV422:
					media.subType = MediaSubType.YUY2;
					break;
				case (int)FENVEVIA_COLOR_FORMAT.RGB10_BGR30:
					media.subType = Hdv62MediaSubType.BGR30;
					break;
				case (int)FENVEVIA_COLOR_FORMAT.YUV8_YUVS:
					media.subType = Hdv62MediaSubType.YUV8;
					break;
				case (int)FENVEVIA_COLOR_FORMAT.YUV10_Y210:
					media.subType = Hdv62MediaSubType.YU10;
					break;
			}

			try
			{
				VideoInfoHeader v = new VideoInfoHeader();

				// The format block is read as a VideoInfoHeader, edited and written back into the
				// same unmanaged block, so the pin must report a VIDEOINFOHEADER layout.
				Marshal.PtrToStructure(media.formatPtr, v);
				if (iWidth > 0)
				{
					v.BmiHeader.Width = iWidth;
				}
				if (iHeight > 0)
				{
					v.BmiHeader.Height = iHeight;
				}
				if (iBPP > 0)
				{
					v.BmiHeader.BitCount = iBPP;
				}

				Marshal.StructureToPtr(v, media.formatPtr, false);

				// Copy the media structure back
				hr = videoStreamConfig.SetFormat(media);
				if (hr != 0)
				{
					return (int)ERROR_CODE.SET_CAPTUREPIN_PARA_FAIL;
				}
			}
			finally
			{
				// The finally frees the media type's format block whether SetFormat succeeded,
				// failed or threw.
				DsUtils.FreeAMMediaType(media);
				media = null;
			}

			return (int)ERROR_CODE.SUCCESS;
		}
		#endregion  Configure Captrue Pin.. for Setting Width/ Height/ ColorFormat/ BPP
        #region add HDV62 function

		/// <summary>
		/// The card wrappers from here through GetEventData use port 0's capture filter regardless
		/// of v_CurrentPort and return the driver's HRESULT unchanged. A null filter casts to null,
		/// which the check turns into DID_NOT_PREVIEW; a filter lacking the interface makes the
		/// cast throw instead.
		/// </summary>
		public override int WriteSensorFormat(uint Format)
		{
			int hr;
			IVideoFormat VideoFormat = (IVideoFormat)vd_previewFilter[0];

			if (VideoFormat == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = VideoFormat.WriteSensorFormat(Format);
			return hr;
		}

		/// <summary>
		/// Format is zeroed first because an out parameter must be assigned before the early
		/// return.
		/// </summary>
		public override int ReadSensorFormat(out uint Format)
		{
			Format = 0;
			int hr;
			IVideoFormat VideoFormat = (IVideoFormat)vd_previewFilter[0];

			if (VideoFormat == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = VideoFormat.ReadSensorFormat(ref Format);
			return hr;
		}

		/// <summary>
		/// GetImageConfigInfo reports -3 to 3 for H Delay; Delay is passed on without checking that
		/// range, and SetImageConfig calls this for the H Delay adjustment.
		/// </summary>
		public override int WriteHDelay(int Delay)
		{
			int hr;
			IVideoFormat VideoFormat = (IVideoFormat)vd_previewFilter[0];

			if (VideoFormat == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = VideoFormat.WriteHDelay(Delay);
			return hr;
		}
		public override int ReadHDelay(out int Delay)
		{
			Delay = 0;
			int hr;
			IVideoFormat VideoFormat = (IVideoFormat)vd_previewFilter[0];

			if (VideoFormat == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = VideoFormat.ReadHDelay(ref Delay);
			return hr;
		}

		public override int WriteCropping(RECT Rect)
		{
			int hr;
			IVideoFormat VideoFormat = (IVideoFormat)vd_previewFilter[0];

			if (VideoFormat == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = VideoFormat.WriteCropping(Rect);
			return hr;
		}

		/// <summary>
		/// All four edges are zeroed so the caller gets an empty rectangle when the filter is
		/// missing.
		/// </summary>
		public override int ReadCropping(out RECT Rect)
		{
			Rect.left = 0;
			Rect.top = 0;
			Rect.right = 0;
			Rect.bottom = 0;

			int hr;
			IVideoFormat VideoFormat = (IVideoFormat)vd_previewFilter[0];

			if (VideoFormat == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = VideoFormat.ReadCropping(ref Rect);
			return hr;
		}

		/// <summary>
		/// Raw register access through IAdvance; RegNum and RegValue go to the driver as given.
		/// </summary>
		public override int WriteRegister(UInt32 RegNum, UInt32 RegValue)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.WriteRegister(RegNum, RegValue);

			return hr;
		}

		public override int ReadRegister(UInt32 RegNum, out UInt32 RegValue)
		{
			RegValue = 0;
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.ReadRegister(RegNum, ref RegValue);

			return hr;
		}

		/// <summary>
		/// I2C access takes the device address and the register address as separate arguments; both
		/// pass through unchanged.
		/// </summary>
		public override int I2C_WriteRegister(UInt32 DevAddr, UInt32 RegAddr, UInt32 RegValue)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.I2C_WriteRegister(DevAddr, RegAddr, RegValue);

			return hr;
		}

		public override int I2C_ReadRegister(UInt32 DevAddr, UInt32 RegAddr, out UInt32 RegValue)
		{
			RegValue = 0;
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.I2C_ReadRegister(DevAddr, RegAddr, ref RegValue);

			return hr;
		}

		/// <summary>
		/// StartPin, StopPin and Value are passed straight to the driver.
		/// </summary>
		public override int DIO_WritePins(UInt32 StartPin, UInt32 StopPin, UInt32 Value)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.DIO_WritePins(StartPin, StopPin, Value);

			return hr;
		}

		public override int DIO_ReadPins(UInt32 StartPin, UInt32 StopPin, out UInt32 Value)
		{
			Value = 0;

			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			// Value is set to 0 again just before the read, so the driver's call starts from 0.
			Value = 0;
			hr = Advance.DIO_ReadPins(StartPin, StopPin, ref Value);

			return hr;
		}

		public override int DIO_ReadDOs(UInt32 StartPin, UInt32 StopPin, out UInt32 Value)
		{
			Value = 0;

			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			Value = 0;
			hr = Advance.DIO_ReadDOs(StartPin, StopPin, ref Value);

			return hr;
		}

		/// <summary>
		/// Takes no arguments; the driver's HRESULT is the only result.
		/// </summary>
		public override int DIO_EnableInterrupt()
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.DIO_EnableInterrupt();

			return hr;
		}

		public override int DIO_DisableInterrupt()
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.DIO_DisableInterrupt();

			return hr;
		}

		/// <summary>
		/// The trigger-in mode and polarity values are passed to the driver as given; this class
		/// defines no values for them.
		/// </summary>
		public override int TriggerIn_WriteMode(UInt32 Value)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.TriggerIn_WriteMode(Value);

			return hr;
		}

		public override int TriggerIn_ReadMode(out UInt32 Value)
		{
			Value = 0;

			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.TriggerIn_ReadMode(ref Value);

			return hr;
		}

		public override int TriggerIn_WritePolarity(UInt32 Value)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.TriggerIn_WritePolarity(Value);

			return hr;
		}

		public override int TriggerIn_ReadPolarity(out UInt32 Value)
		{
			Value = 0;

			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.TriggerIn_ReadPolarity(ref Value);

			return hr;
		}

		public override int TriggerIn_SoftwareTrigger()
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.TriggerIn_SoftwareTrigger();

			return hr;
		}

		public override int TriggerOut_WritePolarity(UInt32 Value)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.TriggerOut_WritePolarity(Value);

			return hr;
		}

		public override int TriggerOut_ReadPolarity(out UInt32 Value)
		{
			Value = 0;

			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.TriggerOut_ReadPolarity(ref Value);

			return hr;
		}

		public override int TriggerOut_WritePulseWidth(UInt32 Value)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.TriggerOut_WritePulseWidth(Value);

			return hr;
		}

		public override int TriggerOut_ReadPulseWidth(out UInt32 Value)
		{
			Value = 0;

			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.TriggerOut_ReadPulseWidth(ref Value);

			return hr;
		}

		public override int TriggerOut_OnePulseOut()
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.TriggerOut_OnePulseOut();

			return hr;
		}

		public override int EDID_WriteWriteProtection(UInt32 Value)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.EDID_WriteWriteProtection(Value);

			return hr;
		}

		/// <summary>
		/// Value starts at 1 here, unlike the other reads that start at 0, so a missing filter
		/// reports 1.
		/// </summary>
		public override int EDID_ReadWriteProtection(out UInt32 Value)
		{
			Value = 1;

			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.EDID_ReadWriteProtection(ref Value);

			return hr;
		}

		/// <summary>
		/// Writes one value at Offset; EDID_ReadRom reads one value back from an offset the same
		/// way.
		/// </summary>
		public override int EDID_WriteRom(UInt32 Offset, UInt32 Value)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.EDID_WriteRom(Offset, Value);

			return hr;
		}

		public override int EDID_ReadRom(UInt32 Offset, out UInt32 Value)
		{
			Value = 0;

			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.EDID_ReadRom(Offset, ref Value);

			return hr;
		}

		public override int EDID_WriteReadyStatus(UInt32 Value)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.EDID_WriteReadyStatus(Value);

			return hr;
		}

		public override int EDID_ReadReadyStatus(out UInt32 Value)
		{
			Value = 0;

			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.EDID_ReadReadyStatus(ref Value);

			return hr;
		}

		public override int EDID_WriteAccessPermission(UInt32 Value)
		{
			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.EDID_WriteAccessPermission(Value);

			return hr;
		}

		public override int EDID_ReadAccessPermission(out UInt32 Value)
		{
			Value = 0;

			int hr;
			IAdvance Advance = (IAdvance)vd_previewFilter[0];

			if (Advance == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Advance.EDID_ReadAccessPermission(ref Value);

			return hr;
		}

		/// <summary>
		/// The version getters make the same reads ReadDeviceInfo makes, one per method, with a
		/// null check.
		/// </summary>
		public override int GetHardwareVersion(out UInt32 Version)
		{
			Version = 0;

			int hr;
			ICardInfo CardInfo = (ICardInfo)vd_previewFilter[0];

			if (CardInfo == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = CardInfo.GetHardwareVersion(ref Version);

			return hr;
		}

		public override int GetFirmwareVersion(out UInt32 Version)
		{
			Version = 0;

			int hr;
			ICardInfo CardInfo = (ICardInfo)vd_previewFilter[0];

			if (CardInfo == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = CardInfo.GetFirmwareVersion(ref Version);

			return hr;
		}

		public override int GetDriverVersion(out UInt32 Version)
		{
			Version = 0;

			int hr;
			ICardInfo CardInfo = (ICardInfo)vd_previewFilter[0];

			if (CardInfo == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = CardInfo.GetDriverVersion(ref Version);

			return hr;
		}

		public override int GetCardID(out UInt32 ID)
		{
            ID = 0;
			int hr;
			ICardInfo CardInfo = (ICardInfo)vd_previewFilter[0];

			if (CardInfo == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}
            
            hr = CardInfo.GetCardID(ref ID);
  
			return hr;
		}

		/// <summary>
		/// Registers EventHandle with the driver for EventID; the Cookie that comes back is what
		/// DisableEvent and GetEventData are given for the same registration.
		/// </summary>
		public override int EnableEvent(UInt32 EventID, SafeWaitHandle EventHandle, out IntPtr Cookie)
		{
			Cookie = IntPtr.Zero;

			int hr;
			INotify Notify = (INotify)vd_previewFilter[0];

			if (Notify == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Notify.EnableEvent(EventID, EventHandle, ref Cookie);

			return hr;
		}

		public override int DisableEvent(UInt32 EventID, IntPtr Cookie)
		{
			int hr;
			INotify Notify = (INotify)vd_previewFilter[0];

			if (Notify == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Notify.DisableEvent(EventID, Cookie);

			return hr;
		}

		/// <summary>
		/// Buf and BufLen are passed through to the driver; DataSize is zeroed first and then
		/// filled by it.
		/// </summary>
		public override int GetEventData(UInt32 EventID, IntPtr Cookie, UInt32 BufLen, IntPtr Buf, out UInt32 DataSize)
		{
			DataSize = 0;

			int hr;
			INotify Notify = (INotify)vd_previewFilter[0];

			if (Notify == null)
			{
				return (int)ERROR_CODE.DID_NOT_PREVIEW;
			}

			hr = Notify.GetEventData(EventID, Cookie, BufLen, Buf, ref DataSize);

			return hr;
		}
		#endregion add HDV62 function

        #region calculate statistics

        /// <summary>
        /// Computes per-channel statistics over the first v_StatisticsArea[port] entries of the
        /// three arrays: mean in slot 0, maximum in slot 1 and minimum in slot 2 of the port's
        /// Statistics row. It also fills a 256-bin histogram per channel and finds the tallest bin
        /// count and the standard deviation. The arrays are sorted in place, so their pixel order
        /// is lost and Draw must refill them before the next call.
        /// </summary>
        public override void GetStatistics(
            int port, byte[] AreaValueR, byte[] AreaValueG, byte[] AreaValueB,
                               ref byte[,] StatisticsR,
                               ref byte[,] StatisticsG,
                               ref byte[,] StatisticsB,
                               ref float[] StatisticsSD_R,
                               ref float[] StatisticsSD_G,
                               ref float[] StatisticsSD_B,
                               int ArrayLength)
        {
            long Total_R, Total_G, Total_B;

            // Returns with earlier results untouched when there is no frame or the area is 0,
            // which also keeps the divisions below from dividing by zero.
            if (v_FrameInfo_Width[port] <= 0 || v_FrameInfo_Height[port] <= 0 || v_StatisticsArea[port] <= 0)
            {
                return;
            }

            //Sort the value: only the area's entries, as sorting all 10 million held the window's
            //thread for seconds on every statistics pass
            Array.Sort(AreaValueR, 0, v_StatisticsArea[port]);
            Array.Sort(AreaValueG, 0, v_StatisticsArea[port]);
            Array.Sort(AreaValueB, 0, v_StatisticsArea[port]);

            //Reverse the value
            Array.Reverse(AreaValueR, 0, v_StatisticsArea[port]);
            Array.Reverse(AreaValueG, 0, v_StatisticsArea[port]);
            Array.Reverse(AreaValueB, 0, v_StatisticsArea[port]);

            //Put the Max value of Histogram
            //Min : Bitmap width, height = 0, 0
            StatisticsR[port, 2] = AreaValueR[v_StatisticsArea[port] - 1];
            // Index 0 now holds the largest value and index area - 1 the smallest.
            StatisticsR[port, 1] = AreaValueR[0];

            StatisticsG[port, 2] = AreaValueG[v_StatisticsArea[port] - 1];
            StatisticsG[port, 1] = AreaValueG[0];

            StatisticsB[port, 2] = AreaValueB[v_StatisticsArea[port] - 1];
            StatisticsB[port, 1] = AreaValueB[0];

            //Get the Histogram..
            for (int i = 0; i < 256; i++)
            {
                v_HistogramR[port, i] = 0;
                v_HistogramG[port, i] = 0;
                v_HistogramB[port, i] = 0;

                v_SortHistogramR[i] = 0;
                v_SortHistogramG[i] = 0;
                v_SortHistogramB[i] = 0;
            }

            // Totals are long, and each value increments its bin both in the per-port histogram
            // and in the working copy.
            Total_R = Total_G = Total_B = 0;
            for (int i = 0; i < v_StatisticsArea[port]; i++)
            {
                Total_R = Total_R + AreaValueR[i];
                Total_G = Total_G + AreaValueG[i];
                Total_B = Total_B + AreaValueB[i];
                v_HistogramR[port, AreaValueR[i]]++;
                v_HistogramG[port, AreaValueG[i]]++;
                v_HistogramB[port, AreaValueB[i]]++;

                v_SortHistogramR[AreaValueR[i]]++;
                v_SortHistogramG[AreaValueG[i]]++;
                v_SortHistogramB[AreaValueB[i]]++;
            }

            // Sorting the working copy loses which value each count belongs to; it serves only to
            // find the tallest bin for v_MaxHistogram, while v_HistogramR, G and B keep their bins
            // by value.
            Array.Sort(v_SortHistogramR);
            Array.Sort(v_SortHistogramG);
            Array.Sort(v_SortHistogramB);

            Array.Reverse(v_SortHistogramR);
            Array.Reverse(v_SortHistogramG);
            Array.Reverse(v_SortHistogramB);

            v_MaxHistogramR = v_SortHistogramR[0];
            v_MaxHistogramG = v_SortHistogramG[0];
            v_MaxHistogramB = v_SortHistogramB[0];

            // Integer division truncates: values 1 and 2 average to 1.
            uint AVG_R = (UInt32)(Total_R / v_StatisticsArea[port]);
            uint AVG_G = (UInt32)(Total_G / v_StatisticsArea[port]);
            uint AVG_B = (UInt32)(Total_B / v_StatisticsArea[port]);

            StatisticsR[port, 0] = (byte)(AVG_R);
            StatisticsG[port, 0] = (byte)(AVG_G);
            StatisticsB[port, 0] = (byte)(AVG_B);

            //Calculate the standard deviation..
            Total_B = Total_R = Total_G = 0;
            uint Sub_B, Sub_G, Sub_R;
            for (int i = 0; i < v_StatisticsArea[port]; i++)
            {
                // A byte minus a byte is computed as int, so the difference can be negative before
                // Math.Abs and never wraps; deviations are measured from the truncated mean.
                Sub_R = (uint)Math.Abs(AreaValueR[i] - StatisticsR[port, 0]);
                Sub_G = (uint)Math.Abs(AreaValueG[i] - StatisticsG[port, 0]);
                Sub_B = (uint)Math.Abs(AreaValueB[i] - StatisticsB[port, 0]);
                // The squared deviations are summed in 64 bits: at most 65025 per pixel, about 135
                // billion for 1920x1080, where 32 bits hold only about 4.3 billion.
                Total_R += (UInt32)Math.Pow(Sub_R, 2);
                Total_G += (UInt32)Math.Pow(Sub_G, 2);
                Total_B += (UInt32)Math.Pow(Sub_B, 2);
            }

            //Set final value
            StatisticsSD_R[port] = (float)Math.Sqrt((Total_R / (float)v_StatisticsArea[port]));
            StatisticsSD_G[port] = (float)Math.Sqrt((Total_G / (float)v_StatisticsArea[port]));
            StatisticsSD_B[port] = (float)Math.Sqrt((Total_B / (float)v_StatisticsArea[port]));

        }
        #endregion

        #region snapshot

		/// <summary>
		/// For each selected port from 3 down to 0, rebuilds the frame buffers, then runs and stops
		/// the graph; a port without a media control returns DID_NOT_PRE_INITIALIZE. Only negative
		/// HRESULTs count as failure, so an S_FALSE from Run, which means the state change has not
		/// finished, is treated as success.
		/// </summary>
		public override int SnapShot()
		{
			for (int i = 3; i >= 0; i--)
			{
				if ((this.v_CurrentPort & (int)Math.Pow(2, i)) != 0)
				{
					if (vd_mediaControl[i] == null)
					{
						return (int)ERROR_CODE.DID_NOT_PRE_INITIALIZE;
					}

					// The result is not checked; BuildFrameBuffer returns SUCCESS in every case.
					BuildFrameBuffer(i);

					int hr = vd_mediaControl[i].Run();
					if (hr < 0)
					{
						return (int)ERROR_CODE.PREVIEW_FAIL;
					}

					hr = vd_mediaControl[i].Stop();
					if (hr < 0)
					{
						return (int)ERROR_CODE.STOP_PREVIEW_FAIL;
					}
				}
			}
			return (int)ERROR_CODE.SUCCESS;
		}
		#endregion snapshot
	}

	#endregion Device HDV62_DS
}
