/*
 * Declares the enumerations shared across the model: the incise file kinds, the dental elements,
 * the unit types and stages, the surface kinds and the long-running operations. XML serialization
 * uses these enums through XmlEnum attributes, so the attribute text, not the member name, is what
 * gets written and read back. Most enums also carry alias members that share the numeric value of
 * a primary member. This lets code that uses an alias name compare equal to the primary member and
 * read or write the same data.
 */
using System.Xml.Serialization;

namespace DordeVio.Model
{
    #region Transitory Enums

    /// <summary>
    /// Serialized as the digit strings "0" and "1". Changing the numbers or the attribute text
    /// would stop files that are already stored from reading back into the same member.
    /// </summary>
    public enum eExceptionType
   {
       [XmlEnum("0")]
       inciseFileIllDefined    = 0,
       [XmlEnum("1")]
       invalidMetaFileVersion  = 1
   }

   /// <summary>
   /// Aliases such as STANDARD and RIB hold the same values as the framework kinds, so
   /// eInciseFileType.RIB == RIBFrameworkFile. CustomCADAbutmentFile and PROSTHETIC_JOB have no
   /// alias.
   /// </summary>
   public enum eInciseFileType
   {
       // These orders must NEVER be changed
       [XmlEnum("0")]
       DentalFrameworkFile     = 0,
       [XmlEnum("1")]
       RIBFrameworkFile        = 1,
       [XmlEnum("2")]
       FullWaxFrameworkFile    = 2,
       [XmlEnum("3")]
       AnatomicalFrameworkFile = 3,
       [XmlEnum("4")]
       CustomWaxAbutmentFile   = 4,
       [XmlEnum("5")]
       CustomCADAbutmentFile   = 5,
       [XmlEnum("6")]
       PROSTHETIC_JOB          = 6,
       // The helpers' names for the kinds above
       STANDARD                = DentalFrameworkFile,
       RIB                     = RIBFrameworkFile,
       FULL_WAX_DENTURE        = FullWaxFrameworkFile,
       ANATOMICAL              = AnatomicalFrameworkFile,
       CUSTOM_ABUTMENT         = CustomWaxAbutmentFile
   }

   /// <summary>
   /// Because Valid is 0, an enum field that is never assigned reads as Valid, not Null.
   /// </summary>
   public enum eDataDirectoryStatus
   {
       [XmlEnum("0")]
       Valid   = 0,
       [XmlEnum("1")]
       Null    = 1,
       [XmlEnum("2")]
       InValid = 2 // Something is wrong
   }

    #endregion

    #region Enums related to units

    /// <summary>
    /// The default value is InvalidElement (0), so an unassigned field reads as InvalidElement, and
    /// NONE compares equal to it.
    /// </summary>
    public enum eDentalElement
    {
        [XmlEnum("0")]
        InvalidElement   = 0,
        [XmlEnum("1")]
        BiteIndex        = 1,
        [XmlEnum("2")]
        Connector        = 2,
        [XmlEnum("3")]
        Coping           = 3,
        [XmlEnum("4")]
        Pontic           = 4,
        [XmlEnum("5")]
        Preparation      = 5,
        [XmlEnum("6")]
        ReferenceTooth   = 6,
        [XmlEnum("7")]
        Ridge            = 7,
        [XmlEnum("8")]
        WaxPreparation   = 8,
        [XmlEnum("9")]
        ImplantLink      = 9,
        [XmlEnum("10")]
        Implant          = 10,
        [XmlEnum("11")]
        FullWaxup        = 11,
        [XmlEnum("12")]
        PartitionSet     = 12,
        [XmlEnum("13")]
        ImplantBridge    = 13,
        [XmlEnum("14")]
        ImplantPegs      = 14,
        [XmlEnum("15")]
        AnatomicalPrepSurface = 15,
        [XmlEnum("16")]
        AnatomicalPonticSurface = 16,
        [XmlEnum("17")]
        OuterSurface     = 17,
        [XmlEnum("18")]
        CustomWaxAbutment = 18,
        [XmlEnum("19")]
        Framework = 19,
        [XmlEnum("20")]
        CORE = 20,
        [XmlEnum("21")]
        ePerformedOn = 21,
        // The helpers' names for the elements above
        NONE = InvalidElement,
        BITE_INDEX = BiteIndex,
        CONNECTOR = Connector,
        /// <summary>
        /// This PROSTHETIC_UNIT is 3 (Coping). eUnitType.PROSTHETIC_UNIT is 20 (Bridge), so the
        /// same name means different values in different enums.
        /// </summary>
        PROSTHETIC_UNIT = Coping,
        PONTIC = Pontic,
        BASE_PREP = Preparation,
        NEIGHBOURING_TEETH = ReferenceTooth,
        RIDGE = Ridge,
        WAX_PREP = WaxPreparation,
        eIMPLANT_BASE = Implant,
        WAXUP = FullWaxup,
        ePartitionSet = PartitionSet,
        VALIDATION_MACRO = ImplantBridge,
        eIMPLANT_SCREW = ImplantPegs,
        INNER_SURFACE = AnatomicalPrepSurface,
        ONLAY_SURFACES = AnatomicalPonticSurface,
        OUTER_SURFACE = OuterSurface,
        /// <summary>
        /// Both CUSTOM_ABUTMENT and eCASTABLE_WAXUP equal 18, so at runtime the two cannot be told
        /// apart.
        /// </summary>
        CUSTOM_ABUTMENT = CustomWaxAbutment,
        eCASTABLE_WAXUP = CustomWaxAbutment,
        SERVICE_PROCESS = Framework
    }

    /// <summary>
    /// Members have no explicit numbers, so they count up from Coping = 0 to GLOBAL_PROSTHETIC_UNIT
    /// = 22. XML stores the text names, but inserting a member mid-list would shift every later
    /// number, and the aliases would shift with it.
    /// </summary>
    public enum eUnitType
    {
        [XmlEnum("Coping")]
        Coping,
        [XmlEnum("WaxupCoping")]
        WaxupCoping,
        [XmlEnum("Pontic")]
        Pontic,
        [XmlEnum("WaxupPontic")]
        WaxupPontic,
        [XmlEnum("AbutmentCoping")]
        AbutmentCoping,
        [XmlEnum("AbutmentWaxupCoping")]
        AbutmentWaxupCoping,
        [XmlEnum("AnatomicalCoping")]
        AnatomicalCoping,
        [XmlEnum("AnatomicalPontic")]
        AnatomicalPontic,
        [XmlEnum("AnatomicalAbutmentCoping")]
        AnatomicalAbutmentCoping,
        [XmlEnum("FullWaxCoping")]
        FullWaxCoping,
        [XmlEnum("FullWaxPontic")]
        FullWaxPontic,
        [XmlEnum("FullWaxAbutmentCoping")]
        FullWaxAbutmentCoping,
        [XmlEnum("Wing")]
        Wing,
        [XmlEnum("ImplantLinkAbutment")]
        ImplantLinkAbutment,
        [XmlEnum("LinkAbutment")]
        LinkAbutment,
        [XmlEnum("CustomWaxAbutment")]
        CustomWaxAbutment,
        [XmlEnum("CustomCADAbutment")]
        CustomCADAbutment,
        [XmlEnum("ImplantBridgePontic")]
        ImplantBridgePontic,
        [XmlEnum("ImplantBridgeAbutment")]
        ImplantBridgeAbutment,
        [XmlEnum("ImplantModelPin")]
        ImplantModelPin,
        [XmlEnum("Bridge")]
        Bridge,
        [XmlEnum("Invalid")]
        Invalid,
        [XmlEnum("GLOBAL_PROSTHETIC_UNIT")]
        GLOBAL_PROSTHETIC_UNIT,
        // The helpers' names for the types above
        ePrep = Coping,
        PREP = Coping,
        eSTD_CROWN = Coping,
        ePrepWax = WaxupCoping,
        PREP_CANTILEVER_PONTIC = WaxupCoping,
        eW_TBI = WaxupCoping,
        ePonticArch = Pontic,
        PONTIC = Pontic,
        ePonticFullWax = WaxupPontic,
        CONTOURED_PONTIC = WaxupPontic,
        eW_PONTICS = WaxupPontic,
        ePrepAnatomical = AnatomicalCoping,
        IMPLANT_CORONNA = AnatomicalCoping,
        eW_M_TBI = AnatomicalCoping,
        ePonticAnatomical = AnatomicalPontic,
        ANATOMICAL_PONTIC = AnatomicalPontic,
        ePrepHollowHybrid = ImplantLinkAbutment,
        CORE_UNIT = ImplantLinkAbutment,
        ePrepWaxAbutment = CustomWaxAbutment,
        CUSTOM_ABUTMENT_UNIT = CustomWaxAbutment,
        ePrepAbutment = CustomCADAbutment,
        IMPLANT_UNIT = ImplantBridgeAbutment,
        /// <summary>
        /// Bridge is 20, the implicit position of the 21st member.
        /// </summary>
        PROSTHETIC_UNIT = Bridge
    }

    /// <summary>
    /// The values are implicit, starting at SinglePrep = 0, which is also the default for an
    /// unassigned field.
    /// </summary>
    public enum eUnitStatus
    {
        [XmlEnum("SinglePrep")]
        SinglePrep,
        [XmlEnum("SinglePrepWithMargin")]
        SinglePrepWithMargin,
        [XmlEnum("DualPrep")]
        DualPrep,
        [XmlEnum("DualPrepWithPriMargin")]
        DualPrepWithPriMargin,
        [XmlEnum("DualPrepWithSecMargin")]
        DualPrepWithSecMargin,
        [XmlEnum("DualPrepWithDualMargin")]
        DualPrepWithDualMargin,
        [XmlEnum("Coping")]
        Coping,
        /// <summary>
        /// The XML text "Rigde" must match stored data exactly, so the attribute and the member
        /// keep this spelling.
        /// </summary>
        [XmlEnum("Rigde")]
        Rigde,
        [XmlEnum("RidgeWithPonticTop")]
        RidgeWithPonticTop,
        [XmlEnum("Pontic")]
        Pontic,
        [XmlEnum("CustomAbutment")]
        CustomAbutment,
        [XmlEnum("BITE_INDEX")]
        BITE_INDEX,
        [XmlEnum("eCOPING_REJECTED")]
        eCOPING_REJECTED,
        [XmlEnum("eEditing")]
        eEditing,
        // The helpers' names for the stages above
        BASE_PREP = SinglePrep,
        eUnit_NotLoaded = SinglePrep,
        eEMPTY = SinglePrep,
        eNone = SinglePrep,
        MARGIN_LINE = SinglePrepWithMargin,
        eUnit_LoadedInColour = SinglePrepWithMargin,
        eMARGINLINE_LOADED = SinglePrepWithMargin,
        ePunched = SinglePrepWithMargin,
        WAX_PREP = DualPrep,
        eUnit_FullWaxAdded = DualPrep,
        CORE_MARGIN_LINE = DualPrepWithPriMargin,
        eUnit_SecondaryCreated = DualPrepWithPriMargin,
        ePRIMARY_MARGINLINE_LOADED = DualPrepWithPriMargin,
        eWaxupDone = DualPrepWithPriMargin,
        eUnit_CoronalWaxAdded = DualPrepWithSecMargin,
        WAX_PREP_MARGIN_LINE = DualPrepWithDualMargin,
        eUnit_ChewingSurfaceAdded = DualPrepWithDualMargin,
        ePRIMARY_SECONDARY_MARGINLINE_LOADED = DualPrepWithDualMargin,
        ePunchRejected = DualPrepWithDualMargin,
        COMPLETE = Coping,
        eUnit_CopingPlaced = Coping,
        eCOPING_DEFINED = Coping,
        ePrepDone = Coping,
        RIDGE = Rigde,
        WAX_PONTIC = RidgeWithPonticTop,
        eBridgeDummy = RidgeWithPonticTop,
        ANATOMICAL_FINAL = Pontic,
        eUnit_PonticDegenerated = Pontic,
        ePonticDone = Pontic,
        eUnit_CopingCustomised = CustomAbutment,
        eCUSTOM_CUT_DEFINED = CustomAbutment
    }

    #endregion

    #region Enums for PECParser

   /// <summary>
   /// This CUSTOM_ABUTMENT alias is 6 (RIBElement), while the eDentalElement and eInciseFileType
   /// members of that name are 18 and 4. A value must therefore not be cast between these enums by
   /// number.
   /// </summary>
   public enum eSurfaceType
   {
       [XmlEnum("0")]
       Preparation = 0,
       [XmlEnum("1")]
       WaxupPreparation = 1,
       [XmlEnum("2")]
       Ridge = 2,
       [XmlEnum("3")]
       WaxPontic = 3,
       [XmlEnum("4")]
       ImplantLink = 4,
       [XmlEnum("5")]
       WaxupImplantLinkAbutment = 5,
       [XmlEnum("6")]
       RIBElement = 6,
       [XmlEnum("7")]
       FullWax = 7,
       [XmlEnum("8")]
       BiteIndex = 8,
       [XmlEnum("9")]
       Invalid = 9,
       [XmlEnum("10")]
       CORE = 10,
       [XmlEnum("11")]
       SECONDARY_MARGIN_LINE = 11,
       // The helpers' names for the surfaces above
       MARGIN_LINE = Preparation,
       SECOND_PART = WaxupPreparation,
       /// <summary>
       /// eSecondaryMarginLine equals WaxupPreparation (1), not SECONDARY_MARGIN_LINE (11), so
       /// those two do not compare equal.
       /// </summary>
       eChewingSurface = WaxupPreparation,
       eSecondaryMarginLine = WaxupPreparation,
       INNER_SURFACE_PONTIC = Ridge,
       OUTER_SURFACE_PONTIC = WaxPontic,
       CUSTOM_ABUTMENT = RIBElement,
       OUTER_SURFACE_WAXUP = FullWax,
       BITE_INDEX = BiteIndex
   }

    #endregion

    #region Enums for the Move commad

   /// <summary>
   /// This enum has no XmlEnum attributes, so its values come from position: Initialising is 0 and
   /// each later member adds one, ending with Generating at 16.
   /// </summary>
   public enum eOperationInProgress
   {
       Initialising = 0,
       GeneratingPartitionSet,
       ExecutingParitionSet,
       GeneratingCoping,
       GeneratingPontic,
       PerformingRidgeLap,
       PerformingReduction,
       PlacingAnatomicals,
       GeneratingFinalFramework,
       RestartingJob,
       ReloadingSavedData,
       SwitchingView,
       Saving,
       PlacingConnectors,
       ResettingPosition,
       /// <summary>
       /// Processing is 15. Per its note, it is the default text for short operations.
       /// </summary>
       Processing,         // This can be used as a default text.  It is meant to be
                           // a process which takes no more that about 0.5 seconds
       Generating
   }
    #endregion
}
