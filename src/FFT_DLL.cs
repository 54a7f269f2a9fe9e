/*
 * Declares Cdecl entry points in AD_FFT.dll: two take source and destination unmanaged buffers
 * plus width and height, for 24-bit RGB or 8-bit gray frames, and one takes nothing and returns an
 * int.
 */
using System;
using System.Runtime.InteropServices;

namespace ViewCreatorPro
{
	internal class FFT_DLL
	{

		[DllImport("AD_FFT.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int AD_FFT_RGB24
			(
				IntPtr SrcBuff,
				IntPtr DesBuff,
				int BFrame_Width,
				int BFrame_Height
			);

		[DllImport("AD_FFT.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int AD_FFT_Gray8
			(
				IntPtr SrcBuff,
				IntPtr DesBuff,
				int BFrame_Width,
				int BFrame_Height
			);

		[DllImport("AD_FFT.dll", CallingConvention = CallingConvention.Cdecl)]
		public static extern int FFT_DLLInvoke();


	}
}
