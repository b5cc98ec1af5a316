using System.Xml.Serialization;

namespace DordeVio.Model
{
    #region Transitory Enums

    /// <summary>
    /// The numbers are serialized, so keep each member's integer value equal to its XmlEnum text.
    /// </summary>
    public enum eExceptionType
   {
       [XmlEnum("0")]
       inciseFileIllDefined    = 0,
       [XmlEnum("1")]
       invalidMetaFileVersion  = 1
   }

   /// <summary>
   /// Values are written to files as the XmlEnum digits. Changing a number or its XmlEnum text
   /// makes older files load as a different kind or fail to load.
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
       CustomCADAbutmentFile   = 5
   }

   /// <summary>
   /// Null is a separate state from InValid, so checks for a usable folder must test for Valid
   /// rather than for "not InValid".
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
    /// Each member is stored by its XmlEnum number, which matches its integer value. Keep the pair
    /// in step and add new elements with the next unused number.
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
        Framework = 19
    }

    /// <summary>
    /// Members have no explicit values and serialize by name. Renaming a member or its XmlEnum text
    /// breaks reading saved files, but reordering only changes the in-memory integers.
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
        Invalid
    }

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
        /// The serialized text is spelled "Rigde" and must stay that way so existing files still
        /// match. A corrected spelling would not deserialize.
        /// </summary>
        [XmlEnum("Rigde")]
        Rigde,
        [XmlEnum("RidgeWithPonticTop")]
        RidgeWithPonticTop,
        [XmlEnum("Pontic")]
        Pontic,
        [XmlEnum("CustomAbutment")]
        CustomAbutment
    }

    #endregion

    #region Enums for PECParser

   /// <summary>
   /// Surface kinds are saved as numbers, with Invalid last at 9. A new kind takes a new number
   /// rather than reusing 9, so existing Invalid entries keep their meaning.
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
       Invalid = 9
   }

    #endregion

    #region Enums for the Move commad

   public enum eOperationInProgress
   {
       /// <summary>
       /// Only Initialising has an explicit value, so every later member takes the previous value
       /// plus one. Inserting or reordering members shifts all values after it, so append new
       /// operations at the end.
       /// </summary>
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
       Processing,         // This can be used as a default text.  It is meant to be
                           // a process which takes no more that about 0.5 seconds
       Generating
   }
    #endregion
}
