// Stand-in machinery behind the DirectShow stand-in: the COM base class of its objects (and the
// mapping that lets Mono find the COM stand-in), and the simulated capture cards (one Bt878 card
// of 4 ports, one HDV62 card), whose state outlives every filter object the program binds and
// releases.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading;
using DirectShowLib;
using Hdv62ProxyLib;

// The tests use the simulated cards as their fixture (for example, to take an input's signal away).
[assembly: InternalsVisibleTo("ViewCreatorPro.Tests")]

namespace StandIn
{
    /// <summary>
    /// Base of every object the program hands to Marshal.ReleaseComObject. Mono creates a class
    /// derived from a [ComImport] class as a COM object (through the ole32.dll stand-in), so the
    /// release succeeds; the object itself stays an ordinary managed one.
    /// </summary>
    [ComImport, Guid("3f0c2a51-6d7e-4b89-a1c2-5e4f6a7b8c9d")]
    public class ComBase { }

    /// <summary>
    /// Mono looks for ole32.dll, which its COM support imports, only beside its own class library
    /// and in the system folders. The COM stand-in lies beside this assembly, so that name is
    /// mapped onto it before the first object is made.
    /// </summary>
    internal static class ComRuntime
    {
        private static bool mapped;

        [DllImport("__Internal")]
        private static extern void mono_dllmap_insert(IntPtr assembly, string dll, string func, string targetDll, string targetFunc);

        public static void Map()
        {
            if (!mapped && Type.GetType("Mono.Runtime") != null)
            {
                mono_dllmap_insert(IntPtr.Zero, "ole32.dll", null, Path.Combine(Path.GetDirectoryName(typeof(ComBase).Assembly.Location), "ole32.dll"), null);
            }
            mapped = true;
        }
    }

    internal static class HR
    {
        public const int S_OK = 0;
        public const int E_FAIL = unchecked((int)0x80004005);
        public const int E_POINTER = unchecked((int)0x80004003);
        public const int E_UNEXPECTED = unchecked((int)0x8000FFFF);
        public const int E_INVALIDARG = unchecked((int)0x80070057);
        public const int E_ACCESSDENIED = unchecked((int)0x80070005);
        public const int E_PROP_ID_UNSUPPORTED = unchecked((int)0x80070490);
        public const int E_PROP_SET_UNSUPPORTED = unchecked((int)0x80070492);
        public const int VFW_E_INVALIDMEDIATYPE = unchecked((int)0x80040200);
        public const int VFW_E_CANNOT_CONNECT = unchecked((int)0x80040217);
        public const int VFW_E_NOT_IN_GRAPH = unchecked((int)0x8004025F);
        public const int VFW_S_NOPREVIEWPIN = 0x0004027E;
    }

    /// <summary>The cards present, created once per process in the order the device list shows them.</summary>
    internal static class Cards
    {
        public static readonly Bt878Card[] Bt878 = { new Bt878Card(4) };
        public static readonly Hdv62Card[] Hdv62 = { new Hdv62Card(0) };
    }

    /// <summary>One value of IAMVideoProcAmp with its range.</summary>
    internal sealed class ProcAmpControl
    {
        public readonly int Min, Max;
        public int Value;

        public ProcAmpControl(int min, int max, int value) { Min = min; Max = max; Value = value; }
    }

    /// <summary>
    /// One capture input of a card, what its capture filter, crossbar and output pin act on: the
    /// routed input, the pin's format, the picture controls and the frame buffers.
    /// </summary>
    internal abstract class VideoPort
    {
        public readonly int Index;
        public readonly int InputCount;
        public readonly string PinName;
        public readonly int MaxWidth, MaxHeight;
        public readonly Dictionary<VideoProcAmpProperty, ProcAmpControl> ProcAmp = new Dictionary<VideoProcAmpProperty, ProcAmpControl>();
        public int Input;
        public long Frames;
        public readonly Stopwatch Clock = Stopwatch.StartNew();

        // The output pin's format as last set; read and written under lock (this).
        public Guid SubType = MediaSubType.RGB24;
        public int Width, Height;
        public short BitCount = 24;

        // Two frame buffers of the largest size, used in turn and never freed: a frame stays
        // valid until the next one is written, and a late reader never meets freed memory.
        private readonly IntPtr[] buffers = new IntPtr[2];

        protected VideoPort(int index, int inputs, string pinName, int maxWidth, int maxHeight, int width, int height)
        {
            Index = index;
            InputCount = inputs;
            PinName = pinName;
            MaxWidth = maxWidth;
            MaxHeight = maxHeight;
            Width = width;
            Height = height;
        }

        public abstract bool Supports(Guid subType);

        /// <summary>Rows are delivered top row first for this subtype (else bottom row first).</summary>
        public virtual bool TopDown(Guid subType) { return false; }

        public abstract double FrameRate { get; }

        public virtual bool HasSignal { get { return true; } }

        /// <summary>False while the card waits for a trigger before the next frame.</summary>
        public virtual bool Triggered() { return true; }

        /// <summary>The picture controls as a transform of Y and of the colour difference.</summary>
        public abstract void Transform(out double gain, out double offset, out double hue, out double saturation, out double uShift, out double vShift);

        /// <summary>The size of the scene the frame is cut from, and where the frame starts in it.</summary>
        public virtual void View(int width, int height, out int sceneWidth, out int sceneHeight, out int left, out int top)
        {
            sceneWidth = width;
            sceneHeight = height;
            left = 0;
            top = 0;
        }

        public virtual void FormatSet() { }

        public int Value(VideoProcAmpProperty property) { return ProcAmp[property].Value; }

        /// <summary>Writes the next frame in the pin's format and returns it with its length.</summary>
        public IntPtr NextFrame(out int length)
        {
            Guid subType;
            int width, height;
            lock (this)
            {
                subType = SubType;
                width = Width;
                height = Height;
            }
            long frame = Frames++;
            IntPtr buffer = buffers[frame & 1];
            if (buffer == IntPtr.Zero)
            {
                buffer = buffers[frame & 1] = Marshal.AllocHGlobal(MaxWidth * MaxHeight * 4);
            }
            length = TestPicture.Render(this, subType, width, height, frame, buffer);
            return buffer;
        }
    }

    internal sealed class Bt878Card
    {
        public readonly byte[] Eeprom = new byte[256];
        public readonly Bt878Port[] Ports;

        public Bt878Card(int ports)
        {
            for (int i = 0; i < Eeprom.Length; i++)
            {
                Eeprom[i] = 0xFF;
            }
            // The board's identity: 0x81 the card id (4, an RTV-44), 0x82 the number of ports.
            Eeprom[0x81] = 4;
            Eeprom[0x82] = (byte)ports;
            Ports = new Bt878Port[ports];
            for (int i = 0; i < ports; i++)
            {
                Ports[i] = new Bt878Port(this, i);
            }
        }
    }

    /// <summary>One Bt878 decoder of the card: 4 composite inputs behind its crossbar.</summary>
    internal sealed class Bt878Port : VideoPort
    {
        public readonly Bt878Card Card;
        public AnalogVideoStandard Standard = AnalogVideoStandard.NTSC_M;
        public readonly bool[] Signal = { true, true, true, true };
        public int I2cFrequency;
        public int Gpio;

        public Bt878Port(Bt878Card card, int index)
            : base(index, 4, "Preview", 768, 576, 640, 480)
        {
            Card = card;
            ProcAmp[VideoProcAmpProperty.Brightness] = new ProcAmpControl(-4625, 4589, 750);
            ProcAmp[VideoProcAmpProperty.Contrast] = new ProcAmpControl(0, 237, 100);
            ProcAmp[VideoProcAmpProperty.Hue] = new ProcAmpControl(-9000, 8930, 0);
            ProcAmp[VideoProcAmpProperty.Saturation] = new ProcAmpControl(0, 202, 100);
            ProcAmp[VideoProcAmpProperty.WhiteBalance] = new ProcAmpControl(-100, 100, 0);
            ProcAmp[VideoProcAmpProperty.ColorEnable] = new ProcAmpControl(0, 1, 1);
        }

        public override bool Supports(Guid subType)
        {
            return subType == MediaSubType.RGB32 || subType == MediaSubType.RGB24 || subType == MediaSubType.RGB565
                || subType == MediaSubType.RGB555 || subType == MediaSubType.YUY2;
        }

        public override bool TopDown(Guid subType) { return subType == MediaSubType.YUY2; }

        public override double FrameRate { get { return Standard == AnalogVideoStandard.PAL_B ? 25 : 29.97; } }

        public override bool HasSignal { get { return Signal[Input]; } }

        public override void Transform(out double gain, out double offset, out double hue, out double saturation, out double uShift, out double vShift)
        {
            gain = Value(VideoProcAmpProperty.Contrast) / 100.0;
            offset = (Value(VideoProcAmpProperty.Brightness) - 750) / 36.0;
            hue = Value(VideoProcAmpProperty.Hue) / 100.0;
            saturation = Value(VideoProcAmpProperty.ColorEnable) == 0 ? 0 : Value(VideoProcAmpProperty.Saturation) / 100.0;
            vShift = Value(VideoProcAmpProperty.WhiteBalance) / 4.0;
            uShift = -vShift;
        }

        /// <summary>
        /// The GPIO lines as read: the outputs as written, except input line 8, which the card
        /// wires to output line 6 through an inverter (a loopback for testing the lines).
        /// </summary>
        public int GpioIn()
        {
            return (Gpio & ~(1 << 8)) | ((~Gpio >> 6 & 1) << 8);
        }
    }

    /// <summary>The HDV62 card: one port, inputs 0 RGB, 1 YPbPr, 2 HDMI, and its custom controls.</summary>
    internal sealed class Hdv62Card : VideoPort
    {
        public static readonly uint[] LastFormat = { 6, 10, 36 };

        public readonly int CardId;
        public uint SensorFormat;
        public int HDelay;
        public RECT Crop;
        public int SensorWidth = 1280, SensorHeight = 720;
        public readonly byte[] Edid = new byte[256];
        public uint EdidProtection = 1, EdidReady = 1, EdidAccess;
        public uint TriggerInMode, TriggerInPolarity, TriggerOutPolarity, TriggerOutPulseWidth;
        public int PendingTriggers, PulsesOut;
        public readonly Dictionary<uint, uint> Registers = new Dictionary<uint, uint>();
        public readonly Dictionary<uint, uint> I2c = new Dictionary<uint, uint>();
        public uint DigitalOut;
        public bool DioInterrupt;

        public Hdv62Card(int cardId)
            : base(0, 3, "Capture", 1920, 1200, 1280, 720)
        {
            CardId = cardId;
            Input = 1;
            ProcAmp[VideoProcAmpProperty.Contrast] = new ProcAmpControl(0, 255, 128);
            ProcAmp[VideoProcAmpProperty.Hue] = new ProcAmpControl(-128, 127, 0);
            ProcAmp[VideoProcAmpProperty.Saturation] = new ProcAmpControl(0, 255, 128);

            // The EDID ROM comes with a base block (header, maker "FEN", product 0x62, EDID 1.3,
            // checksum); the rest is unprogrammed.
            byte[] block = { 0, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0, 0x18, 0xAE, 0x62, 0, 0, 0, 0, 0, 1, 21, 1, 3 };
            block.CopyTo(Edid, 0);
            for (int i = 128; i < 256; i++)
            {
                Edid[i] = 0xFF;
            }
            int sum = 0;
            for (int i = 0; i < 127; i++)
            {
                sum += Edid[i];
            }
            Edid[127] = (byte)(-sum & 0xFF);
        }

        public bool Cropped { get { return Crop.right > Crop.left; } }

        public override bool Supports(Guid subType)
        {
            return subType == MediaSubType.RGB32 || subType == MediaSubType.RGB24 || subType == MediaSubType.RGB565
                || subType == MediaSubType.RGB555 || subType == MediaSubType.RGB8 || subType == MediaSubType.YUY2
                || subType == Hdv62MediaSubType.BGR30 || subType == Hdv62MediaSubType.YUV8 || subType == Hdv62MediaSubType.YU10;
        }

        // Large frames come at half rate, which keeps the generator and the program's drawing light.
        public override double FrameRate { get { return Width * Height > 1280 * 720 ? 15 : 30; } }

        /// <summary>With the trigger input enabled, each trigger lets exactly one frame through.</summary>
        public override bool Triggered()
        {
            if (TriggerInMode == 0)
            {
                return true;
            }
            if (Interlocked.Decrement(ref PendingTriggers) >= 0)
            {
                return true;
            }
            Interlocked.Increment(ref PendingTriggers);
            return false;
        }

        public override void Transform(out double gain, out double offset, out double hue, out double saturation, out double uShift, out double vShift)
        {
            gain = Value(VideoProcAmpProperty.Contrast) / 128.0;
            offset = 0;
            hue = Value(VideoProcAmpProperty.Hue) * 180.0 / 128.0;
            saturation = Value(VideoProcAmpProperty.Saturation) / 128.0;
            uShift = vShift = 0;
        }

        /// <summary>
        /// The frame is the crop of the input's picture when a crop is set; the H delay shifts the
        /// sampling 4 pixels per step.
        /// </summary>
        public override void View(int width, int height, out int sceneWidth, out int sceneHeight, out int left, out int top)
        {
            sceneWidth = Cropped ? SensorWidth : width;
            sceneHeight = Cropped ? SensorHeight : height;
            left = (Cropped ? Crop.left : 0) + HDelay * 4;
            top = Cropped ? Crop.top : 0;
        }

        /// <summary>Without a crop, the pin's size is the size of the input's picture.</summary>
        public override void FormatSet()
        {
            if (!Cropped)
            {
                SensorWidth = Width;
                SensorHeight = Height;
            }
        }
    }
}
