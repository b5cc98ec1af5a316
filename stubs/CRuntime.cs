// Stand-in for the Visual C++ runtime types that the mixed-mode (C++/CLI) start-up code in both
// Incise's module1.cs and DordeVio's Module1.cs names; compiled into each of the two assemblies. Types
// only, with the members that code uses; nothing here runs the C runtime.

internal struct LanguageSupport { }
internal struct _EXCEPTION_POINTERS { }

/// <summary>The CRT's progress of a start-up step.</summary>
internal struct Progress
{
    internal enum State
    {
        None
    }
}

/// <summary>The CRT's native start-up state.</summary>
internal enum __enative_startup_state
{
    uninitialized
}
