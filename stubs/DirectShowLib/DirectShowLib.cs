// Stand-in for DirectShowLib, the .NET wrapper of DirectShow: the types, interfaces and constants
// the program uses, the graph objects that run a capture stream, and the device list of the
// simulated capture cards (Cards.cs) behind them.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using StandIn;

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

    /// <summary>
    /// Only the bitmap header is declared, unlike DirectShowLib's VideoInfoHeader, which puts
    /// SrcRect, TargetRect, BitRate, BitErrorRate and AvgTimePerFrame ahead of it, so a marshalled
    /// block here starts at the bitmap header and is that header's size alone.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class VideoInfoHeader
    {
        public BitmapInfoHeader BmiHeader;
    }

    /// <summary>
    /// Carries only the subtype and the format block, unlike DirectShowLib's AMMediaType, which
    /// also holds majorType, formatType, formatSize and the sample fields.
    /// </summary>
    public class AMMediaType
    {
        public Guid subType;
        public IntPtr formatPtr;
    }

    public interface IPin { }

    // The program binds devices with this interface's IID, so it carries DirectShow's.
    [Guid("56a86895-0ad4-11ce-b03a-0020af0ba770")]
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

    /// <summary>
    /// A filter graph: records its filters and connections, and when run, streams the frames of
    /// the capture filter that RenderStream joined to a sample grabber, on a thread of its own.
    /// </summary>
    public class FilterGraph : ComBase, IGraphBuilder, IMediaControl, IVideoWindow
    {
        private readonly List<IBaseFilter> filters = new List<IBaseFilter>();
        private readonly List<IPin[]> connections = new List<IPin[]>();
        private readonly ManualResetEvent halt = new ManualResetEvent(false);
        private Thread thread;
        private CaptureFilter source;
        private SampleGrabber grabber;

        internal bool Holds(object filter) { return filter == null || filters.Contains(filter as IBaseFilter); }

        /// <summary>Records the stream to run: the capture filter's frames go to the grabber.</summary>
        internal void Stream(CaptureFilter filter, SampleGrabber target)
        {
            source = filter;
            grabber = target;
        }

        public int AddFilter(IBaseFilter pFilter, string pName)
        {
            if (pFilter == null)
            {
                return HR.E_POINTER;
            }
            if (!filters.Contains(pFilter))
            {
                filters.Add(pFilter);
            }
            return HR.S_OK;
        }

        public int RemoveFilter(IBaseFilter pFilter)
        {
            if (!filters.Remove(pFilter))
            {
                return HR.VFW_E_NOT_IN_GRAPH;
            }
            if (pFilter == source || pFilter == grabber)
            {
                Halt();
                Stream(null, null);
            }
            return HR.S_OK;
        }

        /// <summary>
        /// Only records the pair, unlike DirectShow's Connect: no media type is negotiated, no
        /// filter is inserted, and the pins need not belong to filters in the graph.
        /// </summary>
        public int Connect(IPin ppinOut, IPin ppinIn)
        {
            if (ppinOut == null || ppinIn == null)
            {
                return HR.E_POINTER;
            }
            connections.Add(new IPin[] { ppinOut, ppinIn });
            return HR.S_OK;
        }

        public int Run()
        {
            if (thread == null && source != null && grabber != null)
            {
                halt.Reset();
                thread = new Thread(Deliver) { IsBackground = true, Name = "Capture stream" };
                thread.Start();
            }
            return HR.S_OK;
        }

        /// <summary>
        /// Pause stops the stream thread just as Stop does, and StopWhenReady below does the same,
        /// unlike DirectShow, where a paused graph stays cued and can resume.
        /// </summary>
        public int Pause()
        {
            Halt();
            return HR.S_OK;
        }

        public int Stop()
        {
            Halt();
            return HR.S_OK;
        }

        public int StopWhenReady()
        {
            Halt();
            return HR.S_OK;
        }

        private void Halt()
        {
            if (thread != null)
            {
                halt.Set();
                thread.Join();
                thread = null;
            }
        }

        /// <summary>
        /// Delivers a frame at each tick of the card's frame clock until halted, so restarts keep
        /// the card's rate and a late frame is dropped rather than caught up.
        /// </summary>
        private void Deliver()
        {
            VideoPort port = source.Port;
            double last = double.MinValue;
            while (true)
            {
                double period = 1 / port.FrameRate, now = port.Clock.Elapsed.TotalSeconds;
                double due = (Math.Floor(Math.Max(now, last + period / 2) / period) + 1) * period;
                if (halt.WaitOne((int)Math.Ceiling((due - now) * 1000)))
                {
                    return;
                }
                last = due;
                if (port.Triggered())
                {
                    int length;
                    IntPtr frame = port.NextFrame(out length);
                    grabber.Deliver(port.Clock.Elapsed.TotalSeconds, frame, length);
                }
            }
        }
    }

    public class CaptureGraphBuilder2 : ComBase, ICaptureGraphBuilder2
    {
        private FilterGraph graph;

        public int SetFiltergraph(IGraphBuilder pfg)
        {
            graph = pfg as FilterGraph;
            return graph == null ? HR.E_POINTER : HR.S_OK;
        }

        /// <summary>
        /// Joins a crossbar to its capture filter, or a capture filter's output through the
        /// middle filter (the sample grabber) to the renderer. All must be in the graph.
        /// </summary>
        public int RenderStream(DsGuid PinCategory, DsGuid MediaType, object pSource, IBaseFilter pfCompressor, IBaseFilter pfRenderer)
        {
            if (graph == null)
            {
                return HR.E_UNEXPECTED;
            }
            if (!graph.Holds(pSource) || !graph.Holds(pfCompressor) || !graph.Holds(pfRenderer))
            {
                return HR.VFW_E_NOT_IN_GRAPH;
            }
            Crossbar crossbar = pSource as Crossbar;
            if (crossbar != null)
            {
                CaptureFilter decoder = pfRenderer as CaptureFilter;
                return decoder != null && decoder.Port == crossbar.Port ? HR.S_OK : HR.VFW_E_CANNOT_CONNECT;
            }
            CaptureFilter source = pSource as CaptureFilter;
            if (source == null || (MediaType != null && MediaType.ToGuid() != DirectShowLib.MediaType.Video))
            {
                return HR.VFW_E_CANNOT_CONNECT;
            }
            // A preview stream needs a preview pin; a capture pin would take a Smart Tee.
            if (PinCategory != null && PinCategory.ToGuid() == DirectShowLib.PinCategory.Preview && source.Port.PinName != "Preview")
            {
                // DirectShow returns this success code after it builds the stream through a Smart
                // Tee; this stub records no new stream here, so Run gets no frames from this call.
                return HR.VFW_S_NOPREVIEWPIN;
            }
            // Nothing is inserted, no pin is joined and a null renderer adds no default one; the
            // pair is only recorded for Run, unlike DirectShow, which builds and connects the
            // chain.
            graph.Stream(source, pfCompressor as SampleGrabber);
            return HR.S_OK;
        }
    }

    public class SampleGrabber : ComBase, ISampleGrabber, IBaseFilter
    {
        private ISampleGrabberCB callback;
        private int method;

        public int SetCallback(ISampleGrabberCB pCallback, int WhichMethodToCallback)
        {
            if (WhichMethodToCallback != 0 && WhichMethodToCallback != 1)
            {
                return HR.E_INVALIDARG;
            }
            callback = pCallback;
            method = WhichMethodToCallback;
            return HR.S_OK;
        }

        /// <summary>Hands a frame to the callback's BufferCB when that is the method chosen.</summary>
        internal void Deliver(double time, IntPtr buffer, int length)
        {
            ISampleGrabberCB target = callback;
            // Only BufferCB is ever called: a callback set with method 0 gets no frames, unlike
            // DirectShow's Sample Grabber, which calls SampleCB for it.
            if (target != null && method == 1)
            {
                target.BufferCB(time, buffer, length);
            }
        }
    }

    public class NullRenderer : ComBase, IBaseFilter { }

    public class AviDest : ComBase, IBaseFilter { }

    public class FileWriter : ComBase, IBaseFilter, IFileSinkFilter
    {
        internal string FileName { get; private set; }

        public int SetFileName(string pszFileName, AMMediaType pmt)
        {
            FileName = pszFileName;
            return pszFileName == null ? HR.E_POINTER : HR.S_OK;
        }
    }

    /// <summary>
    /// Registers nothing and takes no graph, unlike DirectShowLib's DsROTEntry, whose constructor
    /// adds a filter graph to the Running Object Table.
    /// </summary>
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
        public static IPin ByName(IBaseFilter vSource, string vPinName)
        {
            CaptureFilter filter = vSource as CaptureFilter;
            return filter == null ? null : filter.Pin(vPinName);
        }

        /// <summary>A capture filter's only output pin is output 0.</summary>
        public static IPin ByDirection(IBaseFilter vSource, PinDirection vDir, int iIndex)
        {
            CaptureFilter filter = vSource as CaptureFilter;
            return filter == null || vDir != PinDirection.Output || iIndex != 0 ? null : filter.Pin(filter.Port.PinName);
        }
    }

    public class DsDevice : IDisposable
    {
        public string Name;
        public IMoniker Mon;

        private DsDevice(string name, Func<object> bind)
        {
            Name = name;
            Mon = new DeviceMoniker(bind);
        }

        /// <summary>Lets go of the moniker; the stand-in's is a plain managed object.</summary>
        public void Dispose()
        {
            Mon = null;
        }

        /// <summary>
        /// The simulated cards' devices of a category, in the order a system lists them: per card
        /// and port, so the capture filters and crossbars pair up by position.
        /// </summary>
        public static DsDevice[] GetDevicesOfCat(Guid FilterCategory)
        {
            // Lists the simulated cards' capture filters and crossbars instead of enumerating the
            // system's devices, so any other category, VideoCompressorCategory included, gives an
            // empty array.
            ComRuntime.Map();
            List<DsDevice> devices = new List<DsDevice>();
            bool capture = FilterCategory == DirectShowLib.FilterCategory.AMKSCapture;
            if (capture || FilterCategory == DirectShowLib.FilterCategory.AMKSCrossbar)
            {
                foreach (Bt878Card card in Cards.Bt878)
                {
                    foreach (Bt878Port port in card.Ports)
                    {
                        devices.Add(capture
                            ? new DsDevice("FENVEVIA Bt878 Video Capture", () => new Bt878Filter(port))
                            : new DsDevice("FENVEVIA Bt878 Crossbar", () => new Crossbar(port)));
                    }
                }
                foreach (Hdv62Card card in Cards.Hdv62)
                {
                    devices.Add(capture
                        ? new DsDevice("FENVEVIA HDV62 Video Capture", () => new Hdv62Filter(card))
                        : new DsDevice("FENVEVIA HDV62 Crossbar", () => new Crossbar(card)));
                }
            }
            return devices.ToArray();
        }
    }

    /// <summary>A device's moniker: binding makes a new filter object on the device's lasting state.</summary>
    internal sealed class DeviceMoniker : IMoniker
    {
        private readonly Func<object> bind;

        public DeviceMoniker(Func<object> bind) { this.bind = bind; }

        public void BindToObject(IBindCtx pbc, IMoniker pmkToLeft, ref Guid riidResult, out object ppvResult)
        {
            if (riidResult != typeof(IBaseFilter).GUID)
            {
                throw new COMException("The device is bound as a filter.", unchecked((int)0x80004002));
            }
            ppvResult = bind();
        }

        // Nothing in the program uses the moniker otherwise.
        public void BindToStorage(IBindCtx pbc, IMoniker pmkToLeft, ref Guid riid, out object ppvObj) { throw new NotImplementedException(); }
        public void CommonPrefixWith(IMoniker pmkOther, out IMoniker ppmkPrefix) { throw new NotImplementedException(); }
        public void ComposeWith(IMoniker pmkRight, bool fOnlyIfNotGeneric, out IMoniker ppmkComposite) { throw new NotImplementedException(); }
        public void Enum(bool fForward, out IEnumMoniker ppenumMoniker) { throw new NotImplementedException(); }
        public void GetClassID(out Guid pClassID) { throw new NotImplementedException(); }
        public void GetDisplayName(IBindCtx pbc, IMoniker pmkToLeft, out string ppszDisplayName) { throw new NotImplementedException(); }
        public void GetSizeMax(out long pcbSize) { throw new NotImplementedException(); }
        public void GetTimeOfLastChange(IBindCtx pbc, IMoniker pmkToLeft, out System.Runtime.InteropServices.ComTypes.FILETIME pFileTime) { throw new NotImplementedException(); }
        public void Hash(out int pdwHash) { throw new NotImplementedException(); }
        public void Inverse(out IMoniker ppmk) { throw new NotImplementedException(); }
        public int IsDirty() { throw new NotImplementedException(); }
        public int IsEqual(IMoniker pmkOtherMoniker) { throw new NotImplementedException(); }
        public int IsRunning(IBindCtx pbc, IMoniker pmkToLeft, IMoniker pmkNewlyRunning) { throw new NotImplementedException(); }
        public int IsSystemMoniker(out int pdwMksys) { throw new NotImplementedException(); }
        public void Load(IStream pStm) { throw new NotImplementedException(); }
        public void ParseDisplayName(IBindCtx pbc, IMoniker pmkToLeft, string pszDisplayName, out int pchEaten, out IMoniker ppmkOut) { throw new NotImplementedException(); }
        public void Reduce(IBindCtx pbc, int dwReduceHowFar, ref IMoniker ppmkToLeft, out IMoniker ppmkReduced) { throw new NotImplementedException(); }
        public void RelativePathTo(IMoniker pmkOther, out IMoniker ppmkRelPath) { throw new NotImplementedException(); }
        public void Save(IStream pStm, bool fClearDirty) { throw new NotImplementedException(); }
    }
}
