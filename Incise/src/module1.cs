/*
 * Connects managed code to a native scan, surfacing and mesh library. It declares entry points
 * into the C runtime, the scan library and a renderer library, and runs this module's load and
 * unload bookkeeping. It also supplies inline helpers that read and write native structs at fixed
 * byte offsets. On load, Initialize stores a failure message in a GCHandle slot, counts the app
 * domain and continues the startup. DomainUnload and CleanupAfterFailure undo that count and tear
 * down process state when it reaches zero. The observer adapters keep a managed observer in a
 * GCHandle and forward native callbacks to its interface methods.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using Incise.LabClient.API;
using Meltazo.Incise.Graphics;

internal unsafe partial class Module1
{
	/// <summary>
	/// FixedAddressValueType keeps each of these static fields at one address for its whole
	/// lifetime, so native code holding a pointer to it stays valid. This flag starts at 0; the
	/// first DomainUnload swaps in 1 with Interlocked.Exchange so the unload work runs once, and
	/// ResetUnloadStarted puts it back to 0.
	/// </summary>
	[FixedAddressValueType]
	internal static int unloadStarted;
	
	/// <summary>
	/// Progress marker for vtable setup; in this code it is only ever reset to Progress.State.None
	/// by ResetVtablesState.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State vtablesState;
	
	/// <summary>
	/// Cleared by ResetEntered; nothing else in this code reads or writes it.
	/// </summary>
	[FixedAddressValueType]
	internal static bool entered;
	
	/// <summary>
	/// Progress marker for native setup, written here only by ResetNativeState.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State nativeState;
	
	/// <summary>
	/// DomainUnload does nothing at all while this is 0; ResetInitialized is the only writer here.
	/// </summary>
	[FixedAddressValueType]
	internal static int initialized;
	
	/// <summary>
	/// Progress marker for per-process setup, reset to None by ResetPerProcessState.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State perProcessState;
	
	/// <summary>
	/// Progress marker for per-domain setup, reset to None by ResetPerAppDomainState.
	/// </summary>
	[FixedAddressValueType]
	internal static Progress.State perAppDomainState;
	
	/// <summary>
	/// Number of entries the per-domain exit list has room for; _initatexit_app_domain sets it to
	/// 32 when it allocates the 128-byte block.
	/// </summary>
	[FixedAddressValueType]
	internal static uint __exit_list_size_app_domain;
	
	/// <summary>
	/// Start of the per-domain exit list, stored in the form returned by _encode_pointer, so
	/// readers must decode it before use.
	/// </summary>
	[FixedAddressValueType]
	internal static void* __onexitbegin_app_domain;
	
	/// <summary>
	/// End of the used part of the per-domain exit list, also encoded; it equals the start while
	/// the list is empty.
	/// </summary>
	[FixedAddressValueType]
	internal static void* __onexitend_app_domain;
	
	/// <summary>
	/// Raw GCHandle value for the shared lock object, or null when none exists; GetLockHandle turns
	/// it back into a GCHandle.
	/// </summary>
	[FixedAddressValueType]
	internal static void* lockHandle;
	
	/// <summary>
	/// Number of references taken by AddLockReference and not yet released; when it drops to 0 the
	/// lock object is freed and the next AddLockReference starts again at 1.
	/// </summary>
	[FixedAddressValueType]
	internal static int lockCount;
	
	/// <summary>
	/// C runtime pointer encoding: values stored with _encode_pointer must be passed through
	/// _decode_pointer before they are dereferenced, and _encoded_null gives the encoded form of
	/// null for comparisons.
	/// </summary>
	[DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern void* _encode_pointer(void* p0);
	
	[DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl)]
	[SuppressUnmanagedCodeSecurity]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	public static extern void* _decode_pointer(void* p0);
	
	[DllImport("MSVCR80.dll", CallingConvention = CallingConvention.Cdecl)]
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* _encoded_null();
	
	/// <summary>
	/// No DllImport names a library for this declaration, unlike the runtime imports around it.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* _getFiberPtrId();
	
	/// <summary>
	/// Ends the process through the C runtime with the given error number.
	/// </summary>
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _amsg_exit(int p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __security_init_cookie();
	
	/// <summary>
	/// Platform sleep; the argument is a time in milliseconds.
	/// </summary>
	[DllImport("kernel32.dll", SetLastError = true, CallingConvention = CallingConvention.StdCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void Sleep(uint p0);
	
	/// <summary>
	/// Raises a load failure carrying the message text and the exception that caused it; Initialize
	/// passes the text read from the handle slot.
	/// </summary>
	[DllImport("msvcm80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string p0, Exception p1);
	
	/// <summary>
	/// Overload of the load failure with only a message.
	/// </summary>
	[DllImport("msvcm80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadException(string p0);
	
	[DllImport("msvcm80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowModuleLoadFailure();
	
	/// <summary>
	/// Reports a failure during cleanup with both exceptions: the one that started the cleanup and
	/// the one the cleanup itself raised, so neither is lost.
	/// </summary>
	[DllImport("msvcm80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ThrowCleanupException(Exception p0, Exception p1);
	
	/// <summary>
	/// Hooks the given handler to domain unload; InitializeUnloadRegistration passes DomainUnload
	/// here.
	/// </summary>
	[DllImport("msvcm80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void RegisterDomainUnload(EventHandler p0);
	
	/// <summary>
	/// Runs the C runtime's exit processing without ending the process; NativeExitCallback calls it
	/// only while __native_crt_initialized is set.
	/// </summary>
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void _cexit();
	
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void terminate();
	
	/// <summary>
	/// C++ exception runtime support: frame-unwind filter, registration and unregistration of
	/// exception objects, rethrow detection, object size query and catch filtering.
	/// </summary>
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __FrameUnwindFilter(_EXCEPTION_POINTERS* p0);
	
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void __CxxUnregisterExceptionObject(void* p0, int p1);
	
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxQueryExceptionSize();
	
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxDetectRethrow(void* p0);
	
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxRegisterExceptionObject(void* p0, void* p1);
	
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);
	
	/// <summary>
	/// In-place destructors: each releases what the native object owns but not the storage it sits
	/// in.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyConnection(CConnection* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyTriangle(CTriangle* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyVertex(CVertex* p0);
	
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void delete(void* p0);
	
	/// <summary>
	/// Called with this-call convention, so the first argument is the object; the message pointer
	/// is written through the char** output.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void GetErrorMessage(CErrorImpl* p0, char** p1);
	
	/// <summary>
	/// Constructor convention used by every Construct* import: the caller supplies the storage, the
	/// native code fills it in and returns the same pointer.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern SBox* ConstructBox(SBox* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* DeleteScanDefinition(CScanDefinition* p0, uint p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CConnection* ConstructConnection(CConnection* p0, int p1, int p2, int p3);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CVertex* ConstructVertex(CVertex* p0, float p1, float p2, float p3, float p4, float p5, float p6, uint p7);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CTriangle* ConstructTriangle(CTriangle* p0);
	
	/// <summary>
	/// Copies between ranges that may overlap; RemovePointAt relies on this because it shifts a
	/// list's tail down onto itself.
	/// </summary>
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* memmove(void* p0, void* p1, uint p2);
	
	/// <summary>
	/// Each numbered double setter writes one value into the scan definition passed as this and
	/// returns a ScannerControllerError; the numbers alone do not tell which parameter each one
	/// sets.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter1(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter2(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter3(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter4(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter5(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter6(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter7(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter8(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter9(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter10(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter11(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter12(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter13(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter14(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter15(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter16(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter17(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter18(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter19(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter20(CScanDefinition* p0, double p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanDoubleParameter21(CScanDefinition* p0, double p1);
	
	/// <summary>
	/// uint counterpart of the numbered setters, with the same this-call and error-code pattern.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanUIntParameter1(CScanDefinition* p0, uint p1);
	
	/// <summary>
	/// Sets the data reduction type of the scan definition and returns its error code.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetDataReductionType(CScanDefinition* p0, DataReductionType p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanUIntParameter2(CScanDefinition* p0, uint p1);
	
	/// <summary>
	/// The bool result is marshalled as a single byte, which matches a one-byte C++ bool rather
	/// than a four-byte Windows BOOL.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool GetSurfaceFlag(CSurface* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetSurfaceValue(CSurface* p0);
	
	/// <summary>
	/// Setter paired with GetSurfaceFlag; the bool argument is also passed as one byte.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void SetSurfaceFlag(CSurface* p0, [MarshalAs(UnmanagedType.U1)] bool p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void SetSurfaceValue(CSurface* p0, uint p1);
	
	/// <summary>
	/// Cdecl functions with no arguments, each returning a double from the scan library.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern double GetNativeValue1();
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern double GetNativeValue2();
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern double GetNativeValue3();
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern double GetNativeValue4();
	
	/// <summary>
	/// Geometry imports from here on return an int status, and pass their float, bool and error
	/// arguments by address.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int GetMeshPoint(CMesh* p0, CPoint* p1);
	
	/// <summary>
	/// Builds a surface from two scan sets; the scalar arguments go by pointer and the last pointer
	/// carries an ESurfacingError.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int BuildSurfaceFromScanSets(CSurface* p0, CScanSet* p1, float* p2, CScanSet* p3, float* p4, float* p5, float* p6, float* p7, float* p8, bool* p9, bool* p10, ESurfacingError* p11);
	
	/// <summary>
	/// Single-scan-set form of the surface build, with the same by-pointer argument style.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int BuildSurfaceFromScanSet(CSurface* p0, CScanSet* p1, float* p2, float* p3, float* p4, float* p5, bool* p6, bool* p7, ESurfacingError* p8);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int SetSurfaceObserver(CSurface* p0, CSurfaceObserver* p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetVolumetricIndexSize1(CVolumetricIndex* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetVolumetricIndexSize2(CVolumetricIndex* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetVolumetricIndexSize3(CVolumetricIndex* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int GetPointIndexCell(CPointVolumetricIndex* p0, uint* p1, uint* p2, uint* p3, bn** p4, bool* p5);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int FindVolumetricIndexCell(CVolumetricIndex* p0, float* p1, float* p2, float* p3, uint* p4, uint* p5, uint* p6, bool* p7);
	
	/// <summary>
	/// Offsets the input point list by the two float amounts into the output list.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int OffsetPoints(CPoint2DOffsetter* p0, CPointList* p1, float p2, float p3, CPointList* p4);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyPoint2DOffsetter(CPoint2DOffsetter* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CPoint2DOffsetter* ConstructPoint2DOffsetter(CPoint2DOffsetter* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int AddPointsToIndex(CPointVolumetricIndex* p0, CPointList* p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int SectionMesh(CMesh* p0, float* p1, CPointList* p2);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int BuildVolumetricIndex(CVolumetricIndex* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyPointVolumetricIndex(CPointVolumetricIndex* p0);
	
	/// <summary>
	/// Seven floats passed by address configure the new point index.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CPointVolumetricIndex* ConstructPointVolumetricIndex(CPointVolumetricIndex* p0, float* p1, float* p2, float* p3, float* p4, float* p5, float* p6, float* p7);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int GetMeshBounds(CMesh* p0, CPoint* p1, CPoint* p2);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyMesh(CMesh* p0);
	
	/// <summary>
	/// Reads a mesh from the file named by the char* path into the given mesh.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int ReadStlFile(CSTLFile* p0, char* p1, CMesh* p2);
	
	/// <summary>
	/// Writes a mesh to a file; the trailing bool is marshalled as one byte.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int WriteStlFile(CSTLFile* p0, char* p1, CMesh* p2, [MarshalAs(UnmanagedType.U1)] bool p3);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyStlFile(CSTLFile* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CSTLFile* ConstructStlFile(CSTLFile* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int GetSectionBlockIndices(CSectionBlockScanSet* p0, uint* p1, uint* p2, uint* p3);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetSectionBlockCount(CSectionBlockScanSet* p0, uint* p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetSectionCount(CSectionBlockScanSet* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern float GetSectionSpacing(CSectionBlockScanSet* p0);
	
	/// <summary>
	/// The two SetRbfParameter overloads differ only in value type, float or uint; the same holds
	/// for the two GetRbfParameter overloads.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int SetRbfParameter(CRBFObject* p0, float p1, sbyte* p2);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetScanSetPointCount(CScanSet* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int SetRbfParameter(CRBFObject* p0, uint p1, sbyte* p2);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int GetRbfParameter(CRBFObject* p0, float* p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CRadialScanSet* ConstructRadialScanSet(CRadialScanSet* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int GetRbfParameter(CRBFObject* p0, uint* p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int ReadRbfFile(CRBFFile* p0, char* p1, al* p2);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyRbfObject(CRBFObject* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CRBFObject* ConstructRbfObject(CRBFObject* p0, sbyte* p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int GetRbfStatus(CRBFObject* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CVertex* ConstructVertex(CVertex* p0, CPoint* p1, CVector* p2, uint p3);
	
	/// <summary>
	/// Mesh constructor taking six uint sizing arguments.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CMesh* ConstructMesh(CMesh* p0, uint p1, uint p2, uint p3, uint p4, uint p5, uint p6);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void SetMeshTolerance(CMesh* p0, float* p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int WriteRbfFile(CRBFFile* p0, char* p1, al* p2);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyRbfFile(CRBFFile* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CRBFFile* ConstructRbfFile(CRBFFile* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CSurface* ConstructSurface(CSurface* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int GetScanSetBounds(CScanSet* p0, CPoint* p1, CPoint* p2);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError SetScanType(CScanDefinition* p0, ScanType p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CScanDefinition* ConstructScanDefinition(CScanDefinition* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ResetMesh(CMesh* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int UpdateMesh(CMesh* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void ReleaseMesh(CMesh* p0);
	
	/// <summary>
	/// Fills the u list from the surface; the two uint arguments are passed unchanged.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int GetSurfaceTriangles(CSurface* p0, u* p1, uint p2, uint p3);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern float GetScanSetSpacing(CScanSet* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroySectionBlockScanSet(CSectionBlockScanSet* p0);
	
	/// <summary>
	/// C++ run-time type cast support, used for dynamic casts between native class types.
	/// </summary>
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern char* GetVersionString();
	
	/// <summary>
	/// The spacing is passed by address, like the other float arguments in these imports.
	/// </summary>
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void SetScanSetSpacing(CScanSet* p0, float* p1);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetScanCount(CScanDefinition* p0);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyScanDefinition(CScanDefinition* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CCurveScanSet* ConstructCurveScanSet(CCurveScanSet* p0, float p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CTurnoverScanSet* ConstructTurnoverScanSet(CTurnoverScanSet* p0, float p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CQuadScanSet* ConstructQuadScanSet(CQuadScanSet* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CGridScanSet* ConstructGridScanSet(CGridScanSet* p0, float p1);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CFreeBoundScanSet* ConstructFreeBoundScanSet(CFreeBoundScanSet* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern COrthoRasterScanSet* ConstructOrthoRasterScanSet(COrthoRasterScanSet* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CRasterScanSet* ConstructRasterScanSet(CRasterScanSet* p0);
	
	[MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CSpiralScanSet* ConstructSpiralScanSet(CSpiralScanSet* p0);
	
	/// <summary>
	/// Native allocation; the ConstructList helpers call it and receive a 32-bit pointer back. Its
	/// single uint argument is the size in bytes.
	/// </summary>
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void* @new(uint p0);
	
	/// <summary>
	/// Creates a renderer and returns it through the CRenderer** output; the int is the status.
	/// </summary>
	[DllImport("MeltazoGraphics.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int CreateRenderer(CRenderer** p0, char* p1);
	
	/// <summary>
	/// Returns the scan library's controller interface pointer.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern IScannerController* GetScannerController();
	
	/// <summary>
	/// Native double sqrt and fabs; the managed float overloads further down share these names, so
	/// a float argument selects the managed version.
	/// </summary>
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern double sqrt(double p0);
	
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern double fabs(double p0);
	
	/// <summary>
	/// Getters on a scan definition, all this-call with the definition as the first argument.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetScanUIntParameter(CScanDefinition* p0);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScanType GetScanType(CScanDefinition* p0);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern double GetScanDoubleParameter(CScanDefinition* p0);
	
	/// <summary>
	/// Writes the three coordinates of a pick point through the double pointers and returns an
	/// error code.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern ScannerControllerError GetPickPointPosition(CPickPoint* p0, double* p1, double* p2, double* p3);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern uint GetPickPointIndex(CPickPoint* p0);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern PickPointType GetPickPointType(CPickPoint* p0);
	
	/// <summary>
	/// Native observer bases: construct into caller storage and destroy in place.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyStateObserver(IScannerControllerStateObserver* p0);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern IScannerControllerStateObserver* ConstructStateObserver(IScannerControllerStateObserver* p0);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyOpObserver(IScannerControllerOpObserver* p0);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern IScannerControllerOpObserver* ConstructOpObserver(IScannerControllerOpObserver* p0);
	
	/// <summary>
	/// Stylus details: destroy in place, check validity (bool returned as one byte) and read the
	/// name as a char string.
	/// </summary>
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyStylusDetails(CStylusDetails* p0);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	[return: MarshalAs(UnmanagedType.U1)]
	public static extern bool IsStylusDetailsValid(CStylusDetails* p0);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern char* GetStylusName(CStylusDetails* p0);
	
	/// <summary>
	/// C++ runtime handler invoked when a pure virtual function is called.
	/// </summary>
	[DllImport("MSVCR80.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern int _purecall();
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern CErrorImpl* ConstructErrorImpl(CErrorImpl* p0);
	
	[DllImport("InciseScanEngine.dll", SetLastError = true, CallingConvention = CallingConvention.ThisCall)]
	[MethodImpl(MethodImplOptions.Unmanaged)]
	[SuppressUnmanagedCodeSecurity]
	public static extern void DestroyErrorImpl(CErrorImpl* p0);
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsInDllMain()
	{
		bool result;
		// uint.MaxValue marks that no DllMain call is in progress; any other value is the reason
		// code of the current call.
		if (__native_dllmain_reason == uint.MaxValue)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsProcessAttach()
	{
		// Reason 1 is the process-attach code that the platform passes to DllMain.
		return __native_dllmain_reason == 1U;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsProcessDetach()
	{
		// Reason 0 is the process-detach code passed to DllMain.
		return __native_dllmain_reason == 0U;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsInVcclrit()
	{
		bool result;
		// Same sentinel test as IsInDllMain, applied to the vcclrit reason.
		if (__native_vcclrit_reason == uint.MaxValue)
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool IsSafeForManagedCode()
	{
		// Managed code is allowed unless DllMain is running for process attach or detach outside
		// vcclrit. Example: reason 1 with the vcclrit reason at uint.MaxValue gives false; reason
		// 2 gives true because it is neither attach nor detach.
		return !IsInDllMain() || IsInVcclrit() || (!IsProcessAttach() && !IsProcessDetach());
	}
	
	/// <summary>
	/// Has the same shape as NativeExitCallback, a void* cookie in and an int out; it does not read
	/// the cookie and always returns 0.
	/// </summary>
	internal unsafe static int KeepAliveCallback(void* cookie)
	{
		GC.KeepAlive(0x7FFFFFFF);
		return 0;
	}
	
	/// <summary>
	/// Native initialization is still needed when either startup path has not completed. The second
	/// path also requires the native startup state to still be uninitialized.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool NeedsNativeInitialization()
	{
		return IsNativeDllMainReasonSet() && !__initialized_in_dllmain || IsNativeVcclritReasonSet() && !__initialized_in_vcclrit && __native_startup_state == __enative_startup_state.uninitialized;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool IsDefaultDomainReady()
	{
		// Reads the flag only; nothing here sets it.
		return defaultDomainReady;
	}
	
	/// <summary>
	/// Each Reset* method writes one state field back to its start value and touches nothing else;
	/// none of them takes the lock.
	/// </summary>
	internal static void ResetInitialized()
	{
		initialized = 0;
	}
	
	internal unsafe static void ResetUnloadStarted()
	{
		unloadStarted = 0;
	}
	
	internal unsafe static void ResetEntered()
	{
		entered = false;
	}
	
	internal unsafe static void ResetPerProcessState()
	{
		perProcessState = Progress.State.None;
	}
	
	internal unsafe static void ResetNativeState()
	{
		nativeState = Progress.State.None;
	}
	
	internal unsafe static void ResetPerAppDomainState()
	{
		perAppDomainState = Progress.State.None;
	}
	
	internal unsafe static void ResetVtablesState()
	{
		vtablesState = Progress.State.None;
	}
	
	/// <summary>
	/// The message is set before InitializeDefaultAppDomain runs, so a failure there is reported with the default-appdomain
	/// text.
	/// </summary>
	internal unsafe static void InitializeDefaultDomain(LanguageSupport* nativeHandle)
	{
		SetHandleMessage((_LanguageSupportHandle*)nativeHandle, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
		InitializeDefaultAppDomain();
	}
	
	[DebuggerStepThrough]
	internal unsafe static void InitializeUnloadRegistration(LanguageSupport* nativeHandle)
	{
		// The message is stored before registration, so if RegisterDomainUnload fails the module
		// load error names the unload registration step.
		SetHandleMessage((_LanguageSupportHandle*)nativeHandle, "The C++ module failed to load during registration for the unload events.\n");
		// DomainUnload is the handler that later runs the once-per-domain exit path.
		RegisterDomainUnload(new EventHandler(DomainUnload));
	}
	
	internal static void CallAppExitCallback()
	{
		// Thin wrapper used by CleanupAfterFailure, so both failure and unload paths reach the
		// same per-domain exit callback.
		_app_exit_callback();
	}
	
	/// <summary>
	/// _cexit runs only when __native_crt_initialized is set, and the startup state is reset afterwards so a later load
	/// starts from uninitialized.
	/// </summary>
	internal unsafe static int NativeExitCallback(void* cookie)
	{
		// The exit callback runs first, while the startup flags still hold their loaded values.
		_exit_callback();
		// This flag is cleared whether or not the C runtime was started.
		__initialized_in_dllmain = false;
		if (__native_crt_initialized)
		{
			_cexit();
			__native_startup_state = __enative_startup_state.uninitialized;
			__native_crt_initialized = false;
		}
		// Cleared last, after the C runtime branch, so every flag is false when this method
		// returns 0.
		__initialized_in_vcclrit = false;
		return 0;
	}
	
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[PrePrepareMethod]
	internal unsafe static void DomainUnload(object source, EventArgs arguments)
	{
		// While initialized is 0 the whole unload path is skipped, and no count or callback is
		// touched.
		if (initialized != 0)
		{
			// Exchange returns the old value, so only the first caller sees 0. Example: two unload
			// events see 0 then 1, and only the first runs the exit callback.
			if (Interlocked.Exchange(ref unloadStarted, 1) == 0)
			{
				// The decrement result is captured before the callback, so TearDownProcess runs only for the
				// domain that drops domainCount to zero.
				bool lastDomain = Interlocked.Decrement(ref domainCount) == 0;
				_app_exit_callback();
				// Example: with domainCount 2 the decrement gives 1, so only the per-domain
				// callback runs; with domainCount 1 it gives 0 and TearDownProcess runs as well.
				if (lastDomain)
				{
					TearDownProcess();
				}
			}
		}
	}
	
	/// <summary>
	/// Undoes the domainCount increment from Initialize, and when it was the last reference also runs TearDownProcess.
	/// Any exception here is reported together with the original failure instead of replacing it.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void CleanupAfterFailure(LanguageSupport* nativeHandle, Exception innerException)
	{
		// Runs the same exit steps as DomainUnload, but without the unloadStarted guard, because
		// it only follows a failed Initialize of this domain.
		try
		{
			bool lastDomain = Interlocked.Decrement(ref domainCount) == 0;
			CallAppExitCallback();
			if (lastDomain)
			{
				TearDownProcess();
			}
		}
		catch (Exception exception)
		{
			// The original load exception goes first and the cleanup exception second.
			ThrowCleanupException(innerException, exception);
		}
		catch
		{
			// The untyped clause handles throws that did not reach the typed one; no exception
			// object is available there, so null is passed as the second exception.
			ThrowCleanupException(innerException, null);
		}
	}
	
	/// <summary>
	/// The increment of domainCount runs in a finally inside a constrained region, so a thread abort cannot
	/// land between the increment and setting incremented, which then tells the catch blocks whether domainCount
	/// must be undone by CleanupAfterFailure.
	/// </summary>
	[ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
	[DebuggerStepThrough]
	internal unsafe static void Initialize(LanguageSupport* managedHandle)
	{
		// incremented stays false until the count has really been raised, so a failure before that
		// skips CleanupAfterFailure.
		bool incremented = false;
		RuntimeHelpers.PrepareConstrainedRegions();
		try
		{
			// Any later step that calls SetHandleMessage replaces this text, so the thrown error
			// names the last stage that stored a message.
			SetHandleMessage((_LanguageSupportHandle*)managedHandle, "The C++ module failed to load.\n");
			RuntimeHelpers.PrepareConstrainedRegions();
			// The empty try makes the increment a finally block, which a thread abort cannot cut
			// off halfway.
			try
			{
			}
			finally
			{
				Interlocked.Increment(ref domainCount);
				incremented = true;
			}
			// Runs with the domain already counted; any exception from here on lands in the catch
			// blocks below.
			InitializeLanguageSupport(managedHandle);
		}
		catch (Exception exception)
		{
			// Cleanup undoes the increment only when it happened; otherwise the count would be
			// decremented without a matching increment.
			if (incremented)
			{
				CleanupAfterFailure(managedHandle, exception);
			}
			// The message is read back from the handle slot so it reflects whatever stage last set
			// it, and the load exception is raised after cleanup has finished.
			ThrowModuleLoadException(GetHandleMessage((_LanguageSupportHandle*)managedHandle), exception);
		}
		catch
		{
			if (incremented)
			{
				CleanupAfterFailure(managedHandle, null);
			}
			// Same failure path for throws without an exception object.
			ThrowModuleLoadException(GetHandleMessage((_LanguageSupportHandle*)managedHandle), null);
		}
	}
	
	/// <summary>
	/// Must run before SetHandleMessage or GetHandleMessage touch the object, because those read
	/// the handle this stores; DestroyLanguageSupport releases it.
	/// </summary>
	internal unsafe static LanguageSupport* ConstructLanguageSupport(LanguageSupport* thisPtr)
	{
		AllocateHandle((_LanguageSupportHandle*)thisPtr);
		return thisPtr;
	}
	
	internal unsafe static void DestroyLanguageSupport(LanguageSupport* thisPtr)
	{
		FreeHandle((_LanguageSupportHandle*)thisPtr);
	}
	
	[DebuggerStepThrough]
	internal unsafe static _LanguageSupportHandle* AllocateHandle(_LanguageSupportHandle* nativeHandle)
	{
		// Allocates a handle with no target yet; SetHandleMessage fills it in later.
		GCHandle gCHandle = GCHandle.Alloc(null);
		*(int*)nativeHandle = (int)((IntPtr)gCHandle).ToPointer();
		return nativeHandle;
	}
	
	[DebuggerStepThrough]
	internal unsafe static void FreeHandle(_LanguageSupportHandle* nativeHandle)
	{
		// Rebuilds the GCHandle from the stored int, frees it, and then zeroes the slot.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)nativeHandle);
		gCHandle.Free();
		*(int*)nativeHandle = 0;
	}
	
	[DebuggerStepThrough]
	internal unsafe static _LanguageSupportHandle* SetHandleMessage(_LanguageSupportHandle* nativeHandle, string messageString)
	{
		// Replaces the handle's target with the new string and leaves the handle value unchanged;
		// it returns the same pointer for chaining.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)nativeHandle);
		gCHandle.Target = messageString;
		return nativeHandle;
	}
	
	internal unsafe static string GetHandleMessage(_LanguageSupportHandle* nativeHandle)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)nativeHandle);
		// Returns null when no message has been stored; the cast throws if the target is not a
		// string.
		return (string)gCHandle.Target;
	}
	
	[DebuggerStepThrough]
	internal unsafe static ValueType GetLockHandle()
	{
		// A ValueType return lets the boxed GCHandle be returned when a handle exists and null
		// when lockHandle is empty.
		void* value = lockHandle;
		if (value != null)
		{
			IntPtr hObject = (IntPtr)value;
			return GCHandle.FromIntPtr(hObject);
		}
		return null;
	}
	
	/// <summary>
	/// lockHandle is cleared before StoreLockObject stores the new object.
	/// </summary>
	[DebuggerStepThrough]
	internal unsafe static void SetLockObject(object value)
	{
		lockHandle = null;
		StoreLockObject(value);
	}
	
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool IsLockCreated()
	{
		// Existence is judged only by whether GetLockObject returns non-null.
		return GetLockObject() != null;
	}
	
	[DebuggerStepThrough]
	internal unsafe static void AddLockReference()
	{
		// Only the first reference creates the object; the count is reset to 0 at that point so
		// the increment below brings it to 1. Example: two calls from a fresh state leave one lock
		// object and a count of 2.
		if (!IsLockCreated())
		{
			object value = new object();
			lockHandle = null;
			StoreLockObject(value);
			lockCount = 0;
		}
		// A plain increment, not an Interlocked one.
		lockCount++;
	}
	
	/// <summary>
	/// When the count reaches 0, FreeLockObject releases the lock object. The next AddLockReference then
	/// creates a new one.
	/// </summary>
	[DebuggerStepThrough]
	internal static void ReleaseLockReference()
	{
		lockCount--;
		if (lockCount == 0)
		{
			FreeLockObject();
		}
	}
	
	[DebuggerStepThrough]
	internal static void EnterLock()
	{
		// Requires an existing lock object; with none, GetLockObject gives null and Monitor.Enter
		// throws ArgumentNullException.
		Monitor.Enter(GetLockObject());
	}
	
	[DebuggerStepThrough]
	internal static void ExitLock()
	{
		// Must pair with an earlier EnterLock on the same thread, or Monitor.Exit throws.
		Monitor.Exit(GetLockObject());
	}
	
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryEnterLock()
	{
		// The Try only concerns whether the lock exists: if it does, this blocks until entered,
		// and if not it returns false at once.
		bool result = false;
		if (IsLockCreated())
		{
			Monitor.Enter(GetLockObject());
			result = true;
		}
		return result;
	}
	
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool TryExitLock()
	{
		// Mirrors TryEnterLock, so a true from one should be matched by the other.
		bool result = false;
		if (IsLockCreated())
		{
			Monitor.Exit(GetLockObject());
			result = true;
		}
		return result;
	}
	
	[DebuggerStepThrough]
	[return: MarshalAs(UnmanagedType.U1)]
	internal static bool AddLockReferenceAndCheck()
	{
		// Takes a reference and reports whether a lock object exists afterwards; the _initatexit
		// methods use the answer to decide whether to build their lists.
		AddLockReference();
		return IsLockCreated();
	}
	
	[DebuggerStepThrough]
	internal static void ReleaseLockReferenceOnExit()
	{
		lockCount--;
		if (lockCount == 0)
		{
			FreeLockObject();
		}
	}
	
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_m()
	{
		// Returns 1 only when the lock exists and the list was built, and 0 otherwise.
		int result = 0;
		if (AddLockReferenceAndCheck())
		{
			// 128 bytes are allocated and recorded as room for 32 entries.
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			// Begin and end are both stored encoded and set equal, which means the list starts
			// empty.
			__onexitbegin_m = _encode_pointer((void*)intPtr);
			__onexitend_m = __onexitbegin_m;
			__exit_list_size_m = 32u;
			result = 1;
		}
		return result;
	}
	
	[DebuggerStepThrough]
	internal unsafe static int _initatexit_app_domain()
	{
		// Unlike _initatexit_m, this returns 1 whether or not the lock exists.
		if (AddLockReferenceAndCheck())
		{
			IntPtr intPtr = Marshal.AllocHGlobal(128);
			__onexitbegin_app_domain = _encode_pointer((void*)intPtr);
			__onexitend_app_domain = __onexitbegin_app_domain;
			__exit_list_size_app_domain = 32u;
		}
		return 1;
	}
	
	[DebuggerStepThrough]
	internal static ModuleHandle GetThisModuleHandle()
	{
		// typeof(ThisModule).Module is the module that contains this code, so tokens resolve
		// against its metadata.
		return typeof(ThisModule).Module.ModuleHandle;
	}
	
	[DebuggerStepThrough]
	internal unsafe static void* ResolveMethodPointer(void* methodToken)
	{
		// Turns a metadata token, passed in a pointer-sized value and cast to int, into a function
		// pointer that native code can call.
		ModuleHandle moduleHandle = Module1.GetThisModuleHandle();
		RuntimeMethodHandle runtimeMethodHandle = moduleHandle.ResolveMethodHandle((int)methodToken);
		IntPtr functionPointer = runtimeMethodHandle.GetFunctionPointer();
		return (void*)functionPointer;
	}
	
	/// <summary>
	/// Points and vectors own no memory, so their destructors have nothing to do.
	/// </summary>
	internal unsafe static void DestroyPoint(CPoint* thisPtr)
	{
	}
	
	internal unsafe static void DestroyVector(CVector* thisPtr)
	{
	}
	
	/// <summary>
	/// Managed float versions of the math helpers: each widens to double, computes, and rounds back
	/// to float.
	/// </summary>
	internal static float fabsf(float _X)
	{
		return (float)Math.Abs(_X);
	}
	
	internal static float sqrtf(float _X)
	{
		return (float)Math.Sqrt(_X);
	}
	
	internal static float fabs(float _X)
	{
		return (float)Math.Abs((double)_X);
	}
	
	internal static float sqrt(float _X)
	{
		return (float)Math.Sqrt(_X);
	}
	
	/// <summary>
	/// Same layout as the lists built by ConstructList: a buffer pointer at 0, grow size at 4,
	/// capacity at 8 and count at 12. Here the buffer is null, the capacity and count are 0, and
	/// the grow size is 1000.
	/// </summary>
	internal unsafe static CRBFPoints* ConstructRbfPoints(CRBFPoints* thisPtr)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = 1000;
		*(int*)((byte*)thisPtr + 8) = 0;
		*(int*)((byte*)thisPtr + 12) = 0;
		return thisPtr;
	}
	
	/// <summary>
	/// Same empty-list layout with a grow size of 1000.
	/// </summary>
	internal unsafe static CRBFVectors* ConstructRbfVectors(CRBFVectors* thisPtr)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = 1000;
		*(int*)((byte*)thisPtr + 8) = 0;
		*(int*)((byte*)thisPtr + 12) = 0;
		return thisPtr;
	}
	
	/// <summary>
	/// Same empty-list layout with a grow size of 1000.
	/// </summary>
	internal unsafe static CRBFTriangleAdjacency* ConstructRbfTriangleAdjacency(CRBFTriangleAdjacency* thisPtr)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = 1000;
		*(int*)((byte*)thisPtr + 8) = 0;
		*(int*)((byte*)thisPtr + 12) = 0;
		return thisPtr;
	}
	
	/// <summary>
	/// Same empty-list layout with a grow size of 1000.
	/// </summary>
	internal unsafe static CRBFPPAdjacency* ConstructRbfPPAdjacency(CRBFPPAdjacency* thisPtr)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = 1000;
		*(int*)((byte*)thisPtr + 8) = 0;
		*(int*)((byte*)thisPtr + 12) = 0;
		return thisPtr;
	}
	
	internal unsafe static void DestroyRbfPPAdjacency(CRBFPPAdjacency* thisPtr)
	{
		// The buffer pointer is read as a 32-bit value from offset 0.
		uint buffer = (uint)(*(int*)thisPtr);
		// A null buffer means nothing was allocated, so the object is left as it is.
		if (buffer != 0u)
		{
			// After the free, the pointer, capacity and count are zeroed but the grow size at
			// offset 4 is kept, so the list reads as empty and can grow again.
			Module1.delete((void*)buffer);
			*(int*)thisPtr = 0;
			*(int*)((byte*)thisPtr + 8) = 0;
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	/// <summary>
	/// Same empty-list layout with a grow size of 1000.
	/// </summary>
	internal unsafe static CRBFPTAdjacency* ConstructRbfPTAdjacency(CRBFPTAdjacency* thisPtr)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = 1000;
		*(int*)((byte*)thisPtr + 8) = 0;
		*(int*)((byte*)thisPtr + 12) = 0;
		return thisPtr;
	}
	
	internal unsafe static void DestroyRbfPTAdjacency(CRBFPTAdjacency* thisPtr)
	{
		// Same release steps as DestroyRbfPPAdjacency: free the buffer if one exists, then zero
		// the pointer, capacity and count.
		uint buffer = (uint)(*(int*)thisPtr);
		if (buffer != 0u)
		{
			Module1.delete((void*)buffer);
			*(int*)thisPtr = 0;
			*(int*)((byte*)thisPtr + 8) = 0;
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	/// <summary>
	/// Same empty-list layout with a grow size of 1000.
	/// </summary>
	internal unsafe static CRBFVertStatusSet* ConstructRbfVertStatusSet(CRBFVertStatusSet* thisPtr)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = 1000;
		*(int*)((byte*)thisPtr + 8) = 0;
		*(int*)((byte*)thisPtr + 12) = 0;
		return thisPtr;
	}
	
	internal unsafe static void DestroyRbfVertStatusSet(CRBFVertStatusSet* thisPtr)
	{
		// Same release steps as the other adjacency destructors.
		uint buffer = (uint)(*(int*)thisPtr);
		if (buffer != 0u)
		{
			Module1.delete((void*)buffer);
			*(int*)thisPtr = 0;
			*(int*)((byte*)thisPtr + 8) = 0;
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	/// <summary>
	/// Deleting-destructor convention: the destructor always runs, and bit 0 of flags also frees
	/// the object's memory. Passing 0 destroys it in place, for objects the caller does not own the
	/// storage of.
	/// </summary>
	internal unsafe static void* DeleteScannerObserverConv(CScannerObserverConv* thisPtr, uint flags)
	{
		// The object is destroyed before its storage is released, so the destructor never runs on
		// freed memory.
		Module1.DestructScannerObserverConv(thisPtr);
		if ((flags & 1u) != 0u)
		{
			Module1.delete(thisPtr);
		}
		return thisPtr;
	}
	
	[SpecialName]
	internal unsafe static CPoint* AssignPoint(CPoint* left, CPoint* that)
	{
		*(float*)left = *(float*)that;
		*(float*)((byte*)left + 4) = *(float*)((byte*)that + 4);
		*(float*)((byte*)left + 8) = *(float*)((byte*)that + 8);
		// Returns the target so assignments can be chained, as with a C++ assignment operator.
		return left;
	}
	
	[SpecialName]
	internal unsafe static CVector* AssignVector(CVector* left, CVector* that)
	{
		*(float*)left = *(float*)that;
		*(float*)((byte*)left + 4) = *(float*)((byte*)that + 4);
		*(float*)((byte*)left + 8) = *(float*)((byte*)that + 8);
		return left;
	}
	
	/// <summary>
	/// Copies the three components from the given addresses into offsets 0, 4 and 8.
	/// </summary>
	internal unsafe static CVector* ConstructVector(CVector* thisPtr, float* I, float* J, float* K)
	{
		*(float*)thisPtr = *I;
		*(float*)((byte*)thisPtr + 4) = *J;
		*(float*)((byte*)thisPtr + 8) = *K;
		return thisPtr;
	}
	
	/// <summary>
	/// Zero vector; ConstructPoint without arguments does the same for points.
	/// </summary>
	internal unsafe static CVector* ConstructVector(CVector* thisPtr)
	{
		*(float*)thisPtr = 0f;
		*(float*)((byte*)thisPtr + 4) = 0f;
		*(float*)((byte*)thisPtr + 8) = 0f;
		return thisPtr;
	}
	
	/// <summary>
	/// result = left + that per component, added in double and rounded to float. Each component
	/// reads only its own offset before writing it, so result may be the same object as either
	/// input.
	/// </summary>
	internal unsafe static CVector* AddVectors(CVector* left, CVector* result, CVector* that)
	{
		*(float*)result = (float)((double)(*(float*)that) + (double)(*(float*)left));
		*(float*)((byte*)result + 4) = (float)((double)(*(float*)((byte*)that + 4)) + (double)(*(float*)((byte*)left + 4)));
		*(float*)((byte*)result + 8) = (float)((double)(*(float*)((byte*)that + 8)) + (double)(*(float*)((byte*)left + 8)));
		return result;
	}
	
	internal unsafe static CVector* AddToVector(CVector* left, CVector* that)
	{
		*(float*)left = (float)((double)(*(float*)that) + (double)(*(float*)left));
		*(float*)((byte*)left + 4) = (float)((double)(*(float*)((byte*)that + 4)) + (double)(*(float*)((byte*)left + 4)));
		*(float*)((byte*)left + 8) = (float)((double)(*(float*)((byte*)that + 8)) + (double)(*(float*)((byte*)left + 8)));
		return left;
	}
	
	/// <summary>
	/// result = left − that, so the order matters. Example: (5,0,0) − (2,0,0) gives (3,0,0). Each
	/// component is written only after its own inputs are read, so aliasing is allowed here too.
	/// </summary>
	internal unsafe static CVector* SubtractVectors(CVector* left, CVector* result, CVector* that)
	{
		*(float*)result = (float)((double)(*(float*)left) - (double)(*(float*)that));
		*(float*)((byte*)result + 4) = (float)((double)(*(float*)((byte*)left + 4)) - (double)(*(float*)((byte*)that + 4)));
		*(float*)((byte*)result + 8) = (float)((double)(*(float*)((byte*)left + 8)) - (double)(*(float*)((byte*)that + 8)));
		return result;
	}
	
	internal unsafe static CVector* SubtractFromVector(CVector* left, CVector* that)
	{
		*(float*)left = (float)((double)(*(float*)left) - (double)(*(float*)that));
		*(float*)((byte*)left + 4) = (float)((double)(*(float*)((byte*)left + 4)) - (double)(*(float*)((byte*)that + 4)));
		*(float*)((byte*)left + 8) = (float)((double)(*(float*)((byte*)left + 8)) - (double)(*(float*)((byte*)that + 8)));
		return left;
	}
	
	/// <summary>
	/// result = left × that. Example: (1,0,0) × (0,1,0) gives (0,0,1). Later components read inputs
	/// that earlier writes could overwrite, so result must be separate storage from both inputs.
	/// </summary>
	internal unsafe static CVector* CrossProduct(CVector* left, CVector* result, CVector* that)
	{
		*(float*)result = (float)((double)(*(float*)((byte*)that + 8)) * (double)(*(float*)((byte*)left + 4)) - (double)(*(float*)((byte*)that + 4)) * (double)(*(float*)((byte*)left + 8)));
		*(float*)((byte*)result + 4) = (float)((double)(*(float*)((byte*)left + 8)) * (double)(*(float*)that) - (double)(*(float*)left) * (double)(*(float*)((byte*)that + 8)));
		*(float*)((byte*)result + 8) = (float)((double)(*(float*)((byte*)that + 4)) * (double)(*(float*)left) - (double)(*(float*)that) * (double)(*(float*)((byte*)left + 4)));
		return result;
	}
	
	/// <summary>
	/// Scales left into result, leaving left unchanged; ScaleVector does the same in place.
	/// </summary>
	internal unsafe static CVector* MultiplyVector(CVector* left, CVector* result, float* Scalar)
	{
		*(float*)result = (float)((double)(*Scalar) * (double)(*(float*)left));
		*(float*)((byte*)result + 4) = (float)((double)(*(float*)((byte*)left + 4)) * (double)(*Scalar));
		*(float*)((byte*)result + 8) = (float)((double)(*(float*)((byte*)left + 8)) * (double)(*Scalar));
		return result;
	}
	
	internal unsafe static CVector* ScaleVector(CVector* left, float* Scalar)
	{
		*(float*)left = (float)((double)(*Scalar) * (double)(*(float*)left));
		*(float*)((byte*)left + 4) = (float)((double)(*Scalar) * (double)(*(float*)((byte*)left + 4)));
		*(float*)((byte*)left + 8) = (float)((double)(*(float*)((byte*)left + 8)) * (double)(*Scalar));
		return left;
	}
	
	/// <summary>
	/// A zero scalar follows IEEE rules: non-zero components become infinite and zero components
	/// become NaN.
	/// </summary>
	internal unsafe static CVector* DivideVector(CVector* left, CVector* result, float* Scalar)
	{
		*(float*)result = (float)((double)(*(float*)left) / (double)(*Scalar));
		*(float*)((byte*)result + 4) = (float)((double)(*(float*)((byte*)left + 4)) / (double)(*Scalar));
		*(float*)((byte*)result + 8) = (float)((double)(*(float*)((byte*)left + 8)) / (double)(*Scalar));
		return result;
	}
	
	internal unsafe static float VectorLength(CVector* thisPtr)
	{
		// The sum of squares is rounded to float before the square root. Example: (3,4,0) gives 25
		// and then 5.
		return (float)Math.Sqrt((double)(float)((double)(*(float*)thisPtr) * (double)(*(float*)thisPtr) + (double)(*(float*)((byte*)thisPtr + 4)) * (double)(*(float*)((byte*)thisPtr + 4)) + (double)(*(float*)((byte*)thisPtr + 8)) * (double)(*(float*)((byte*)thisPtr + 8))));
	}
	
	internal unsafe static float VectorLengthSquared(CVector* thisPtr)
	{
		// Avoids the square root; useful for comparing lengths, since squaring keeps their order
		// for non-negative values.
		return (float)((double)(*(float*)thisPtr) * (double)(*(float*)thisPtr) + (double)(*(float*)((byte*)thisPtr + 4)) * (double)(*(float*)((byte*)thisPtr + 4)) + (double)(*(float*)((byte*)thisPtr + 8)) * (double)(*(float*)((byte*)thisPtr + 8)));
	}
	
	internal unsafe static void NormalizeVector(CVector* thisPtr)
	{
		// The length is computed once before any component changes. Example: (0,3,4) has length 5
		// and becomes (0,0.6,0.8); a zero vector gives 0/0, so every component becomes NaN.
		float length = VectorLength(thisPtr);
		*(float*)thisPtr = (float)((double)(*(float*)thisPtr) / (double)length);
		*(float*)((byte*)thisPtr + 4) = (float)((double)(*(float*)((byte*)thisPtr + 4)) / (double)length);
		*(float*)((byte*)thisPtr + 8) = (float)((double)(*(float*)((byte*)thisPtr + 8)) / (double)length);
	}
	
	/// <summary>
	/// Copies a vector's three components into a point; both types use the same three-float layout.
	/// </summary>
	internal unsafe static CPoint* AssignPoint(CPoint* left, CVector* that)
	{
		*(float*)left = *(float*)that;
		*(float*)((byte*)left + 4) = *(float*)((byte*)that + 4);
		*(float*)((byte*)left + 8) = *(float*)((byte*)that + 8);
		return left;
	}
	
	internal unsafe static CPoint* ConstructPoint(CPoint* thisPtr, float* X, float* Y, float* Z)
	{
		*(float*)thisPtr = *X;
		*(float*)((byte*)thisPtr + 4) = *Y;
		*(float*)((byte*)thisPtr + 8) = *Z;
		return thisPtr;
	}
	
	internal unsafe static CPoint* ConstructPoint(CPoint* thisPtr)
	{
		*(float*)thisPtr = 0f;
		*(float*)((byte*)thisPtr + 4) = 0f;
		*(float*)((byte*)thisPtr + 8) = 0f;
		return thisPtr;
	}
	
	internal unsafe static uint GetCount(CPointList* thisPtr)
	{
		// Every list in this code keeps its element count at offset 12.
		return (uint)(*(int*)((byte*)thisPtr + 12));
	}
	
	/// <summary>
	/// Elements are 12 bytes, three floats each. Index must be below the count.
	/// </summary>
	internal unsafe static void RemovePointAt(CPointList* thisPtr, uint Index)
	{
		int element = *(int*)thisPtr + (int)Index * 12;
		// Moves the tail after Index down one slot. Example: count 5 and Index 1 move (5 − 1 − 1)
		// × 12 = 36 bytes from element 2 onto element 1, and the count becomes 4; removing the
		// last element moves 0 bytes.
		memmove((void*)element, (void*)(element + 12), ((uint)(*(int*)((byte*)thisPtr + 12)) - Index - 1u) * 12u);
		*(int*)((byte*)thisPtr + 12) += -1;
	}
	
	/// <summary>
	/// Reads the count at offset 12, as every GetCount overload here does.
	/// </summary>
	internal unsafe static uint GetCount(o* thisPtr)
	{
		return (uint)(*(int*)((byte*)thisPtr + 12));
	}
	
	internal unsafe static uint GetCount(p* thisPtr)
	{
		return (uint)(*(int*)((byte*)thisPtr + 12));
	}
	
	/// <summary>
	/// Layout: buffer pointer at 0, grow size at 4, capacity at 8 and count at 12; the count always
	/// starts at 0, and elements are 4 bytes.
	/// </summary>
	internal unsafe static r* ConstructList(r* thisPtr, uint ListSize, uint GrowSize)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = (int)GrowSize;
		*(int*)((byte*)thisPtr + 8) = (int)ListSize;
		*(int*)((byte*)thisPtr + 12) = 0;
		// A ListSize of 0 leaves the buffer null and allocates nothing.
		if (ListSize > 0u)
		{
			uint byteCount;
			// 1073741823 is the largest count whose size times four still fits in a uint, since
			// 1073741823 × 4 = 4294967292. Larger counts ask for uint.MaxValue bytes instead of
			// wrapping to a small size. Example: ListSize 10 asks for 40 bytes.
			if (ListSize <= 1073741823u)
			{
				byteCount = ListSize * 4u;
			}
			else
			{
				byteCount = uint.MaxValue;
			}
			*(int*)thisPtr = (int)Module1.@new(byteCount);
		}
		return thisPtr;
	}
	
	internal unsafe static void DestroyList(r* thisPtr)
	{
		// A null buffer leaves the list untouched; otherwise it is freed and the pointer, capacity
		// and count are zeroed, while the grow size stays.
		uint buffer = (uint)(*(int*)thisPtr);
		if (buffer != 0u)
		{
			Module1.delete((void*)buffer);
			*(int*)thisPtr = 0;
			*(int*)((byte*)thisPtr + 8) = 0;
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	internal unsafe static uint GetCount(bn* thisPtr)
	{
		return (uint)(*(int*)((byte*)thisPtr + 12));
	}
	
	internal unsafe static uint GetCount(u* thisPtr)
	{
		return (uint)(*(int*)((byte*)thisPtr + 12));
	}
	
	/// <summary>
	/// Same layout, size check and allocation as the r overload.
	/// </summary>
	internal unsafe static v* ConstructList(v* thisPtr, uint ListSize, uint GrowSize)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = (int)GrowSize;
		*(int*)((byte*)thisPtr + 8) = (int)ListSize;
		*(int*)((byte*)thisPtr + 12) = 0;
		if (ListSize > 0u)
		{
			uint byteCount;
			if (ListSize <= 1073741823u)
			{
				byteCount = ListSize * 4u;
			}
			else
			{
				byteCount = uint.MaxValue;
			}
			*(int*)thisPtr = (int)Module1.@new(byteCount);
		}
		return thisPtr;
	}
	
	/// <summary>
	/// Same release steps as DestroyList for r.
	/// </summary>
	internal unsafe static void DestroyList(v* thisPtr)
	{
		uint buffer = (uint)(*(int*)thisPtr);
		if (buffer != 0u)
		{
			Module1.delete((void*)buffer);
			*(int*)thisPtr = 0;
			*(int*)((byte*)thisPtr + 8) = 0;
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	/// <summary>
	/// Same layout, size check and allocation as the r overload.
	/// </summary>
	internal unsafe static w* ConstructList(w* thisPtr, uint ListSize, uint GrowSize)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = (int)GrowSize;
		*(int*)((byte*)thisPtr + 8) = (int)ListSize;
		*(int*)((byte*)thisPtr + 12) = 0;
		if (ListSize > 0u)
		{
			uint byteCount;
			if (ListSize <= 1073741823u)
			{
				byteCount = ListSize * 4u;
			}
			else
			{
				byteCount = uint.MaxValue;
			}
			*(int*)thisPtr = (int)Module1.@new(byteCount);
		}
		return thisPtr;
	}
	
	/// <summary>
	/// Same release steps as DestroyList for r.
	/// </summary>
	internal unsafe static void DestroyList(w* thisPtr)
	{
		uint buffer = (uint)(*(int*)thisPtr);
		if (buffer != 0u)
		{
			Module1.delete((void*)buffer);
			*(int*)thisPtr = 0;
			*(int*)((byte*)thisPtr + 8) = 0;
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	internal unsafe static uint GetCount(bo* thisPtr)
	{
		return (uint)(*(int*)((byte*)thisPtr + 12));
	}
	
	internal unsafe static uint GetCount(bq* thisPtr)
	{
		return (uint)(*(int*)((byte*)thisPtr + 12));
	}
	
	internal unsafe static CDoublePointList* ConstructList(CDoublePointList* thisPtr, uint ListSize, uint GrowSize)
	{
		// Construction is handed to pa through a bw* view of the same object, with the same sizes.
		Module1.pa((bw*)thisPtr, ListSize, GrowSize);
		return thisPtr;
	}
	
	/// <summary>
	/// Double-precision zero vector: three doubles at offsets 0, 8 and 16.
	/// </summary>
	internal unsafe static CDoubleVector* ConstructDoubleVector(CDoubleVector* thisPtr)
	{
		*(double*)thisPtr = 0.0;
		*(double*)((byte*)thisPtr + 8) = 0.0;
		*(double*)((byte*)thisPtr + 16) = 0.0;
		return thisPtr;
	}
	
	internal unsafe static void DestroyDoubleVector(CDoubleVector* thisPtr)
	{
	}
	
	/// <summary>
	/// Copies three doubles from the given addresses into offsets 0, 8 and 16.
	/// </summary>
	internal unsafe static CDoublePoint* ConstructDoublePoint(CDoublePoint* thisPtr, double* X, double* Y, double* Z)
	{
		*(double*)thisPtr = *X;
		*(double*)((byte*)thisPtr + 8) = *Y;
		*(double*)((byte*)thisPtr + 16) = *Z;
		return thisPtr;
	}
	
	internal unsafe static void DestroyDoublePoint(CDoublePoint* thisPtr)
	{
	}
	
	internal unsafe static void DestroyDoubleMatrix(CDoubleMatrix* thisPtr)
	{
	}
	
	internal unsafe static double* GetMatrixRow(CDoubleMatrix* thisPtr, uint Index)
	{
		// Rows are 24 bytes, three doubles each, so a 3×3 matrix is stored row by row. Example:
		// Index 2 returns the address at offset 48; Index is not checked.
		return (double*)((byte*)thisPtr + (int)(Index * 24u));
	}
	
	/// <summary>
	/// Stored with the first digit as the row: E00, E01 and E02 fill offsets 0, 4 and 8, and E10
	/// starts the next row at 12. The arguments arrive in column order, so E00, E10 and E20 come
	/// first.
	/// </summary>
	internal unsafe static CFloatMatrix* ConstructFloatMatrix(CFloatMatrix* thisPtr, float* E00, float* E10, float* E20, float* E01, float* E11, float* E21, float* E02, float* E12, float* E22)
	{
		*(float*)thisPtr = *E00;
		*(float*)((byte*)thisPtr + 12) = *E10;
		*(float*)((byte*)thisPtr + 24) = *E20;
		*(float*)((byte*)thisPtr + 4) = *E01;
		*(float*)((byte*)thisPtr + 16) = *E11;
		*(float*)((byte*)thisPtr + 28) = *E21;
		*(float*)((byte*)thisPtr + 8) = *E02;
		*(float*)((byte*)thisPtr + 20) = *E12;
		*(float*)((byte*)thisPtr + 32) = *E22;
		return thisPtr;
	}
	
	internal unsafe static void DestroyFloatMatrix(CFloatMatrix* thisPtr)
	{
	}
	
	internal unsafe static CVector* MultiplyMatrixVector(CFloatMatrix* left, CVector* result, CVector* that)
	{
		// Each output component is the dot product of one 12-byte row with that. Example: the
		// identity matrix returns that unchanged.
		float z = (float)((double)(*(float*)((byte*)left + 24)) * (double)(*(float*)that) + (double)(*(float*)((byte*)left + 28)) * (double)(*(float*)((byte*)that + 4)) + (double)(*(float*)((byte*)left + 32)) * (double)(*(float*)((byte*)that + 8)));
		float y = (float)((double)(*(float*)((byte*)left + 12)) * (double)(*(float*)that) + (double)(*(float*)((byte*)left + 16)) * (double)(*(float*)((byte*)that + 4)) + (double)(*(float*)((byte*)left + 20)) * (double)(*(float*)((byte*)that + 8)));
		*(float*)result = (float)((double)(*(float*)((byte*)left + 4)) * (double)(*(float*)((byte*)that + 4)) + (double)(*(float*)that) * (double)(*(float*)left) + (double)(*(float*)((byte*)left + 8)) * (double)(*(float*)((byte*)that + 8)));
		*(float*)((byte*)result + 4) = y;
		*(float*)((byte*)result + 8) = z;
		return result;
	}
	
	/// <summary>
	/// Same layout, size check and allocation as the r overload.
	/// </summary>
	internal unsafe static al* ConstructList(al* thisPtr, uint ListSize, uint GrowSize)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = (int)GrowSize;
		*(int*)((byte*)thisPtr + 8) = (int)ListSize;
		*(int*)((byte*)thisPtr + 12) = 0;
		if (ListSize > 0u)
		{
			uint byteCount;
			if (ListSize <= 1073741823u)
			{
				byteCount = ListSize * 4u;
			}
			else
			{
				byteCount = uint.MaxValue;
			}
			*(int*)thisPtr = (int)Module1.@new(byteCount);
		}
		return thisPtr;
	}
	
	/// <summary>
	/// Same release steps as DestroyList for r.
	/// </summary>
	internal unsafe static void DestroyList(al* thisPtr)
	{
		uint buffer = (uint)(*(int*)thisPtr);
		if (buffer != 0u)
		{
			Module1.delete((void*)buffer);
			*(int*)thisPtr = 0;
			*(int*)((byte*)thisPtr + 8) = 0;
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	internal unsafe static uint GetCount(al* thisPtr)
	{
		return (uint)(*(int*)((byte*)thisPtr + 12));
	}
	
	/// <summary>
	/// DeleteMemory true frees the buffer and zeroes the pointer and capacity; false keeps both for
	/// reuse. Either way the count drops to 0. With a null buffer nothing changes, not even the
	/// count.
	/// </summary>
	internal unsafe static void ClearList(al* thisPtr, bool* DeleteMemory)
	{
		uint buffer = (uint)(*(int*)thisPtr);
		if (buffer != 0u)
		{
			// The flag is read as a byte, so any non-zero value counts as true.
			if (*(byte*)DeleteMemory != 0)
			{
				Module1.delete((void*)buffer);
				*(int*)thisPtr = 0;
				*(int*)((byte*)thisPtr + 8) = 0;
			}
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	/// <summary>
	/// The normal is stored first, at offset 0, and the point follows at offset 12. Keeping the
	/// normal first is what lets the CVector* cast below normalize it. A zero-length normal comes out
	/// with NaN components.
	/// </summary>
	internal unsafe static CPointNormal* ConstructPointNormal(CPointNormal* thisPtr, float* X, float* Y, float* Z, float* I, float* J, float* K)
	{
		*(float*)thisPtr = *I;
		*(float*)((byte*)thisPtr + 4) = *J;
		*(float*)((byte*)thisPtr + 8) = *K;
		*(float*)((byte*)thisPtr + 12) = *X;
		*(float*)((byte*)thisPtr + 12 + 4) = *Y;
		*(float*)((byte*)thisPtr + 12 + 8) = *Z;
		Module1.NormalizeVector((CVector*)thisPtr);
		return thisPtr;
	}
	
	internal unsafe static void DestroyPointNormal(CPointNormal* thisPtr)
	{
	}
	
	/// <summary>
	/// Scalar on the left, vector on the right; the result matches MultiplyVector with the operands
	/// swapped.
	/// </summary>
	internal unsafe static CVector* ScalarTimesVector(CVector* result, float* Scalar, CVector* Vector)
	{
		*(float*)result = (float)((double)(*Scalar) * (double)(*(float*)Vector));
		*(float*)((byte*)result + 4) = (float)((double)(*(float*)((byte*)Vector + 4)) * (double)(*Scalar));
		*(float*)((byte*)result + 8) = (float)((double)(*(float*)((byte*)Vector + 8)) * (double)(*Scalar));
		return result;
	}
	
	internal unsafe static void ConstructDefaultVertex(CVertex* thisPtr)
	{
		// Passes zeros for the first three floats, (0, 0, 1) for the next three, and a fixed uint
		// for the last argument.
		Module1.ConstructVertex(thisPtr, 0f, 0f, 0f, 0f, 0f, 1f, 4293848814u);
	}
	
	internal unsafe static void ConstructDefaultConnection(CConnection* thisPtr)
	{
		// All three int arguments are −1.
		Module1.ConstructConnection(thisPtr, -1, -1, -1);
	}
	
	internal unsafe static float DotProduct(CVector* left, CVector* that)
	{
		// Products are summed in double and rounded once. Example: (1,2,3)·(4,5,6) = 4 + 10 + 18 =
		// 32.
		return (float)((double)(*(float*)((byte*)that + 4)) * (double)(*(float*)((byte*)left + 4)) + (double)(*(float*)that) * (double)(*(float*)left) + (double)(*(float*)((byte*)that + 8)) * (double)(*(float*)((byte*)left + 8)));
	}
	
	/// <summary>
	/// Same clear rules as ClearList for al: the buffer is freed only when DeleteMemory is set, and
	/// the count is always zeroed.
	/// </summary>
	internal unsafe static void ClearList(r* thisPtr, bool* DeleteMemory)
	{
		uint buffer = (uint)(*(int*)thisPtr);
		if (buffer != 0u)
		{
			if (*(byte*)DeleteMemory != 0)
			{
				Module1.delete((void*)buffer);
				*(int*)thisPtr = 0;
				*(int*)((byte*)thisPtr + 8) = 0;
			}
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	/// <summary>
	/// Same clear rules as ClearList for al.
	/// </summary>
	internal unsafe static void ClearList(v* thisPtr, bool* DeleteMemory)
	{
		uint buffer = (uint)(*(int*)thisPtr);
		if (buffer != 0u)
		{
			if (*(byte*)DeleteMemory != 0)
			{
				Module1.delete((void*)buffer);
				*(int*)thisPtr = 0;
				*(int*)((byte*)thisPtr + 8) = 0;
			}
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	/// <summary>
	/// Same clear rules as ClearList for al.
	/// </summary>
	internal unsafe static void ClearList(w* thisPtr, bool* DeleteMemory)
	{
		uint buffer = (uint)(*(int*)thisPtr);
		if (buffer != 0u)
		{
			if (*(byte*)DeleteMemory != 0)
			{
				Module1.delete((void*)buffer);
				*(int*)thisPtr = 0;
				*(int*)((byte*)thisPtr + 8) = 0;
			}
			*(int*)((byte*)thisPtr + 12) = 0;
		}
	}
	
	internal unsafe static uint GetCount(CDoublePointList* thisPtr)
	{
		return (uint)(*(int*)((byte*)thisPtr + 12));
	}
	
	internal unsafe static CDoublePoint* GetPointAt(CDoublePointList* thisPtr, uint Index)
	{
		// Elements are 24 bytes, three doubles each. Example: Index 2 returns the buffer address
		// plus 48; Index is not checked against the count.
		return (CDoublePoint*)((int)(Index * 24u) + *(int*)thisPtr);
	}
	
	internal unsafe static CDoubleVector* ConstructDoubleVector(CDoubleVector* result, double* I, double* J, double* K)
	{
		*(double*)result = *I;
		*(double*)((byte*)result + 8) = *J;
		*(double*)((byte*)result + 16) = *K;
		return result;
	}
	
	/// <summary>
	/// Adds that into left in place and returns left.
	/// </summary>
	internal unsafe static CDoubleVector* AddToDoubleVector(CDoubleVector* left, CDoubleVector* that)
	{
		*(double*)left = *(double*)that + *(double*)left;
		*(double*)((byte*)left + 8) = *(double*)((byte*)that + 8) + *(double*)((byte*)left + 8);
		*(double*)((byte*)left + 16) = *(double*)((byte*)that + 16) + *(double*)((byte*)left + 16);
		return left;
	}
	
	/// <summary>
	/// result = left − that, component by component.
	/// </summary>
	internal unsafe static CDoubleVector* SubtractDoubleVectors(CDoubleVector* left, CDoubleVector* result, CDoubleVector* that)
	{
		*(double*)result = *(double*)left - *(double*)that;
		*(double*)((byte*)result + 8) = *(double*)((byte*)left + 8) - *(double*)((byte*)that + 8);
		*(double*)((byte*)result + 16) = *(double*)((byte*)left + 16) - *(double*)((byte*)that + 16);
		return result;
	}
	
	/// <summary>
	/// result = left × that, in the same component order as CrossProduct; result must be separate
	/// from both inputs for the same reason.
	/// </summary>
	internal unsafe static CDoubleVector* DoubleCrossProduct(CDoubleVector* left, CDoubleVector* result, CDoubleVector* that)
	{
		*(double*)result = *(double*)((byte*)left + 8) * *(double*)((byte*)that + 16) - *(double*)((byte*)left + 16) * *(double*)((byte*)that + 8);
		*(double*)((byte*)result + 8) = *(double*)((byte*)left + 16) * *(double*)that - *(double*)left * *(double*)((byte*)that + 16);
		*(double*)((byte*)result + 16) = *(double*)left * *(double*)((byte*)that + 8) - *(double*)((byte*)left + 8) * *(double*)that;
		return result;
	}
	
	internal unsafe static double DoubleVectorLength(CDoubleVector* thisPtr)
	{
		// Full double precision throughout, with no rounding to float before the square root.
		return Math.Sqrt(*(double*)thisPtr * *(double*)thisPtr + *(double*)((byte*)thisPtr + 8) * *(double*)((byte*)thisPtr + 8) + *(double*)((byte*)thisPtr + 16) * *(double*)((byte*)thisPtr + 16));
	}
	
	internal unsafe static void NormalizeDoubleVector(CDoubleVector* thisPtr)
	{
		// A zero vector gives NaN in every component, as with NormalizeVector.
		double length = DoubleVectorLength(thisPtr);
		*(double*)thisPtr = *(double*)thisPtr / length;
		*(double*)((byte*)thisPtr + 8) = *(double*)((byte*)thisPtr + 8) / length;
		*(double*)((byte*)thisPtr + 16) = *(double*)((byte*)thisPtr + 16) / length;
	}
	
	internal unsafe static CDoublePoint* AssignDoublePoint(CDoublePoint* left, CDoubleVector* that)
	{
		*(double*)left = *(double*)that;
		*(double*)((byte*)left + 8) = *(double*)((byte*)that + 8);
		*(double*)((byte*)left + 16) = *(double*)((byte*)that + 16);
		return left;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool FloatsEqual(float* Value1, float* Value2, float* Tol)
	{
		// The difference is rounded to float before it is compared.
		float difference = (float)((double)(*Value1) - (double)(*Value2));
		bool result;
		// The tolerance is inclusive on both sides. Example: 1.0 and 1.05 with Tol 0.1 differ by
		// −0.05 and compare equal; a negative Tol or a NaN value always gives false.
		if ((double)difference <= (double)(*Tol) && difference >= 0f - *Tol)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}
	
	internal unsafe static uint GetCount(bw* thisPtr)
	{
		return (uint)(*(int*)((byte*)thisPtr + 12));
	}
	
	internal unsafe static CDoublePoint* ConstructDoublePoint(CDoublePoint* thisPtr)
	{
		*(double*)thisPtr = 0.0;
		*(double*)((byte*)thisPtr + 8) = 0.0;
		*(double*)((byte*)thisPtr + 16) = 0.0;
		return thisPtr;
	}
	
	/// <summary>
	/// Zeroes the three int fields at offsets 0, 4 and 8 without allocating.
	/// </summary>
	internal unsafe static CMatrix* ConstructMatrix(CMatrix* thisPtr)
	{
		*(int*)thisPtr = 0;
		*(int*)((byte*)thisPtr + 4) = 0;
		*(int*)((byte*)thisPtr + 8) = 0;
		return thisPtr;
	}
	
	internal unsafe static CMatrix* AssignMatrix(CMatrix* left, CMatrix* that)
	{
		// CopyMatrix does the work; left is returned for chaining.
		Module1.CopyMatrix(left, that);
		return left;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool DoublesEqual(double* Value1, double* Value2, double* Tol)
	{
		double difference = *Value1 - *Value2;
		bool result;
		// Same inclusive test as FloatsEqual, in double precision with no rounding step.
		if (difference <= *Tol && difference >= 0.0 - *Tol)
		{
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}
	
	internal unsafe static CDoubleVector* MultiplyDoubleMatrixVector(CDoubleMatrix* left, CDoubleVector* result, CDoubleVector* that)
	{
		// Rows are 24 bytes; z uses the row at 48 and y the row at 24, and both are kept in locals
		// before result is written, so result may be the same object as that.
		double z = *(double*)((byte*)left + 56) * *(double*)((byte*)that + 8) + *(double*)((byte*)left + 48) * *(double*)that + *(double*)((byte*)left + 64) * *(double*)((byte*)that + 16);
		double y = *(double*)((byte*)left + 32) * *(double*)((byte*)that + 8) + *(double*)((byte*)left + 24) * *(double*)that + *(double*)((byte*)left + 40) * *(double*)((byte*)that + 16);
		*(double*)result = *(double*)((byte*)left + 8) * *(double*)((byte*)that + 8) + *(double*)that * *(double*)left + *(double*)((byte*)left + 16) * *(double*)((byte*)that + 16);
		*(double*)((byte*)result + 8) = y;
		*(double*)((byte*)result + 16) = z;
		return result;
	}
	
	[SpecialName]
	internal unsafe static CDoubleVector* AssignDoubleVector(CDoubleVector* left, CDoubleVector* that)
	{
		*(double*)left = *(double*)that;
		*(double*)((byte*)left + 8) = *(double*)((byte*)that + 8);
		*(double*)((byte*)left + 16) = *(double*)((byte*)that + 16);
		return left;
	}
	
	/// <summary>
	/// result = left + that, component by component.
	/// </summary>
	internal unsafe static CDoubleVector* AddDoubleVectors(CDoubleVector* left, CDoubleVector* result, CDoubleVector* that)
	{
		*(double*)result = *(double*)that + *(double*)left;
		*(double*)((byte*)result + 8) = *(double*)((byte*)that + 8) + *(double*)((byte*)left + 8);
		*(double*)((byte*)result + 16) = *(double*)((byte*)that + 16) + *(double*)((byte*)left + 16);
		return result;
	}
	
	internal unsafe static double DoubleVectorLengthSquared(CDoubleVector* thisPtr)
	{
		return *(double*)thisPtr * *(double*)thisPtr + *(double*)((byte*)thisPtr + 8) * *(double*)((byte*)thisPtr + 8) + *(double*)((byte*)thisPtr + 16) * *(double*)((byte*)thisPtr + 16);
	}
	
	[SpecialName]
	internal unsafe static CDoublePoint* AssignDoublePoint(CDoublePoint* left, CDoublePoint* that)
	{
		*(double*)left = *(double*)that;
		*(double*)((byte*)left + 8) = *(double*)((byte*)that + 8);
		*(double*)((byte*)left + 16) = *(double*)((byte*)that + 16);
		return left;
	}
	
	internal unsafe static CDoubleVector* SubtractFromDoubleVector(CDoubleVector* left, CDoubleVector* that)
	{
		*(double*)left = *(double*)left - *(double*)that;
		*(double*)((byte*)left + 8) = *(double*)((byte*)left + 8) - *(double*)((byte*)that + 8);
		*(double*)((byte*)left + 16) = *(double*)((byte*)left + 16) - *(double*)((byte*)that + 16);
		return left;
	}
	
	/// <summary>
	/// Divides left in place; a zero scalar gives infinities or NaN by IEEE rules.
	/// </summary>
	internal unsafe static CDoubleVector* DivideDoubleVector(CDoubleVector* left, double* Scalar)
	{
		*(double*)left = *(double*)left / *Scalar;
		*(double*)((byte*)left + 8) = *(double*)((byte*)left + 8) / *Scalar;
		*(double*)((byte*)left + 16) = *(double*)((byte*)left + 16) / *Scalar;
		return left;
	}
	
	/// <summary>
	/// The first field is zeroed before ResizeMatrix runs, so ResizeMatrix starts from an empty matrix and not from
	/// leftover memory.
	/// </summary>
	internal unsafe static CMatrix* ConstructMatrix(CMatrix* thisPtr, uint M, uint N)
	{
		*(int*)thisPtr = 0;
		Module1.ResizeMatrix(thisPtr, M, N);
		return thisPtr;
	}
	
	/// <summary>
	/// The first field is zeroed before CopyMatrix copies, so CopyMatrix starts from an empty matrix and not from
	/// uninitialized memory.
	/// </summary>
	[SpecialName]
	internal unsafe static CMatrix* CopyConstructMatrix(CMatrix* left, CMatrix* that)
	{
		*(int*)left = 0;
		Module1.CopyMatrix(left, that);
		return left;
	}
	
	/// <summary>
	/// Computes sqrt(A² + B²) without squaring the larger value, so large inputs do not overflow:
	/// 1e200 squared is beyond double range, but the ratio here is at most 1.
	/// </summary>
	internal unsafe static double Hypotenuse(double* A, double* B)
	{
		double absA = Math.Abs(*A);
		double absB = Math.Abs(*B);
		double result = 0.0;
		// Example: A = 3 and B = 4 take the second branch; the ratio 0.75 gives sqrt(1.5625) =
		// 1.25, and 1.25 × 4 = 5.
		if (absA > absB)
		{
			double ratio = absB / absA;
			result = Math.Sqrt(ratio * ratio + 1.0) * absA;
		}
		else if (absB != 0.0)
		{
			double ratio = absA / absB;
			result = Math.Sqrt(ratio * ratio + 1.0) * absB;
		}
		// With both inputs zero neither branch runs and the result stays 0.
		return result;
	}
	
	internal unsafe static void NotifyScansComplete(CScannerObserverConv* thisPtr)
	{
		// The managed observer lives in a GCHandle whose 32-bit value sits at offset 8 of the
		// native adapter; the cast throws if the target does not implement
		// IScannerControllerObserver.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 8));
		((IScannerControllerObserver)gCHandle.Target).ScansComplete();
	}
	
	/// <summary>
	/// Same lookup as NotifyScansComplete, followed by ScansFailed.
	/// </summary>
	internal unsafe static void NotifyScansFailed(CScannerObserverConv* thisPtr)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 8));
		((IScannerControllerObserver)gCHandle.Target).ScansFailed();
	}
	
	/// <summary>
	/// Same lookup, followed by ScansAborted.
	/// </summary>
	internal unsafe static void NotifyScansAborted(CScannerObserverConv* thisPtr)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 8));
		((IScannerControllerObserver)gCHandle.Target).ScansAborted();
	}
	
	internal unsafe static void NotifyUserInstruction(CScannerObserverConv* thisPtr, UserInstruction Instruction, void* pAdditionalArgs)
	{
		// The meaning of pAdditionalArgs depends on the instruction. For a stylus change it is a
		// char string, for a pick point it is a CPickPoint, and for a turnover flip it is unused.
		// Any other instruction is ignored.
		if (Instruction != UserInstruction.StylusChangeRequired)
		{
			if (Instruction == UserInstruction.PickPointRequired)
			{
				GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 8));
				((IScannerControllerObserver)gCHandle.Target).PickPointRequired(GetPickPointIndex((CPickPoint*)pAdditionalArgs), (int)GetPickPointType((CPickPoint*)pAdditionalArgs));
			}
			else if (Instruction == UserInstruction.TurnoverFlipRequired)
			{
				GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 8));
				((IScannerControllerObserver)gCHandle.Target).TurnoverFlipRequired();
			}
		}
		else
		{
			GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 8));
			((IScannerControllerObserver)gCHandle.Target).StylusChangeRequired((char*)pAdditionalArgs);
		}
	}
	
	internal unsafe static void NotifyScanData(CScannerObserverConv* thisPtr, double* pData, uint PointCount)
	{
		// The native buffer pointer and point count are passed straight through, with no copy made
		// here.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 8));
		((IScannerControllerObserver)gCHandle.Target).ScanDataReceived(pData, PointCount);
	}
	
	internal unsafe static void NotifyStateChanged(CScannerObserverConv* thisPtr, ScannerControllerState NewState)
	{
		// This one reads its handle from offset 4 and passes the new state as an int.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 4));
		((IScannerControllerObserver)gCHandle.Target).StateChanged((int)NewState);
	}
	
	internal unsafe static void NotifyBossMeasured(CScannerObserverConv* thisPtr, double Radius, double X, double Y, double Z, double I, double J, double K)
	{
		// Forwards all seven doubles unchanged and in order.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 8));
		((IScannerControllerObserver)gCHandle.Target).BossMeasured(Radius, X, Y, Z, I, J, K);
	}
	
	[DebuggerStepThrough]
	internal unsafe static DotNetScannerObserverWrapper* AllocateScannerObserverHandle(DotNetScannerObserverWrapper* thisPtr)
	{
		// Same pattern as AllocateHandle: an empty handle is stored as a 32-bit int in the
		// wrapper's first four bytes, to be filled by SetScannerObserver.
		GCHandle gCHandle = GCHandle.Alloc(null);
		*(int*)thisPtr = (int)((IntPtr)gCHandle).ToPointer();
		return thisPtr;
	}
	
	[DebuggerStepThrough]
	internal unsafe static void FreeScannerObserverHandle(DotNetScannerObserverWrapper* thisPtr)
	{
		// The handle is freed and the slot zeroed; the wrapper must not be read through
		// GetScannerObserver after this.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)thisPtr);
		gCHandle.Free();
		*(int*)thisPtr = 0;
	}
	
	[DebuggerStepThrough]
	internal unsafe static DotNetScannerObserverWrapper* SetScannerObserver(DotNetScannerObserverWrapper* thisPtr, IScannerControllerObserver observer)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)thisPtr);
		// Only the target is replaced, so the handle value stays valid for native code that
		// already holds it.
		gCHandle.Target = observer;
		return thisPtr;
	}
	
	internal unsafe static IScannerControllerObserver GetScannerObserver(DotNetScannerObserverWrapper* thisPtr)
	{
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)thisPtr);
		// Returns null before any observer is set; the cast throws if the target has another type.
		return (IScannerControllerObserver)gCHandle.Target;
	}
	
	/// <summary>
	/// Same convention as DeleteScannerObserverConv: bit 0 of flags decides whether the storage is
	/// freed after destruction.
	/// </summary>
	internal unsafe static void* DeleteStylusDetails(CStylusDetails* thisPtr, uint flags)
	{
		// Same destroy-then-optionally-free order as DeleteScannerObserverConv.
		Module1.DestroyStylusDetails(thisPtr);
		if ((flags & 1u) != 0u)
		{
			Module1.delete(thisPtr);
		}
		return thisPtr;
	}
	
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool SurfacingShouldContinue(CSurfacingObserverConv* thisPtr)
	{
		// The observer's answer is returned to native code as a one-byte bool; the handle is at
		// offset 8, as in the scanner adapter.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 8));
		return ((ISurfacingObserver)gCHandle.Target).ShouldContinue();
	}
	
	internal unsafe static void SurfacingUpdateProgress(CSurfacingObserverConv* thisPtr)
	{
		// Same handle lookup; only tells the observer to update its progress.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)((byte*)thisPtr + 8));
		((ISurfacingObserver)gCHandle.Target).UpdateMeshProgress();
	}
	
	[DebuggerStepThrough]
	internal unsafe static DotNetSurfacingObserverWrapper* AllocateSurfacingObserverHandle(DotNetSurfacingObserverWrapper* thisPtr)
	{
		// Same empty-handle allocation as AllocateScannerObserverHandle, for surfacing observers.
		GCHandle gCHandle = GCHandle.Alloc(null);
		*(int*)thisPtr = (int)((IntPtr)gCHandle).ToPointer();
		return thisPtr;
	}
	
	[DebuggerStepThrough]
	internal unsafe static void FreeSurfacingObserverHandle(DotNetSurfacingObserverWrapper* thisPtr)
	{
		// Frees the handle and zeroes the slot, matching FreeScannerObserverHandle.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)thisPtr);
		gCHandle.Free();
		*(int*)thisPtr = 0;
	}
	
	[DebuggerStepThrough]
	internal unsafe static DotNetSurfacingObserverWrapper* SetSurfacingObserver(DotNetSurfacingObserverWrapper* thisPtr, ISurfacingObserver observer)
	{
		// Replaces the target only; the stored handle value does not change.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)thisPtr);
		gCHandle.Target = observer;
		return thisPtr;
	}
	
	internal unsafe static ISurfacingObserver GetSurfacingObserver(DotNetSurfacingObserverWrapper* thisPtr)
	{
		// Returns null before an observer is set; the cast throws for a target of another type.
		GCHandle gCHandle = (GCHandle)new IntPtr(*(int*)thisPtr);
		return (ISurfacingObserver)gCHandle.Target;
	}
}
