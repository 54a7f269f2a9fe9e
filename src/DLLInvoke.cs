/*
 * Loads a native library when constructed, returns named exports as delegates of a caller-given
 * type (null if absent), and frees the library when finalized.
 */
using System;
using System.Runtime.InteropServices;

namespace ViewCreatorPro;

internal class DLLInvoke
{
	public IntPtr hLib = IntPtr.Zero;

	public DLLInvoke(string DLLPath)
	{
		hLib = Windows_DLL.LoadLibrary(DLLPath);
	}

	~DLLInvoke()
	{
		Windows_DLL.FreeLibrary(hLib);
	}

	public Delegate invoke(string APIName, Type t)
	{
		IntPtr api = Windows_DLL.GetProcAddress(hLib, APIName);
		if (api == IntPtr.Zero)
		{
			return null;
		}
		return Marshal.GetDelegateForFunctionPointer(api, t);
	}
}
