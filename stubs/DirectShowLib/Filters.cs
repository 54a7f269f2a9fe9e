// Stand-in machinery behind the DirectShow stand-in: the capture filters, crossbars and output
// pins of the simulated cards. A new object is made for every bind and pin lookup; all of them
// act on the card's lasting state (Cards.cs).
using System;
using System.Runtime.InteropServices;
using Bt878;
using DirectShowLib;
using Hdv62ProxyLib;

namespace StandIn
{
    // Mono makes objects of ComBase classes proxies: their fields are reachable only from their
    // own methods, so other objects use properties and methods.

    /// <summary>A card's capture filter: its output pin and its picture controls.</summary>
    internal abstract class CaptureFilter : ComBase, IBaseFilter, IAMVideoProcAmp
    {
        protected CaptureFilter(VideoPort port) { Port = port; }

        public VideoPort Port { get; private set; }

        public IPin Pin(string name) { return name == Port.PinName ? new OutputPin(Port) : null; }

        // The cards have no automatic control: the flag passed is ignored and Manual reported.
        public int Get(VideoProcAmpProperty property, out int value, out VideoProcAmpFlags flags)
        {
            ProcAmpControl control;
            flags = VideoProcAmpFlags.Manual;
            value = 0;
            if (!Port.ProcAmp.TryGetValue(property, out control))
            {
                return HR.E_PROP_ID_UNSUPPORTED;
            }
            value = control.Value;
            return HR.S_OK;
        }

        public int Set(VideoProcAmpProperty property, int value, VideoProcAmpFlags flags)
        {
            ProcAmpControl control;
            if (!Port.ProcAmp.TryGetValue(property, out control))
            {
                return HR.E_PROP_ID_UNSUPPORTED;
            }
            if (value < control.Min || value > control.Max)
            {
                return HR.E_INVALIDARG;
            }
            control.Value = value;
            return HR.S_OK;
        }
    }

    internal sealed class Crossbar : ComBase, IBaseFilter, IAMCrossbar
    {
        public Crossbar(VideoPort port) { Port = port; }

        public VideoPort Port { get; private set; }

        /// <summary>The one output (the decoder) takes one of the card's inputs.</summary>
        public int Route(int OutputPinIndex, int InputPinIndex)
        {
            if (OutputPinIndex != 0 || InputPinIndex < 0 || InputPinIndex >= Port.InputCount)
            {
                return HR.E_INVALIDARG;
            }
            Port.Input = InputPinIndex;
            return HR.S_OK;
        }
    }

    internal sealed class OutputPin : ComBase, IPin, IAMStreamConfig
    {
        private readonly VideoPort port;

        public OutputPin(VideoPort port) { this.port = port; }

        /// <summary>Hands out a media type with a new VIDEOINFOHEADER for the pin's format.</summary>
        public int GetFormat(out AMMediaType pmt)
        {
            // Fills in only the subtype and a format block the size of the bitmap header, where a
            // real capture pin's media type also names the major and format types, and its
            // VIDEOINFOHEADER carries rectangles and frame time ahead of the bitmap header.
            VideoInfoHeader header = new VideoInfoHeader();
            pmt = new AMMediaType();
            lock (port)
            {
                pmt.subType = port.SubType;
                header.BmiHeader.Width = port.Width;
                header.BmiHeader.Height = port.Height;
                header.BmiHeader.BitCount = port.BitCount;
            }
            header.BmiHeader.Size = Marshal.SizeOf(typeof(BitmapInfoHeader));
            header.BmiHeader.Planes = 1;
            // BI_RGB for RGB, else the FOURCC the subtype GUID starts with.
            header.BmiHeader.Compression = IsRgb(pmt.subType) ? 0 : BitConverter.ToInt32(pmt.subType.ToByteArray(), 0);
            header.BmiHeader.ImageSize = TestPicture.Stride(pmt.subType, header.BmiHeader.Width) * header.BmiHeader.Height;
            pmt.formatPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(typeof(VideoInfoHeader)));
            Marshal.StructureToPtr(header, pmt.formatPtr, false);
            return HR.S_OK;
        }

        /// <summary>Takes the subtype, size and bit count, if the card can deliver them.</summary>
        public int SetFormat(AMMediaType pmt)
        {
            if (pmt == null || pmt.formatPtr == IntPtr.Zero)
            {
                return HR.E_POINTER;
            }
            // The caller's block is read as this stub's header, so only bitmap fields count: there
            // is no frame time to set, and no major or format type is checked.
            VideoInfoHeader header = (VideoInfoHeader)Marshal.PtrToStructure(pmt.formatPtr, typeof(VideoInfoHeader));
            int width = header.BmiHeader.Width, height = header.BmiHeader.Height;
            if (!port.Supports(pmt.subType) || width <= 0 || height <= 0 || width > port.MaxWidth || height > port.MaxHeight)
            {
                return HR.VFW_E_INVALIDMEDIATYPE;
            }
            lock (port)
            {
                port.SubType = pmt.subType;
                port.Width = width;
                port.Height = height;
                port.BitCount = header.BmiHeader.BitCount;
                port.FormatSet();
            }
            return HR.S_OK;
        }

        private static bool IsRgb(Guid subType)
        {
            return subType == MediaSubType.RGB32 || subType == MediaSubType.RGB24 || subType == MediaSubType.RGB565
                || subType == MediaSubType.RGB555 || subType == MediaSubType.RGB8;
        }
    }

    /// <summary>The capture filter of one Bt878 port: decoder, picture controls and the driver's property set.</summary>
    internal sealed class Bt878Filter : CaptureFilter, IAMAnalogVideoDecoder, IKsPropertySet
    {
        private const int EepromAddress = 0xA0;
        private readonly Bt878Port port;

        public Bt878Filter(Bt878Port port) : base(port) { this.port = port; }

        public int get_TVFormat(out AnalogVideoStandard plAnalogVideoStandard)
        {
            plAnalogVideoStandard = port.Standard;
            return HR.S_OK;
        }

        public int put_TVFormat(AnalogVideoStandard lAnalogVideoStandard)
        {
            if (lAnalogVideoStandard != AnalogVideoStandard.NTSC_M && lAnalogVideoStandard != AnalogVideoStandard.PAL_B)
            {
                return HR.E_INVALIDARG;
            }
            port.Standard = lAnalogVideoStandard;
            return HR.S_OK;
        }

        /// <summary>Locked when the routed input carries a signal.</summary>
        public int get_HorizontalLocked(out bool plLocked)
        {
            plLocked = port.HasSignal;
            return HR.S_OK;
        }

        /// <summary>
        /// The driver's custom set: id 1 GPIO, id 2 I2C. The request is the whole structure at
        /// pPropData, KSPROPERTY header included, and the answer is written back there.
        /// </summary>
        public int Get(Guid guidPropSet, int dwPropID, IntPtr pInstanceData, int cbInstanceData, IntPtr pPropData, int cbPropData, out int pcbReturned)
        {
            pcbReturned = 0;
            if (guidPropSet != Bt878Clsid.PROPSETID_CUSTOMBT848)
            {
                return HR.E_PROP_SET_UNSUPPORTED;
            }
            if (dwPropID == 1 && cbPropData >= Marshal.SizeOf(typeof(KSPROPERTY_CUSTOMBT848_GPIO_S)))
            {
                KSPROPERTY_CUSTOMBT848_GPIO_S gpio = (KSPROPERTY_CUSTOMBT848_GPIO_S)Marshal.PtrToStructure(pPropData, typeof(KSPROPERTY_CUSTOMBT848_GPIO_S));
                int hr = Gpio(gpio);
                Marshal.StructureToPtr(gpio, pPropData, false);
                pcbReturned = Marshal.SizeOf(gpio);
                return hr;
            }
            if (dwPropID == 2 && cbPropData >= Marshal.SizeOf(typeof(KSPROPERTY_CUSTOMBT848_I2C_S)))
            {
                KSPROPERTY_CUSTOMBT848_I2C_S i2c = (KSPROPERTY_CUSTOMBT848_I2C_S)Marshal.PtrToStructure(pPropData, typeof(KSPROPERTY_CUSTOMBT848_I2C_S));
                int hr = I2c(i2c);
                Marshal.StructureToPtr(i2c, pPropData, false);
                pcbReturned = Marshal.SizeOf(i2c);
                return hr;
            }
            return dwPropID == 1 || dwPropID == 2 ? HR.E_INVALIDARG : HR.E_PROP_ID_UNSUPPORTED;
        }

        /// <summary>Operation 4 writes lines dwFromBit..dwToBit, 0x10000004 reads them into dwValue.</summary>
        private int Gpio(KSPROPERTY_CUSTOMBT848_GPIO_S gpio)
        {
            if (gpio.dwFromBit < 0 || gpio.dwToBit > 23 || gpio.dwFromBit > gpio.dwToBit)
            {
                return HR.E_INVALIDARG;
            }
            int mask = ((1 << (gpio.dwToBit - gpio.dwFromBit + 1)) - 1) << gpio.dwFromBit;
            switch (gpio.dwOperation)
            {
                case 4:
                    port.Gpio = (port.Gpio & ~mask) | ((gpio.dwValue << gpio.dwFromBit) & mask);
                    return HR.S_OK;
                case 0x10000004:
                    gpio.dwValue = (port.GpioIn() & mask) >> gpio.dwFromBit;
                    return HR.S_OK;
            }
            return HR.E_INVALIDARG;
        }

        /// <summary>
        /// The I2C bus with the card's EEPROM at 0xA0. 0x11000001 sets the bus up at dwFreq;
        /// 0x11000003 sends ucOutBuf[0] (the offset) and writes ucOutBuf[1..dwOutLen-1] there;
        /// 0x11000006 sends ucInBuf[0] and reads dwInLen bytes into ucInBuf[1..].
        /// </summary>
        private int I2c(KSPROPERTY_CUSTOMBT848_I2C_S i2c)
        {
            if (i2c.dwOperation == 0x11000001)
            {
                if (i2c.dwFreq <= 0)
                {
                    return HR.E_INVALIDARG;
                }
                port.I2cFrequency = i2c.dwFreq;
                return HR.S_OK;
            }
            if (i2c.dwOperation != 0x11000003 && i2c.dwOperation != 0x11000006)
            {
                return HR.E_INVALIDARG;
            }
            // Nothing moves on a bus not set up, and no device but the EEPROM answers.
            if (port.I2cFrequency == 0 || i2c.ucAddress != EepromAddress)
            {
                return HR.E_FAIL;
            }
            byte[] eeprom = port.Card.Eeprom;
            if (i2c.dwOperation == 0x11000003)
            {
                if (i2c.dwOutLen < 1 || i2c.dwOutLen > i2c.ucOutBuf.Length)
                {
                    return HR.E_INVALIDARG;
                }
                for (int i = 1; i < i2c.dwOutLen; i++)
                {
                    eeprom[(i2c.ucOutBuf[0] + i - 1) & 0xFF] = i2c.ucOutBuf[i];
                }
                return HR.S_OK;
            }
            if (i2c.dwInLen < 0 || i2c.dwInLen >= i2c.ucInBuf.Length)
            {
                return HR.E_INVALIDARG;
            }
            for (int i = 0; i < i2c.dwInLen; i++)
            {
                i2c.ucInBuf[1 + i] = eeprom[(i2c.ucInBuf[0] + i) & 0xFF];
            }
            return HR.S_OK;
        }
    }

    /// <summary>The HDV62 capture filter with the card's custom interfaces.</summary>
    internal sealed class Hdv62Filter : CaptureFilter, IVideoFormat, IAdvance, ICardInfo
    {
        private const int DioPins = 4;
        private readonly Hdv62Card card;

        public Hdv62Filter(Hdv62Card card) : base(card) { this.card = card; }

        private static int Flag(uint value, ref uint field)
        {
            if (value > 1)
            {
                return HR.E_INVALIDARG;
            }
            field = value;
            return HR.S_OK;
        }

        private static int Read(uint value, ref uint result)
        {
            result = value;
            return HR.S_OK;
        }

        // IVideoFormat

        /// <summary>The timing codes of the routed input (0-6 RGB, 0-10 YPbPr, 0-36 HDMI); a new timing ends the crop.</summary>
        public int WriteSensorFormat(uint Format)
        {
            if (Format > Hdv62Card.LastFormat[card.Input])
            {
                return HR.E_INVALIDARG;
            }
            card.SensorFormat = Format;
            card.Crop = new RECT();
            return HR.S_OK;
        }

        public int ReadSensorFormat(ref uint Format) { return Read(card.SensorFormat, ref Format); }

        public int WriteHDelay(int HDelay)
        {
            if (HDelay < -3 || HDelay > 3)
            {
                return HR.E_INVALIDARG;
            }
            card.HDelay = HDelay;
            return HR.S_OK;
        }

        public int ReadHDelay(ref int HDelay)
        {
            HDelay = card.HDelay;
            return HR.S_OK;
        }

        public int WriteCropping(RECT Rect)
        {
            if (Rect.left < 0 || Rect.top < 0 || Rect.right <= Rect.left || Rect.bottom <= Rect.top
                || Rect.right > card.SensorWidth || Rect.bottom > card.SensorHeight)
            {
                return HR.E_INVALIDARG;
            }
            card.Crop = Rect;
            return HR.S_OK;
        }

        /// <summary>The crop, or the whole picture while none is set.</summary>
        public int ReadCropping(ref RECT Rect)
        {
            if (card.Cropped)
            {
                Rect = card.Crop;
            }
            else
            {
                Rect = new RECT { left = 0, top = 0, right = card.SensorWidth, bottom = card.SensorHeight };
            }
            return HR.S_OK;
        }

        // IAdvance

        public int WriteRegister(uint RegNum, uint RegValue)
        {
            card.Registers[RegNum] = RegValue;
            return HR.S_OK;
        }

        public int ReadRegister(uint RegNum, ref uint RegValue)
        {
            uint value;
            card.Registers.TryGetValue(RegNum, out value);
            return Read(value, ref RegValue);
        }

        public int I2C_WriteRegister(uint DevAddr, uint RegAddr, uint RegValue)
        {
            if (DevAddr > 0xFF || RegAddr > 0xFF || RegValue > 0xFF)
            {
                return HR.E_INVALIDARG;
            }
            card.I2c[DevAddr << 8 | RegAddr] = RegValue;
            return HR.S_OK;
        }

        public int I2C_ReadRegister(uint DevAddr, uint RegAddr, ref uint RegValue)
        {
            uint value;
            if (DevAddr > 0xFF || RegAddr > 0xFF)
            {
                return HR.E_INVALIDARG;
            }
            card.I2c.TryGetValue(DevAddr << 8 | RegAddr, out value);
            return Read(value, ref RegValue);
        }

        /// <summary>Pins StartPin..StopPin of the 4 outputs take the low bits of Value.</summary>
        public int DIO_WritePins(uint StartPin, uint StopPin, uint Value)
        {
            if (StartPin > StopPin || StopPin >= DioPins)
            {
                return HR.E_INVALIDARG;
            }
            uint mask = ((1u << (int)(StopPin - StartPin + 1)) - 1) << (int)StartPin;
            card.DigitalOut = (card.DigitalOut & ~mask) | ((Value << (int)StartPin) & mask);
            return HR.S_OK;
        }

        /// <summary>The 4 inputs, wired on the simulated card to the 4 outputs (a loopback).</summary>
        public int DIO_ReadPins(uint StartPin, uint StopPin, ref uint Value)
        {
            return DIO_ReadDOs(StartPin, StopPin, ref Value);
        }

        public int DIO_ReadDOs(uint StartPin, uint StopPin, ref uint Value)
        {
            if (StartPin > StopPin || StopPin >= DioPins)
            {
                return HR.E_INVALIDARG;
            }
            return Read((card.DigitalOut >> (int)StartPin) & ((1u << (int)(StopPin - StartPin + 1)) - 1), ref Value);
        }

        public int DIO_EnableInterrupt()
        {
            card.DioInterrupt = true;
            return HR.S_OK;
        }

        public int DIO_DisableInterrupt()
        {
            card.DioInterrupt = false;
            return HR.S_OK;
        }

        public int TriggerIn_WriteMode(uint Mode) { return Flag(Mode, ref card.TriggerInMode); }

        public int TriggerIn_ReadMode(ref uint Mode) { return Read(card.TriggerInMode, ref Mode); }

        public int TriggerIn_WritePolarity(uint Polarity) { return Flag(Polarity, ref card.TriggerInPolarity); }

        public int TriggerIn_ReadPolarity(ref uint Polarity) { return Read(card.TriggerInPolarity, ref Polarity); }

        /// <summary>Lets one frame through while the trigger input is enabled.</summary>
        public int TriggerIn_SoftwareTrigger()
        {
            if (card.TriggerInMode == 1)
            {
                System.Threading.Interlocked.Increment(ref card.PendingTriggers);
            }
            return HR.S_OK;
        }

        public int TriggerOut_WritePolarity(uint Polarity) { return Flag(Polarity, ref card.TriggerOutPolarity); }

        public int TriggerOut_ReadPolarity(ref uint Polarity) { return Read(card.TriggerOutPolarity, ref Polarity); }

        public int TriggerOut_WritePulseWidth(uint PulseWidth)
        {
            if (PulseWidth > 65535)
            {
                return HR.E_INVALIDARG;
            }
            card.TriggerOutPulseWidth = PulseWidth;
            return HR.S_OK;
        }

        public int TriggerOut_ReadPulseWidth(ref uint PulseWidth) { return Read(card.TriggerOutPulseWidth, ref PulseWidth); }

        public int TriggerOut_OnePulseOut()
        {
            card.PulsesOut++;
            return HR.S_OK;
        }

        public int EDID_WriteWriteProtection(uint Protection) { return Flag(Protection, ref card.EdidProtection); }

        public int EDID_ReadWriteProtection(ref uint Protection) { return Read(card.EdidProtection, ref Protection); }

        /// <summary>Needs access permission and write protection off.</summary>
        public int EDID_WriteRom(uint Offset, uint Value)
        {
            if (Offset > 255 || Value > 255)
            {
                return HR.E_INVALIDARG;
            }
            if (card.EdidAccess == 0 || card.EdidProtection == 1)
            {
                return HR.E_ACCESSDENIED;
            }
            card.Edid[Offset] = (byte)Value;
            return HR.S_OK;
        }

        /// <summary>Needs access permission.</summary>
        public int EDID_ReadRom(uint Offset, ref uint Value)
        {
            if (Offset > 255)
            {
                return HR.E_INVALIDARG;
            }
            if (card.EdidAccess == 0)
            {
                return HR.E_ACCESSDENIED;
            }
            return Read(card.Edid[Offset], ref Value);
        }

        public int EDID_WriteReadyStatus(uint Status) { return Flag(Status, ref card.EdidReady); }

        public int EDID_ReadReadyStatus(ref uint Status) { return Read(card.EdidReady, ref Status); }

        public int EDID_WriteAccessPermission(uint Permission) { return Flag(Permission, ref card.EdidAccess); }

        public int EDID_ReadAccessPermission(ref uint Permission) { return Read(card.EdidAccess, ref Permission); }

        // ICardInfo: hardware 1/62 (version 1, device 0x62), firmware of 2011/5/9 3:27:45, driver 1.0.2.4.

        public int GetHardwareVersion(ref uint Version) { return Read(0x00010062, ref Version); }

        public int GetFirmwareVersion(ref uint Version) { return Read(0xB5932745, ref Version); }

        public int GetDriverVersion(ref uint Version) { return Read(0x01000204, ref Version); }

        public int GetCardID(ref uint CardID) { return Read((uint)card.CardId, ref CardID); }
    }
}
