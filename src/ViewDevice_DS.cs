/*
 * Drives up to four ports of a capture card through DirectShow, one filter graph per port, with
 * every per-port object kept in an array indexed by port number. GetInterface creates a port's
 * graph and its helper objects, and BuildDeviceFilter binds the port's capture and crossbar
 * filters by name and position. OpenPort runs BuildDeviceFilter and then the overridable
 * BuildGraph. Methods with no port argument act on each port whose bit is set in v_CurrentPort.
 * StartRecorder places a compressor, AVI mux and file writer behind the capture pin, and
 * StopRecorder removes them. SaveImage converts the selected frame into a padded bitmap and writes
 * it; failures are negative codes that GetErrorMessage turns into text.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;
using Microsoft.VisualBasic;
using ViewCreatorPro;
using DirectShowLib;
using Hdv62ProxyLib;
using System.Runtime.InteropServices.ComTypes;

namespace ViewCreatorPro
{
    /// <summary>
    /// BuildGraph, BuildFrameBuffer and SetConfigParms are virtual hooks that do nothing here and
    /// return 0, so a subclass supplies graph building, frame buffers and pin formats. The device,
    /// register, trigger and EDID overrides below also return 0 without touching hardware.
    /// </summary>
    class ViewDevice_DS:ViewDevice
    {
        // DirectShow variables
        protected DsROTEntry vd_rot;

        /// <summary>
        /// The capture source filter for each port; a null entry is what IsPortOpened reports as a
        /// closed port. Each array here has one slot per port, and PortNumberOfDevice.Four must be
        /// 4 because every initializer lists four values.
        /// </summary>
        public IBaseFilter[] vd_previewFilter = new IBaseFilter[(int)PortNumberOfDevice.Four]{null, null, null, null};
        /// <summary>
        /// Crossbar per port, bound in BuildDeviceFilter and released together with the capture
        /// filter in ClosePort and Dispose.
        /// </summary>
        protected IAMCrossbar[] vd_crossbar = new IAMCrossbar[(int)PortNumberOfDevice.Four] { null, null, null, null };
        /// <summary>
        /// The sample grabber, null renderer, graph, capture builder, media control and video
        /// window are created together by GetInterface and released together by ReleaseInterface.
        /// </summary>
        protected ISampleGrabber[] vd_sampleGrabber = new ISampleGrabber[(int)PortNumberOfDevice.Four] { null, null, null, null };
        protected NullRenderer[] vd_nullRenderer = new NullRenderer[(int)PortNumberOfDevice.Four] { null, null, null, null };
        /// <summary>
        /// Recording chain per port: the compressor, AVI mux and file writer are created by
        /// StartRecorder and removed by StopRecorder or Dispose.
        /// </summary>
        protected IBaseFilter[] vd_compressor = new IBaseFilter[(int)PortNumberOfDevice.Four] { null, null, null, null };
        protected AviDest[] vd_aviMux = new AviDest[(int)PortNumberOfDevice.Four] { null, null, null, null };
        protected FileWriter[] vd_fileWriter = new FileWriter[(int)PortNumberOfDevice.Four] { null, null, null, null };
        /// <summary>
        /// vd_mediaControl and vd_videoWindow hold casts of the same graph object that sits in this
        /// array, not separate objects.
        /// </summary>
        protected IGraphBuilder[] vd_graphBuilder = new IGraphBuilder[(int)PortNumberOfDevice.Four] { null, null, null, null };
        protected ICaptureGraphBuilder2[] vd_captureGraphBuilder = new ICaptureGraphBuilder2[(int)PortNumberOfDevice.Four] { null, null, null, null };
        protected IMediaControl[] vd_mediaControl = new IMediaControl[(int)PortNumberOfDevice.Four] { null, null, null, null };
        protected IVideoWindow[] vd_videoWindow = new IVideoWindow[(int)PortNumberOfDevice.Four] { null, null, null, null };

        /// <summary>
        /// One callback object per port, built in the constructor from the base class's per-port
        /// v_Event entry.
        /// </summary>
        public DirectShow_CallBack[] vd_callbackClass = new DirectShow_CallBack[(int)PortNumberOfDevice.Four];
        public int[] vd_crossbarNextChannel = new int[(int)PortNumberOfDevice.Four];
        /// <summary>
        /// Holds a copy of the saved frame's unconverted bytes for SaveImage type 5, so a frame can
        /// be at most 10,000,000 bytes.
        /// </summary>
        public byte[] RawData = new byte[10000000];

        //for OSCapture Device
        protected string vd_previewFilterName;
        /// <summary>
        /// vd_previewFilterName and vd_crossbarName are matched as substrings of device names.
        /// vd_compressorName must equal the device name exactly, and it also becomes the
        /// compressor's filter name in the graph.
        /// </summary>
        protected string vd_crossbarName;
        protected string vd_compressorName;

        public int vd_StartPort;
        /// <summary>
        /// Four-byte scratch area that SaveImage fills with each RGB10 source pixel before
        /// unpacking it.
        /// </summary>
        public byte[] TmpValue = new byte[4];

        /// <summary>
        /// The base constructor runs first, so v_Event already exists when each port's callback is
        /// made from it.
        /// </summary>
        public ViewDevice_DS()
            : base()
        {
            int port;
            for (port = 0; port < (int)PortNumberOfDevice.Four; port++)
            {
                vd_previewFilter[port] = null;
                vd_crossbar[port] = null;
                vd_sampleGrabber[port] = null;
                vd_graphBuilder[port] = null;
                vd_mediaControl[port] = null;
                vd_videoWindow[port] = null;
                vd_captureGraphBuilder[port] = null;
                vd_callbackClass[port] = new DirectShow_CallBack(v_Event[port]);
            }
        }

        /// <summary>
        /// Tears down every port, not just the selected ones. For each port it calls
        /// ReleaseInterface first for the graph and its helpers, then releases the capture,
        /// crossbar and recording filters. Each slot is set to null after its release, so a second
        /// call finds nothing to release.
        /// </summary>
        public override void Dispose()
        {
            int port;

            for (port = 0; port < (int)PortNumberOfDevice.Four; port++)
            {
                ReleaseInterface(port);

                if (vd_previewFilter[port]!=null)
                {
                    Marshal.ReleaseComObject(vd_previewFilter[port]);
                    vd_previewFilter[port] = null;
                }
                if (vd_crossbar[port] != null)
                {
                    Marshal.ReleaseComObject(vd_crossbar[port]);
                    vd_crossbar[port] = null;
                }
                if (vd_compressor[port] != null)
                {
                    Marshal.ReleaseComObject(vd_compressor[port]);
                    vd_compressor[port] = null;
                }
                if (vd_aviMux[port] != null)
                {
                    Marshal.ReleaseComObject(vd_aviMux[port]);
                    vd_aviMux[port] = null;
                }

                if (vd_fileWriter[port] != null)
                {
                    Marshal.ReleaseComObject(vd_fileWriter[port]);
                    vd_fileWriter[port] = null;
                }
            }
        }

        /// <summary>
        /// Stops the graph through StopWhenReady before any reference is dropped, then releases the
        /// helpers that GetInterface created. The bound capture and crossbar filters and the
        /// recording filters stay. Null slots are skipped, so a port with no graph is simply passed
        /// over.
        /// </summary>
        public void ReleaseInterface(int port)
        {
            if (vd_mediaControl[port] != null)
            {
                vd_mediaControl[port].StopWhenReady();
                Marshal.ReleaseComObject(vd_mediaControl[port]);
                vd_mediaControl[port] = null;
            }
            if (vd_videoWindow[port] != null)
            {
                Marshal.ReleaseComObject(vd_videoWindow[port]);
                vd_videoWindow[port] = null;
            }
            if (vd_graphBuilder[port] != null)
            {
                Marshal.ReleaseComObject(vd_graphBuilder[port]);
                vd_graphBuilder[port] = null;
            }
            if (vd_sampleGrabber[port] != null)
            {
                Marshal.ReleaseComObject(vd_sampleGrabber[port]);
                vd_sampleGrabber[port] = null;
            }
            if (vd_captureGraphBuilder[port] != null)
            {
                Marshal.ReleaseComObject(vd_captureGraphBuilder[port]);
                vd_captureGraphBuilder[port] = null;
            }
            if (vd_nullRenderer[port] != null)
            {
                Marshal.ReleaseComObject(vd_nullRenderer[port]);
                vd_nullRenderer[port] = null;
            }
        }

        /// <summary>
        /// Creates a fresh graph and helpers for one port and attaches the graph to the capture
        /// builder. Existing slots are overwritten, so an earlier set must first be released with
        /// ReleaseInterface. Any nonzero HRESULT from SetFiltergraph gives -11101.
        /// </summary>
        public int GetInterface(int port)
        {
            vd_graphBuilder[port] = (IGraphBuilder)new FilterGraph();
            // Both casts query the one FilterGraph object, so control, window and builder all
            // refer to the same graph.
            vd_mediaControl[port] = (IMediaControl)vd_graphBuilder[port];
            vd_videoWindow[port] = (IVideoWindow)vd_graphBuilder[port];
            vd_sampleGrabber[port] = (ISampleGrabber)new DirectShowLib.SampleGrabber();
            vd_captureGraphBuilder[port] = (ICaptureGraphBuilder2)new CaptureGraphBuilder2();
            vd_nullRenderer[port] = new NullRenderer();

            // SetFiltergraph hands the capture builder this port's graph, so filters the builder
            // adds later go into that graph.
            int hr = vd_captureGraphBuilder[port].SetFiltergraph(vd_graphBuilder[port]);
            if (hr != 0)
            {
                return -11101; // Device create failed.
            }

            return 0;
        }

        /// <summary>
        /// Reads the pin's current format through IAMStreamConfig, so pStill must expose that
        /// interface. The subtype picks iColorFormat and BmpBits, the bits per pixel of the bitmap
        /// that will be built. A subtype not listed here leaves both values as the caller passed
        /// them. Width, height and the stored bit count come from the VIDEOINFOHEADER at formatPtr.
        /// Returns -11102 if GetFormat fails, otherwise 0.
        /// </summary>
        public int GetConfigParms(IPin pStill, ref int iWidth, ref int iHeight, ref short iColorFormat, ref short iBPP, ref short BmpBits)
        {
            AMMediaType mediaType;

            IAMStreamConfig videoStreamConfig = pStill as IAMStreamConfig;
            int hr = videoStreamConfig.GetFormat(out mediaType);

            if (hr != 0) {
                return -11102;
            }
            
            // Color format
            if (mediaType.subType == MediaSubType.RGB32) {
                iColorFormat = ColorFormat.RGB32;
                BmpBits = 32;
            }
            else if (mediaType.subType == MediaSubType.RGB24) {
                iColorFormat = ColorFormat.RGB24;
                BmpBits = 24;
            }
            else if (mediaType.subType == MediaSubType.RGB565) {
                iColorFormat = ColorFormat.RGB565;
                BmpBits = 16;
            }
            else if (mediaType.subType == MediaSubType.RGB555) {
                iColorFormat = ColorFormat.RGB555;
                BmpBits = 16;
            }
            else if (mediaType.subType == MediaSubType.YUY2) {
                // YUY2 stores 16 bits per pixel but is converted to 24-bit RGB, so BmpBits is 24
                // rather than 16.
                iColorFormat = ColorFormat.YUY2;
                BmpBits = 24;
            }
            else if (mediaType.subType == MediaSubType.RGB8) {
                iColorFormat = ColorFormat.Gray8;
                BmpBits = 8;
            }
            else if (mediaType.subType == Hdv62MediaSubType.BGR30) {
                // The three formats from here on use subtypes from Hdv62MediaSubType, not from
                // DirectShow's own MediaSubType list.
                iColorFormat = ColorFormat.RGB10;
                BmpBits = 32;
            }
            else if (mediaType.subType == Hdv62MediaSubType.YUV8) {
                iColorFormat = ColorFormat.YUV444_8;
                BmpBits = 24;
            }
            else if (mediaType.subType == Hdv62MediaSubType.YU10) {
                iColorFormat = ColorFormat.YUV444_10;
                BmpBits = 24;
            }

            // The media type is freed in the finally block, so it is released even if copying the
            // header throws.
            try
            {
                VideoInfoHeader videoInfoHeader = new VideoInfoHeader();
                // The format block is read as a VIDEOINFOHEADER, so width, height and bit count
                // come from its BITMAPINFOHEADER part.
                Marshal.PtrToStructure(mediaType.formatPtr, videoInfoHeader);

                // Frame size
                iWidth = videoInfoHeader.BmiHeader.Width;
                iHeight = videoInfoHeader.BmiHeader.Height;
                iBPP = videoInfoHeader.BmiHeader.BitCount;
            }
            finally
            {
                DsUtils.FreeAMMediaType(mediaType);
                mediaType = null;
            }

            return 0;
        }

        /// <summary>
        /// Binds a port's capture filter from the AMKSCapture category and its crossbar from
        /// AMKSCrossbar. Among devices whose names contain the configured text, it takes the one at
        /// position v_DeviceNo * PORT_NUM_OF_DEVICE + port; if PORT_NUM_OF_DEVICE is 4, device 1
        /// port 2 takes the match at index 6, the seventh. Any filter already in a slot is released
        /// first. The method always returns 0, so a missing device shows up only as a null slot.
        /// </summary>
        public int BuildDeviceFilter(int port)
        {
            int currentIndex = 0;
            object currentObj = null;

            if (vd_previewFilter[port] != null)
            {
                Marshal.ReleaseComObject(vd_previewFilter[port]);
                vd_previewFilter[port] = null;
            }

            Guid iid = typeof(IBaseFilter).GUID;
            DsDevice[] devices = DsDevice.GetDevicesOfCat(FilterCategory.AMKSCapture);
            foreach (DsDevice dev in devices)
            {
                // Devices with no name are skipped before the substring test.
                if ((dev.Name != null) && (dev.Name.Contains(vd_previewFilterName)))
                {
                    // currentIndex counts only name matches, and the post-increment compares the
                    // count as it stood before this match.
                    if (currentIndex++ == (v_DeviceNo * PORT_NUM_OF_DEVICE + port))
                    {
                        dev.Mon.BindToObject(null, null, ref iid, out currentObj);
                        break;
                    }
                }
            }
            // Every listed device is released once the search is done, the bound one included.
            foreach (DsDevice dev in devices)
                dev.Dispose();

            // currentObj is still null when nothing matched, so the port then counts as closed in
            // IsPortOpened.
            vd_previewFilter[port] = (IBaseFilter)currentObj;
            


            if (vd_crossbar[port] != null)
            {
                Marshal.ReleaseComObject(vd_crossbar[port]);
                vd_crossbar[port] = null;
            }

            currentObj = null;
            currentIndex = 0;
            devices = DsDevice.GetDevicesOfCat(FilterCategory.AMKSCrossbar);
            foreach (DsDevice dev in devices)
            {
                // The crossbar search restarts its count from 0, so the crossbar is chosen by the
                // same position as the capture filter, within its own category.
                if (dev.Name.Contains(vd_crossbarName))
                {
                    if (currentIndex++ == (v_DeviceNo * PORT_NUM_OF_DEVICE + port))
                    {
                        dev.Mon.BindToObject(null, null, ref iid, out currentObj);
                        break;
                    }
                }
            }
            // Every listed device is released once the search is done, the bound one included.
            foreach (DsDevice dev in devices)
                dev.Dispose();
            // The as cast gives null if the bound object lacks IAMCrossbar, the same result as no
            // match.
            vd_crossbar[port] = currentObj as IAMCrossbar;

            return 0;
        }

        /// <summary>
        /// Closes each port whose bit is set in v_CurrentPort; for example, 5 (binary 0101) closes
        /// ports 0 and 2. Recording filters are left to StopRecorder or Dispose.
        /// </summary>
        public override int ClosePort()
        {
            int port;

            for (port = 0; port < (int)PortNumberOfDevice.Four; port++)
            {
                // (int)Math.Pow(2, port) gives 1, 2, 4 and 8, the mask bits for ports 0 to 3.
                if ((v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    ReleaseInterface(port);
                    if (vd_previewFilter[port] != null)
                    {
                        Marshal.ReleaseComObject(vd_previewFilter[port]);
                        vd_previewFilter[port] = null;
                    }
                    if (vd_crossbar[port] != null)
                    {
                        Marshal.ReleaseComObject(vd_crossbar[port]);
                        vd_crossbar[port] = null;
                    }
                }

            }
            return 0;
        }

        /// <summary>
        /// Takes a port index, not a mask. It returns the first nonzero code from BuildDeviceFilter
        /// or BuildGraph and skips the later step. BuildGraph returns 0 here, so a subclass
        /// supplies the actual graph building.
        /// </summary>
        public override int OpenPort(int port)
        {
            int errcode;

            // Config capture device
            if ((errcode = BuildDeviceFilter(port)) != 0)
            {
                // Fail to build capture filter
                return errcode;
            }

            // Display
            if ((errcode = BuildGraph(port)) != 0)
            {
                return errcode;
            }
            return 0;
        }

        /// <summary>
        /// Gives the same teardown as the mask form of ClosePort, but for a single port index.
        /// </summary>
        public override int ClosePort(int port)
        {
            ReleaseInterface(port);

            if (vd_previewFilter[port] != null)
            {
                Marshal.ReleaseComObject(vd_previewFilter[port]);
                vd_previewFilter[port] = null;
            }
            if (vd_crossbar[port] != null)
            {
                Marshal.ReleaseComObject(vd_crossbar[port]);
                vd_crossbar[port] = null;
            }
            return 0;
        }

        /// <summary>
        /// A port counts as open once its capture filter is bound, whether or not a graph exists
        /// yet.
        /// </summary>
        public override bool IsPortOpened(int port)
        {
            if (vd_previewFilter[port] == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Runs one port's graph without calling BuildFrameBuffer, unlike the mask form. Only a
        /// negative HRESULT counts as failure, so S_FALSE, which Run returns while the change to
        /// running is still under way, counts as success.
        /// </summary>
        public override int ContinueGrab(int port)
        {
            int hr = 0;

            if (vd_mediaControl[port] == null)
            {
                return -11202; // Media control interface is null
            }

            hr = vd_mediaControl[port].Run();
            if (hr < 0)
            {
                return -11109;  // Fail to run media
            }
            return 0;
        }
        /// <summary>
        /// For each selected port, calls BuildFrameBuffer before Run and does not check its result.
        /// The first failing port ends the loop, so ports before it are left running and ports
        /// after it are not started.
        /// </summary>
        public override int ContinueGrab()
        {
            int port;
            int hr = 0;

            for (port = 0; port < (int)PortNumberOfDevice.Four; port++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    if (vd_mediaControl[port] == null)
                    {
                        return -11202; // Media control interface is null
                    }

                    BuildFrameBuffer(port);
                    hr = vd_mediaControl[port].Run();
                    if (hr < 0)
                    {
                        return -11109;  // Fail to run media
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Stops one port's graph; a negative HRESULT gives -11110 and S_FALSE counts as success.
        /// </summary>
        public override int Stop(int port)
        {
            int hr = 0;

            if (vd_mediaControl[port] == null)
            {
                return -11202; // Media control interface is null
            }
            hr = vd_mediaControl[port].Stop();
            if (hr < 0)
            {
                return -11110;  //Fail to stop media
            }
            return 0;
        }

        /// <summary>
        /// Stops the selected ports in order and returns at the first missing control or failed
        /// stop, leaving later ports as they were.
        /// </summary>
        public override int Stop()
        {
            int port;
            int hr = 0;

            for (port = 0; port < (int)PortNumberOfDevice.Four; port++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    if (vd_mediaControl[port] == null)
                    {
                        return -11202; // Media control interface is null
                    }
                    hr = vd_mediaControl[port].Stop();
                    if (hr < 0)
                    {
                        return -11110;  //Fail to stop media
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Pauses each selected port, using the same early-return rule as Stop, and returns -11118
        /// on a negative HRESULT.
        /// </summary>
        public override int Pause() {

            int port;
            int hr = 0;

            for (port = 0; port < (int)PortNumberOfDevice.Four; port++) {
                if ((v_CurrentPort & (int)Math.Pow(2, port)) != 0) {
                    if (vd_mediaControl[port] == null) {
                        return -11202; // Media control interface is null
                    }
                    hr = vd_mediaControl[port].Pause();
                    if (hr < 0) {
                        return -11118;  //Fail to pause media
                    }
                }
            }
            return 0;

        }

        /// <summary>
        /// For each selected port, rebuilds the chain from capture pin to compressor to AVI mux to
        /// file writer, with every port writing to the same filename. Recording filters left from
        /// before are removed from the graph and released first. The capture pin is set to the
        /// port's frame size in RGB24 before the connections are made. The graph is not run here.
        /// On any failure the method returns at once, leaving filters already added in the graph
        /// and later ports untouched.
        /// </summary>
        public override int StartRecorder(string filename)
        {
            int port;
            int hr;

            for (port = 0; port < (int)PortNumberOfDevice.Four; port++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    if (vd_previewFilter[port] == null)
                    {
                        return -11203;
                    }
                    if (vd_graphBuilder[port] == null)
                    {
                        return -11204;
                    }

                    // Removal comes before release so the graph no longer holds a filter that is
                    // being let go.
                    if (vd_compressor[port] != null)
                    {
                        vd_graphBuilder[port].RemoveFilter(vd_compressor[port]);
                        Marshal.ReleaseComObject(vd_compressor[port]);
                        vd_compressor[port] = null;
                    }
                    if (vd_aviMux[port] != null)
                    {
                        vd_graphBuilder[port].RemoveFilter((IBaseFilter)vd_aviMux[port]);
                        Marshal.ReleaseComObject(vd_aviMux[port]);
                        vd_aviMux[port] = null;
                    }
                    if (vd_fileWriter[port] != null)
                    {
                        vd_graphBuilder[port].RemoveFilter((IBaseFilter)vd_fileWriter[port]);
                        Marshal.ReleaseComObject(vd_fileWriter[port]);
                        vd_fileWriter[port] = null;
                    }
                    vd_aviMux[port] = new AviDest();
                    vd_fileWriter[port] = new FileWriter();

                    IFileSinkFilter fileSinkFilter = (IFileSinkFilter)vd_fileWriter[port];
                    // The file name is set before the writer is added to the graph or connected.
                    fileSinkFilter.SetFileName(filename, null);

                    int currentIndex = 0;
                    object currentObj = null;
                    Guid iid = typeof(IBaseFilter).GUID;
                    currentObj = null;
                    currentIndex = 0;
                    DsDevice[] devices = DsDevice.GetDevicesOfCat(FilterCategory.VideoCompressorCategory);
                    foreach (DsDevice dev in devices)
                    {
                        // Compressor names must match exactly, and positions count four per
                        // device: device 1, port 2 binds the seventh match, at index 6.
                        if (dev.Name.CompareTo(vd_compressorName) == 0)
                        {
                            if (currentIndex++ == v_DeviceNo * (int)PortNumberOfDevice.Four + port)
                            {
                                dev.Mon.BindToObject(null, null, ref iid, out currentObj);
                                break;
                            }
                        }
                    }
                    // Every listed device is released once the search is done, the bound one included.
                    foreach (DsDevice dev in devices)
                        dev.Dispose();
                    // currentObj stays null if no compressor matched, so the slot is then null.
                    vd_compressor[port] = (IBaseFilter)currentObj;

                    // Add the filter to the graph
                    hr = vd_graphBuilder[port].AddFilter(vd_compressor[port], vd_compressorName);
                    if (hr != 0)
                    {
                        return -11104;
                    }
                    hr = vd_graphBuilder[port].AddFilter((IBaseFilter)vd_aviMux[port], "AVI Mux");
                    if (hr != 0)
                    {
                        return -11104;
                    }
                    hr = vd_graphBuilder[port].AddFilter((IBaseFilter)vd_fileWriter[port], "File Writer");
                    if (hr != 0)
                    {
                        return -11104;
                    }

                    // Connect pins
                    IPin pPreviewPin = DsFindPin.ByName(vd_previewFilter[port], "Capture");
                    if (pPreviewPin != null)
                    {
                        hr = SetConfigParms(pPreviewPin, v_FrameInfo_Width[port], v_FrameInfo_Height[port], ColorFormat.RGB24, 24);
                        Marshal.ReleaseComObject(pPreviewPin);
                        if (hr != 0)
                        {
                            return hr;
                        }
                    }

                    // The Capture pin is looked up again because the one used for the format step
                    // was already released.
                    IPin pPin1 = DsFindPin.ByName(vd_previewFilter[port], "Capture");

                    IPin pPin2 = DsFindPin.ByName(vd_compressor[port], "Input");

                    // Connect lets the graph insert intermediate filters if the two pins can't
                    // connect directly. Any nonzero result gives -11105.
                    hr = vd_graphBuilder[port].Connect(pPin1, pPin2);
                    Marshal.ReleaseComObject(pPin1);
                    Marshal.ReleaseComObject(pPin2);
                    if (hr != 0)
                    {
                        return -11105;
                    }

                    IPin pPin3 = DsFindPin.ByName(vd_compressor[port], "Output");

                    // "Input 01", "AVI Out" and "in" are the exact pin names looked up on the mux
                    // and writer. Each Connect result other than 0 gives -11105.
                    IPin pPin4 = DsFindPin.ByName((IBaseFilter)vd_aviMux[port], "Input 01");

                    hr = vd_graphBuilder[port].Connect(pPin3, pPin4);
                    Marshal.ReleaseComObject(pPin3);
                    Marshal.ReleaseComObject(pPin4);
                    if (hr != 0)
                    {
                        return -11105;
                    }

                    IPin pPin5 = DsFindPin.ByName((IBaseFilter)vd_aviMux[port], "AVI Out");
                    IPin pPin6 = DsFindPin.ByName((IBaseFilter)vd_fileWriter[port], "in");

                    hr = vd_graphBuilder[port].Connect(pPin5, pPin6);
                    Marshal.ReleaseComObject(pPin5);
                    Marshal.ReleaseComObject(pPin6);

                    if (hr != 0)
                    {
                        return -11105;
                    }

                }
            }
            return 0;
        }

        /// <summary>
        /// Removes and releases the recording chain on every port that has a graph, selected or
        /// not. The capture filter, the graph and its helpers stay in place.
        /// </summary>
        public override int StopRecorder()
        {
            int port;

            for (port = 0; port < (int)PortNumberOfDevice.Four; port++)
            {
                // Ports with no graph are skipped entirely, including any recording filters their
                // slots still hold.
                if (vd_graphBuilder[port] != null)
                {
                    if (vd_compressor[port] != null)
                    {
                        vd_graphBuilder[port].RemoveFilter(vd_compressor[port]);
                        Marshal.ReleaseComObject(vd_compressor[port]);
                        vd_compressor[port] = null;
                    }
                    if (vd_aviMux[port] != null)
                    {
                        vd_graphBuilder[port].RemoveFilter((IBaseFilter)vd_aviMux[port]);
                        Marshal.ReleaseComObject(vd_aviMux[port]);
                        vd_aviMux[port] = null;
                    }
                    if (vd_fileWriter[port] != null)
                    {
                        vd_graphBuilder[port].RemoveFilter((IBaseFilter)vd_fileWriter[port]);
                        Marshal.ReleaseComObject(vd_fileWriter[port]);
                        vd_fileWriter[port] = null;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Stores the value as given; the mask-based methods read it as a bit set, so 3 selects
        /// ports 0 and 1.
        /// </summary>
        public override void SetPortIndex(int port)
        {
            v_CurrentPort = port;
        }
        public override void GetPortIndex(ref int port)
        {
            port = v_CurrentPort;
        }

        public override void SetChannelIndex(int channel)
        {
            v_CurrentChannel = channel;
        }

        public override void GetChannelIndex(ref int channel)
        {
            channel = v_CurrentChannel;
        }

        public override int SetVideoSize(int width, int height)
        {
            int port;

            for (port = 0; port < (int)PortNumberOfDevice.Four; port++)
            {
                if ((v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                }
            }
            return 0;
        }

        public override int GetVideoSize(ref int width, ref int height)
        {
            return 0;
        }

        public override int WriteEEPROM(byte address, byte value)
        {
            return 0;
        }

        public override int ReadEEPROM(byte address, ref byte value)
        {
            return 0;
        }

        /// <summary>
        /// Builds a bitmap for the first selected port and channel and saves it. The frame at
        /// v_FrameAddress is converted row by row into v_TempBuffer with padded rows, optionally
        /// run through the FFT into v_FFTBuffer, and then wrapped as a Bitmap over that buffer.
        /// Returns -1 for a bad frame or a failed save, otherwise 0.
        /// </summary>
        public override unsafe int SaveImage(string filename, int type)
        {
            int usedPort = 0;
            int usedChannel = 0;
            int port;
            int channel;

            // Searches port by port, then channel by channel, and the first selected pair wins.
            // Setting port to Four and breaking exits both loops. If nothing is selected, port 0
            // channel 0 is used.
            for( port = 0; port < (int)PortNumberOfDevice.Four; port++ ){
                for( channel = 0; channel < (int)ChannelNumberOfPort.Max; channel++ ){
                    if (v_Selecting[port, channel]) {
                        usedPort = port;
                        usedChannel = channel;
                        port = (int)PortNumberOfDevice.Four;
                        break;
                    }
                }
            }

            // A non-positive size or a null frame address means there is no frame to save.
            if (v_FrameInfo_Width[usedPort] <= 0
                || v_FrameInfo_Height[usedPort] <= 0
                || v_FrameAddress[usedPort, usedChannel] == System.IntPtr.Zero)
            {
                return -1;
            }

            int bitcount = 1;
            int bmpbitcount = 1;
            PixelFormat pixelFormat;
            // bitcount is the output bytes per pixel. bmpbitcount is the bytes per pixel the
            // source advances by, and differs for YUY2 (3 written, 2 read) and for Gray8 with a
            // stored bit count other than 8 (1 written, 2 read).
            switch(v_FrameInfo_ColorFormat[usedPort]) {
                case ColorFormat.Gray8: {
                    bitcount = 1;
                    bmpbitcount = (v_FrameInfo_BitCount[usedPort] == 8) ? 1 : 2;
                    pixelFormat = PixelFormat.Format8bppIndexed;
                    break;
                }
                case ColorFormat.RGB24: {
                    bitcount = 3;
                    bmpbitcount = 3;
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
                }
                case ColorFormat.RGB32: {
                    bitcount = 4;
                    bmpbitcount = 4;
                    pixelFormat = PixelFormat.Format32bppRgb;
                    break;
                }
                case ColorFormat.RGB555: {
                    bitcount = 2;
                    bmpbitcount = 2;
                    pixelFormat = PixelFormat.Format16bppRgb555;
                    break;
                }
                case ColorFormat.RGB565: {
                    bitcount = 2;
                    bmpbitcount = 2;
                    pixelFormat = PixelFormat.Format16bppRgb565;
                    break;
                }
                case ColorFormat.YUY2: {
                    bitcount = 3;
                    bmpbitcount = 2;
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
                }
                case ColorFormat.RGB10: {
                    bitcount = 4;
                    bmpbitcount = 4;
                    pixelFormat = PixelFormat.Format32bppRgb;
                    break;
                }
                case ColorFormat.YUV444_8: {
                    bitcount = 3;
                    bmpbitcount = 3;
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
                }
                case ColorFormat.YUV444_10:
                {
                    bitcount = 3;
                    bmpbitcount = 3;
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
                }
                default: {
                    bitcount = 3;
                    bmpbitcount = 3;
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
                }
            }

            // BMP rawdata must paca with 4 bytes
            int width = v_FrameInfo_Width[usedPort];
            int height = v_FrameInfo_Height[usedPort];
            // Width is rounded up to a multiple of 4 before being multiplied by bytes per pixel,
            // so the stride is always a multiple of 4, as a GDI+ Bitmap stride must be. For width
            // 642 in RGB24: 642 % 4 = 2, so (160 + 1) << 2 = 644 and lpitch = 1932; width 640
            // gives 1920.
            int lpitch = width * bitcount;
            if ((width % 4) != 0) {
                lpitch = (((width >> 2) + 1) << 2) * bitcount;
            }

            {
                // pFrame reads the unconverted source frame and pTailored writes the padded output
                // into v_TempBuffer for the same port and channel.
                byte* pFrame = (byte*)(v_FrameAddress[usedPort, usedChannel].ToPointer());
                byte* pTailored = (byte*)(v_TempBuffer[usedPort, usedChannel].ToPointer());
                // For example, 1920 x 1080 YUY2 gives 1920 * 2 * 1080 = 4,147,200 bytes.
                int rawdata_length = width * bmpbitcount * height;

                int index;
                // Copies the raw source frame, width * bmpbitcount * height bytes, into RawData,
                // which holds 10,000,000 bytes. Type 5 writes out just these bytes.
                for (index = 0; index < rawdata_length; index++) {
                    RawData[index] = *(pFrame + index);
                }

                // length is the number of output bytes per row without padding; col steps through
                // it, while row * lpitch adds the padded row offset.
                int length = width * bitcount;
                int row;
                double tmpvalue;
                for (row = 0; row < height; row++)
                {
                    // pFrameOri walks one source row. pFrame then moves on by width * bmpbitcount,
                    // so source rows are read as packed with no padding.
                    byte* pFrameOri = pFrame;
                    byte tmpY, tmpV;
                    int col;
                    if (v_FrameInfo_ColorFormat[usedPort] == ColorFormat.YUY2)
                    {
                        // Each step reads four source bytes and writes two output pixels, six
                        // bytes in all. Bytes 0 and 2 are the per-pixel bases. Byte 1 (tmpY) adds
                        // 1.77 times its offset from 128 to the first output byte and -0.344 times
                        // it to the second; byte 3 (tmpV) adds -0.714 times to the second and
                        // 1.403 times to the third. Bytes 100, 128, 200, 128 give 100,100,100 then
                        // 200,200,200. With byte 1 at 150, the first byte is 100 + 1.77 * 22 =
                        // 138.94, truncated to 138.
                        for (col = 0; col < length; col += bitcount * 2)
                        {
                            tmpY = *(pFrameOri + 1);
                            tmpV = *(pFrameOri + 3);
                            tmpvalue = *(pFrameOri) + 1.77 * (tmpY - 128);
                            *(pTailored + col + row * lpitch) = LimitValue(255, 0, (int)tmpvalue);
                            tmpvalue = *(pFrameOri) - 0.344 * (tmpY - 128) - 0.714 * (tmpV - 128);
                            *(pTailored + col + 1 + row * lpitch) = LimitValue(255, 0, (int)tmpvalue);
                            tmpvalue = *(pFrameOri) + 1.403 * (tmpV - 128);
                            *(pTailored + col + 2 + row * lpitch) = LimitValue(255, 0, (int)tmpvalue);

                            tmpvalue = *(pFrameOri + 2) + 1.77 * (tmpY - 128);
                            *(pTailored + col + 3 + row * lpitch) = LimitValue(255, 0, (int)tmpvalue);
                            tmpvalue = *(pFrameOri + 2) - 0.344 * (tmpY - 128) - 0.714 * (tmpV - 128);
                            *(pTailored + col + 4 + row * lpitch) = LimitValue(255, 0, (int)tmpvalue);
                            tmpvalue = *(pFrameOri + 2) + 1.403 * (tmpV - 128);
                            *(pTailored + col + 5 + row * lpitch) = LimitValue(255, 0, (int)tmpvalue);

                            pFrameOri += 4;
                        }
                    }
                    else if (v_FrameInfo_ColorFormat[usedPort] == ColorFormat.RGB10)
                    {
                        
                        // Each four-byte source pixel yields three bytes at the start of its
                        // four-byte output slot, and the fourth byte is not written. Byte 0 = ((b3
                        // & 0x3f) << 2) + ((b2 & 0xf0) >> 6); byte 1 = ((b2 & 0x0f) << 4) + ((b1 &
                        // 0xfc) >> 4); byte 2 = ((b1 & 0x03) << 6) + (b0 >> 2). With b0..b3 = FF
                        // FF FF 3F, the sums are 0xFC + 0x03, 0xF0 + 0x0F and 0xC0 + 0x3F, so all
                        // three bytes are 0xFF.
                        for (col = 0; col < length; col += bmpbitcount)
                        {
                            for (index = 0; index < 4; index++)
                            {
                                TmpValue[index] = *(pFrameOri + index);
                            }

  
                            *(pTailored + col + row * lpitch) = (byte)(((TmpValue[3] & 0x3f) << 2) + ((TmpValue[2] & 0xf0) >> 6));
                            *(pTailored + col + 1 + row * lpitch) = (byte)(((TmpValue[2] & 0x0f) << 4) + ((TmpValue[1] & 0xfc) >> 4));
                            *(pTailored + col + 2 + row * lpitch) = (byte)(((TmpValue[1] & 0x03) << 6) + (TmpValue[0] >> 2));

                            pFrameOri += 4;
                        }
                    }
                    else if (v_FrameInfo_ColorFormat[usedPort] == ColorFormat.YUV444_8)
                    {
                        // Takes three source bytes per pixel: byte 0 is the base, and bytes 1 and
                        // 2 are applied with the same factors as YUY2's bytes 1 and 3. YUV444_10
                        // is not handled here and goes to the plain copy below.
                        for (col = 0; col < length; col += bitcount)
                        {
                            tmpY = *(pFrameOri + 1);
                            tmpV = *(pFrameOri + 2);
                            tmpvalue = *(pFrameOri) + 1.77 * (tmpY - 128);
                            *(pTailored + col + row * lpitch) = LimitValue(255, 0, (int)tmpvalue);
                            tmpvalue = *(pFrameOri) - 0.344 * (tmpY - 128) - 0.714 * (tmpV - 128);
                            *(pTailored + col + 1 + row * lpitch) = LimitValue(255, 0, (int)tmpvalue);
                            tmpvalue = *(pFrameOri) + 1.403 * (tmpV - 128);
                            *(pTailored + col + 2 + row * lpitch) = LimitValue(255, 0, (int)tmpvalue);

                            pFrameOri += 3;
                        }
                    }
                    else
                    {
                        // Copies bitcount bytes per pixel unchanged. This branch covers RGB24,
                        // RGB32, RGB555, RGB565, Gray8, YUV444_10 and any format not listed.
                        for (col = 0; col < length; col += bitcount)
                        {
                            
                            if (bitcount == 1 ) {
                              // With a stored bit count other than 8, each pixel takes two source
                              // bytes and keeps the second: source bytes 0x12, 0xAB give 0xAB.
                              if(v_FrameInfo_BitCount[usedPort] == 8) {
                                    *(pTailored + col + row * lpitch) = *(pFrameOri++);
                                } else {
                                    pFrameOri++;
                                    *(pTailored + col + row * lpitch) = *(pFrameOri++);
                                }
                            }
                            else if (bitcount == 2)
                            {
                                *(pTailored + col + row * lpitch) = *(pFrameOri++);
                                *(pTailored + col + 1 + row * lpitch) = *(pFrameOri++);
                            }
                            else if (bitcount == 3)
                            {
                                *(pTailored + col + row * lpitch) = *(pFrameOri++);
                                *(pTailored + col + 1 + row * lpitch) = *(pFrameOri++);
                                *(pTailored + col + 2 + row * lpitch) = *(pFrameOri++);
                            }
                            else if(bitcount == 4)
                            {
                                *(pTailored + col + row * lpitch) = *(pFrameOri++);
                                *(pTailored + col + 1 + row * lpitch) = *(pFrameOri++);
                                *(pTailored + col + 2 + row * lpitch) = *(pFrameOri++);
                                *(pTailored + col + 3 + row * lpitch) = *(pFrameOri++);
                            }
                        }
                    }

                    pFrame += width * bmpbitcount;
                }

                // The bitmap an earlier save left is disposed; one that Draw made and the view
                // shows stays.
                if (v_TailoredBmp[usedPort, usedChannel] != null && v_TailoredBmp[usedPort, usedChannel] != v_FrameBmp[usedPort, usedChannel])
                {
                    v_TailoredBmp[usedPort, usedChannel].Dispose();
                }
                // With FFT on, the routine reads the converted buffer and writes v_FFTBuffer,
                // which then backs the bitmap instead. Gray8 uses the gray routine, and every
                // other format uses the RGB24 one.
                if (v_IsFFT[usedPort, usedChannel])
                {
                    if (v_FrameInfo_ColorFormat[usedPort] == ColorFormat.Gray8)
                    {
                        FFT_DLL.AD_FFT_Gray8(v_TempBuffer[usedPort, usedChannel],
                                v_FFTBuffer[usedPort, usedChannel], width, height);
                    }
                    else
                    {
                        FFT_DLL.AD_FFT_RGB24(v_TempBuffer[usedPort, usedChannel],
                                v_FFTBuffer[usedPort, usedChannel], width, height);
                    }

                    // This Bitmap constructor wraps the given memory rather than copying it, so
                    // the buffer must stay valid and unchanged for as long as the bitmap is used.
                    v_TailoredBmp[usedPort, usedChannel] = new Bitmap(width, height,
                                lpitch, pixelFormat, v_FFTBuffer[usedPort, usedChannel]);
                }
                else
                {
                    v_TailoredBmp[usedPort, usedChannel] = new Bitmap(width, height,
                                   lpitch, pixelFormat, v_TempBuffer[usedPort, usedChannel]);
                }

                if (v_FrameInfo_ColorFormat[usedPort] == ColorFormat.Gray8){
                    // Palette returns a copy, so setting each entry eid to gray level eid takes
                    // effect only once the copy is assigned back.
                    ColorPalette cp = v_TailoredBmp[usedPort, usedChannel].Palette;
                    for (int eid = 0; eid < cp.Entries.Length; eid++){
                        cp.Entries[eid] = Color.FromArgb(255, eid, eid, eid);
                    }
                    v_TailoredBmp[usedPort, usedChannel].Palette = cp;
                }

                try {
                    // Type 1 to 4 pick BMP, JPEG, TIFF or PNG, and type 5 writes the frame's bytes
                    // copied into RawData. Any other value saves nothing and still returns 0.
                    switch (type) {
                        case 1:
                            v_TailoredBmp[usedPort, usedChannel].Save(filename, ImageFormat.Bmp);
                            break;
                        case 2:
                            v_TailoredBmp[usedPort, usedChannel].Save(filename, ImageFormat.Jpeg);
                            break;
                        case 3:
                            v_TailoredBmp[usedPort, usedChannel].Save(filename, ImageFormat.Tiff);
                            break;
                        case 4:
                            v_TailoredBmp[usedPort, usedChannel].Save(filename, ImageFormat.Png);
                            break;
                        case 5:
                            // RawData holds the source bytes before conversion, so type 5 output
                            // has no row padding and no header.
                            using (FileStream raw = File.Create(filename)) raw.Write(RawData, 0, rawdata_length);
                            break;
                    }
                }
                catch (Exception e) {
                    MessageBox.Show(e.Message, "Exception", MessageBoxButtons.OK);
                    return -1;
                }
            }
            
            return 0;
        }

        public override int SetGPIO(int port, byte status)
        {
            return 0;
        }

        public override int GetGPIO(int port, ref byte status)
        {
            return 0;
        }
        /// <summary>
        /// Works on a status word at MemMap + 0x200 and needs port 1's capture filter to be bound,
        /// otherwise it returns -11203. The low 8 bits of interval go into bits 12 to 19 above the
        /// current status, and that word is written. After 20 ms, the same word plus the port's bit
        /// is written; after 50 ms more, the original status is written back with its port bits
        /// cleared.
        /// </summary>
        public override int SetSoftwareTrigger_Config(int port, int interval)
        {
            int StartAddress = 0;
            int CamStatus = 0;
            int MemMap = 0;

            if (vd_previewFilter[1] == null) {
                return -11203;
            }

            // Get current memory map information.
            Get_Memory_Map(vd_previewFilter[1], ref MemMap);

            IntPtr pMem = new IntPtr(MemMap + 0x200);
            CamStatus = Marshal.ReadInt32(pMem);

            interval &= 0xff;
            StartAddress |= interval;

            StartAddress <<= 12;

            StartAddress |= CamStatus;
            Marshal.WriteInt32(pMem, StartAddress);

            // port % 4 values 0, 1, 2 and 3 pick bits 4, 5, 10 and 11. For example, interval 0x1A5
            // with port 6 gives 0xA5 << 12 = 0xA5000, and then bit 10 (0x400) is added.
            switch (port % 4) {
                case 0:
                    StartAddress |= (0x1 << 4);
                    break;
                case 1:
                    StartAddress |= (0x1 << 5);
                    break;
                case 2:
                    StartAddress |= (0x1 << 10);
                    break;
                case 3:
                    StartAddress |= (0x1 << 11);
                    break;
            }
            System.Threading.Thread.Sleep(20);

            Marshal.WriteInt32(pMem, StartAddress);
            System.Threading.Thread.Sleep(50);

            // 0xfffff3cf has zeros only at bits 4, 5, 10 and 11, the four port bits set above.
            uint CompValEnable = 0xfffff3cf;
            CamStatus &= (int)CompValEnable;
            Marshal.WriteInt32(pMem, CamStatus);
            return 0;
        }
        /// <summary>
        /// Uses the same status word and the same port-1 precondition as SetSoftwareTrigger_Config.
        /// </summary>
        public override int SoftwareTrigger_Start(int multi_ch)
        {
            int StartAddress = 0;
            int CamStatus = 0;
            int MemMap = 0;

            if (vd_previewFilter[1] == null)
            {
                return -11203;
            }

            // Get current memory map information.
            Get_Memory_Map(vd_previewFilter[1], ref MemMap);

            IntPtr pMem = new IntPtr(MemMap + 0x200);
            CamStatus = Marshal.ReadInt32(pMem);

            int bits;
            // Copies bits 0 to 3 of multi_ch and drops higher bits, so 0x1A (binary 11010) gives 2
            // + 8 = 10.
            for (bits = 0; bits < 4; bits++)
            {
                if (((multi_ch >> bits) & 0x1) == 1)
                {
                    StartAddress += (int)Math.Pow(2, bits);
                }
            }

            // The word written sets the bits of the channels in multi_ch (bits 0 to 3) on top of
            // the current status. After 50 ms the status is written back with bits 0 to 3
            // cleared, which ends the pulse.
            StartAddress |= CamStatus;

            Marshal.WriteInt32(pMem, StartAddress);
            System.Threading.Thread.Sleep(50);

            uint CompValEnable = 0xfffffff0;
            CamStatus &= (int)CompValEnable;
            Marshal.WriteInt32(pMem, CamStatus);
            return 0;
        }

        private void Get_Memory_Map(IBaseFilter source, ref int MemMap)
        {
        }
        private void WriteGPIO(IKsPropertySet pKs, int FromBit, int ToBit, int value)
        {
        }

        private void ReadGPIO(IKsPropertySet pKs, int FromBit, int ToBit, ref int value)
        {
        }


        public override int ReadDeviceInfo(ArrayList deviceinfo)
        {

            return 0;
        }

        /// <summary>
        /// Codes -11101 to -11118 report failed DirectShow calls and get a "(DirectShow)" prefix;
        /// -11201 to -11204 report missing interfaces. Any other code gives an empty string.
        /// </summary>
        public override void GetErrorMessage(int errorcode, ref string mesg)
        {
            switch (errorcode)
            {
                case -11101:
                    mesg = ("(DirectShow)" + "Fail to attach the filter graph to the capture graph");
                    break;
                case -11102:
                    mesg = ("(DirectShow)" + "Fail to get media format");
                    break;
                case -11103:
                    mesg = ("(DirectShow)" + "Fail to set media format");
                    break;
                case -11104:
                    mesg = ("(DirectShow)" + "Fail to add filter in graph");
                    break;
                case -11105:
                    mesg = ("(DirectShow)" + "Fail to connect pin between source and render");
                    break;
                case -11106:
                    mesg = ("(DirectShow)" + "Fail to set video window style");
                    break;
                case -11107:
                    mesg = ("(DirectShow)" + "Fail to change channel");
                    break;
                case -11108:
                    mesg = ("(DirectShow)" + "Fail to set owner of video window");
                    break;
                case -11109:
                    mesg = ("(DirectShow)" + "Fail to run media");
                    break;
                case -11110:
                    mesg = ("(DirectShow)" + "Fail to stop media");
                    break;
                case -11111:
                    mesg = ("(DirectShow)" + "Fail to set image configuration");
                    break;
                case -11112:
                    mesg = ("(DirectShow)" + "Fail to get image configuration");
                    break;
                case -11113:
                    mesg = ("(DirectShow)" + "Fail to get image configuration range");
                    break;
                case -11114:
                    mesg = ("(DirectShow)" + "Fail to set video format");
                    break;
                case -11115:
                    mesg = ("(DirectShow)" + "Fail to get video format");
                    break;
                case -11116:
                    mesg = ("(DirectShow)" + "Fail to set image color");
                    break;
                case -11117:
                    mesg = ("(DirectShow)" + "Fail to set video window size");
                    break;
                case -11118:
                    mesg = ("(DirectShow)" + "Fail to pause media");
                    break;
                case -11201:
                    mesg = ("The crossbar is null");
                    break;
                case -11202:
                    mesg = ("Media control interface is null");
                    break;
                case -11203:
                    mesg = ("Source interface is null");
                    break;
                case -11204:
                    mesg = ("Graph builder is null");
                    break;
                default:
                    mesg = ("");
                    break;
            }
        }

        /// <summary>
        /// Hook that ContinueGrab() calls before running each selected port; here it does nothing
        /// and returns 0.
        /// </summary>
        public virtual int BuildFrameBuffer(int port)
        {
            return 0;
        }

        /// <summary>
        /// Hook that OpenPort(int) calls after BuildDeviceFilter; a nonzero result is passed back
        /// by OpenPort. Here it returns 0 without building a graph.
        /// </summary>
        public virtual int BuildGraph(int port)
        {
            return 0;
        }


        public override int OpenPort()
        {
            return 0;
        }

        public override int ConnectChannel()
        {
            return 0;
        }

        public override int ConnectChannel(int port, int channel)
        {
            return 0;
        }

        public override int DetectVideo(int port, int channel)
        {
            return 0;
        }

        public override int SetVideoFormat(short videoformat)
        {
            return 0;
        }

        public override int GetVideoFormat(ref short videoformat)
        {
            return 0;
        }

        public override int SetVideoSizeFormat(short sizeformat)
        {
            return 0;
        }

        public override int GetVideoSizeFormat(ref short sizeformat)
        {
            return 0;
        }

        public override int SetColorFormat(short colorformat)
        {
            return 0;
        }

        public override int GetColorFormat(ref short colorformat)
        {
            return 0;
        }

        public override int SetImageConfig(int configindex, int value)
        {
            return 0;
        }

        protected override int GetImageConfig(int cport, int configindex, ref int value)
        {
            return 0;
        }

        protected override int GetImageConfigInfo(int cport, int configindex, ref int min, ref int max, ref int step, ref int defaultvalue, ref int flag)
        {
            return 0;
        }

        protected override void CopyFullFrameBuffer(int port, int channel)
        {
        }

        public override int Draw(int port, int channel, bool realtime)
        {

            return 0;
        }

        /// <summary>
        /// Hook that StartRecorder uses to set the capture pin's format; a nonzero result ends
        /// StartRecorder with that code. Here it returns 0 and leaves the pin unchanged.
        /// </summary>
        public virtual int SetConfigParms(IPin pStill, int iWidth, int iHeight, short iColorFormat, short iBPP)
        {
            return 0;
        }

        public override void GetStatistics(int port, byte[] AreaValueR, byte[] AreaValueG, byte[] AreaValueB, ref byte[,] StatisticsR, ref byte[,] StatisticsG, ref byte[,] StatisticsB, ref float[] StatisticsSD_R, ref float[] StatisticsSD_G, ref float[] StatisticsSD_B, int ArrayLength)
        {
        }

        public override int WriteSensorFormat(uint Format)
        {
            return 0;
        }

        /// <summary>
        /// C# requires out parameters to be assigned before return, so this and the other read
        /// methods below with out parameters give zero along with a result of 0.
        /// </summary>
        public override int ReadSensorFormat(out uint Format)
        {

            Format = 0;
            return 0;
        }

        public override int WriteOutputFormat(uint Format)
        {

            return 0;
        }

        public override int ReadOutputFormat(ref uint Format)
        {
            return 0;
        }

        public override int WriteHDelay(int Delay)
        {

            return 0;
        }

        public override int ReadHDelay(out int Delay)
        {
            
            Delay = 0;
            return 0;
        }

        public override int WriteVDelay(uint Delay)
        {

            return 0;
        }

        public override int ReadVDelay(ref uint Delay)
        {
            return 0;
        }

        public override int WriteCropping(RECT Rect)
        {

            return 0;
        }

        /// <summary>
        /// Every field of the out RECT is set to 0, since C# requires an out struct to be fully
        /// assigned.
        /// </summary>
        public override int ReadCropping(out RECT Rect)
        {
            
            Rect.left = 0;
            Rect.top = 0;
            Rect.right = 0;
            Rect.bottom = 0;
            return 0;
        }

        public override int WriteRegister(uint RegNum, uint RegValue)
        {
            return 0;
        }

        public override int ReadRegister(uint RegNum, out uint RegValue)
        {
            
            RegValue = 0;
            return 0;
        }

        public override int I2C_WriteRegister( uint DevAddr, uint RegAddr, uint RegValue )
        {

            return 0;
        }

        public override int I2C_ReadRegister( uint DevAddr, uint RegAddr, out uint RegValue )
        {
            
            RegValue = 0;
            return 0;
        }

        public override int DIO_WritePins(uint StartPin, uint StopPin, uint Value)
        {

            return 0;
        }

        public override int DIO_ReadPins(uint StartPin, uint StopPin, out uint Value)
        {
            
            Value = 0;
            return 0;
        }

        public override int DIO_ReadDOs(uint StartPin, uint StopPin, out uint Value)
        {
            
            Value = 0;
            return 0;
        }

        public override int DIO_EnableInterrupt()
        {
            return 0;
        }

        public override int DIO_DisableInterrupt()
        {
            return 0;
        }

        public override int TriggerIn_WriteMode(uint Value)
        {
            return 0;
        }

        public override int TriggerIn_ReadMode(out uint Value)
        {
            
            Value = 0;
            return 0;
        }

        public override int TriggerIn_WritePolarity(uint Value)
        {
            return 0;
        }

        public override int TriggerIn_ReadPolarity(out uint Value)
        {
            
            Value = 0;
            return 0;
        }

        public override int TriggerIn_SoftwareTrigger()
        {
            return 0;
        }

        public override int TriggerOut_WriteMode(uint Value)
        {

            return 0;
        }

        public override int TriggerOut_ReadMode(out uint Value)
        {
            

            Value = 0;
            return 0;
        }

        public override int TriggerOut_WritePolarity(uint Value)
        {

            return 0;
        }

        public override int TriggerOut_ReadPolarity(out uint Value)
        {
            
            Value = 0;
            return 0;
        }

        public override int TriggerOut_WritePulseWidth(uint Value)
        {

            return 0;
        }

        public override int TriggerOut_ReadPulseWidth(out uint Value)
        {
            
            Value = 0;
            return 0;
        }

        public override int TriggerOut_OnePulseOut()
        {
            return 0;
        }

        public override int EDID_WriteWriteProtection(uint Value)
        {
            return 0;
        }

        public override int EDID_ReadWriteProtection(out uint Value)
        {
            
            Value = 0;
            return 0;
        }

        public override int EDID_WriteRom(uint Offset, uint Value)
        {

            return 0;
        }

        public override int EDID_ReadRom(uint Offset, out uint Value)
        {
            
            Value = 0;
            return 0;
        }

        public override int EDID_WriteReadyStatus(uint Value)
        {
            return 0;
        }

        public override int EDID_ReadReadyStatus(out uint Value)
        {
            
            Value = 0;
            return 0;
        }

        public override int EDID_WriteAccessPermission(uint Value)
        {
            return 0;
        }

        public override int EDID_ReadAccessPermission(out uint Value)
        {
            
            Value = 0;
            return 0;
        }

        public override int GetHardwareVersion(out uint Version)
        {
            
            Version = 0;
            return 0;
        }

        public override int GetFirmwareVersion(out uint Version)
        {
            
            Version = 0;
            return 0;
        }

        public override int GetDriverVersion(out uint Version)
        {
            
            Version = 0;
            return 0;
        }

        public override int GetCardID(out uint ID)
        {
            
            ID = 0;
            return 0;
        }
        public override int AddBitmapData(uint X, uint Y, uint Width, int Height, uint Line, IntPtr Buffer, Color TransparentColor)
        {

            return 0;
        }

        public override int AddBitmapFile(uint X, uint Y, IntPtr FileName, Color TransparentColor)
        {

            return 0;
        }

        public override int Update()
        {
            return 0;
        }

        public override int Clear()
        {
            return 0;
        }

        public override int EnableEvent( uint EventID, Microsoft.Win32.SafeHandles.SafeWaitHandle EventHandle, out IntPtr Cookie )
        {
            

        // The out cookie is set to IntPtr.Zero, and no event is registered.
        Cookie = IntPtr.Zero;

            return 0;
        }

        public override int DisableEvent( uint EventID, IntPtr Cookie )
        {

            return 0;
        }

        public override int GetEventData( uint EventID, IntPtr Cookie, uint BufLen, IntPtr Buf, out uint DataSize )
        {
            

        DataSize = 0;

            return 0;
        }

        public override int SnapShot()
        {
            return 0;
        }
    }
}
