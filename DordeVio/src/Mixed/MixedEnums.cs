/*
 * Defines the integer codes shared across the Mixed layer: span changes, exception reasons, grid
 * visibility, the active process, nudge direction and predefined views. Some enums add alias
 * members that reuse an existing value. An alias and its target compare equal and convert to the
 * same integer. For example, NullProcess and eNoInciseFile both equal NOT_INITIALISED (45). For a
 * value bound to several names, Enum.ToString may return any one of those names.
 */
namespace DordeVio.Mixed
{
    public enum eChangeSpan
    {
        eIncreaseSpan = 0,
        eDecreaseSpan = 1,
        eMoveToLeft = 2,
        eMoveToRight = 3,
    }

    /// <summary>
    /// Values are explicit numbers passed through OnException; keep existing numbers unchanged when
    /// adding reasons.
    /// </summary>
    public enum eExceptionReason
    {
        eUnknownError = 0,
        eInvalidToothNumber = 1,
        eInvalidFramework = 2,
        eLargeFilePath = 3,
        eFileNotFoundInPath = 4,
        eInvalidFilePath = 5,
        ePonticsFolderMissing = 6,
        eStitchingFailureMarginIntersect = 7,
        eStitchingFailureModelsNotOverlaping = 8,
        eStitchingFailureModelPinProtruding = 9,
        eInvalidSingleUnitOperation = 10,
        eInvalidElementType = 11,
        eInvalidSingleUnitEntity = 12,
        eCorruptMetaFile = 13,
        eMarginLineNotPresent = 14,
        eNoPonticLoaded = 15,
        eMissingElements = 16,
        eMarginLineInvalid = 17,
        eToothNotPontic = 18,
        eToothNotCoping = 19,
        eToothNotAnatomical = 20,
        eNoAnatomicalPresent = 21,
        eCopGenFailureUnknown = 22,
        eCopGenFailureWaxSplit = 23,
        eWaxPontFailureNoSurface = 24,
        eWaxPontFailureMultipleEdges = 25,
        eWaxPontFailureUnknown = 26,
        eDecimationFailure = 27,
        eInvalidFile = 28,
        eInvalidSituation = 29,
        eInvalidShrinkageFactor = 30,
        eSegmentFailureAlgorithmFailed = 31,
        ePartitionSetInvalid = 32,
        eInvalidAnatomicalSurfacePosition = 33,
        eAnatomicalSurfaceNotOverBase = 34,
        eImproperAnatomicalOrientation = 35,
        eModelPinIllDefined = 36,
        eModelPinNotFoundInPath = 37,
        eInvalidPinBaseLocaton = 38,
        eInvalidCollarParameter = 39,
        eSameFullWaxReInsert = 40,
        eOutdatedPonticFolder = 41,
        eToDoFeature = 42,
        LIC_NOT_LOADED = 43,
        LIC_PROS_JOB_PROCESSING = 44,
        NOT_INITIALISED = 45,
        NonPartitionSetDefinition = 46,
        // The helpers' names for the reasons above
        eGeneralException = eUnknownError,
        eInvalidUnit = eInvalidToothNumber,
        NullUnit = eInvalidToothNumber,
        LIC_NO_UNIT = eInvalidToothNumber,
        eInvalidWorkFlowSelection = eInvalidFramework,
        ProcessMisMatch = eInvalidSituation,
        eProcessHelperStatusErr = eInvalidSituation,
        FailedPartitionSetDefinition = ePartitionSetInvalid,
        eNoInciseCAD = LIC_NOT_LOADED,
        /// <summary>
        /// Four helper names collapse onto 45, so a received code of 45 cannot say whether the
        /// file, the margin process, the design process or the process in general was missing.
        /// </summary>
        eNoInciseFile = NOT_INITIALISED,
        eNoIMarginProcess = NOT_INITIALISED,
        eNoIDesignProcess = NOT_INITIALISED,
        NullProcess = NOT_INITIALISED,
    }

    public enum eGridState
    {
        eHidden = 0,
        eVisibleAtBackground = 1,
        eVisibleAtForeground = 2,
    }

    /// <summary>
    /// -1 means no process active; the others map to the margin, design, element and rib processes.
    /// </summary>
    public enum eISTProcess
    {
        /// <summary>
        /// None is -1, below the zero-based range of the real processes, so code that uses this
        /// value as an array index must test for None first.
        /// </summary>
        eSTATE_NO_PROCESS = -1,
        eSTATE_MARGIN_PROCESS = 0,
        eSTATE_DESIGN_PROCESS = 1,
        eSTATE_ELEMENT_PROCESS = 2,
        eSTATE_RIB_PROCESS = 3,
        /// <summary>
        /// Proctor (4) has no helper alias, while Design and ePROCESS_DESIGN both map to 1.
        /// </summary>
        Proctor = 4,
        // The helpers' names for the processes above
        None = eSTATE_NO_PROCESS,
        Margin = eSTATE_MARGIN_PROCESS,
        Design = eSTATE_DESIGN_PROCESS,
        ePROCESS_DESIGN = eSTATE_DESIGN_PROCESS,
        RIB = eSTATE_RIB_PROCESS,
    }

    /// <summary>
    /// Direction for NudgeElement; fStep gives the distance.
    /// </summary>
    public enum eNudgeType
    {
        eUp = 0,
        eDown = 1,
    }

    /// <summary>
    /// Casting an int outside 0–6 to this type gives an unnamed value without throwing, so callers
    /// should range-check converted input.
    /// </summary>
    public enum ePreDefinedView
    {
        eTopView = 0,
        eBottomView = 1,
        eFrontView = 2,
        eBackView = 3,
        eLeftView = 4,
        eRightView = 5,
        eIsometricView = 6,
    }
}
