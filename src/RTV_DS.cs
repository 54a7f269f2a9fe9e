/*
 * Drives a capture card through DirectShow whose ports each switch among four crossbar inputs. It
 * identifies the card from two EEPROM bytes and builds per-port graphs that pass the Preview pin
 * through a sample grabber into a null renderer. It also sets the decoder's standard, colour mode,
 * frame size and picture controls. Most setters and getters walk the bit mask v_CurrentPort, act
 * on each selected port and return a negative code at the first failure. Frames go from the
 * callback buffer into v_FrameAddress (CopyFullFrameBuffer), then Draw converts the chosen
 * rectangle into v_TempBuffer and shows it as a Bitmap. While statistics are on, Draw also fills
 * the AreaValue arrays, which GetStatistics reduces to max, min, mean and standard deviation per
 * colour.
 */
namespace ViewCreatorPro
{
    using System;
    using System.Collections;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows.Forms;
    using ViewCreatorPro.Properties;
    using System.Security.Principal;
    using DirectShowLib;
    using Bt878;

    /// <summary>
    /// One card object: the base-class arrays are indexed by port (0 up to MAX_PORT_PER_CARD − 1)
    /// and, where two-dimensional, by crossbar channel as well.
    /// </summary>
    internal class RTV_DS : ViewDevice_DS
    {
        /// <summary>
        /// Per-pixel red values of the area last drawn, at index row × area width + column. Draw
        /// writes them and GetStatistics sorts them in place, so their pixel order only holds until
        /// the next statistics pass.
        /// </summary>
        public byte[] AreaValueR = new byte[10000000];
        /// <summary>
        /// Green values at the same indexes as AreaValueR.
        /// </summary>
        public byte[] AreaValueG = new byte[10000000];
        /// <summary>
        /// Blue values at the same indexes as AreaValueR.
        /// </summary>
        public byte[] AreaValueB = new byte[10000000];
        /// <summary>
        /// Port whose statistics are computed. Draw sets it right before a statistics pass, and the
        /// histogram thread reads it when one of the base events wakes it.
        /// </summary>
        private int g_port;
        /// <summary>
        /// Null unless a histogram thread has been started; Dispose checks it before signalling and
        /// joining.
        /// </summary>
        private Thread HistogramDisplayThread;
        /// <summary>
        /// Stop signal for the histogram thread. It sits last in HistogramDisplayEventHandle, so a
        /// wait that returns index 4 means stop.
        /// </summary>
        private ManualResetEvent HistogramDisplayEvent = new ManualResetEvent(false);
        /// <summary>
        /// The four base histogram events followed by the stop event; each handle's position is the
        /// index WaitAny reports for it.
        /// </summary>
        private WaitHandle[] HistogramDisplayEventHandle;
        /// <summary>
        /// Scratch for the four source bytes of one pixel in Draw's colour format 5 path.
        /// </summary>
        public byte[] TmpValue_RTVDS = new byte[4];
        
        
        /// <summary>
        /// Reads the card type and port count from EEPROM, names the card, and gives each port its
        /// frame buffers and picture-control list. The EEPROM is reached through port 0's preview
        /// filter, between OpenPort(0) and ClosePort(0).
        /// </summary>
        public RTV_DS(int DeviceNo, int startport)
        {
            byte EEPROM_ISCARD;
            byte EEPROM_Port;

            this.HistogramDisplayEventHandle = new WaitHandle[] { base.v_HistogramDisplayEvent[0], base.v_HistogramDisplayEvent[1], base.v_HistogramDisplayEvent[2], base.v_HistogramDisplayEvent[3], this.HistogramDisplayEvent };

            base.v_DeviceNo = DeviceNo;
            base.v_DeviceType = 1;
            // GetDevicePortCount searches for this same name among capture devices.
            base.vd_previewFilterName = "FENVEVIA Bt878 Video Capture";
            base.vd_crossbarName = "FENVEVIA Bt878 Crossbar";
            base.vd_compressorName = "Microsoft Windows Media Video 9";
            base.vd_StartPort = startport;

            // Both start at 0. If ReadEEPROM returns early (-11203 when vd_previewFilter[0] is
            // null), the card gets 0 ports, no buffers and the name RTV-24.
            EEPROM_ISCARD = 0;
            EEPROM_Port = 0;

            OpenPort(0);

            // The card-type byte comes from EEPROM offset 0x81 and the port count from 0x82.
            ReadEEPROM(0x81, ref EEPROM_ISCARD);
            ReadEEPROM(0x82, ref EEPROM_Port);

            ClosePort(0);

            // The port count bounds the allocation loop below; for example, 2 gives ports 0 and 1
            // their buffers and parameters.
            base.PORT_NUM_OF_DEVICE = EEPROM_Port;

            // Buffers are allocated only for channel indexes below CHANNEL_NUM_OF_DEVICE (so only
            // channel 0), although CHANNEL_NUM_OF_DEVICE_REAL records 4 inputs.
            base.CHANNEL_NUM_OF_DEVICE = 1;
            base.CHANNEL_NUM_OF_DEVICE_REAL = 4;

            // Types 4 and 5 name the card outright. Any other type is split by port count: type 0
            // with one port gives RTV-21, and with two ports RTV-24.
            if (EEPROM_ISCARD == 4)
            {
                base.v_DeviceName = "RTV-44";
            }
            else if(EEPROM_ISCARD == 5)
            {
                base.v_DeviceName = "MP4S";
            }
            else
            {
                if (EEPROM_Port == 1)
                {
                    base.v_DeviceName = "RTV-21";
                }
                else
                {
                    base.v_DeviceName = "RTV-24";
                }

            }
            
            for (int i = 0; i < base.PORT_NUM_OF_DEVICE; i++)
            {
                for (int j = 0; j < base.CHANNEL_NUM_OF_DEVICE; j++)
                {
                    // CopyFullFrameBuffer and Draw write whole frames here, so width × height ×
                    // bytes per pixel must stay within 0x1B0000 (1,769,472) bytes; 768 × 576 at 4
                    // bytes fills it exactly.
                    base.v_FrameAddress[i, j] = Marshal.AllocHGlobal(0x1B0000);
                    base.v_TempBuffer[i, j] = Marshal.AllocHGlobal(0x1B0000);
                    // The callback object is handed this port's frame buffer for channel j.
                    base.vd_callbackClass[i].SetFrameAddress(j, base.v_FrameAddress[i, j]);
                }
                // These are added in the order that SetImageConfig uses for configindex (0
                // brightness to 4 white balance), so parameter[configindex] names the property
                // just set.
                base.v_Adjustments[i].AddParameter("Brightness");
                base.v_Adjustments[i].AddParameter("Contrast");
                base.v_Adjustments[i].AddParameter("Hue");
                base.v_Adjustments[i].AddParameter("Saturation");
                base.v_Adjustments[i].AddParameter("White Balance");
            }
            this.CheckRegistry();

        }

        /// <summary>
        /// Stops the histogram thread before freeing anything. It then frees each port's frame and
        /// temp buffers within the constructor's bounds and lets the base class finish.
        /// </summary>
        public override void Dispose()
        {
            if (this.HistogramDisplayThread != null)
            {
                // Setting the stop event makes the thread's WaitAny return 4. Join then waits
                // until the loop has exited before teardown continues.
                this.HistogramDisplayEvent.Set();
                this.HistogramDisplayThread.Join();
                this.HistogramDisplayThread = null;
            }
            // Uses the same port and channel bounds as the constructor's allocation loop.
            for (int i = 0; i < base.PORT_NUM_OF_DEVICE; i++)
            {
                for (int j = 0; j < base.CHANNEL_NUM_OF_DEVICE; j++)
                {
                    try
                    {
                        Marshal.FreeHGlobal(base.v_TempBuffer[i, j]);
                        Marshal.FreeHGlobal(base.v_FrameAddress[i, j]);
                    }
                    catch
                    { }
                }
            }
            base.Dispose();
        }

        /// <summary>
        /// Worker loop. It waits on the four base histogram events and the stop event, runs
        /// GetStatistics for g_port each time a base event fires, and leaves on the stop event.
        /// </summary>
        private void HistogramDisplayThreadProc()
        {
            int Index;
            while (true)
            {
                // Yields briefly before each wait.
                Thread.Sleep(1);
                Index = WaitHandle.WaitAny(this.HistogramDisplayEventHandle);
                // Index 4 is the stop event. It is reset on the way out so a later thread can wait
                // on it again.
                if (Index == 4)
                {
                    this.HistogramDisplayEvent.Reset();
                    break;
                }

                // Works on whatever area Draw last filled and whatever port g_port last named.
                this.GetStatistics(this.g_port, this.AreaValueR, this.AreaValueG, this.AreaValueB, ref this.v_StatisticsR, ref this.v_StatisticsG, ref this.v_StatisticsB, ref this.v_StatisticsSD_R, ref this.v_StatisticsSD_G, ref this.v_StatisticsSD_B, this.v_StatisticsArea[this.g_port]);
                // Resetting the event that fired stops WaitAny from reporting it again at once
                // while it stays signalled.
                base.v_HistogramDisplayEvent[Index].Reset();
            }

        }

        /// <summary>
        /// 分配FrameBuffer大小
        /// </summary>
        public override int BuildFrameBuffer(int port)
        {
            // Reallocates both buffers for each channel whose bit is set in v_CurrentChannel; for
            // example, 0b0101 picks channels 0 and 2 of the given port. The size is fixed, so the
            // current frame size does not change what is allocated.
            for (int j = 0; j < MAX_CHANNEL_PER_PORT; j++)
            {
                if ((v_CurrentChannel & (int)Math.Pow(2, j)) != 0)
                {
                    try
                    {
                        Marshal.FreeHGlobal(this.v_FrameAddress[port, j]);
                    }
                    catch
                    { }
                    this.v_FrameAddress[port, j] = Marshal.AllocHGlobal(0x1B0000);
                    // Draw builds its Bitmap directly over this memory, so a bitmap from an
                    // earlier Draw must not be used once the buffer is replaced.
                    Marshal.FreeHGlobal(this.v_TempBuffer[port, j]);
                    this.v_TempBuffer[port, j] = Marshal.AllocHGlobal(0x1B0000);
                }
            }
            // Always 0; AllocHGlobal reports a failed allocation by throwing OutOfMemoryException
            // instead.
            return 0;
        }

        /// <summary>
        /// 初始化video和sample grabber
        /// </summary>
        public override int BuildGraph(int port)
        {
            // The previous interfaces are dropped first, so each call rebuilds the graph from
            // scratch; SetColorFormat relies on this to apply a new pixel format.
            this.ReleaseInterface(port);
            int hr = this.GetInterface(port);
            if (hr != 0)
            {
                return hr;
            }
            // The format is set on the Preview pin here, before RenderStream connects it.
            IPin ppin = DsFindPin.ByName((IBaseFilter)this.vd_previewFilter[port], "Preview");
            if (ppin != null)
            {
                // If the requested size is refused, the retry passes width and height 0.
                // SetConfigParms treats these as "keep the driver's size" while still applying the
                // colour subtype and bit depth.
                hr = this.SetConfigParms(ppin, base.v_FrameInfo_Width[port], base.v_FrameInfo_Height[port], base.v_FrameInfo_ColorFormat[port], base.v_FrameInfo_BitCount[port]);
                if (hr != 0)
                {
                    hr = this.SetConfigParms(ppin, 0, 0, base.v_FrameInfo_ColorFormat[port], base.v_FrameInfo_BitCount[port]);
                }
                // The pin is released whether or not a format was accepted, before any error
                // return.
                Marshal.ReleaseComObject(ppin);
                if (hr != 0)
                {
                    return hr;
                }
            }
            // Mode 1 makes the sample grabber call the callback object's BufferCB with each
            // sample's buffer.
            this.vd_sampleGrabber[port].SetCallback(this.vd_callbackClass[port], 1);
            // A failure in any of the three AddFilter calls gives the same -11104, so the caller
            // cannot tell which filter failed.
            hr = this.vd_graphBuilder[port].AddFilter((IBaseFilter)this.vd_sampleGrabber[port], "SampleGrabber");
            if(hr!=0)
                return  -11104;
            hr = this.vd_graphBuilder[port].AddFilter(this.vd_previewFilter[port], this.vd_previewFilterName);
            if (hr != 0)
                return -11104;
            hr = this.vd_graphBuilder[port].AddFilter((IBaseFilter)this.vd_nullRenderer[port], "Null Renderer");
            if(hr!=0)
                return  -11104;
            // Connects the source's Preview-category video pin through the sample grabber into the
            // null renderer; if this fails the method returns -11105.
            hr = this.vd_captureGraphBuilder[port].RenderStream((DsGuid)PinCategory.Preview, DsGuid.FromGuid(DirectShowLib.MediaType.Video), (object)vd_previewFilter[port], (IBaseFilter)this.vd_sampleGrabber[port], (IBaseFilter)this.vd_nullRenderer[port]);
            if (hr != 0)
                return -11105;
            return 0;
        }
        /// <summary>
        /// 取得裝置檔案版本資訊
        /// </summary>
        /// <param name="deviceinfo"></param>
        /// <returns></returns>
        public override int ReadDeviceInfo(ArrayList deviceinfo)
        {
            // Reports two fixed name and version entries; nothing is read from the device or the
            // driver, and the result is always 0.
            AboutDeviceInfo[] devInfo = new AboutDeviceInfo[2];
            devInfo[0] = new AboutDeviceInfo();
            devInfo[1] = new AboutDeviceInfo();

            devInfo[0].AddDeviceInfo("Bt878.sys", "1.0.0.1");
            deviceinfo.Add(devInfo[0]);
            devInfo[1].AddDeviceInfo("ViewCreatorPro", "1.0.17.0");
            deviceinfo.Add(devInfo[1]);

            return 0;
        }

        /// <summary>
        /// 取得裝置插槽數量
        /// </summary>
        /// <returns></returns>
        public static int GetDevicePortCount()
        {
            // Static, so it can run before any card object exists. It counts kernel-streaming
            // capture devices whose friendly name contains the same text as vd_previewFilterName.
            int nCount = 0;

            foreach (DsDevice dev in DsDevice.GetDevicesOfCat(FilterCategory.AMKSCapture))
            {
                // Devices without a name are skipped rather than compared.
                if (dev.Name != null)
                {
                    if (dev.Name.Contains("FENVEVIA Bt878 Video Capture"))
                    {
                        nCount++;
                    }
                }
                // Every enumerated device is disposed, matched or not.
                dev.Dispose();
            }

            return nCount;
        }

        /// <summary>
        /// 寫入EEPROM
        /// </summary>
        /// <param name="address"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override int WriteEEPROM(byte address, byte value)
        {
            // Always works through port 0's preview filter, whichever ports are in use.
            if (this.vd_previewFilter[0] == null)
            {
                return -11203;
            }
            IKsPropertySet pSet = null;
            KSPROPERTY_CUSTOMBT848_I2C_S I2C_S = new KSPROPERTY_CUSTOMBT848_I2C_S();
            byte EEPROM_ADDRESS = 0xA0;
            var pD = 0;


            // If the filter does not expose IKsPropertySet, nothing is written and 0 is still
            // returned.
            pSet = this.vd_previewFilter[0] as IKsPropertySet;
            if (pSet != null)
            {

                // Two transfers are sent: the first sets dwOperation 0x11000001 with dwFreq
                // 100000, and the second carries the write itself.
                I2C_S.bDontWaitACK = true;
                I2C_S.dwOperation = 0x11000001;
                I2C_S.dwFreq = 100000;
                // Rounded up to a multiple of 8; for example, a 61-byte structure gets 64 bytes.
                int S_I2CSize = ((Marshal.SizeOf(I2C_S) + 7) & ~7);
                //取得SIZE大小及配置所有記憶體
                IntPtr pI2C = Marshal.AllocCoTaskMem(S_I2CSize);
                //結構轉換成指標
                Marshal.StructureToPtr(I2C_S, pI2C, true);
                //指標位移
                IntPtr pI2C2 = new IntPtr(pI2C.ToInt64() + Marshal.SizeOf(I2C_S.Property));
                // One block serves as both buffers. pI2C covers the whole structure, starting with
                // the KSPROPERTY header, and pI2C2 points just past the header at the instance
                // data. The driver acts on dwOperation, so Get is used for writes as well, and its
                // result is not checked.
                pSet.Get(Bt878Clsid.PROPSETID_CUSTOMBT848, 2, pI2C2, S_I2CSize - Marshal.SizeOf(I2C_S.Property), pI2C, S_I2CSize, out pD);

                I2C_S.dwOperation = 0x11000003;
                // The bus address is EEPROM_ADDRESS. ucOutBuf holds the offset inside the EEPROM
                // and then the data byte, so dwOutLen is 2 and nothing is read back.
                I2C_S.ucAddress = EEPROM_ADDRESS;
                I2C_S.ucOutBuf[0] = address;
                I2C_S.ucOutBuf[1] = value;
                I2C_S.dwOutLen = 2;
                I2C_S.dwInLen = 0;

                I2C_S.bDontWaitACK = true;
                // Copied again because the driver reads the unmanaged block, not the managed
                // I2C_S.
                Marshal.StructureToPtr(I2C_S, pI2C, true);
                pSet.Get(Bt878Clsid.PROPSETID_CUSTOMBT848, 2, pI2C2, S_I2CSize - Marshal.SizeOf(I2C_S.Property), pI2C, S_I2CSize, out pD);

                Marshal.FreeCoTaskMem(pI2C);
            }
            return 0;
        }

        /// <summary>
        /// 讀取EEPROM
        /// </summary>
        /// <param name="address"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override int ReadEEPROM(byte address, ref byte value)
        {
            // Uses the same two-step exchange as WriteEEPROM on port 0's filter. value is left
            // unchanged when the filter is missing or lacks IKsPropertySet.
            if (this.vd_previewFilter[0] == null)
            {
                return -11203;
            }
            IKsPropertySet pSet = null;
            KSPROPERTY_CUSTOMBT848_I2C_S I2C_S = new KSPROPERTY_CUSTOMBT848_I2C_S();
            byte EEPROM_ADDRESS = 0xA0;
            int pD = 0;


            // Without IKsPropertySet the method skips the exchange and still returns 0.
            pSet = this.vd_previewFilter[0] as IKsPropertySet;
            if (pSet != null)
            {

                I2C_S.bDontWaitACK = true;
                I2C_S.dwOperation = 0x11000001;
                I2C_S.dwFreq = 100000;

                int S_I2CSize = ((Marshal.SizeOf(I2C_S) + 7) & ~7);
                //取得SIZE大小及配置所有記憶體
                IntPtr pI2C = Marshal.AllocCoTaskMem(S_I2CSize);
                //結構轉換成指標
                Marshal.StructureToPtr(I2C_S, pI2C, true);
                //指標位移
                IntPtr pI2C2 = new IntPtr(pI2C.ToInt64() + Marshal.SizeOf(I2C_S.Property));
                pSet.Get(Bt878Clsid.PROPSETID_CUSTOMBT848, 2, pI2C2, S_I2CSize - Marshal.SizeOf(I2C_S.Property), pI2C, S_I2CSize, out pD);

                // The offset to read goes in ucInBuf[0], and one byte is expected back (dwInLen 1,
                // dwOutLen 0).
                I2C_S.dwOperation = 0x11000006;
                I2C_S.ucAddress = EEPROM_ADDRESS;
                I2C_S.ucInBuf[0] = address;
                I2C_S.dwOutLen = 0;
                I2C_S.dwInLen = 1;

                I2C_S.bDontWaitACK = true;
                Marshal.StructureToPtr(I2C_S, pI2C, true);
                pSet.Get(Bt878Clsid.PROPSETID_CUSTOMBT848, 2, pI2C2, S_I2CSize - Marshal.SizeOf(I2C_S.Property), pI2C, S_I2CSize, out pD);

                // This PtrToStructure overload fills an existing object, which requires I2C_S to
                // be a class. The driver's answer is taken from ucInBuf[1], next to the offset at
                // index 0.
                Marshal.PtrToStructure(pI2C, I2C_S);
                value = I2C_S.ucInBuf[1];

                Marshal.FreeCoTaskMem(pI2C);
            }
            return 0;
        }

        /// <summary>
        /// 取得ColorFlag
        /// </summary>
        /// <param name="source"></param>
        /// <param name="MemMap"></param>
        private void Get_Memory_Map(IBaseFilter source, ref int MemMap)
        {
            // Reads one value through property id 3 with dwOperation 0x31000004 and returns the
            // decoder's dwValue in MemMap; address and value go in as 0.
            int pD;
            KSPROPERTY_CUSTOMBT848_DECODER_S decoder = new KSPROPERTY_CUSTOMBT848_DECODER_S();
            decoder.dwOperation = 0x31000004;
            decoder.dwAddress = 0;
            decoder.dwValue = 0;

            IKsPropertySet pSet = source as IKsPropertySet;
            int decoderSize = ((Marshal.SizeOf(decoder) + 7) & ~7);
            IntPtr pDecoder = Marshal.AllocCoTaskMem(decoderSize);
            Marshal.StructureToPtr(decoder, pDecoder, true);
            IntPtr pDecoder2 = new IntPtr(pDecoder.ToInt64() + Marshal.SizeOf(decoder.Property));
            // The same header-then-instance split as the EEPROM calls: the whole block as the
            // property and the part after the header as data.
            pSet.Get(Bt878Clsid.PROPSETID_CUSTOMBT848, 3, pDecoder2, decoderSize - Marshal.SizeOf(decoder.Property), pDecoder, decoderSize, out pD);

            // The typeof overload returns a new boxed copy, so the result has to be assigned back
            // to decoder before dwValue is read.
            decoder = (KSPROPERTY_CUSTOMBT848_DECODER_S)Marshal.PtrToStructure(pDecoder, typeof(KSPROPERTY_CUSTOMBT848_DECODER_S));
            MemMap = decoder.dwValue;

            Marshal.FreeCoTaskMem(pDecoder);
        }


        /// <summary>
        /// 設定GPIO
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public override int SetGPIO(int port, byte status)
        {
            // Drives GPIO bit 6 of the port through property id 1; dwFromBit and dwToBit are both
            // 6, so only that bit is touched.
            KSPROPERTY_CUSTOMBT848_GPIO_S GPIO_S = new KSPROPERTY_CUSTOMBT848_GPIO_S();
            int dummy = 0;
            int BIT = 6;
            // Inverted: a status of 1 writes 0, and any other status writes 1.
            int value = (status == 1) ? 0 : 1;

            IKsPropertySet pSet = this.vd_previewFilter[port] as IKsPropertySet;
            if (pSet == null)
            {
                return -11203;
            }

            GPIO_S.dwOperation = 4;
            GPIO_S.dwFromBit = BIT;
            GPIO_S.dwToBit = BIT;
            GPIO_S.dwValue = value;
            GPIO_S.dwOffset = 0;

            int GPIOSize = ((Marshal.SizeOf(GPIO_S) + 7) & ~7);
            IntPtr ipGPIO = Marshal.AllocCoTaskMem(GPIOSize);
            Marshal.StructureToPtr(GPIO_S, ipGPIO, true);
            IntPtr ipGPIO2 = new IntPtr(ipGPIO.ToInt64() + Marshal.SizeOf(GPIO_S.Property));
            // The whole block is sent through Get, as in the EEPROM calls; its result is not
            // checked, so 0 comes back once the interface exists.
            pSet.Get(Bt878Clsid.PROPSETID_CUSTOMBT848, 1, ipGPIO2, GPIOSize - Marshal.SizeOf(GPIO_S.Property), ipGPIO, GPIOSize, out dummy);

            Marshal.FreeCoTaskMem(ipGPIO);

            return 0;
        }

        /// <summary>
        /// 取得GPIO狀態
        /// </summary>
        /// <param name="status"></param>
        /// <returns></returns>
        public override int GetGPIO(int port, ref byte status)
        {
            // Reads bit 8, not the bit 6 that SetGPIO drives, and passes dwValue through without
            // inversion; for example, dwValue 1 gives status 1.
            KSPROPERTY_CUSTOMBT848_GPIO_S GPIO_S = new KSPROPERTY_CUSTOMBT848_GPIO_S();
            int dummy = 0;
            int BIT = 8;
            int value = 0;
            IKsPropertySet pSet = this.vd_previewFilter[port] as IKsPropertySet;
            if (pSet == null)
            {
                return -11203;
            }

            GPIO_S.dwOperation = 0x10000004;
            GPIO_S.dwFromBit = BIT;
            GPIO_S.dwToBit = BIT;
            GPIO_S.dwValue = 0;
            GPIO_S.dwOffset = 0;

            int GPIOSize = ((Marshal.SizeOf(GPIO_S) + 7) & ~7);
            IntPtr ipGPIO = Marshal.AllocCoTaskMem(GPIOSize);
            Marshal.StructureToPtr(GPIO_S, ipGPIO, true);
            IntPtr ipGPIO2 = new IntPtr(ipGPIO.ToInt64() + Marshal.SizeOf(GPIO_S.Property));
            pSet.Get(Bt878Clsid.PROPSETID_CUSTOMBT848, 1, ipGPIO2, GPIOSize - Marshal.SizeOf(GPIO_S.Property), ipGPIO, GPIOSize, out dummy);

            // Fills GPIO_S in place, which needs GPIO_S to be a class.
            Marshal.PtrToStructure(ipGPIO, GPIO_S);
            value = GPIO_S.dwValue;

            Marshal.FreeCoTaskMem(ipGPIO);

            // The cast keeps only the low 8 bits of dwValue.
            status = (byte)value;

            return 0;
        }
        /// <summary>
        /// For each selected port, fills in any setting still at -1 (640×480, video format 0,
        /// colour format 2 at 16 bits, size format 1), then builds the port's filters and graph. It
        /// returns the first failing code; ports handled before it stay built.
        /// </summary>
        public override int OpenPort()
        {
            int ret;

            // Bit i of v_CurrentPort selects port i; for example, 0b0011 opens ports 0 and 1.
            for (int i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((this.v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {


                    if (base.v_FrameInfo_Width[i] == -1)
                    {
                        base.v_FrameInfo_Width[i] = 640;
                    }

                    if (base.v_FrameInfo_Height[i] == -1)
                    {
                        base.v_FrameInfo_Height[i] = 480;
                    }

                    if (base.v_FrameInfo_VideoFormat[i] == -1)
                    {
                        base.v_FrameInfo_VideoFormat[i] = 0;
                    }
                    // -1 marks a setting not chosen yet. Only those get defaults, so values set
                    // before OpenPort are kept.
                    if ((base.v_FrameInfo_ColorFormat[i] == -1) || (base.v_FrameInfo_ColorFormat[i] == -1))
                    {
                        base.v_FrameInfo_ColorFormat[i] = 2;
                    }

                    if (base.v_FrameInfo_BitCount[i] == -1)
                    {
                        base.v_FrameInfo_BitCount[i] = 16;
                    }

                    if (base.v_FrameInfo_BmpBits[i] == -1)
                    {
                        base.v_FrameInfo_BmpBits[i] = 16;
                    }
                    if (base.v_FrameInfo_SizeFormat[i] == -1)
                    {
                        base.v_FrameInfo_SizeFormat[i] = 1;
                    }

                    // BuildGraph runs only after BuildDeviceFilter returns 0 for the same port.
                    if ((ret = this.BuildDeviceFilter(i)) != 0)
                    {
                        return ret;
                    }
                    if ((ret = this.BuildGraph(i)) != 0)
                    {
                        return ret;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// For each selected port, probes the selected crossbar inputs for signal, routes one to
        /// output 0 and tells the callback which one it is. A port without a crossbar returns
        /// -11201, and a failed route returns -11107.
        /// </summary>
        public override int ConnectChannel()
        {
            int channel;
            for (int i = 0; i < MAX_PORT_PER_CARD; i++)
            {
                if ((this.v_CurrentPort & (int)Math.Pow(2, i)) != 0)
                {
                    if (this.vd_crossbar[i] == null)
                    {
                        return -11201;
                    }
                    int hr;
                    int routedChannel = 0;
                    // Channels are scanned from 3 down to 0, so the lowest selected channel with
                    // signal ends in routedChannel. If none has signal, channel 0 is routed.
                    for (channel = 3; channel >= 0; channel--)
                    {
                        // The masked bit is compared with 2^channel as a double. For example, mask
                        // 6 selects channels 1 and 2, and with both live, channel 1 is routed.
                        if ((this.v_CurrentChannel & (int)Math.Pow(2.0, channel)) == Math.Pow(2.0, channel))
                        {
                            // DetectVideo routes each probed input itself and sleeps 10 ms.
                            // Probing n inputs therefore takes at least 10·n ms, and the last
                            // probed input stays routed until the Route call below.
                            this.DetectVideo(i, channel);
                            if (!this.v_NoSignal[i, channel])
                            {
                                routedChannel = channel;
                            }
                        }
                    }
                    // Stored before Route, so it holds the chosen input even if routing then
                    // fails.
                    this.vd_crossbarNextChannel[i] = routedChannel;
                    // Route(0, n) connects crossbar input n to output pin 0.
                    hr = this.vd_crossbar[i].Route(0, routedChannel);
                    if (hr != 0)
                    {
                        return -11107;
                    }
                    this.vd_callbackClass[i].SetChannel(routedChannel);
                }
            }
            return 0;
        }

        public override int ConnectChannel(int port, int channel)
        {
            // Routes the given input straight to output 0 without checking for signal, and points
            // the callback at that channel.
            if (this.vd_crossbar[port] == null)
            {
                return -11201;
            }
            int hr = this.vd_crossbar[port].Route(0, channel);

            if (hr != 0)
            {
                return -11107;
            }
            this.vd_callbackClass[port].SetChannel(channel);

            return 0;
        }

        /// <summary>
        /// 偵測是否有視訊訊號
        /// </summary>
        public override int DetectVideo(int port, int channel)
        {
            // Routes the input, waits for the decoder, then reads its horizontal lock; a locked
            // decoder counts as signal. The result goes into v_NoSignal and the picture box
            // background.
            bool locked;

            if (this.vd_previewFilter[port] == null)
            {
                return -11203;
            }

            this.vd_crossbar[port].Route(0, channel);
            // The 10 ms pause gives the decoder time to react to the new input before the lock is
            // read.
            Thread.Sleep(10);

            // A direct cast, so a filter without IAMAnalogVideoDecoder throws InvalidCastException
            // here.
            IAMAnalogVideoDecoder pAVDecoder = (IAMAnalogVideoDecoder)this.vd_previewFilter[port];
            pAVDecoder.get_HorizontalLocked(out locked);

            if (locked)
            {
                // Clearing the background lets the video show; the no-signal picture appears only
                // while lock is missing.
                base.v_FrameImage[port, channel].BackgroundImage = null;
                base.v_NoSignal[port, channel] = false;
            }
            else
            {
                base.v_FrameImage[port, channel].BackgroundImage = global::ViewCreatorPro.Properties.Resources.NoSignal;
                base.v_NoSignal[port, channel] = true;
            }
            return 0;
        }

        /// <summary>
        /// 設定視訊模式
        /// </summary>
        public override int SetVideoFormat(short videoformat)
        {
            // Switches each selected port's decoder standard: 0 picks NTSC_M, and any other value
            // picks PAL_B. The standard is written only when it differs, and the frame is then
            // resized to fit it.
            int port;
            int hr = 0;

            for (port = 0; port < MAX_PORT_PER_CARD; port++)
            {
                if ((this.v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    if (this.vd_previewFilter[port] == null)
                    {
                        return -11203;
                    }

                    IAMAnalogVideoDecoder pAVDecoder = this.vd_previewFilter[port] as IAMAnalogVideoDecoder;
                    if (pAVDecoder == null)
                    {
                        return -11203;
                    }

                    AnalogVideoStandard nowAnalogVideoStandard;
                    AnalogVideoStandard newAnalogVideoStandard;

                    pAVDecoder.get_TVFormat(out nowAnalogVideoStandard);

                    if (videoformat == 0)
                    {
                        newAnalogVideoStandard = AnalogVideoStandard.NTSC_M;
                    }
                    else
                    {
                        newAnalogVideoStandard = AnalogVideoStandard.PAL_B;
                    }

                    // A failed put_TVFormat returns -11114 before this port's cached format
                    // changes.
                    if (newAnalogVideoStandard != nowAnalogVideoStandard)
                    {
                        hr = pAVDecoder.put_TVFormat(newAnalogVideoStandard);
                        if (hr != 0)
                        {
                            return -11114;
                        }
                    }

                    //Change WindowSize

                    base.v_FrameInfo_VideoFormat[port] = videoformat;
                    // SetVideoSizeFormat walks every selected port, so it runs once per port here,
                    // each time with the formats recorded so far. The pass for the last selected
                    // port sizes all ports to their new standards. Its return code is not used.
                    this.SetVideoSizeFormat(base.v_FrameInfo_SizeFormat[port]);


                }
            }

            return 0;
        }

        /// <summary>
        /// 取得視訊模式
        /// </summary>
        public override int GetVideoFormat(ref short videoformat)
        {
            // Refreshes each selected port's cached standard, width and height from the decoder. A
            // standard other than NTSC_M or PAL_B leaves that port's cache as it was.
            int port;
            int hr = 0;
            int portid = 0;

            // Scanning from 3 down to 0 leaves portid at the lowest selected port, whose format is
            // reported. With no port selected, port 0's cached value is returned.
            for (port = 3; port >= 0; port--)
            {
                if ((this.v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    if (this.vd_previewFilter[port] == null)
                    {
                        return -11203;
                    }
                    IAMAnalogVideoDecoder pAVDecoder = this.vd_previewFilter[port] as IAMAnalogVideoDecoder;
                    if (pAVDecoder == null)
                    {
                        return -11203;
                    }
                    AnalogVideoStandard nowAnalogVideoStandard;

                    // A failed read returns -11115 before this port's cache changes.
                    hr = pAVDecoder.get_TVFormat(out nowAnalogVideoStandard);
                    if (hr != 0)
                    {
                        return -11115;
                    }
                    switch (nowAnalogVideoStandard)
                    {
                        case AnalogVideoStandard.NTSC_M:
                            base.v_FrameInfo_VideoFormat[port] = 0;
                            // Width and height follow the standard's base size: 640×480 for NTSC,
                            // 768×576 for PAL.
                            base.v_FrameInfo_Width[port] = 640 / base.v_FrameInfo_SizeFormat[port];
                            base.v_FrameInfo_Height[port] = 480 / base.v_FrameInfo_SizeFormat[port];
                            break;

                        case AnalogVideoStandard.PAL_B:
                            base.v_FrameInfo_VideoFormat[port] = 1;
                            // For example, size format 2 gives 384×288, and 4 gives 192×144.
                            base.v_FrameInfo_Width[port] = 768 / base.v_FrameInfo_SizeFormat[port];
                            base.v_FrameInfo_Height[port] = 576 / base.v_FrameInfo_SizeFormat[port];
                            break;
                    }

                    portid = port;
                }
            }

            videoformat = base.v_FrameInfo_VideoFormat[portid];
            return 0;
        }

        /// <summary>
        /// 設定顏色格式
        /// </summary>
        public override int SetColorFormat(short colorformat)
        {
            // Maps the colour format to a capture bit count and a bitmap bit count. 0 gives 8/8, 1
            // gives 24/24, 2 and 3 give 16/16, 4 gives 32/32, and 6 gives 16 captured and 24
            // shown; any other value keeps 24/24.
            int port;
            int hr;
            short bCount = 24;
            short bmpCount = 24;

            switch (colorformat)
            {
                case 0:
                    bCount = 8;
                    bmpCount = 8;
                    break;
                case 4:
                    bCount = 32;
                    bmpCount = 32;
                    break;
                case 1:
                    bCount = 24;
                    bmpCount = 24;
                    break;
                case 2:
                    bCount = 16;
                    bmpCount = 16;
                    break;
                case 3:
                    bCount = 16;
                    bmpCount = 16;
                    break;
                // Format 6 captures 16-bit YUY2, and Draw expands it to 24-bit RGB for display.
                case 6:
                    bmpCount = 24;
                    bCount = 16;
                    break;
            }


            for (port = 0; port < MAX_PORT_PER_CARD; port++)
            {
                if ((this.v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    if (this.vd_previewFilter[port] == null)
                    {
                        return -11203;
                    }
                    IAMVideoProcAmp videoProcAmp = this.vd_previewFilter[port] as IAMVideoProcAmp;
                    VideoProcAmpFlags autoFlags = VideoProcAmpFlags.Auto;

                    // Grayscale turns the decoder's colour off and builds the graph as format 6
                    // (YUY2, 16-bit capture). Only then does the cache switch to 0 with 8 bits,
                    // the values CopyFullFrameBuffer and Draw read. The copy's 8-bit path keeps
                    // the first byte of each pair, which in YUY2 is the Y sample.
                    if (colorformat == 0)
                    {
                        hr = videoProcAmp.Set(VideoProcAmpProperty.ColorEnable, 0, autoFlags);
                        if (hr != 0)
                        {
                            return -11116;
                        }
                        base.v_FrameInfo_ColorFormat[port] = 0x6;
                        base.v_FrameInfo_BitCount[port] = 0x10;
                        base.v_FrameInfo_BmpBits[port] = 0x18;
                        if ((hr = this.BuildGraph(port)) != 0)
                        {
                            return hr;
                        }
                        // Set after BuildGraph so that the pin is configured for 16-bit YUY2 while
                        // the copy and draw code see 8-bit grayscale.
                        base.v_FrameInfo_ColorFormat[port] = 0;
                        base.v_FrameInfo_BitCount[port] = 8;
                        base.v_FrameInfo_BmpBits[port] = 8;
                    }
                    else
                    {
                        hr = videoProcAmp.Set(VideoProcAmpProperty.ColorEnable, 1, autoFlags);
                        if (hr != 0)
                        {
                            return -11116;
                        }
                        // With colour on, the cache takes the requested values first, because
                        // BuildGraph reads them to set the pin format.
                        base.v_FrameInfo_ColorFormat[port] = colorformat;
                        base.v_FrameInfo_BitCount[port] = bCount;
                        base.v_FrameInfo_BmpBits[port] = bmpCount;
                        if ((hr = this.BuildGraph(port)) != 0)
                        {
                            return hr;
                        }
                    }
                    // The callback learns the final values only after the graph is rebuilt; any
                    // error above returns before this point.
                    this.vd_callbackClass[port].SetFrameBitCount(base.v_FrameInfo_BitCount[port]);
                    this.vd_callbackClass[port].SetFrameBmpBits(base.v_FrameInfo_BmpBits[port]);
                    this.vd_callbackClass[port].SetFrameColorFormat(base.v_FrameInfo_ColorFormat[port]);
                }
            }


            return 0;
        }

        /// <summary>
        /// 取得顏色格式
        /// </summary>
        public override int GetColorFormat(ref short colorformat)
        {
            // Reads ColorEnable for each selected port. Off means grayscale (format 0 at 8 bits);
            // on means the pin's current format is read back through GetConfigParms. The lowest
            // selected port's format is returned.
            int port;
            int portid = 0;
            int hr = 0;

            for (port = 3; port >= 0; port--)
            {
                if ((this.v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    IAMVideoProcAmp videoProcAmp = this.vd_previewFilter[port] as IAMVideoProcAmp;
                    // Only a starting value; Get overwrites it.
                    VideoProcAmpFlags condition = VideoProcAmpFlags.Auto;
                    int colorFormatValue;
                    hr = videoProcAmp.Get(VideoProcAmpProperty.ColorEnable, out colorFormatValue, out condition);
                    if (hr != 0)
                    {
                        return -11116;
                    }
                    if (colorFormatValue == 0)
                    {
                        base.v_FrameInfo_ColorFormat[port] = 0;
                        base.v_FrameInfo_BitCount[port] = 8;
                        base.v_FrameInfo_BmpBits[port] = 8;
                    }
                    else
                    {
                        IPin ppin = DsFindPin.ByName((IBaseFilter)this.vd_previewFilter[port], "Preview");
                        if (ppin == null)
                        {
                            return -11203;
                        }
                        // GetConfigParms writes width, height, colour format, bit count and bitmap
                        // bits straight into this port's cache.
                        hr = this.GetConfigParms(ppin, ref base.v_FrameInfo_Width[port], ref base.v_FrameInfo_Height[port], ref base.v_FrameInfo_ColorFormat[port], ref base.v_FrameInfo_BitCount[port], ref base.v_FrameInfo_BmpBits[port]);
                        Marshal.ReleaseComObject(ppin);
                        if (hr != 0)
                        {
                            return hr;
                        }
                    }
                    this.vd_callbackClass[port].SetFrameBitCount(base.v_FrameInfo_BitCount[port]);
                    this.vd_callbackClass[port].SetFrameBmpBits(base.v_FrameInfo_BmpBits[port]);
                    this.vd_callbackClass[port].SetFrameColorFormat(base.v_FrameInfo_ColorFormat[port]);
                    portid = port;
                }
            }

            colorformat = base.v_FrameInfo_ColorFormat[portid];
            return 0;
        }

        /// <summary>
        /// 設定影像參數
        /// </summary>
        public override int SetImageConfig(int configindex, int value)
        {
            // Applies one picture control to each selected port in manual mode; configindex 0–4
            // selects brightness, contrast, hue, saturation or white balance. Any other index sets
            // nothing on the filter. The first failing port returns -11111, and ports handled
            // before it keep the new value.
            for (int port = 0; port < MAX_PORT_PER_CARD; port++)
            {
                if ((this.v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    if (this.vd_previewFilter[port] == null)
                    {
                        return -11203;
                    }
                    IAMVideoProcAmp amProc = this.vd_previewFilter[port] as IAMVideoProcAmp;
                    // Manual, so the filter uses the given value instead of adjusting it
                    // automatically.
                    VideoProcAmpFlags flags = VideoProcAmpFlags.Manual;
                    int hr = 0;
                    switch (configindex)
                    {
                        case 0:
                            hr = amProc.Set(VideoProcAmpProperty.Brightness, value, flags);
                            break;

                        case 1:
                            hr = amProc.Set(VideoProcAmpProperty.Contrast, value, flags);
                            break;

                        case 2:
                            hr = amProc.Set(VideoProcAmpProperty.Hue, value, flags);
                            break;

                        case 3:
                            hr = amProc.Set(VideoProcAmpProperty.Saturation, value, flags);
                            break;

                        case 4:
                            hr = amProc.Set(VideoProcAmpProperty.WhiteBalance, value, flags);
                            break;
                    }

                    // The stored parameter value is updated only after the filter has accepted it.
                    if (hr != 0)
                    {
                        return -11111;
                    }
                    ((Parameter)base.v_Adjustments[port].parameter[configindex]).p_Value = value;
                }
            }
            return 0;
        }

        /// <summary>
        /// 取得影像參數
        /// </summary>
        protected override int GetImageConfig(int cport, int configindex, ref int value)
        {
            // Reads one control from the given port. value and flags come from the filter, and an
            // index outside 0–4 leaves value as passed and returns 0.
            if (this.vd_previewFilter[cport] == null)
            {
                return -11203;
            }
            IAMVideoProcAmp amProc = this.vd_previewFilter[cport] as IAMVideoProcAmp;
            // Only a starting value; each Get replaces it.
            VideoProcAmpFlags flags = VideoProcAmpFlags.Auto;
            int hr = 0;
            switch (configindex)
            {
                case 0:
                    hr = amProc.Get(VideoProcAmpProperty.Brightness, out value, out flags);
                    break;

                case 1:
                    hr = amProc.Get(VideoProcAmpProperty.Contrast, out value, out flags);
                    break;

                case 2:
                    hr = amProc.Get(VideoProcAmpProperty.Hue, out value, out flags);
                    break;

                case 3:
                    hr = amProc.Get(VideoProcAmpProperty.Saturation, out value, out flags);
                    break;

                case 4:
                    hr = amProc.Get(VideoProcAmpProperty.WhiteBalance, out value, out flags);
                    break;
            }

            // Only a failed Get returns -11112.
            if (hr != 0)
            {
                return -11112;
            }
            return 0;
        }

        /// <summary>
        /// 取得影像參數資訊
        /// </summary>
        protected override int GetImageConfigInfo(int cport, int configindex, ref int min, ref int max, ref int step, ref int defaultvalue, ref int flag)
        {
            // Returns fixed ranges per control instead of asking the filter; the filter is only
            // checked for null. hr never changes here, so the result is 0 whenever the filter
            // exists.
            if (this.vd_previewFilter[cport] == null)
            {
                return -11203;
            }
            int hr = 0;
            switch (configindex)
            {

                // For example, index 0 spans -4625 to 4589 with default 750. An index outside 0–4
                // leaves all outputs as passed.
                case 0:
                    min = -4625;
                    max = 4589;
                    step = 1;
                    defaultvalue = 750;
                    flag = (int)VideoProcAmpFlags.Manual;
                    break;

                case 1:
                    min = 0;
                    max = 237;
                    step = 1;
                    defaultvalue = 100;
                    flag = (int)VideoProcAmpFlags.Manual;

                    break;

                case 2:
                    min = -9000;
                    max = 8930;
                    step = 1;
                    defaultvalue = 0;
                    flag = (int)VideoProcAmpFlags.Manual;

                    break;

                case 3:

                    min = 0;
                    max = 202;
                    step = 1;
                    defaultvalue = 100;
                    flag = (int)VideoProcAmpFlags.Manual;

                    break;

                case 4:
                    min = -100;
                    max = 100;
                    step = 1;
                    defaultvalue = 0;
                    flag = (int)VideoProcAmpFlags.Manual;

                    break;
            }

            if (hr != 0)
            {
                return  -11113;
            }

            return 0;

        }

        /// <summary>
        /// 設定視訊大小格式
        /// </summary>
        public override int SetVideoSizeFormat(short sizeformat)
        {
            // Sets each selected port's capture size by dividing the standard's full size: size
            // format 1, 2 or 4 divides 640×480 (video format 0) or 768×576 (others). For example,
            // 4 with PAL gives 192×144.
            int port;
            int hr = 0;

            for (port = 0; port < MAX_PORT_PER_CARD; port++)
            {
                if ((this.v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    IPin ppin = DsFindPin.ByName((IBaseFilter)this.vd_previewFilter[port], "Preview");
                    if (ppin == null)
                    {
                        return -11203;
                    }
                    // Kept so the cache can be restored, since each case below stores the new size
                    // before hr is checked.
                    int nowWidth = base.v_FrameInfo_Width[port];
                    int nowHeight = base.v_FrameInfo_Height[port];
                    short nowSizeFormat = base.v_FrameInfo_SizeFormat[port];

                    // Any other size format leaves hr at 0 and the size unchanged, but the
                    // callback and picture boxes are still set to the current size.
                    switch (sizeformat)
                    {
                        case 1:
                            if (base.v_FrameInfo_VideoFormat[port] == 0)
                            {
                                hr = this.SetConfigParms(ppin, 640, 480, base.v_FrameInfo_ColorFormat[port], base.v_FrameInfo_BitCount[port]);
                                base.v_FrameInfo_Width[port] = 640;
                                base.v_FrameInfo_Height[port] = 480;
                            }
                            else
                            {
                                hr = this.SetConfigParms(ppin, 768, 576, base.v_FrameInfo_ColorFormat[port], base.v_FrameInfo_BitCount[port]);
                                base.v_FrameInfo_Width[port] = 768;
                                base.v_FrameInfo_Height[port] = 576;
                            }
                            base.v_FrameInfo_SizeFormat[port] = 1;
                            break;

                        case 2:
                            if (base.v_FrameInfo_VideoFormat[port] == 0)
                            {
                                hr = this.SetConfigParms(ppin, 320, 240, base.v_FrameInfo_ColorFormat[port], base.v_FrameInfo_BitCount[port]);
                                base.v_FrameInfo_Width[port] = 320;
                                base.v_FrameInfo_Height[port] = 240;
                            }
                            else
                            {
                                hr = this.SetConfigParms(ppin, 384, 288, base.v_FrameInfo_ColorFormat[port], base.v_FrameInfo_BitCount[port]);
                                base.v_FrameInfo_Width[port] = 384;
                                base.v_FrameInfo_Height[port] = 288;
                            }
                            base.v_FrameInfo_SizeFormat[port] = 2;
                            break;

                        case 4:
                            if (base.v_FrameInfo_VideoFormat[port] == 0)
                            {
                                hr = this.SetConfigParms(ppin, 160, 120, base.v_FrameInfo_ColorFormat[port], base.v_FrameInfo_BitCount[port]);
                                base.v_FrameInfo_Width[port] = 160;
                                base.v_FrameInfo_Height[port] = 120;
                            }
                            else
                            {
                                hr = this.SetConfigParms(ppin, 192, 144, base.v_FrameInfo_ColorFormat[port], base.v_FrameInfo_BitCount[port]);
                                base.v_FrameInfo_Width[port] = 192;
                                base.v_FrameInfo_Height[port] = 144;
                            }
                            base.v_FrameInfo_SizeFormat[port] = 4;
                            break;
                    }
                    // The pin is released before the hr check, so it is freed on both outcomes.
                    Marshal.ReleaseComObject(ppin);
                    // On failure only this port is restored; ports handled earlier keep their new
                    // size.
                    if (hr != 0)
                    {
                        base.v_FrameInfo_Width[port] = nowWidth;
                        base.v_FrameInfo_Height[port] = nowHeight;
                        base.v_FrameInfo_SizeFormat[port] = nowSizeFormat;
                        return hr;
                    }
                    // The callback's frame size is changed only after SetConfigParms has
                    // succeeded.
                    this.vd_callbackClass[port].SetFrameSize(base.v_FrameInfo_Width[port], base.v_FrameInfo_Height[port]);

                    // Each picture box drops its old image and takes the new frame size, for all
                    // MAX_CHANNEL_PER_PORT channels.
                    for (int i = 0; i < MAX_CHANNEL_PER_PORT; i++)
                    {
                        base.v_FrameImage[port, i].Image = null;
                        base.v_FrameImage[port, i].Width = base.v_FrameInfo_Width[port];
                        base.v_FrameImage[port, i].Height = base.v_FrameInfo_Height[port];
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// 取得視訊大小格式
        /// </summary>
        public override int GetVideoSizeFormat(ref short sizeformat)
        {
            // Reads the pin's current size into the cached width and height and derives the size
            // format from the width. The colour values read alongside go into locals and are
            // discarded. A width other than the six listed keeps the old size format.
            int port;
            int hr = 0;
            int portid = 0;

            // Like the other getters, this reports the lowest selected port.
            for (port = 3; port >= 0; port--)
            {
                if ((this.v_CurrentPort & (int)Math.Pow(2, port)) != 0)
                {
                    IPin ppin = DsFindPin.ByName((IBaseFilter)this.vd_previewFilter[port], "Preview");
                    if (ppin == null)
                    {
                        return -11203;
                    }
                    short colorFormat = 0, bitCount = 0, bmpBits = 0;
                    // Only width and height reach the cache; the colour cache stays as it was.
                    hr = this.GetConfigParms(ppin, ref base.v_FrameInfo_Width[port], ref base.v_FrameInfo_Height[port], ref colorFormat, ref bitCount, ref bmpBits);
                    Marshal.ReleaseComObject(ppin);
                    if (hr != 0)
                    {
                        return hr;
                    }
                    // Each standard's full width (640 or 768) maps to 1, half to 2 and a quarter
                    // to 4.
                    if ((base.v_FrameInfo_Width[port] == 640) || (base.v_FrameInfo_Width[port] == 768))
                    {
                        base.v_FrameInfo_SizeFormat[port] = 1;
                    }
                    else if ((base.v_FrameInfo_Width[port] == 320) || (base.v_FrameInfo_Width[port] == 384))
                    {
                        base.v_FrameInfo_SizeFormat[port] = 2;
                    }
                    else if ((base.v_FrameInfo_Width[port] == 160) || (base.v_FrameInfo_Width[port] == 192))
                    {
                        base.v_FrameInfo_SizeFormat[port] = 4;
                    }
                    portid = port;
                }
            }

            sizeformat = base.v_FrameInfo_SizeFormat[portid];
            return 0;

        }

        /// <summary>
        /// Copies the latest callback frame into v_FrameAddress in one of three layouts, chosen by
        /// the cached bit count and colour format.
        /// </summary>
        protected override unsafe void CopyFullFrameBuffer(int port, int channel)
        {
            // The source is the callback's buffer for this channel, and the destination is the
            // frame buffer that Draw reads.
            byte* ccbmp = (byte*)this.vd_callbackClass[port].CB_FrameAddress[channel].ToPointer();
            byte* fmbmp;
            byte* fmbmp2 = (byte*)this.v_FrameAddress[port, channel].ToPointer();
            int height, width, bufferForSingleRow;

            // At 8 bits each output byte takes the first byte of a pair and skips the second. A
            // 640-wide row therefore reads 1280 bytes and writes 640.
            if (this.v_FrameInfo_BitCount[port] == 8)
            {
                fmbmp = ccbmp;
                for (height = 0; height < this.v_FrameInfo_Height[port]; height++)
                {
                    for (width = 0; width < this.v_FrameInfo_Width[port]; width++)
                    {
                        try
                        {
                            *(fmbmp2++) = *(fmbmp++);
                            fmbmp++;
                        }
                        catch
                        {
                            return;
                        }
                    }
                }
            }
            else
            {
                // Colour formats 6 and above are copied byte for byte in stored row order, width ×
                // bits / 8 bytes per row; for example, 640 × 16 / 8 = 1280.
                if (this.v_FrameInfo_ColorFormat[port] >= 6)
                {
                    fmbmp = ccbmp;
                    bufferForSingleRow = this.v_FrameInfo_Width[port] * this.v_FrameInfo_BitCount[port] / 8;
                    for (height = 0; height < this.v_FrameInfo_Height[port]; height++)
                    {
                        for (width = 0; width < bufferForSingleRow; width++)
                        {
                            try
                            {
                                *(fmbmp2++) = *(fmbmp++);
                            }
                            catch
                            {
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // The remaining formats have their rows flipped on the way: RGB frames in
                    // DirectShow are stored bottom-up.
                    bufferForSingleRow = this.v_FrameInfo_Width[port] * this.v_FrameInfo_BitCount[port] / 8;
                    for (height = 0; height < this.v_FrameInfo_Height[port]; height++)
                    {
                        // Output row h comes from source row height − 1 − h; with 480 rows, output
                        // row 0 reads source row 479.
                        fmbmp = ccbmp + ((this.v_FrameInfo_Height[port] - 1 - height) * this.v_FrameInfo_Width[port] * this.v_FrameInfo_BitCount[port] / 8);
                        for (width = 0; width < bufferForSingleRow; width++)
                        {
                            try
                            {
                                *(fmbmp2++) = *(fmbmp++);
                            }
                            catch
                            {
                                return;
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the displayed image for one port and channel. It optionally refreshes the frame
        /// buffer and converts the v_FrameRect area into v_TempBuffer. It records per-pixel values
        /// when statistics are on, then hands the bitmap to the picture box, scaled if a
        /// magnification is set. It returns -1 when the image is hidden or the frame size or buffer
        /// is unusable, and otherwise 0.
        /// </summary>
        public unsafe override int Draw(int port, int channel, bool realtime)
        {
            // bitCount is the bytes per pixel written to v_TempBuffer, and bytes is the bytes per
            // pixel read from the frame. They differ only for format 6, which reads 2-byte YUY2
            // and writes 3-byte RGB.
            int bitCount = 1;
            int bytes = 1;
            PixelFormat pixelFormat;
            switch (this.v_FrameInfo_ColorFormat[port])
            {
                case 0:
                    bitCount = 1;
                    bytes = 1;
                    pixelFormat = PixelFormat.Format8bppIndexed;
                    break;
                case 1:
                    bitCount = 3;
                    bytes = 3;
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
                case 2:
                    bitCount = 2;
                    bytes = 2;
                    pixelFormat = PixelFormat.Format16bppRgb565;
                    break;
                case 3:
                    bitCount = 2;
                    bytes = 2;
                    pixelFormat = PixelFormat.Format16bppRgb555;
                    break;
                case 4:
                    bitCount = 4;
                    bytes = 4;
                    pixelFormat = PixelFormat.Format32bppRgb;
                    break;
                // Format 5 output pixels sit 4 bytes apart, but its conversion below writes only
                // the first three of each.
                case 5:
                    bitCount = 4;
                    bytes = 4;
                    pixelFormat = PixelFormat.Format32bppRgb;
                    break;
                case 6:
                    bitCount = 3;
                    bytes = 2;
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
                case 7:
                    bitCount = 3;
                    bytes = 3;
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
                case 8:
                    bitCount = 3;
                    bytes = 3;
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
                default: // Typical
                    bitCount = 3;
                    bytes = 3;
                    pixelFormat = PixelFormat.Format24bppRgb;
                    break;
            }

            if (realtime)
            {
                // Runs before the hide check, so the frame buffer keeps updating while the image
                // is hidden.
                this.CopyFullFrameBuffer(port, channel);
            }

            if (this.v_FrameImageHide)
            {
                return -1;
            }

            // A zero or negative size, or a missing frame buffer, also returns -1 before anything
            // is drawn.
            if (this.v_FrameInfo_Width[port] <= 0 || this.v_FrameInfo_Height[port] <= 0 || this.v_FrameAddress[port, channel] == IntPtr.Zero)
            {
                return -1;
            }

            int FrameWidth = this.v_FrameInfo_Width[port];
            // Source rows are padded to a multiple of 4 bytes: 642 × 3 = 1926 becomes 1928, while
            // 640 × 2 = 1280 stays as is.
            int FullFrameLineBytes = (FrameWidth * bytes + 3) & ~3;

            // A rectangle that stops short of the frame's right or bottom edge counts both edges.
            // Left 0 and Right 99 in a 640-wide frame give 100 columns, while Right 640 gives 640.
            int FrameRectWidth = this.v_FrameRect[port, channel].Right - this.v_FrameRect[port, channel].Left;
            int FrameRectHeight = this.v_FrameRect[port, channel].Bottom - this.v_FrameRect[port, channel].Top;

            if (this.v_FrameRect[port, channel].Right < this.v_FrameInfo_Width[port])
            {
                FrameRectWidth += 1;
            }
            if (this.v_FrameRect[port, channel].Bottom < this.v_FrameInfo_Height[port])
            {
                FrameRectHeight += 1;
            }

            // Output rows use the same 4-byte padding, which the Bitmap constructor below requires
            // for its stride.
            int FrameRectLineBytes = (FrameRectWidth * bitCount + 3) & ~3;
            // The area's start in the frame is Top full rows plus Left source pixels; for example,
            // Top 10 and Left 4 with 1280-byte rows and 2 bytes per pixel give 12808.
            int FrameRectOffset = this.v_FrameRect[port, channel].Top * FullFrameLineBytes + this.v_FrameRect[port, channel].Left * bytes;

            // Reading starts at this offset and moves down one padded source row per output row.
            IntPtr ip = new IntPtr(this.v_FrameAddress[port, channel].ToInt64() + FrameRectOffset);
            byte* pSRow = (byte*)ip.ToPointer();
            byte* pDRow = (byte*)this.v_TempBuffer[port, channel].ToPointer();

            byte v, u;

            // Reset Statistics AreaValue
            if (this.v_IsCalculateStatistics[port, channel])
            {
                // The area size stored here is what GetStatistics later receives as ArrayLength.
                this.v_StatisticsArea[port] = FrameRectWidth * FrameRectHeight;
                // MAX_AREA_SIZE entries of each array are cleared every frame, so the reordering
                // done by GetStatistics never carries into the next frame.
                for (int a = 0; a < ViewDevice_DS.MAX_AREA_SIZE; a++)
                {
                    this.AreaValueR[a] = this.AreaValueG[a] = this.AreaValueB[a] = 0;
                }
            }

            // Field Detection
            int FieldIndex = this.v_FrameRect[port, channel].Left % 2;

            double dTmpValue;
            for (int a = 0; a < FrameRectHeight; a++)
            {
                byte* pTRow = pSRow;
                // Convert YUY2 to 24Bit
                if (this.v_FrameInfo_ColorFormat[port] == 6)
                {
                    // length is the output bytes per row. Each pass writes two pixels: b grows by
                    // bitCount in the loop header and again at the end of the body, and pTRow
                    // moves 4 source bytes.
                    int length = FrameRectWidth * bitCount;
                    for (int b = 0; b < length; b += bitCount)
                    {
                        // a2 is the pixel's statistics index, column plus row × area width; for
                        // example, column 5 of row 2 in a 100-wide area is 205.
                        int a2 = b / bitCount + a * (FrameRectWidth);
                        // Each 4-byte group is Y0 U Y1 V. An even Left starts on a group boundary,
                        // so U is byte 1 and V byte 3. An odd Left starts one pixel in, on Y1 V Y0
                        // U, so the two swap.
                        if (FieldIndex == 0)
                        {
                            u = *(pTRow + 1); v = *(pTRow + 3);
                        }
                        else
                        {
                            u = *(pTRow + 3); v = *(pTRow + 1);
                        }

                        // YUV to RGB with each result clamped to 0–255; for example, Y 100, U 128,
                        // V 200 gives B 100, G 48 and R 201.
                        dTmpValue = (double)*(pTRow) + 1.77 * (u - 128);
                        *(pDRow + b + a * (FrameRectLineBytes)) = this.LimitValue(0xff, 0, (int)dTmpValue); //B

                        dTmpValue = (double)*(pTRow) - 0.344 * (u - 128) - 0.714 * (v - 128);
                        *(pDRow + b + 1 + a * (FrameRectLineBytes)) = this.LimitValue(0xff, 0, (int)dTmpValue); //G

                        dTmpValue = (double)*(pTRow) + 1.403 * (v - 128);
                        *(pDRow + b + 2 + a * (FrameRectLineBytes)) = this.LimitValue(0xff, 0, (int)dTmpValue); //R

                        if (this.v_IsCalculateStatistics[port, channel])
                        {
                            this.AreaValueB[a2] = *(pDRow + b + a * (FrameRectLineBytes));
                            this.AreaValueG[a2] = *(pDRow + (b + 1) + a * (FrameRectLineBytes));
                            this.AreaValueR[a2] = *(pDRow + (b + 2) + a * (FrameRectLineBytes));
                        }

                        // The second pixel of the pair uses its own Y (byte 2) with the same
                        // shared U and V. It is recorded into the statistics arrays too, unless it
                        // lies past an odd area width.
                        dTmpValue = (double)*(pTRow + 2) + 1.77 * (u - 128);
                        *(pDRow + b + 3 + a * (FrameRectLineBytes)) = this.LimitValue(0xff, 0, (int)dTmpValue); //B
                        dTmpValue = (double)*(pTRow + 2) - 0.344 * (u - 128) - 0.714 * (v - 128);
                        *(pDRow + (b + 4) + a * (FrameRectLineBytes)) = this.LimitValue(0xff, 0, (int)dTmpValue); //G
                        dTmpValue = (double)*(pTRow + 2) + 1.403 * (v - 128);
                        *(pDRow + (b + 5) + a * (FrameRectLineBytes)) = this.LimitValue(0xff, 0, (int)dTmpValue); //R

                        if (this.v_IsCalculateStatistics[port, channel] && b + bitCount < length)
                        {
                            this.AreaValueB[a2 + 1] = *(pDRow + (b + 3) + a * (FrameRectLineBytes));
                            this.AreaValueG[a2 + 1] = *(pDRow + (b + 4) + a * (FrameRectLineBytes));
                            this.AreaValueR[a2 + 1] = *(pDRow + (b + 5) + a * (FrameRectLineBytes));
                        }

                        // Moves past both pixels of the pair, matching the extra b step below.
                        pTRow += 4;
                        b += bitCount;
                    }
                }
                else if (this.v_FrameInfo_ColorFormat[port] == 5)
                {
                    // Format 5 builds each output pixel from four source bytes by masking and
                    // shifting bits of neighbouring bytes.
                    int length = FrameRectWidth * bitCount;
                    for (int b = 0; b < length; b += bitCount)
                    {
                        int a2 = b / bitCount + a * (FrameRectWidth);
                        for (int c = 0; c < 4; c++)
                        {
                            // Copied into the scratch array first so the shifts below work on
                            // plain bytes.
                            this.TmpValue_RTVDS[c] = *(pTRow + c);
                        }
                        *(pDRow + b + a * (FrameRectLineBytes)) = (byte)(((this.TmpValue_RTVDS[3] & 0x3F) << 2) + ((this.TmpValue_RTVDS[2] & 0xF0) >> 6));
                        *(pDRow + (b + 1) + a * (FrameRectLineBytes)) = (byte)(((this.TmpValue_RTVDS[2] & 0x0F) << 4) + ((this.TmpValue_RTVDS[1] & 0xFC) >> 4));
                        *(pDRow + b + (2) + a * (FrameRectLineBytes)) = (byte)(((this.TmpValue_RTVDS[1] & 0x03) << 6) + (this.TmpValue_RTVDS[0] >> 2));
                        if (this.v_IsCalculateStatistics[port, channel])
                        {
                            this.AreaValueB[a2] = *(pDRow + b + a * (FrameRectLineBytes));
                            this.AreaValueG[a2] = *(pDRow + (b + 1) + a * (FrameRectLineBytes));
                            this.AreaValueR[a2] = *(pDRow + (b + 2) + a * (FrameRectLineBytes));
                        }
                        pTRow += 4;
                    }
                }
                else if (this.v_FrameInfo_ColorFormat[port] == 7)
                {
                    // Format 7 carries Y, U and V for every pixel in 3 bytes, so no pairing or
                    // field logic is needed, and the conversion matches format 6's.
                    int length = FrameRectWidth * bitCount;
                    for (int b = 0; b < length; b += bitCount)
                    {
                        int a2 = b / bitCount + a * (FrameRectWidth);
                        // U and V follow Y at bytes 1 and 2.
                        u = *(pTRow + 1);
                        v = *(pTRow + 2);

                        dTmpValue = (double)*(pTRow) + 1.77 * (u - 128);
                        *(pDRow + b + a * (FrameRectLineBytes)) = this.LimitValue(0xff, 0, (int)dTmpValue); //B

                        dTmpValue = (double)*(pTRow) - 0.344 * (u - 128) - 0.714 * (v - 128);
                        *(pDRow + b + 1 + a * (FrameRectLineBytes)) = this.LimitValue(0xff, 0, (int)dTmpValue); //G

                        dTmpValue = (double)*(pTRow) + 1.403 * (v - 128);
                        *(pDRow + b + 2 + a * (FrameRectLineBytes)) = this.LimitValue(0xff, 0, (int)dTmpValue); //R

                        if (this.v_IsCalculateStatistics[port, channel])
                        {
                            this.AreaValueB[a2] = *(pDRow + b + a * (FrameRectLineBytes));
                            this.AreaValueG[a2] = *(pDRow + (b + 1) + a * (FrameRectLineBytes));
                            this.AreaValueR[a2] = *(pDRow + (b + 2) + a * (FrameRectLineBytes));
                        }

                        pTRow += 3;
                    }
                }
                else
                {
                    // Other formats copy bytes straight through. An 8-bit value fills all three
                    // statistics arrays alike, while 16-bit pixels are copied without recording
                    // statistics.
                    int length = FrameRectWidth * bitCount;
                    for (int b = 0; b < length; b += bitCount)
                    {

                        int a2 = b / bitCount + a * (FrameRectWidth);
                        // bitCount equals bytes on this path, so source and output advance in
                        // step.
                        if (bitCount == 1) // 8 bit
                        {
                            *(pDRow + b + a * (FrameRectLineBytes)) = *pTRow++;
                            if (this.v_IsCalculateStatistics[port, channel])
                            {
                                this.AreaValueR[a2] = this.AreaValueG[a2] = this.AreaValueB[a2] = *(pDRow + b + a * (FrameRectLineBytes));
                            }

                        }
                        else if (bitCount == 2) // 16 bit
                        {

                            *(pDRow + b + a * (FrameRectLineBytes)) = *pTRow++;
                            *(pDRow + (b + 1) + a * (FrameRectLineBytes)) = *pTRow++;
                        }
                        else if (bitCount == 3) // 24 bit
                        {

                            *(pDRow + b + a * (FrameRectLineBytes)) = *pTRow++; //B
                            *(pDRow + (b + 1) + a * (FrameRectLineBytes)) = *pTRow++; //G
                            *(pDRow + (b + 2) + a * (FrameRectLineBytes)) = *pTRow++; //R
                            if (this.v_IsCalculateStatistics[port, channel])
                            {
                                this.AreaValueB[a2] = *(pDRow + b + a * (FrameRectLineBytes));
                                this.AreaValueG[a2] = *(pDRow + (b + 1) + a * (FrameRectLineBytes));
                                this.AreaValueR[a2] = *(pDRow + (b + 2) + a * (FrameRectLineBytes));
                            }
                        }
                        else if (bitCount == 4) // 32 bit
                        {

                            *(pDRow + b + a * (FrameRectLineBytes)) = *pTRow++; //B
                            *(pDRow + (b + 1) + a * (FrameRectLineBytes)) = *pTRow++; //G
                            *(pDRow + (b + 2) + a * (FrameRectLineBytes)) = *pTRow++; //R
                            if (this.v_IsCalculateStatistics[port, channel])
                            {
                                this.AreaValueB[a2] = *(pDRow + b + a * (FrameRectLineBytes));
                                this.AreaValueG[a2] = *(pDRow + (b + 1) + a * (FrameRectLineBytes));
                                this.AreaValueR[a2] = *(pDRow + (b + 2) + a * (FrameRectLineBytes));
                            }
                            *(pDRow + (b + 3) + a * (FrameRectLineBytes)) = *pTRow++; //RGB32 data is 4 byte length, one of them is redundant
                        }
                    }
                }
                // Source rows advance by the padded full-frame stride; output rows are addressed
                // through a × FrameRectLineBytes.
                pSRow += FullFrameLineBytes;
            }

            // Calculate statistics every 30 frames
            if (this.v_IsCalculateStatistics[port, channel])
            {

                MainForm mainForm = (MainForm)MainForm.FromHandle(MainForm.MainformHandle);
                // The draw counter belongs to the main form, not to this port or channel.
                if (mainForm.g_nDrawCount % 30 == 0)
                {
                    // Set first so the histogram thread, when one runs, reads the same port.
                    this.g_port = port;
                    this.GetStatistics(this.g_port, this.AreaValueR, this.AreaValueG, this.AreaValueB, ref this.v_StatisticsR, ref this.v_StatisticsG, ref this.v_StatisticsB, ref this.v_StatisticsSD_R, ref this.v_StatisticsSD_G, ref this.v_StatisticsSD_B, this.v_StatisticsArea[this.g_port]);
                }
            }

            // Show Image
            if (this.v_TailoredBmp[port, channel] != null)
            {
                // The previous bitmap is disposed before it is replaced.
                this.v_TailoredBmp[port, channel].Dispose();
            }
            // This Bitmap constructor uses v_TempBuffer directly rather than copying it, so the
            // buffer must stay allocated and unchanged while the bitmap is shown.
            this.v_TailoredBmp[port, channel] = new Bitmap(FrameRectWidth, FrameRectHeight, FrameRectLineBytes, pixelFormat, this.v_TempBuffer[port, channel]);
            // An indexed 8-bit bitmap comes with a default palette, so a 256-step gray ramp is set
            // in its place: entry i becomes (i, i, i).
            if (this.v_FrameInfo_ColorFormat[port] == 0)
            {
                ColorPalette cPalette = this.v_TailoredBmp[port, channel].Palette;

                for (int i = 0; i < cPalette.Entries.Length; i++)
                {
                    cPalette.Entries[i] = Color.FromArgb(0xff, i, i, i);
                }
                this.v_TailoredBmp[port, channel].Palette = cPalette;
            }

            // At magnification 1 the picture box shows the tailored bitmap object itself.
            if (this.v_WidthMagnify[port, channel] == 1 && this.v_HeightMagnify[port, channel] == 1)
            {
                try
                {
                    this.v_FrameBmp[port, channel] = this.v_TailoredBmp[port, channel];
                    this.v_FrameImage[port, channel].Image = this.v_FrameBmp[port, channel];
                }
                catch
                { }
            }
            else
            {
                // Otherwise the area is drawn scaled into a new bitmap, with the cast truncating;
                // for example, 100 × 80 at 2.0 × 1.5 becomes 200 × 120.
                FrameRectWidth = (int)(FrameRectWidth * this.v_WidthMagnify[port, channel]);
                FrameRectHeight = (int)(FrameRectHeight * this.v_HeightMagnify[port, channel]);
                try
                {
                    // Exceptions in this block are caught and dropped, and the method still
                    // returns 0.
                    this.v_FrameBmp[port, channel].Dispose();

                    this.v_FrameBmp[port, channel] = new Bitmap(FrameRectWidth, FrameRectHeight);
                    Graphics g = Graphics.FromImage(this.v_FrameBmp[port, channel]);
                    g.DrawImage(this.v_TailoredBmp[port, channel], new Rectangle(0, 0, FrameRectWidth, FrameRectHeight), new Rectangle(0, 0, this.v_FrameRect[port, channel].Width, this.v_FrameRect[port, channel].Height), GraphicsUnit.Pixel);
                    g.Dispose();

                    this.v_FrameImage[port, channel].Image = this.v_FrameBmp[port, channel];
                }
                catch
                { }
            }

            return 0;
        }

        //Size=>iWidth=-1 for select resolution
        public override int SetConfigParms(IPin pStill, int iWidth, int iHeight, short iColorFormat, short iBPP)
        {
            // Reads the pin's current media type and swaps in the subtype for the colour format.
            // It overwrites width, height and bit count where the arguments are positive, then
            // writes the type back with SetFormat. A failed SetFormat returns -11103.
            AMMediaType mediaType;
            VideoInfoHeader v;

            IAMStreamConfig videoStreamConfig = pStill as IAMStreamConfig;

            videoStreamConfig.GetFormat(out mediaType);
            // Formats 0 and 6 both capture YUY2. Format 5, 7, 8 and any other value keep the pin's
            // current subtype.
            switch (iColorFormat)
            {
                case 4:
                    mediaType.subType = MediaSubType.RGB32;
                    break;
                case 1:
                    mediaType.subType = MediaSubType.RGB24;
                    break;
                case 2:
                    mediaType.subType = MediaSubType.RGB565;
                    break;
                case 3:
                    mediaType.subType = MediaSubType.RGB555;
                    break;
                case 0:
                case 6:
                    mediaType.subType = MediaSubType.YUY2;
                    break;
            }
            try
            {
                v = new VideoInfoHeader();
                // The format block is read as a VideoInfoHeader and rewritten in place through
                // formatPtr.
                Marshal.PtrToStructure(mediaType.formatPtr, v);

                // Zero or negative keeps the current value; this is how BuildGraph's retry with 0
                // × 0 keeps the driver's size.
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

                // false because the existing block must not be released first; it is the same
                // memory being rewritten.
                Marshal.StructureToPtr(v, mediaType.formatPtr, false);
                if (videoStreamConfig.SetFormat(mediaType) != 0)
                {
                    return -11103;
                }

            }
            finally
            {
                // Also runs on the -11103 return, freeing the format block along with the media
                // type.
                DsUtils.FreeAMMediaType(mediaType);
                mediaType = null;
            }
            return 0;
        }

        /// <summary>
        /// Sorts the area's entries of the three arrays in place in descending order, then records
        /// max, min, mean and standard deviation per colour. Index 1 holds the max, 2 the min and 0 the mean. This
        /// reorders the caller's arrays, so the pixel order is lost afterwards. An ArrayLength of 0
        /// throws on the index and the division.
        /// </summary>
        public override void GetStatistics(int port, byte[] AreaValueR, byte[] AreaValueG, byte[] AreaValueB, ref byte[,] StatisticsR, ref byte[,] StatisticsG, ref byte[,] StatisticsB, ref float[] StatisticsSD_R, ref float[] StatisticsSD_G, ref float[] StatisticsSD_B, int ArrayLength)
        {
            // Only the area's ArrayLength entries are sorted; sorting the whole 10 million held the
            // window's thread for seconds on every statistics pass. After the reverse, index
            // ArrayLength−1 is the area's minimum.
            Array.Sort(AreaValueR, 0, ArrayLength);
            Array.Sort(AreaValueG, 0, ArrayLength);
            Array.Sort(AreaValueB, 0, ArrayLength);

            Array.Reverse(AreaValueR, 0, ArrayLength);
            Array.Reverse(AreaValueG, 0, ArrayLength);
            Array.Reverse(AreaValueB, 0, ArrayLength);

            // For example, area values 3, 9, 1 sort to 1, 3, 9 and reverse to 9, 3, 1, so index 0
            // gives 9 and the last index gives 1.
            StatisticsR[port, 2] = AreaValueR[ArrayLength - 1];
            StatisticsR[port, 1] = AreaValueR[0];
            StatisticsG[port, 2] = AreaValueG[ArrayLength - 1];
            StatisticsG[port, 1] = AreaValueG[0];
            StatisticsB[port, 2] = AreaValueB[ArrayLength - 1];
            StatisticsB[port, 1] = AreaValueB[0];

            // Caculate Mean, Standard Deviation
            long SumR = 0, SumG = 0, SumB = 0;

            // The sums are long because an area of 10 million pixels at 255 reaches 2.55 billion,
            // past the int range.
            for (int a = 0; a < ArrayLength; a++)
            {
                SumR += AreaValueR[a];
                SumG += AreaValueG[a];
                SumB += AreaValueB[a];
            }
            // Integer division truncates, so values 1 and 2 give a mean of 1.
            StatisticsR[port, 0] = (byte)(SumR / ArrayLength);
            StatisticsG[port, 0] = (byte)(SumG / ArrayLength);
            StatisticsB[port, 0] = (byte)(SumB / ArrayLength);

            // Standard Deviation

            int tmpR, tmpG, tmpB;
            SumR = SumG = SumB = 0;
            // Deviations are taken from the truncated mean; each square is at most 255² = 65025.
            for (int a = 0; a < ArrayLength; a++)
            {
                tmpR = Math.Abs(AreaValueR[a] - StatisticsR[port, 0]);
                tmpG = Math.Abs(AreaValueG[a] - StatisticsG[port, 0]);
                tmpB = Math.Abs(AreaValueB[a] - StatisticsB[port, 0]);

                SumR += (int)Math.Pow(tmpR, 2);
                SumG += (int)Math.Pow(tmpG, 2);
                SumB += (int)Math.Pow(tmpB, 2);
            }
            // The long division happens before the square root. Values 0, 0, 4, 4 have mean 2,
            // squares summing to 16, variance 4 and deviation 2.
            StatisticsSD_R[port] = (float)Math.Sqrt(SumR / ArrayLength);
            StatisticsSD_G[port] = (float)Math.Sqrt(SumG / ArrayLength);
            StatisticsSD_B[port] = (float)Math.Sqrt(SumB / ArrayLength);
        }

    }

}
