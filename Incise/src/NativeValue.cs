/*
 * A fixed-size 16-byte value with no declared fields, whose copying goes through
 * Module1.CopyNativeValue.
 */
using System.Drawing;
using System.Runtime.InteropServices;

/// <summary>
/// Size gives the fieldless struct 16 bytes, so the pointers passed to CopyConstruct address that
/// much storage.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct NativeValue
{
	public static unsafe void CopyConstruct(NativeValue* destination, NativeValue* source)
	{
		Module1.CopyNativeValue(destination, source);
	}
}
