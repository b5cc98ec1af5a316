/*
 * Declares the contracts of a dental CAD layer: an exception that carries a reason code, an
 * abstract base for view-bound processes, and four abstract process types (margin, design,
 * element, rib) that extend it with per-tooth operations. InciseCAD is the abstract facade, and
 * its static InciseCADInterface creates one CInciseCAD on first call and hands back that same
 * stored reference later. Hosts wire behaviour in by assigning the public delegate fields, then
 * pick a process through Activate…Process and fetch it with the matching Get…Process call. Every
 * disposable type here uses the same pattern: Dispose() calls the empty virtual Dispose(true) and
 * then suppresses finalization.
 */
using System;
using System.Windows.Forms;
using DordeVio.Model;

namespace DordeVio.Mixed
{    
    /// <summary>
    /// Exception type that lets a handler branch on a reason code from GetReason instead of parsing
    /// the message text.
    /// </summary>
    public class InciseException : Exception
    {
        /// <summary>
        /// The initializer yields a default-constructed value, but both constructors assign
        /// m_Reason, so the value stored is always the one passed in.
        /// </summary>
        private eExceptionReason m_Reason = new eExceptionReason();
        public InciseException(eExceptionReason reason, string message) : base(message) 
        { 
            m_Reason = reason; 
        }
        /// <summary>
        /// Chains to the parameterless Exception constructor, so Message is the framework's default
        /// text rather than a caller-supplied one.
        /// </summary>
        public InciseException(eExceptionReason reason) { m_Reason = reason; }
        /// <summary>
        /// Plain accessor for the reason set at construction, which nothing in this type changes
        /// afterwards.
        /// </summary>
        public eExceptionReason GetReason() { return m_Reason; }
    }    
    /// <summary>
    /// Shared contract for processes that draw into a PictureBox and keep their own undo and redo
    /// history; derived classes supply every behaviour except the view-initialised check.
    /// </summary>
    public abstract class IBaseProcess
    {
        /// <summary>
        /// Stays null from the constructor until a derived class assigns it, and IsViewInitialised
        /// tests exactly that.
        /// </summary>
        protected PictureBox m_container;

        /// <summary>
        /// Starts every process with no view attached, so IsViewInitialised is false until a
        /// container is stored.
        /// </summary>
        protected IBaseProcess() { m_container = null; }

        /// <summary>
        /// Init and Clear are protected, so only the process itself can run its setup and teardown;
        /// outside callers go through the public members.
        /// </summary>
        protected abstract void Init();
        protected abstract void Clear();

        public abstract void InitializeView(PictureBox controlParent);
        /// <summary>
        /// Returns true exactly when m_container is non-null, and an override may replace this test
        /// with its own.
        /// </summary>
        public virtual bool IsViewInitialised() { return m_container != null ? true : false; }

        public abstract bool IsActiveProcess();
        public abstract void Resize(int width, int height);
        public abstract void Invalidate();

        /// <summary>
        /// Like most toggles here, this reports success as a bool rather than throwing.
        /// </summary>
        public abstract bool EnableClippingPlane();
        public abstract bool SetMeasurementGrid(eGridState eState);

        /// <summary>
        /// The CanPerform queries let a caller check before calling PerformUndo or PerformRedo,
        /// which also report success as a bool.
        /// </summary>
        public abstract bool CanPerformUndo();
        public abstract bool CanPerformRedo();
        public abstract bool PerformUndo();
        public abstract bool PerformRedo();
        public abstract bool ClearUndoRedoStacks();
    }
    /// <summary>
    /// Contract for the margin-line stage, where nearly every operation is keyed by a tooth number;
    /// the three delegate fields carry notifications back to whoever assigns them.
    /// </summary>
    public abstract class IMarginProcess : IBaseProcess, IDisposable
    {
        /// <summary>
        /// Public delegate fields rather than events: assigning one replaces any earlier handler,
        /// and each stays null until a host assigns it.
        /// </summary>
        public OnFoundTempMarginFile m_CaptureFoundTempMargin;
        public OnRejectCoping m_CaptureRejectCoping;
        public OnSketchingUnitChanged m_CaptureSketchingUnitChanged;

        /// <summary>
        /// The primary and secondary margin lines have separate clean, load-check and query
        /// methods, so clearing one leaves the other's operations untouched.
        /// </summary>
        public abstract bool CleanMarginLineInfo(int nToothNum);
        public abstract bool CleanSecondaryMarginLineInfo(int nToothNum);
        /// <summary>
        /// LoadTempMarginLine and RemoveTempMarginLine come as a pair, and IsMarginLineLoaded lets
        /// callers check the result per tooth.
        /// </summary>
        public abstract bool LoadTempMarginLine(int nToothNum);
        public abstract bool RemoveTempMarginLine(int nToothNum);
        public abstract bool IsMarginLineLoaded(int nToothNum);
        public abstract bool IsSecondaryMarginLineLoaded(int nToothNum);

        public abstract bool GenerateCoping(int nToothNum);
        public abstract bool RejectCoping(int nToothNum);

        public abstract int GetActiveTooth();
        public abstract void EnableSketchingOnTooth(bool bVal);
        public abstract void ModifySpan(eChangeSpan spanChange);
        public abstract void EnablePartialNudgeOnTooth(bool bVal);
        public abstract void EnablePointSelection(bool bEnable);
        public abstract bool EnablePoint2PointMeasure();
        public abstract bool EnableCopingShellMeasure();
        /// <summary>
        /// CheckAndRestorePartNudgeSpan and ClearCurrentNudgeSpan both work on the partial-nudge
        /// span that EnablePartialNudgeOnTooth and NudgeMargin use.
        /// </summary>
        public abstract bool CheckAndRestorePartNudgeSpan();
        public abstract bool ClearCurrentNudgeSpan();
        /// <summary>
        /// A bool picks the direction, so each call moves the margin one way on the Z axis rather
        /// than by a given amount.
        /// </summary>
        public abstract void NudgeMargin(bool bZ_Up);
        public abstract void SmoothMargin();

        public abstract bool IsValidMarginLine();

        public abstract eSurfaceType GetActiveSketchingUnit();
        public abstract void SetActiveSketchingUnit(eSurfaceType etype);

        public abstract void CreateSecondaryMarginLineForAllWaxPrep();

        public abstract void SetWaxUpTransparency(bool bVal);

        public abstract void ShowMainViewPortOnly(bool bVal);

        public abstract void EnableCollarOnTooth(bool bVal);
        public abstract bool ClearCurrentCollarSpan();
        public abstract void ModifyCollarSpan(eChangeSpan spanChange);

        /// <summary>
        /// Height and width are floats per tooth, and the collar's open or closed state is kept
        /// apart from them and read with IsCollarClosed.
        /// </summary>
        public abstract float GetCollarHeight(int nToothNum);
        public abstract float GetCollarWidth(int nToothNum);
        public abstract void SetCollarHeight(int nToothNum, float nHeight);
        public abstract void SetCollarWidth(int nToothNum, float nWidth);
        public abstract void CloseCollar(int nToothNum);
        public abstract void OpenCollar(int nToothNum);
        public abstract bool IsCollarClosed(int nToothNum);

        public abstract void SetEmergenceProfileRadiusActive(int nToothNum, bool bIsActive);
        public abstract bool IsEmergenceProfileRadiusActive(int nToothNum);

        /// <summary>
        /// Internal members are visible only inside this assembly, so outside callers cannot reach
        /// these file and path operations.
        /// </summary>
        abstract internal void CheckMarginTempFileExists(int nToothNum);

        abstract internal bool RemoveAllTempFiles();

        /// <summary>
        /// Takes a raw sbyte pointer, so callers need an unsafe context and must keep the
        /// pointed-to memory fixed and valid for the whole call.
        /// </summary>
        abstract internal unsafe bool LoadMarginLine(int nToothNum, sbyte* filePath);

        public IMarginProcess() {}

        /// <summary>
        /// Empty hook; an override releases its own resources and receives true when called through
        /// Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Non-virtual entry point; SuppressFinalize stops the garbage collector from running a
        /// finalizer for an object that is already disposed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Contract for the framework design stage, covering framework creation and reversal, edit
    /// modes, entity and connector selection, and pontic generation.
    /// </summary>
    public abstract class IDesignProcess : IBaseProcess, IDisposable
    {
        public abstract bool CreateFinalFramework();
        public abstract bool RevertFinalFramework();

        public abstract bool EnableMaterialModification();
        public abstract bool EnableTransformationMode();
        public abstract bool EnableConnectorStrength();
        public abstract bool EnablePoint2PointMeasure();
        public abstract bool EnableCopingShellMeasure();
        public abstract bool EnableViewManipulation();

        /// <summary>
        /// Selection is keyed by element type plus tooth, while SelectConnector names the connector
        /// by the two tooth ids it joins.
        /// </summary>
        public abstract bool SelectEntity(eDentalElement entityType, int nToothNum);
        public abstract bool SelectConnector(int nToothId1, int nToothId2);
        public abstract void DeselectEntity();

        /// <summary>
        /// Swaps the pontic on a tooth for one read from the given path, and reports the outcome as
        /// a bool.
        /// </summary>
        public abstract bool ReplacePontic(int nToothNum, string path);

        /// <summary>
        /// AreNeighbourCopingsDefinedForPontic and CanGenerateAnatomicalPontic are bool checks a
        /// caller can make before asking for the matching pontic operation.
        /// </summary>
        public abstract bool AreNeighbourCopingsDefinedForPontic(int nToothNum);

        public abstract bool IsLastStrengthRatioAdequate();

        public abstract void SetInfluenceArea(float fVal);

        public abstract void SetInfluenceMagnitude(float fMagnitude);

        /// <summary>
        /// The signed distance lets one call move the ridge-lap surface either way from the ridge.
        /// </summary>
        public abstract bool RidgeLapPontic(int nToothNum, float fSignedDistance);

        public abstract void SetPartitionSetVisibility(bool bShow);

        public abstract bool EnableEditOnPartitionSet();

        public abstract bool CanGenerateAnatomicalPontic(int nToothNum);

        public abstract bool GenerateAnatomicalPontic(int nToothNum);

        public abstract void PlaceAllAnatomicalSurfaces();

        /// <summary>
        /// Saving the final framework is internal to the assembly, unlike the public create and
        /// revert calls.
        /// </summary>
        abstract internal bool SaveFinalFramework();

        public IDesignProcess() {}

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Adds no members beyond IBaseProcess and the dispose pattern, so an element process is driven
    /// only through the shared view and undo/redo contract.
    /// </summary>
    public abstract class IElementProcess : IBaseProcess, IDisposable
    {
        public IElementProcess() {}

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Contract for the rib stage; it repeats part of the design contract and adds a full reset
    /// through RevertToInitialState.
    /// </summary>
    public abstract class IRibProcess : IBaseProcess, IDisposable
    {
        public abstract bool CreateFinalFramework();

        public abstract bool RevertFinalFramework();

        // Reset to the Initial State
        public abstract bool RevertToInitialState();

        public abstract bool EnableMaterialModification();

        public abstract bool EnablePoint2PointMeasure();

        public abstract bool EnableViewManipulation();

        // Neighbours Interaction related functions
        public abstract void SetInfluenceArea(float fVal);

        public abstract void SetInfluenceMagnitude(float fMagnitude);

        /// <summary>
        /// Unlike IDesignProcess, selection here takes only the element type, with no tooth number.
        /// </summary>
        public abstract bool SelectEntity( eDentalElement entityType);
        public abstract void DeselectEntity();

        /// <summary>
        /// As in the design contract, saving is internal to the assembly.
        /// </summary>
        abstract internal bool SaveFinalFramework();        

        public IRibProcess() {}

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
    /// <summary>
    /// Facade over the whole CAD session: it holds the callbacks, per-tooth state queries, process
    /// activation and saving, and is reached through InciseCADInterface.
    /// </summary>
    public abstract class InciseCAD : IBaseMixed, IDisposable
    {
        /// <summary>
        /// Every callback below is a public delegate field that stays null until the host assigns
        /// it; assigning again replaces the earlier handler.
        /// </summary>
        public OnInitializeMarginView m_CaptureInitializeMarginView;
        public OnIntializeDesignView m_CaptureInitializeDesignView;
        public OnActivateMarginView m_CaptureActivateMarginView;
        public OnActivateDesignView m_CaptureActivateDesignView;

        public OnSelectUnit m_CaptureSelectUnit;
        public OnSelectSurface m_CaptureSelectSurface;
        public OnSelectConnector m_CaptureSelectConnector;

        public OnDeselectUnit m_CaptureDeselectUnit;
        public OnDeselectSurface m_CaptureDeselectSurface;
        public OnDeselectConnector m_CaptureDeselectConnector;

        public OnLoadBasePreparation m_CaptureLoadBasePreparation;
        public OnLoadWaxPreparation m_CaptureLoadWaxPreparation;
        public OnDeleteWaxPreparation m_CaptureDeleteWaxPreparation;
        
        public OnCreateMarginLine m_CaptureCreateMarginLine;
        public OnLoadMarginLine m_CaptureLoadMarginLine;
        public OnDeleteMarginLine m_CaptureDeleteMarginLine;

        public OnLoadWaxUpSurface m_CaptureLoadWaxUpSurface;

        public OnGeneratePontic m_CaptureGeneratePontic;
        public OnGenerateCoping m_CaptureGenerateCoping;

        public OnLoadCoping m_CaptureLoadCoping;        
        public OnLoadBiteIndex m_CaptureLoadBiteIndex;
        public OnLoadRidge m_CaptureLoadRidge;
        public OnLoadRefTooth m_CaptureLoadRefTooth;
        public OnLoadPontic m_CaptureLoadPontic;
        public OnDeletePontic m_CaptureDeletePontic;

        public OnLoadConnector m_CaptureLoadConnector;
        public OnDeleteConnector m_CaptureDeleteConnector;

        public OnLoadTeethAssembly m_CaptureLoadTeethAssembly;
        public OnPostProcessFileLoad m_CapturePostProcessFileLoad;

        public OnLoadOuterSurface m_CaptureLoadOuterSurface;

        public OnGenerateFinalFramework m_CaptureGenerateFinalFramework;
        public OnRejectFinalFramework m_CaptureRejectFinalFramework;

        public OnActivePartialSpan m_CaptureActivePartialSpan;
        public OnAcceptPartialNudgePoint m_CaptureAcceptPartialNudgePoint;

        public OnActiveCollarSpan m_CaptureActiveCollarSpan;
        public OnDefineCollar m_CaptureDefineCollar;
        public OnDeleteCollar m_CaptureDeleteCollar;
        public OnCloseCollar m_CaptureCloseCollar;
        public OnOpenCollar m_CaptureOpenCollar;
        
        public OnChangeUndoStack m_CaptureChangeUndoStack;
        public OnChangeRedoStack m_CaptureChangeRedoStack;

        public OnPartitionSetLocked m_CapturePartitionSetLocked;
        public OnPartitionSetUnLocked m_CapturePartitionSetUnLocked;

        public OnGenerateAnatPontic m_CaptureGenerateAnatPontic;
        public OnRejectAnatCoreUnit m_CaptureRejectAnatCoreUnit;
        public OnPlaceAllAnatSurf m_CapturePlaceAllAnatSurf;

        /// <summary>
        /// The general callbacks for change, save, visibility, operation start and end, exceptions
        /// and refresh are separate from the per-element ones above.
        /// </summary>
        public OnChange m_CaptureChange;
        public OnSaveFramework m_CaptureSaveFramework;
        public OnVisibilityChanged m_CaptureVisibilityChanged;
        public OnStartOperation m_CaptureOperationStarted;
        public OnEndOperation m_CaptureOperationEnded;
        public OnException m_CaptureExceptionOccurred;
        public OnRefreshRequired m_CaptureRefreshRequired;

        public OnLoadPlatform m_CaptureLoadPlatform;
        public OnSwitchPlatform m_CaptureSwitchPlatform;
        public OnVerticleOffsetChanged m_CaptureVerticleOffsetChanged;
        public OnLoadBaseCurve m_CaptureLoadBaseCurve;

        public OnGenerateCustomAbutment m_CaptureGenerateCustomAbutment;
        public OnRejectCustomAbutment m_CaptureRejectCustomAbutment;
        public OnLoadCustomAbutment m_CaptureLoadCustomAbutment;

        public OnToolCompensationStateChanged m_CaptureToolCompensationState;
        public OnToolCompensationPreferenceChanged m_CaptureToolCompensationPreference;

        public OnEmergenceProfRadStateStateChanged m_CaptureEmergenceProfRadStateStateChanged;
        public OnEmergenceProfRadPreferenceChanged m_CaptureEmergenceProfRadPreferenceChanged;

        /// <summary>
        /// SetInciseFile and GetInciseFile pair up to store and return the InciseFile this session
        /// works on.
        /// </summary>
        public abstract void SetInciseFile(InciseFile data);

        public abstract void SetBackGroundColor(uint TopColour, uint BottomColour);

        public abstract bool IsInciseFileWellDefined();

        public abstract int GetPrepTeethCount();

        public abstract int GetRefTeethCount();

        public abstract int GetPonticTeethCount();

        public abstract float CurrentFrameworkHeight();

        /// <summary>
        /// The ref parameter lets the implementation write back which tooth the suggested process
        /// applies to, as well as returning the process kind.
        /// </summary>
        public abstract eISTProcess SuggestProcess(ref int nToothNum);

        /// <summary>
        /// ActivateMarginProcess, ActivateDesignProcess and ActivateElementProcess are each
        /// followed by the matching Get call to obtain the process object.
        /// </summary>
        public abstract bool ActivateMarginProcess (int nToothNum);

        public abstract bool IsEachMarginProcessComplete();

        public abstract bool ActivateDesignProcess();

        public abstract bool ActivateElementProcess(int nToothNum); 

        public abstract IMarginProcess GetMarginProcess();

        public abstract IDesignProcess GetDesignProcess();

        public abstract IElementProcess GetElementProcess();
                
        public abstract bool SaveFramework();

        /// <summary>
        /// Takes the full path where the current pontic of the given tooth is to be saved as a
        /// custom pontic.
        /// </summary>
        public abstract bool SaveCurrentPonticAsCustomPontic(int nToothNum, String stringFullRbfPath);

        public abstract bool IsMarginProcessComplete( int nToothNum );

        public abstract bool IsFinalFrameworkGenerated();

        public abstract bool IsPartitionWaxupDefined( int nToothNum );

        public abstract void LockPartitionSetForTooth( int nToothNum );

        public abstract void UnLockPartitionSetForTooth( int nToothNum );

        public abstract bool IsPartitionSetLockedForTooth( int nToothNum );

        public abstract bool IsPrepCopingTooth( int nToothNum );
        
        public abstract bool IsRidgePonticTooth( int nToothNum );

        public abstract bool IsCopingGenerated( int nToothNum );

        public abstract bool IsPonticGenerated( int nToothNum );

        public abstract bool IsAnyOuterSurfacePresent();

        public abstract void SetVisibility( eDentalElement eElement, bool bVal );

        public abstract void ShowAbutmentCylinder( bool bVal );

        public abstract void SetElementTransparency( eDentalElement eElement, bool bTransparent );

        public abstract bool SetStandardView(ePreDefinedView eSetView); 

        public abstract void ClearInciseCAD();

        public abstract bool ExecutePartitionSet( int nToothNum );

        public abstract bool OffsetUnit( int nToothNum, float fFactor );

        public abstract float GetReductionOnUnit( int nToothNum );

        public abstract bool IsCollarDefined( int nToothNum );

        public abstract bool RejectAnatomicalCoreUnit( int nToothNum );

        public abstract bool IsAnatomicalTooth( int nToothNum );

        public abstract bool HasAnatomicalTooth();
        
        public abstract bool IsAnyAnatomicalSurfacePlaced();

        public abstract InciseFile GetInciseFile();

        /// <summary>
        /// Takes a starting tooth number, while GetFirstIncompletePrepToothNum takes none.
        /// </summary>
        public abstract int GetNextIncompletePrepToothNum(int nToothNum);

        public abstract int GetFirstIncompletePrepToothNum();

        public abstract bool HasLoadCompleted();

        public abstract bool GenerateWaxPrepForFullWaxup( int nToothNum );

        public abstract bool GeneratePonticTopForFullWaxups( int nToothNum );

        public abstract bool IsPartitionSetDefined();
        
        public abstract bool GeneratePartitionSet();

        public abstract bool GeneratePontic ( int nToothNum );

        /// <summary>
        /// Moves an element by fStep in the way eType names; ResetElementPosition returns it to its
        /// starting position.
        /// </summary>
        public abstract void NudgeElement( eDentalElement eElement, eNudgeType eType, float fStep );
        public abstract void ResetElementPosition( eDentalElement eElement );

        public abstract bool GenerateCustomWaxAbutment(int nToothNum);
        public abstract bool RejectCustomWaxAbutment(int nToothNum);

        /// <summary>
        /// Switching a platform takes a reduction length per tooth, and the vertical offset and
        /// emergence length are set through separate calls.
        /// </summary>
        public abstract void SwitchPlatform(int nToothNum, float fReductionLength);
        public abstract void SetVerticalOffset(int nToothNum, float fOffset);
        public abstract void SetEmergenceLength(int nToothNum, float fLength);

        public abstract bool AutoGenerateCustAbutmentSecML(int nToothNum);

        // This function turns tool compensation on for current SMargin
        public abstract void SetToolCompensation(int nToothNum, bool bIsToolCompensationOn);

        // Function to determine the state of margin on tool comp
        public abstract bool IsToolCompensationOn(int nToothNum);

        // This sets up the preference for tool compensation
        public abstract void SetToolCompensationPreference(bool bIsToolCompensationOn);

        // Function to determine the state of tool comp preference
        public abstract bool IsToolCompensationPreferenceOn();

        // This set the value to margin line
        public abstract void SetMarginLineEdgeThickening(bool bIsEdgeThickeningOn);
        
        // Function to determine the state of Edge Thickening
        public abstract bool IsMarginLineEdgeThickeningOn();

        // This sets up the preference for EmergenceProfileRadius
        public abstract void SetEmergenceProfileRadiusPreference(bool bIsEmeProfRadOn);

        // Function to determine the state of EmergenceProfileRadius
        public abstract bool IsEmergenceProfileRadiusPreferenceOn();

        /// <summary>
        /// Protected, so only derived classes can construct it; outside code goes through
        /// InciseCADInterface.
        /// </summary>
        protected InciseCAD() {}

        /// <summary>
        /// On the first call it creates a CInciseCAD and stores it in CInciseCAD.m_refInciseCAD;
        /// later calls find the field non-null and return that same object, typed as this abstract
        /// class.
        /// </summary>
        public static InciseCAD InciseCADInterface() 
        { 
            if (CInciseCAD.m_refInciseCAD == null) 
                CInciseCAD.m_refInciseCAD = new CInciseCAD();

            return CInciseCAD.m_refInciseCAD; 
        }

        /// <summary>
        /// Empty hook kept for overrides; the public Dispose calls it with true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Same pattern as the process types: run Dispose(true), then tell the garbage collector
        /// not to finalize.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
} //end namespace DordeVio.Mixed
