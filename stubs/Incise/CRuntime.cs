// Stand-in for the Visual C++ runtime and mixed-mode (C++/CLI) start-up plumbing that Incise's
// module1.cs names: the native CRT types it points at and the compiler-generated Module1 members
// it uses but no source file holds. Types only; nothing here is called by the lab client's jobs.
using System.Runtime.InteropServices;

internal struct _LanguageSupportHandle { }

/// <summary>Marks this module for GetThisModuleHandle.</summary>
internal class ThisModule { }

/// <summary>
/// The start-up state and helpers of the mixed-mode runtime that module1.cs uses and no file holds.
/// </summary>
internal unsafe partial class Module1
{
	internal static uint __native_dllmain_reason;
	internal static uint __native_vcclrit_reason;
	internal static __enative_startup_state __native_startup_state;
	internal static int domainCount;
	internal static bool __initialized_in_dllmain;
	internal static bool defaultDomainReady;
	internal static bool __initialized_in_vcclrit;
	internal static bool __native_crt_initialized;
	internal static uint __exit_list_size_m;
	internal static void* __onexitbegin_m;
	internal static void* __onexitend_m;

	[DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern bool IsNativeDllMainReasonSet();

	[DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern bool IsNativeVcclritReasonSet();

	[DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern void InitializeDefaultAppDomain();

	[DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern void InitializeLanguageSupport(LanguageSupport* languageSupport);

	[DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern void TearDownProcess();

	[DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern void StoreLockObject(object value);

	[DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern object GetLockObject();

	[DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern void FreeLockObject();

	[DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern void _app_exit_callback();

	[DllImport("msvcm80.dll", CallingConvention = CallingConvention.Cdecl)]
	internal static extern void _exit_callback();
}
