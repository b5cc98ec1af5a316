// Stand-in for the Visual C++ runtime and mixed-mode (C++/CLI) start-up plumbing that DordeVio's
// Module1.cs names: the native CRT and std types it points at, and the compiler-generated Module1
// members it uses but no source file holds. Nothing here runs the C runtime; the few members that
// the CAD kernel stand-in reaches (FireOperationStarted, FireOperationEnded, RecordExceptionReason,
// ThrowRecordedException) pass its reports on to the facade.
using System;
using System.Runtime.InteropServices;
using DordeVio.Framework;
using DordeVio.Mixed;
using DordeVio.Model;

/// <summary>A language support node; its first word holds the stage message's handle.</summary>
internal struct LanguageSupportListNode { }

/// <summary>A native character buffer.</summary>
internal struct CharBuffer { }

/// <summary>Marks this module for GetModuleHandle.</summary>
internal class ThisModule { }

namespace std
{
    internal struct locale
    {
        internal struct facet { }
    }
    internal struct basic_string { }
    internal struct ay { }
    internal struct exception { }
    internal struct logic_error { }
    internal struct runtime_error { }
    internal struct _Container_base_aux { }
    internal struct _Fac_node { }
}

internal static unsafe partial class Module1
{
    internal static uint __native_dllmain_reason = uint.MaxValue;
    internal static uint __native_vcclrit_reason = uint.MaxValue;
    internal static __enative_startup_state __native_startup_state;
    internal static bool __initialized_in_dllmain, __primary_termination_region,
        __initialized_in_vcclrit, __native_crt_initialized;
    internal static int __attached_app_domain_count;
    internal static std._Fac_node* __facet_list_head;
    internal static delegate*<void>* __onexitbegin_m, __onexitend_m;
    internal static uint __exit_list_size_m;
    private static eExceptionReason s_PendingReason;

    internal static bool IsNativeDllMainReasonSet() { return __native_dllmain_reason != uint.MaxValue; }
    internal static bool IsNativeVcclritReasonSet() { return __native_vcclrit_reason != uint.MaxValue; }
    internal static void InitializeDefaultAppDomain() { }
    internal static void InitializeLanguageSupport(LanguageSupport* languageSupport) { }
    internal static void TearDownProcess() { }
    internal static void _app_exit_callback() { }
    internal static void _exit_callback() { }
    internal static int _atexit_m_appdomain(delegate*<void> pf) { return 0; }
    internal static void FacNodeDestruct(std._Fac_node* node) { }

    /// <summary>The lock object is kept behind a GCHandle in __lock_handle.</summary>
    internal static void StoreLockObject(object value)
    {
        __lock_handle = GCHandle.ToIntPtr(GCHandle.Alloc(value)).ToPointer();
    }

    internal static object GetLockObject()
    {
        return __lock_handle == null ? null : GCHandle.FromIntPtr(new IntPtr(__lock_handle)).Target;
    }

    internal static void FreeLockObject()
    {
        GCHandle.FromIntPtr(new IntPtr(__lock_handle)).Free();
        __lock_handle = null;
    }

    /// <summary>A kernel operation started: the CAD facade reports it.</summary>
    internal static void FireOperationStarted(eCurrentOperation* operation)
    {
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        if (cad.m_CaptureOperationStarted != null)
        {
            cad.m_CaptureOperationStarted((eOperationInProgress) (int) *operation);
        }
    }

    internal static void FireOperationEnded()
    {
        CInciseCAD cad = (CInciseCAD) InciseCAD.InciseCADInterface();
        if (cad.m_CaptureOperationEnded != null)
        {
            cad.m_CaptureOperationEnded();
        }
    }

    /// <summary>
    /// RecordExceptionReason records the reason, ThrowRecordedException throws it as the facade's
    /// exception.
    /// </summary>
    internal static void RecordExceptionReason(eExceptionReason reason)
    {
        s_PendingReason = reason;
    }

    internal static void ThrowRecordedException()
    {
        throw new InciseException(s_PendingReason);
    }
}
