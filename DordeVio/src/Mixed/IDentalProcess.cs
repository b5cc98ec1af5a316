/*
 * Declares delegate types for notifications about teeth, surfaces, units, connectors, undo and
 * redo stacks, operations, visibility, tool compensation and framework state. InciseRIB exposes
 * public fields of many of these types that a host assigns to receive them. Most carry a tooth
 * number so a handler knows which unit is affected.
 */
namespace DordeVio.Mixed
{
    using DordeVio.Model;               // eSurfaceType, eUnitType, eOperationInProgress, eDentalElement
    using DordeVio.Framework;

    public delegate void OnLoadRefTooth(int nToothNum);
    public delegate void OnLoadPlatform(int nToothNum);
    /// <summary>
    /// Tooth number plus the surface type being sketched on that unit.
    /// </summary>
    public delegate void OnSketchingUnitChanged(int nToothNum,
        eSurfaceType eSurfType);
    public delegate void OnLoadTeethAssembly();
    public delegate void OnStartOperation(eOperationInProgress operation);
    public delegate void OnEndOperation();
    public delegate void OnLoadBiteIndex();
    /// <summary>
    /// Carries only an eExceptionReason value, not the exception object itself.
    /// </summary>
    public delegate void OnException(eExceptionReason reason);
    public delegate void OnActivateMarginView(int nToothNum);
    public delegate void OnActivateDesignView();
    public delegate void OnSelectSurface(int nToothNum, eSurfaceType surfType);
    public delegate void OnDeselectSurface(int nToothNum, eSurfaceType surfType);
    public delegate void OnSelectUnit(int nToothNum, eUnitType unitType);
    public delegate void OnDeselectUnit(int nToothNum, eUnitType unitType);
    /// <summary>
    /// Connectors have no id of their own here; the pair of tooth numbers they join identifies
    /// them.
    /// </summary>
    public delegate void OnLoadConnector(int nToothA, int nToothB);
    public delegate void OnDeleteConnector(int nToothA, int nToothB);
    public delegate void OnChangeUndoStack();
    public delegate void OnChangeRedoStack();
    public delegate void OnRevertToInitialState();
    public delegate void OnSelectConnector(int nToothLower, int nToothUpper);
    public delegate void OnDeselectConnector(int nToothLower, int nToothUpper);
    public delegate void OnVerticleOffsetChanged(int nToothNum);
    public delegate void OnSwitchPlatform(int nToothNum);
    public delegate void OnPostProcessFileLoad();
    public delegate void OnGenerateFinalFramework();
    public delegate void OnRejectFinalFramework();
    public delegate void OnPartitionSetLocked(int nToothNum);
    public delegate void OnPartitionSetUnLocked(int nToothNum);
    public delegate void OnChange();
    /// <summary>
    /// Gives the element and its new visibility, so one handler can serve every element.
    /// </summary>
    public delegate void OnVisibilityChanged(eDentalElement element, bool bIsVisible);
    public delegate void OnAcceptPartialNudgePoint(int nToothNum);
    public delegate void OnActivePartialSpan(int nToothNum, bool bActive);
    /// <summary>
    /// Preference-wide setting, so no tooth number; the next delegate carries the per-tooth state.
    /// </summary>
    public delegate void OnToolCompensationPreferenceChanged(bool bIsToolCompensationOn);
    public delegate void OnToolCompensationStateChanged(int nToothNum,
        bool bIsToolCompensationOn);
    /// <summary>
    /// Same split as tool compensation: a global preference flag here, a per-tooth active flag in
    /// the next delegate.
    /// </summary>
    public delegate void OnEmergenceProfRadPreferenceChanged(bool bIsEmergenceProfRadOn);
    public delegate void OnEmergenceProfRadStateStateChanged(int nToothNum,
        bool bIsActive);
    public delegate void OnSaveFramework();
    public delegate void OnRefreshRequired();
}
