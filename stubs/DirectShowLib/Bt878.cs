// Stand-in for the Bt848/878 driver's custom kernel-streaming property set (namespace Bt878):
// the property-set id and the I2C, GPIO and decoder property structures.
using System;
using System.Runtime.InteropServices;

namespace Bt878
{
    public static class Bt878Clsid
    {
        public static readonly Guid PROPSETID_CUSTOMBT848 = new Guid("a1f0b2c4-3d5e-4f60-8a9b-0c1d2e3f4a5b");
    }

    /// <summary>The KSPROPERTY header in front of every property structure.</summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct KSPROPERTY
    {
        public Guid Set;
        public int Id;
        public int Flags;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class KSPROPERTY_CUSTOMBT848_I2C_S
    {
        public KSPROPERTY Property;
        public int dwOperation;
        public int dwFreq;
        public bool bDontWaitACK;
        public byte ucAddress;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] ucOutBuf = new byte[16];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
        public byte[] ucInBuf = new byte[16];
        public int dwOutLen;
        public int dwInLen;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class KSPROPERTY_CUSTOMBT848_GPIO_S
    {
        public KSPROPERTY Property;
        public int dwOperation;
        public int dwFromBit;
        public int dwToBit;
        public int dwValue;
        public int dwOffset;
    }

    [StructLayout(LayoutKind.Sequential)]
    public class KSPROPERTY_CUSTOMBT848_DECODER_S
    {
        public KSPROPERTY Property;
        public int dwOperation;
        public int dwAddress;
        public int dwValue;
    }
}
