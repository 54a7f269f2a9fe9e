// Stand-in for DirectShowLib, the .NET wrapper of DirectShow: the types, interfaces and constants
// the program uses, with the simulated capture cards behind them.
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace DirectShowLib
{
    public enum PinDirection { Input = 0, Output = 1 }

    public enum VideoProcAmpProperty { Brightness = 0, Contrast = 1, Hue = 2, Saturation = 3, ColorEnable = 6, WhiteBalance = 7 }

    [Flags]
    public enum VideoProcAmpFlags { None = 0, Auto = 1, Manual = 2 }

    public enum AnalogVideoStandard { None = 0, NTSC_M = 0x1, PAL_B = 0x10 }

    public static class MediaType
    {
        public static readonly Guid Video = new Guid("73646976-0000-0010-8000-00AA00389B71");
    }

    public static class MediaSubType
    {
        public static readonly Guid RGB8 = new Guid("e436eb7a-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid RGB565 = new Guid("e436eb7b-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid RGB555 = new Guid("e436eb7c-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid RGB24 = new Guid("e436eb7d-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid RGB32 = new Guid("e436eb7e-524f-11ce-9f53-0020af0ba770");
        public static readonly Guid YUY2 = new Guid("32595559-0000-0010-8000-00AA00389B71");
    }

    public static class PinCategory
    {
        public static readonly Guid Preview = new Guid("fb6c4282-0353-11d1-905f-0000c0cc16ba");
    }

    public static class FilterCategory
    {
        public static readonly Guid AMKSCapture = new Guid("65e8773d-8f56-11d0-a3b9-00a0c9223196");
        public static readonly Guid AMKSCrossbar = new Guid("a799a801-a46d-11d0-a18c-00a02401dcd4");
        public static readonly Guid VideoCompressorCategory = new Guid("33d9a760-90c8-11d0-bd43-00a0c911ce86");
    }

    public class DsGuid
    {
        private readonly Guid guid;

        public DsGuid(Guid g) { guid = g; }

        public static DsGuid FromGuid(Guid g) { return new DsGuid(g); }

        public static implicit operator DsGuid(Guid g) { return new DsGuid(g); }

        public Guid ToGuid() { return guid; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct BitmapInfoHeader
    {
        public int Size;
        public int Width;
        public int Height;
        public short Planes;
        public short BitCount;
        public int Compression;
        public int ImageSize;
        public int XPelsPerMeter;
        public int YPelsPerMeter;
        public int ClrUsed;
        public int ClrImportant;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public BitmapInfoHeader BmiHeader;
    }

    public class AMMediaType
    {
        public Guid subType;
        public IntPtr formatPtr;
    }

    public interface IPin { }
    public interface IBaseFilter { }
    public interface IMediaSample { }
    public interface IVideoWindow { }

    public interface ISampleGrabberCB
    {
        int SampleCB(double SampleTime, IMediaSample pSample);
        int BufferCB(double SampleTime, IntPtr pBuffer, int BufferLen);
    }

    public interface ISampleGrabber
    {
        int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback);
    }

    public interface IKsPropertySet
    {
        int Get(Guid guidPropSet, int dwPropID, IntPtr pInstanceData, int cbInstanceData, IntPtr pPropData, int cbPropData, out int pcbReturned);
    }

    public interface IMediaControl
    {
        int Run();
        int Pause();
        int Stop();
        int StopWhenReady();
    }

    public interface IGraphBuilder
    {
        int AddFilter(IBaseFilter pFilter, string pName);
        int RemoveFilter(IBaseFilter pFilter);
        int Connect(IPin ppinOut, IPin ppinIn);
    }

    public interface ICaptureGraphBuilder2
    {
        int SetFiltergraph(IGraphBuilder pfg);
        int RenderStream(DsGuid PinCategory, DsGuid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer);
    }

    public interface IAMCrossbar
    {
        int Route(int OutputPinIndex, int InputPinIndex);
    }

    public interface IAMStreamConfig
    {
        int GetFormat(out AMMediaType pmt);
        int SetFormat(AMMediaType pmt);
    }

    public interface IAMVideoProcAmp
    {
        int Get(VideoProcAmpProperty Property, out int lValue, out VideoProcAmpFlags Flags);
        int Set(VideoProcAmpProperty Property, int lValue, VideoProcAmpFlags Flags);
    }

    public interface IAMAnalogVideoDecoder
    {
        int get_TVFormat(out AnalogVideoStandard plAnalogVideoStandard);
        int put_TVFormat(AnalogVideoStandard lAnalogVideoStandard);
        int get_HorizontalLocked(out bool plLocked);
    }

    public interface IFileSinkFilter
    {
        int SetFileName(string pszFileName, AMMediaType pmt);
    }

    public class FilterGraph { }
    public class CaptureGraphBuilder2 { }
    public class SampleGrabber { }
    public class NullRenderer { }
    public class AviDest { }
    public class FileWriter { }
    public class DsROTEntry { }

    public static class DsUtils
    {
        public static void FreeAMMediaType(AMMediaType mt)
        {
            if (mt.formatPtr != IntPtr.Zero)
            {
                Marshal.FreeCoTaskMem(mt.formatPtr);
                mt.formatPtr = IntPtr.Zero;
            }
        }
    }

    public static class DsFindPin
    {
        public static IPin ByName(IBaseFilter vSource, string vPinName) { return null; }

        public static IPin ByDirection(IBaseFilter vSource, PinDirection vDir, int iIndex) { return null; }
    }

    public class DsDevice
    {
        public string Name;
        public IMoniker Mon;

        public static DsDevice[] GetDevicesOfCat(Guid FilterCategory) { return new DsDevice[0]; }
    }
}
