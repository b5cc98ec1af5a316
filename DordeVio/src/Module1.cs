/*
 * Keeps the startup and teardown state of a mixed native and managed module, guards shared state
 * with a reference-counted monitor lock, keeps a list of locale facets that is freed at module
 * exit, and passes native observer notifications on to the CInciseCAD object. During load, a
 * language-support node holds a GCHandle whose target is the current error message. Each init step
 * stores its message there first, and on failure GetModuleLoadExceptionString reads it back for
 * the thrown exception, so the node must be set up before those calls and cleaned up after them.
 * App-domain attach and detach share __attached_app_domain_count, and the domain whose detach
 * brings it to zero also calls TearDownProcess. The rest are helpers that read or write fixed byte
 * offsets in native structs, plus a file-path helper that finds a decimated copy of a scan file.
 */
using DordeVio.Adaptor;
using DordeVio.Framework;
using Microsoft.VisualC;
using Microsoft.Win32;
using std;
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Security.Permissions;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DordeVio.Obscure;
using DordeVio.Mixed;


internal static partial class Module1
{
    /// <summary>
    /// Set to 1 by the Interlocked.Exchange in _ProcessDetachCallback, so the detach work runs at
    /// most once until ResetCurrentAppDomainProcessDetachFlag puts it back to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int __current_app_domain_process_detach_processed;

    /// <summary>
    /// Progress marker for app-domain initialization; ResetAppDomainInitState puts it back to None.
    /// </summary>
    [FixedAddressValueType]
    internal static Progress.State __app_domain_init_state;

    /// <summary>
    /// Cleared by ResetNativeDllInitiatedReasonProcessedFlag.
    /// </summary>
    [FixedAddressValueType]
    internal static bool __native_initialized_flag;

    [FixedAddressValueType]
    internal static Progress.State __app_domain_attach_state;

    /// <summary>
    /// _ProcessDetachCallback does nothing while this is 0; ResetCurrentAppDomainProcessAttachFlag
    /// sets it to 0.
    /// </summary>
    [FixedAddressValueType]
    internal static int __current_app_domain_process_attach_processed;

    [FixedAddressValueType]
    internal static Progress.State __app_domain_detach_state;

    [FixedAddressValueType]
    internal static Progress.State __app_domain_unload_state;

    /// <summary>
    /// Set to 32 by _initatexit_app_domain next to a 128-byte buffer, which gives 32 slots of 4
    /// bytes each.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Encoded pointer to the start of the app-domain exit buffer; see _initatexit_app_domain.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Equal to __onexitbegin_app_domain right after setup, which marks the exit list as empty.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Raw form of a GCHandle to the lock object; GetLockHandle wraps it again only when it is
    /// non-null.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe void* __lock_handle;

    /// <summary>
    /// Counts lock references: AcquireLockReference adds one, and ReleaseLockReference and
    /// TerminateLock each remove one and free the lock object at zero.
    /// </summary>
    [FixedAddressValueType]
    internal static int __lock_ref_count;

    [MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _getFiberPtrId();

    [DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_amsg_exit"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void _amsg_exit(int errorNumber);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void __security_init_cookie();

    /// <summary>
    /// Win32 Sleep: suspends the calling thread for the given number of milliseconds.
    /// </summary>
    [DllImport("kernel32.dll", CallingConvention=CallingConvention.StdCall, SetLastError=true, EntryPoint="Sleep"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void Sleep(uint milliseconds);

    [DllImport("mscoree.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_CorDllMain"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string errorMessage, Exception innerException);

    [DllImport("mscoree.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_CorDllMain"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadException(string errorMessage);

    [DllImport("mscoree.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_CorDllMain"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void ThrowModuleLoadFailure();

    [DllImport("mscoree.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_CorDllMain"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException);

    [DllImport("mscoree.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_CorDllMain"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void RegisterModuleUninitializer(EventHandler handler);

    /// <summary>
    /// CRT _cexit runs the registered exit handlers and flushes without ending the process;
    /// _NativeDllCleanupCallback calls it only when the CRT was marked initialized.
    /// </summary>
    [DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_cexit"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void _cexit();

    [DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="terminate"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void terminate();

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??_F_Fac_node@std@@QAEXXZ"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe locale.facet* FacetRelease(locale.facet* facet);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??0_Fac_node@std@@QAE@PAV_Fac_node@1@PAVfacet@locale@1@@Z"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe basic_string* StringCopyConstruct(basic_string* target, basic_string* source);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??_0_Fac_node@std@@QAEX_N@Z"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void StringDestruct(basic_string* str);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="c_str"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe sbyte* StringCStr(basic_string* str);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??2@YAPAXI@Z"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* @new(uint size);

    [DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??3@YAXPAX@Z"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void delete(void* pointer);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??0?$allocator@V_Container_base_aux@std@@@std@@QAE@XZ"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void AllocatorConstruct(void* allocator);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??1?$allocator@V_Container_base_aux@std@@@std@@QAE@XZ"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void LockitConstruct(int lockId);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern void LockitDestruct(int lockId);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??0exception@std@@QAE@ABQBD@Z"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe exception* ExceptionCopyConstruct(exception* target, exception* source);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??1exception@std@@UAE@XZ"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ExceptionDestruct(exception* error);

    /// <summary>
    /// CRT abort ends the process at once; _AtModuleExit_m calls it when registering an exit
    /// function fails.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="abort"), SuppressUnmanagedCodeSecurity]
    public static extern void abort();

    /// <summary>
    /// Encodes a pointer so it is not kept in plain form; _decode_pointer reverses this, and both
    /// _initatexit methods store the exit-list start in encoded form.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_encode_pointer"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encode_pointer(void* pointer);

    [DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_decode_pointer"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _decode_pointer(void* pointer);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_encoded_null"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* _encoded_null();

    [DllImport("msvcr90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="__FrameUnwindFilter"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int __FrameUnwindFilter(_EXCEPTION_POINTERS* exceptionPointers);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??0?$_SmartPtrClassPreV2@Vlocale@std@@@std@@QAE@PAVlocale@2@@Z"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe eObserverType* ToothObserverGetType(IToothObserver* observer, eObserverType* result);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??2@YAPAXI@Z"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe eObserverType* FrameworkObserverGetType(IFrameworkObserver* observer, eObserverType* result);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Psave@_String_alloc@std@@IAEABPADXZ"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe eObserverType* ElementObserverGetType(IElementObserver* observer, eObserverType* result);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Lock@_Container_base_aux@std@@QBEXXZ"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ToothObserverDestruct(IToothObserver* observer);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Orphan_all@_Container_base_aux@std@@QAEXXZ"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe IToothObserver* ToothObserverConstruct(IToothObserver* observer);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??2@YAPAXI@Z"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void FrameworkObserverDestruct(DordeVio.Framework.IFrameworkObserver* observer);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?Unlinkit_nolock@_Lockit@std@@AAEXXZ"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe DordeVio.Framework.IFrameworkObserver* FrameworkObserverConstruct(DordeVio.Framework.IFrameworkObserver* observer);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Tidy_deallocate@?$_Vector_base@Uvector3f@Basic@DordeVio@@V?$allocator@Uvector3f@Basic@DordeVio@@@std@@@std@@QAEXXZ"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ElementSetString(IElement* element, sbyte* text);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??0?$_SmartPtrClassPreV2@VIPCContext@@@std@@QAE@PAVlocale@2@@Z"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe ISubject* ElementGetSubject(IElement* element);

    [DllImport("mscoree.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="TlsFree"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe IDentalFramework* GetDentalFramework();

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Insert_string@?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@2@@std@@QAEAAV12@IIDI@Z"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int ToothGetValue(ITooth* tooth);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="??$?0DU?$char_traits@D@std@@V?$allocator@D@1@@std@@YAABV?$basic_string@DU?$char_traits@D@std@@V?$allocator@D@1@@0@PBDABV10@@Z"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe IDentalManager* GetDentalManager();

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="_Fiopen"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void* __RTDynamicCast(void* p0, int p1, void* p2, void* p3, int p4);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Tidy_deallocate@?$_Vector_base@Uvector3d@Basic@DordeVio@@V?$allocator@Uvector3d@Basic@DordeVio@@@std@@@std@@QAEXXZ"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ElementGetFlag(IElement* element, bool* value);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcr90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??2@YAPAXI@Z"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe eElementType.Value ElementTypeGetValue(eElementType* type);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??1?$vector@Uvector2f@Basic@DordeVio@@V?$allocator@Uvector2f@Basic@DordeVio@@@std@@@std@@QAE@XZ"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe DordeVio.Framework.eMetaDataType.Value MetaDataTypeGetValue(DordeVio.Framework.eMetaDataType* type);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_String_val@_String_alloc@std@@QBEAABV_String_val@2@XZ"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe eElementType* ElementGetType(IElement* element, eElementType* result);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??2@YAPAXI@Z"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe IElement* ElementObserverGetElement(IElementObserver* observer);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?to_string@facet@locale@std@@SAABV123@XZ"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ElementObserverDestruct(IElementObserver* observer);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??0?$allocator@Uvector3d@Basic@DordeVio@@@std@@QAE@XZ"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe IElementObserver* ElementObserverConstruct(IElementObserver* observer);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??0?$_Container_base_aux_alloc_real@V?$allocator@Uvector3d@Basic@DordeVio@@@std@@@std@@QAE@XZ"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe eDentalFrameworkType.Value DentalFrameworkTypeGetValue(eDentalFrameworkType* type);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="??2@YAPAXI@Z"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CXception* XceptionConstruct(CXception* target, eXception reason);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), DllImport("msvcp90.dll", CallingConvention=CallingConvention.ThisCall, SetLastError=true, EntryPoint="?_Orphan_all_unlocked@_Container_base_aux@std@@AAEXXZ"), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void XceptionDestruct(CXception* xception);

    [MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe CXception* XceptionConstruct(CXception* target, CXception* source);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="?_Orphan_all_unlocked@_Container_base_aux@std@@AAEXXZ"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe void ReleaseBuffer(void* buffer);

    [DllImport("msvcp90.dll", CallingConvention=CallingConvention.Cdecl, SetLastError=true, EntryPoint="?_Orphan_all_unlocked@_Container_base_aux@std@@AAEXXZ"), MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe IFramework* GetFramework();

    /// <summary>
    /// CRT strcpy_s copies a zero-terminated string into a buffer of the given size and returns 0
    /// on success or an error code otherwise.
    /// </summary>
    [MethodImpl(MethodCodeType=MethodCodeType.Native), SuppressUnmanagedCodeSecurity]
    public static extern unsafe int strcpy_s(sbyte* destination, uint size, sbyte* source);

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeInitializedRegion()
    {
        // uint.MaxValue means no DllMain reason has been recorded.
        return __native_dllmain_reason != uint.MaxValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeDllInitiatedReason()
    {
        // Reason 1 is DLL_PROCESS_ATTACH in the Win32 DllMain convention.
        return __native_dllmain_reason == 1u;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeDllTerminatingReason()
    {
        // Reason 0 is DLL_PROCESS_DETACH.
        return __native_dllmain_reason == 0u;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeVCClrInitializedRegion()
    {
        // Same MaxValue sentinel as IsNativeInitializedRegion, applied to the vcclrit reason.
        return __native_vcclrit_reason != uint.MaxValue;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsVCClrInitializedDynamicallyRegion()
    {
        // No DllMain reason recorded counts as dynamic init.
        if (__native_dllmain_reason == uint.MaxValue)
        {
            return true;
        }
        // Any recorded vcclrit reason also counts as dynamic init.
        if (__native_vcclrit_reason != uint.MaxValue)
        {
            return true;
        }
        // Otherwise only a reason other than attach or detach qualifies: reason 2 (thread attach)
        // returns true, while reason 1 with no vcclrit reason returns false.
        return __native_dllmain_reason != 1u && __native_dllmain_reason != 0u;
    }

    internal static unsafe int _NativeDllInitializationCallback(void* cookie)
    {
        GC.KeepAlive(int.MaxValue);
        // Returns 0 in every case.
        return 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsPrimaryInitializationRegion()
    {
        // && binds tighter than ||, so this reads (DllMain reason set and not initialized there)
        // or (vcclrit reason set and not initialized there and startup state uninitialized); the
        // startup-state check applies only to the second branch.
        return IsNativeDllMainReasonSet() && !__initialized_in_dllmain ||
            IsNativeVcclritReasonSet() && !__initialized_in_vcclrit &&
            __native_startup_state == __enative_startup_state.uninitialized;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsPrimaryTerminationRegion()
    {
        // Returns the stored flag as it is; nothing here computes it.
        return __primary_termination_region;
    }

    internal static void ResetCurrentAppDomainProcessAttachFlag()
    {
        __current_app_domain_process_attach_processed = 0;
    }

    internal static void ResetCurrentAppDomainProcessDetachFlag()
    {
        __current_app_domain_process_detach_processed = 0;
    }

    internal static void ResetNativeDllInitiatedReasonProcessedFlag()
    {
        __native_initialized_flag = false;
    }

    internal static void ResetAppDomainProcessDetachFlag()
    {
        __app_domain_detach_state = Progress.State.None;
    }

    internal static void ResetAppDomainProcessAttachFlag()
    {
        __app_domain_attach_state = Progress.State.None;
    }

    internal static void ResetAppDomainUnloadState()
    {
        __app_domain_unload_state = Progress.State.None;
    }

    internal static void ResetAppDomainInitState()
    {
        __app_domain_init_state = Progress.State.None;
    }

    internal static unsafe void __DllMainCRTEntryAttemptingManagedProcessInit(LanguageSupport* languageSupport)
    {
        // Stores the message in the node before the step runs, so that if
        // InitializeDefaultAppDomain throws, GetModuleLoadExceptionString returns this text.
        RaiseModuleLoadException((LanguageSupportListNode*) languageSupport, "The C++ module failed to load while attempting to initialize the default appdomain.\n");
        InitializeDefaultAppDomain();
    }

    [DebuggerStepThrough]
    internal static unsafe void __DllMainCRTEntryAttemptingRegisterAppDomainUnload(LanguageSupport* languageSupport)
    {
        // Message first for the same reason, then _ProcessDetachCallback is passed to
        // RegisterModuleUninitializer as the unload handler.
        RaiseModuleLoadException((LanguageSupportListNode*) languageSupport, "The C++ module failed to load during registration for the unload events.\n");
        RegisterModuleUninitializer(new EventHandler(_ProcessDetachCallback));
    }

    internal static void __AppDomainDetachProcessCallback()
    {
        // Used by __DllMainCRTEntryCatchException to run the per-domain exit callback while
        // rolling back a failed load.
        _app_exit_callback();
    }

    /// <summary>
    /// The C runtime exit only runs when __native_crt_initialized is set, and the startup state is
    /// reset with it so a later load starts again from the beginning.
    /// </summary>
    internal static unsafe int _NativeDllCleanupCallback(void* cookie)
    {
        // The exit callback runs before any flag is cleared, so it still sees the module as
        // initialized.
        _exit_callback();
        // With this cleared, the DllMain branch of IsPrimaryInitializationRegion is no longer
        // blocked on the next load.
        __initialized_in_dllmain = false;
        if (__native_crt_initialized)
        {
            _cexit();
            __native_startup_state = __enative_startup_state.uninitialized;
            __native_crt_initialized = false;
        }
        // Cleared even when the CRT was never initialized, so the vcclrit branch is also open
        // again.
        __initialized_in_vcclrit = false;
        return 0;
    }

    [PrePrepareMethod, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static void _ProcessDetachCallback(object source, EventArgs arguments)
    {
        // Exchange stores 1 and returns the old value, so only the first call after an attach gets
        // past here; later calls see 1 and return.
        if (__current_app_domain_process_attach_processed != 0 && Interlocked.Exchange(ref __current_app_domain_process_detach_processed, 1) == 0)
        {
            // Decrement before the exit callback and keep the result: with two domains attached,
            // the first detach leaves 1 and skips teardown, and the second reaches 0 and tears
            // down the process.
            bool lastAppDomainProcessDetach = Interlocked.Decrement(ref __attached_app_domain_count) == 0;
            _app_exit_callback();
            if (lastAppDomainProcessDetach)
            {
                TearDownProcess();
            }
        }
    }

    [ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success), DebuggerStepThrough]
    internal static unsafe void __DllMainCRTEntryCatchException(LanguageSupport* languageSupport, Exception innerException)
    {
        try
        {
            // Undoes the increment taken in __DllMainCRTEntryAttemptingLanguageSupportInit, with
            // the same rule as _ProcessDetachCallback: the domain that brings the count to zero
            // also tears down the process.
            bool lastAppDomainProcessDetach = Interlocked.Decrement(ref __attached_app_domain_count) == 0;
            __AppDomainDetachProcessCallback();
            if (lastAppDomainProcessDetach)
            {
                TearDownProcess();
            }
        }
        catch (Exception ex)
        {
            // When the rollback itself fails, both the original load failure and the new one go
            // into the nested exception.
            ThrowNestedModuleLoadException(innerException, ex);
        }
        catch
        {
            // Non-Exception throwables have no object to pass, so null stands for the rollback
            // failure.
            ThrowNestedModuleLoadException(innerException, null);
        }
    }

    [DebuggerStepThrough, ReliabilityContract(Consistency.WillNotCorruptState, Cer.Success)]
    internal static unsafe void __DllMainCRTEntryAttemptingLanguageSupportInit(LanguageSupport* languageSupport)
    {
        // Records whether the attach count was taken, so that a failure rolls back only an
        // increment that really happened.
        bool attachCounted = false;
        // Constrained regions keep the finally below from being interrupted part way, so the count
        // and attachCounted always agree.
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            // Default message; InitializeLanguageSupport may replace it before a failure, and the
            // catch blocks report whatever the node holds at that moment.
            RaiseModuleLoadException((LanguageSupportListNode*) languageSupport, "The C++ module failed to load.\n");
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                Interlocked.Increment(ref __attached_app_domain_count);
                attachCounted = true;
            }
            InitializeLanguageSupport(languageSupport);
        }
        catch (Exception ex)
        {
            if (attachCounted)
            {
                __DllMainCRTEntryCatchException(languageSupport, ex);
            }
            // Rollback comes first; then the load failure is reported with the node's current
            // message and the original exception.
            ThrowModuleLoadException(GetModuleLoadExceptionString((LanguageSupportListNode*) languageSupport), ex);
        }
        catch
        {
            if (attachCounted)
            {
                __DllMainCRTEntryCatchException(languageSupport, null);
            }
            ThrowModuleLoadException(GetModuleLoadExceptionString((LanguageSupportListNode*) languageSupport), null);
        }
    }

    internal static unsafe LanguageSupport* _AssocCLitContext(LanguageSupport* languageSupport)
    {
        // Gives the node its GCHandle and returns the same pointer, so the node is ready for the
        // message calls.
        _InitializeLanguageSupportListNode((LanguageSupportListNode*) languageSupport);
        return languageSupport;
    }

    internal static unsafe void PopLanguageSupport(LanguageSupport* languageSupport)
    {
        _CleanUpLanguageSupportListNode((LanguageSupportListNode*) languageSupport);
    }

    [DebuggerStepThrough]
    internal static unsafe LanguageSupportListNode* _InitializeLanguageSupportListNode(LanguageSupportListNode* node)
    {
        // A normal handle with no target yet, so GetModuleLoadExceptionString returns null until a
        // message is stored.
        IntPtr handle = (IntPtr) GCHandle.Alloc(null);
        *(int*) node = (int) handle.ToPointer();
        // The handle's raw value now sits in the node's first 4 bytes, and the three message
        // methods rebuild the GCHandle from it.
        return node;
    }

    [DebuggerStepThrough]
    internal static unsafe void _CleanUpLanguageSupportListNode(LanguageSupportListNode* node)
    {
        IntPtr ptr = new IntPtr(*(int*) node);
        // Frees the handle and then zeroes the slot to mark the node empty; no message method may
        // be called on the node after this.
        GCHandle handle = (GCHandle) ptr;
        handle.Free();
        *(int*) node = 0;
    }

    [DebuggerStepThrough]
    internal static unsafe LanguageSupportListNode* RaiseModuleLoadException(LanguageSupportListNode* node, string error)
    {
        IntPtr ptr = new IntPtr(*(int*) node);
        GCHandle handle = (GCHandle) ptr;
        // Stores the message only and throws nothing; returns the node so the caller can keep
        // passing it along.
        handle.Target = error;
        return node;
    }

    internal static unsafe string GetModuleLoadExceptionString(LanguageSupportListNode* node)
    {
        IntPtr ptr = new IntPtr(*(int*) node);
        GCHandle handle = (GCHandle) ptr;
        // Returns the last message stored, or null if none was ever stored.
        return (string) handle.Target;
    }

    [SpecialName]
    internal static unsafe _Container_base_aux* _Orphan_all_instrumented(_Container_base_aux* container, _Container_base_aux* _OArg)
    {
        return container;
    }

    internal static unsafe sbyte* LogicErrorWhat(logic_error* error)
    {
        // The message string object sits 12 bytes into the error object, and its C string is
        // returned from there.
        return StringCStr((basic_string*) ((nint) error + 12));
    }

    internal static unsafe sbyte* RuntimeErrorWhat(runtime_error* error)
    {
        // Same 12-byte offset as LogicErrorWhat.
        return StringCStr((basic_string*) ((nint) error + 12));
    }

    internal static unsafe void _AtModuleExit_m(delegate*<void> pf)
    {
        // Any nonzero result from registering with the app-domain exit list is taken as failure,
        // and the process is aborted.
        if (_atexit_m_appdomain(pf) != 0)
        {
            abort();
        }
    }

    internal static unsafe _Fac_node* FacNodeConstruct(_Fac_node* node, _Fac_node* _Nextarg, locale.facet* _Facptrarg)
    {
        *(int*) node = (int) _Nextarg;
        *(int*) ((nint) node + 4) = (int) _Facptrarg;
        return node;
    }

    internal static unsafe void _Fac_tidy_m()
    {
        // Lock id 0 is taken and released around the whole walk of the facet list.
        int lockId = 0;
        bool locked = false;
        RuntimeHelpers.PrepareConstrainedRegions();
        try
        {
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
            }
            finally
            {
                // Runs in a finally so that locked is true exactly when LockitConstruct has run,
                // and the outer finally unlocks only then.
                LockitConstruct(lockId);
                locked = true;
            }
            while (__facet_list_head != null)
            {
                _Fac_node* node = __facet_list_head;
                // The head moves to the next node (the node's first int) before the current node
                // is freed, so the head never points at freed memory.
                __facet_list_head = (_Fac_node*) (*(int*) __facet_list_head);
                // Flag 1 also frees the node's memory; see FacNodeDelete.
                FacNodeDelete(node, 1u);
            }
        }
        finally
        {
            if (locked)
            {
                LockitDestruct(lockId);
            }
        }
    }

    internal static unsafe void* FacNodeDelete(_Fac_node* node, uint flags)
    {
        FacNodeDestruct(node);
        // Bit 0 decides whether the memory is freed after the destructor; the address is returned
        // either way and is no longer live when the bit is set.
        if ((flags & 1u) != 0u)
        {
            delete(node);
        }
        return node;
    }

    internal static unsafe void FacetRegister(locale.facet* facet)
    {
        // Cleanup is scheduled whenever the list is empty, so _Fac_tidy_m is registered for a list
        // that was empty before this call.
        if (__facet_list_head == null)
        {
            _AtModuleExit_m(&_Fac_tidy_m);
        }
        // Builds an 8-byte node in place with the same layout as FacNodeConstruct: the old head
        // first, then the facet.
        _Fac_node* node = (_Fac_node*) @new(8u);
        bool constructed = false;
        _Fac_node* result;
        try
        {
            if (node != null)
            {
                *(int*) node = (int) __facet_list_head;
                *(int*) ((nint) node + 4) = (int) facet;
                result = node;
            }
            else
            {
                result = null;
            }
            constructed = true;
        }
        finally
        {
            // constructed stays false only when the try block exits by an exception, and then the
            // half-made node is freed.
            if (!constructed)
            {
                delete(node);
            }
        }
        // The new node becomes the head, so facets are kept newest first, and _Fac_tidy_m frees
        // them in that order.
        __facet_list_head = result;
    }

    [SpecialName]
    internal static unsafe ay* AssignIdentity(ay* target, ay* other)
    {
        return target;
    }

    [DebuggerStepThrough]
    internal static unsafe ValueType GetLockHandle()
    {
        // A null handle pointer means no lock handle is stored, and null is returned.
        if (__lock_handle != null)
        {
            IntPtr ptr = new IntPtr(__lock_handle);
            return (ValueType) GCHandle.FromIntPtr(ptr);
        }
        return null;
    }

    [DebuggerStepThrough]
    internal static unsafe void SetLockObject(object value)
    {
        // Clears the handle pointer first, then StoreLockObject records the new value.
        __lock_handle = null;
        StoreLockObject(value);
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsLockInitialized()
    {
        // The lock counts as initialized only while GetLockObject returns a non-null object.
        return GetLockObject() != null;
    }

    [DebuggerStepThrough]
    internal static unsafe void AcquireLockReference()
    {
        // The first reference creates the lock object and restarts the count at 0, so the first
        // call leaves it at 1; three calls give 3, and three releases bring it back to 0.
        if (!IsLockInitialized())
        {
            object lockObject = new object();
            __lock_handle = null;
            StoreLockObject(lockObject);
            __lock_ref_count = 0;
        }
        __lock_ref_count = __lock_ref_count + 1;
    }

    [DebuggerStepThrough]
    internal static void ReleaseLockReference()
    {
        // At zero the lock object is freed, so releases must match acquires one for one.
        __lock_ref_count = __lock_ref_count - 1;
        if (__lock_ref_count == 0)
        {
            FreeLockObject();
        }
    }

    [DebuggerStepThrough]
    internal static void EnterLock()
    {
        // Monitor.Enter throws on a null object, so the lock must already be initialized.
        Monitor.Enter(GetLockObject());
    }

    [DebuggerStepThrough]
    internal static void ExitLock()
    {
        // Monitor.Exit throws if the calling thread does not hold the monitor.
        Monitor.Exit(GetLockObject());
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryEnterLock()
    {
        bool entered = false;
        // Unlike EnterLock, returns false instead of throwing when there is no lock object.
        if (IsLockInitialized())
        {
            Monitor.Enter(GetLockObject());
            entered = true;
        }
        return entered;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryExitLock()
    {
        bool exited = false;
        if (IsLockInitialized())
        {
            // Same check as TryEnterLock; true means Monitor.Exit was called.
            Monitor.Exit(GetLockObject());
            exited = true;
        }
        return exited;
    }

    [DebuggerStepThrough]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool InitializeLock()
    {
        // Takes one reference; every true result should be matched by one TerminateLock.
        AcquireLockReference();
        return IsLockInitialized();
    }

    [DebuggerStepThrough]
    internal static void TerminateLock()
    {
        // Same rule as ReleaseLockReference: the lock object is freed when the last reference
        // goes.
        __lock_ref_count = __lock_ref_count - 1;
        if (__lock_ref_count == 0)
        {
            FreeLockObject();
        }
    }

    [DebuggerStepThrough]
    internal static unsafe int _initatexit_m()
    {
        int result = 0;
        if (InitializeLock())
        {
            // 128 bytes hold 32 slots of 4 bytes, which matches the size of 32 set below.
            IntPtr buffer = Marshal.AllocHGlobal(128);
            __onexitbegin_m = (delegate*<void>*) _encode_pointer(buffer.ToPointer());
            // Begin equals end, so the module exit list starts empty.
            __onexitend_m = __onexitbegin_m;
            __exit_list_size_m = 32u;
            // Returns 1 only when the lock was set up and returns 0 otherwise, whereas
            // _initatexit_app_domain returns 1 in both cases.
            result = 1;
        }
        return result;
    }

    [DebuggerStepThrough]
    internal static unsafe int _initatexit_app_domain()
    {
        // Same 128-byte, 32-slot setup as _initatexit_m, but for the app-domain exit list.
        if (InitializeLock())
        {
            IntPtr buffer = Marshal.AllocHGlobal(128);
            __onexitbegin_app_domain = (delegate*<void>*) _encode_pointer(buffer.ToPointer());
            __onexitend_app_domain = __onexitbegin_app_domain;
            __exit_list_size_app_domain = 32u;
        }
        return 1;
    }

    [DebuggerStepThrough]
    internal static ModuleHandle GetModuleHandle()
    {
        // The module that contains ThisModule, which ResolveMethod uses to resolve method tokens.
        return typeof(ThisModule).Module.ModuleHandle;
    }

    [DebuggerStepThrough]
    internal static unsafe delegate*<void*> ResolveMethod(delegate*<void*> methodToken)
    {
        ModuleHandle module = GetModuleHandle();
        // The value passed in is really a metadata token: it is cast to int and resolved against
        // this module.
        RuntimeMethodHandle handle = module.ResolveMethodHandle((int) (void*) methodToken);
        // Gives a callable native entry address for the resolved method, which is returned as a
        // function pointer.
        IntPtr pointer = handle.GetFunctionPointer();
        return (delegate*<void*>) pointer.ToPointer();
    }

    internal static unsafe void DestroyFrameworkObserver(CFrameworkObserver* observer)
    {
        FrameworkObserverDestruct((DordeVio.Framework.IFrameworkObserver*) observer);
    }

    internal static unsafe void FrameworkObserverOperationChanged(CFrameworkObserver* observer, eCurrentOperation* operation)
    {
        // Operation-change notifications from every observer kind end up in FireOperationStarted.
        FireOperationStarted(operation);
    }

    internal static unsafe void FrameworkObserverOperationEnded(CFrameworkObserver* observer)
    {
        FireOperationEnded();
    }

    internal static unsafe void ElementObserverUndoStackChanged(CElementObserver* observer)
    {
        // The interface is cast to CInciseCAD; the cast throws if the object is of a different
        // type, and no null check follows here.
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        cad.FireOnChangeUndoStack();
    }

    internal static unsafe void ElementObserverRedoStackChanged(CElementObserver* observer)
    {
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        cad.FireOnChangeRedoStack();
    }

    internal static unsafe void DestroyToothObserver(CToothObserver* observer)
    {
        ToothObserverDestruct((IToothObserver*) observer);
    }

    internal static unsafe void ToothObserverUndoStackChanged(CToothObserver* observer)
    {
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        cad.FireOnChangeUndoStack();
    }

    internal static unsafe void ToothObserverRedoStackChanged(CToothObserver* observer)
    {
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        cad.FireOnChangeRedoStack();
    }

    internal static unsafe void ToothObserverPartitionLocked(CToothObserver* observer, int nToothNum)
    {
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        // Passes the tooth number through unchanged so the CAD object can raise its event for that
        // tooth.
        cad.FireOnPartitionSetLocked(nToothNum);
    }

    internal static unsafe void ToothObserverPartitionUnlocked(CToothObserver* observer, int nToothNum)
    {
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        cad.FireOnPartitionSetUnLocked(nToothNum);
    }

    internal static unsafe void ToothObserverOperationChanged(CToothObserver* observer, eCurrentOperation* operation)
    {
        FireOperationStarted(operation);
    }

    internal static unsafe void ToothObserverOperationEnded(CToothObserver* observer)
    {
        FireOperationEnded();
    }

    internal static unsafe void ElementObserverOperationChanged(CElementObserver* observer, eCurrentOperation* operation)
    {
        FireOperationStarted(operation);
    }

    internal static unsafe void ElementObserverOperationEnded(CElementObserver* observer)
    {
        FireOperationEnded();
    }

    internal static unsafe void ElementObserverMarginChanged(CElementObserver* observer, int nToothNum)
    {
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        // Margin changes rebuild the margin lines directly instead of raising an event.
        cad.RegenerateMarginLines(nToothNum);
    }

    internal static unsafe void ElementObserverToolCompensationChanged(CElementObserver* observer, int nToothNum, [MarshalAs(UnmanagedType.U1)] bool bIsToolCompensationOn)
    {
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        // A null CAD interface skips the notification here rather than failing.
        if (cad != null)
        {
            cad.FireOnToolCompensationStateChanged(nToothNum, bIsToolCompensationOn);
        }
    }

    internal static unsafe void ElementObserverEmergenceProfileChanged(CElementObserver* observer, int nToothNum, [MarshalAs(UnmanagedType.U1)] bool bIsActive)
    {
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        if (cad != null)
        {
            cad.FireOnEmergenceProfRadStateStateChanged(nToothNum, bIsActive);
        }
    }

    internal static unsafe string AllocString(sbyte* pBuffer)
    {
        // Reads bytes up to the first zero byte and builds a managed string from them.
        return new string(pBuffer);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreEqual(eDentalFrameworkType* left, eDentalFrameworkType* right)
    {
        // The enum wrappers are compared by their first 4 bytes only.
        return *(int*) left == *(int*) right;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreEqual(eElementType* left, eElementType* right)
    {
        return *(int*) left == *(int*) right;
    }

    /// <summary>
    /// Writes the five floats in argument order at offsets 0, 4, 8, 12 and 16, so the struct must
    /// be at least 20 bytes.
    /// </summary>
    internal static unsafe sCopingGenParams* CopingGenParamsConstruct(sCopingGenParams* parameters, float main_cement_space, float margin_cement_space, float wall_thickness, float base_thickness, float contact_distance)
    {
        *(float*) parameters = main_cement_space;
        *(float*) ((nint) parameters + 4) = margin_cement_space;
        *(float*) ((nint) parameters + 8) = wall_thickness;
        *(float*) ((nint) parameters + 12) = base_thickness;
        *(float*) ((nint) parameters + 16) = contact_distance;
        return parameters;
    }

    internal static unsafe void SetPreparationState(CPreparation* preparation, [MarshalAs(UnmanagedType.U1)] bool state)
    {
        *(bool*) ((nint) preparation + 4196) = state;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetPreparationState(CPreparation* preparation)
    {
        // Any nonzero byte reads as true.
        return *(byte*) ((nint) preparation + 4196) != 0;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool GetWaxAbutmentPrepState(CCustomWaxAbutmentPrep* preparation)
    {
        return *(byte*) ((nint) preparation + 4196) != 0;
    }

    internal static void ThrowException(eExceptionReason reason)
    {
        // The reason must be recorded before ThrowRecordedException runs, because that call throws
        // whatever reason is stored at that time.
        RecordExceptionReason(reason);
        ThrowRecordedException();
    }

    internal static unsafe int CopyString(CharBuffer* _Dest, sbyte* _Source)
    {
        // Assumes the destination holds 2048 bytes: a source of up to 2047 characters plus its
        // terminator fits, and a longer one makes strcpy_s return an error. The return is 0 on
        // success.
        return strcpy_s((sbyte*) _Dest, 2048u, _Source);
    }

    [SpecialName]
    internal static unsafe sCollarZone* CollarZoneAssign(sCollarZone* zone, sCollarZone* other)
    {
        *(int*) zone = *(int*) other;
        *(int*) ((nint) zone + 4) = *(int*) ((nint) other + 4);
        *(float*) ((nint) zone + 8) = *(float*) ((nint) other + 8);
        *(float*) ((nint) zone + 12) = *(float*) ((nint) other + 12);
        return zone;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsWaxSurfaceName(string s)
    {
        // Ordinal, case-sensitive match anywhere in the name; a null name throws.
        return s.Contains("gen_wax_surface_");
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool AreEqual(eXception* left, eXception* right)
    {
        return *(int*) left == *(int*) right;
    }

    internal static unsafe sCollarZone* CollarZoneConstruct(sCollarZone* zone)
    {
        *(int*) zone = -1;
        *(int*) ((nint) zone + 4) = -1;
        *(float*) ((nint) zone + 8) = 0.5f;
        *(float*) ((nint) zone + 12) = 0.5f;
        return zone;
    }

    internal static string GetDirectoryPath(string strFullPathWithFile)
    {
        // Only backslashes count as separators: "C:\a\b.stl" gives "C:\a\", and a name with no
        // backslash gives -1 here and an empty string.
        int slash = strFullPathWithFile.LastIndexOf('\\');
        return strFullPathWithFile.Substring(0, slash + 1);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool TryGetDecimatedFilePath(string strCurrFilePath, ref string strDeciFilePath)
    {
        string path = null;
        bool isCurrent;
        string deciName = null;
        // False unless an existing decimated file turns out to be newer than the source.
        isCurrent = false;
        if (!string.IsNullOrEmpty(strCurrFilePath))
        {
            // With no backslash, slash is -1, so the directory is empty and the name is the whole
            // string.
            int slash = strCurrFilePath.LastIndexOf('\\');
            path = strCurrFilePath.Substring(0, slash + 1);
            // The "dc_" prefix moves the file name 3 places right in deciName, which is why the
            // dot test below compares against slash + 3.
            deciName = string.Concat(string.Concat(path, "dc_"), strCurrFilePath.Substring(slash + 1));
            int dot = deciName.LastIndexOf('.');
            // Only a dot in the file name starts its extension; a name without one keeps it all.
            path = (dot > slash + 3) ? deciName.Substring(0, dot + 1) : deciName + ".";
            // Example: "C:\scans\jaw.stl" has slash 8 and its dot at 15 in "C:\scans\dc_jaw.stl",
            // which is greater than 11, so the result is "C:\scans\dc_jaw.rbf"; "C:\scans\jaw"
            // gives "C:\scans\dc_jaw.rbf" as well. The path is set even when false is returned.
            strDeciFilePath = string.Concat(path, "rbf");
            if (File.Exists(strDeciFilePath))
            {
                DateTime currWriteTime = File.GetLastWriteTime(strCurrFilePath);
                DateTime deciWriteTime = File.GetLastWriteTime(strDeciFilePath);
                // The copy is current only when the source was last written strictly before it;
                // equal times count as out of date.
                isCurrent = currWriteTime.CompareTo(deciWriteTime) < 0;
                if (!isCurrent)
                {
                    // An out-of-date copy is deleted, so the next call will not find it.
                    File.Delete(strDeciFilePath);
                }
            }
        }
        // Null or empty input returns false and leaves strDeciFilePath unchanged.
        return isCurrent;
    }
}
