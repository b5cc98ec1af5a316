/*
 * Lists every kind of unit a framework position can hold, including several implant connection
 * variants and placeholder entries. Members without an explicit value take the previous value plus
 * one. Each member's number therefore depends on its position in the list, and the numbers must
 * stay fixed. Placeholder names hold slots so later members keep their numbers. Three trailing
 * names alias existing values instead of adding new ones.
 */
namespace Incise.FrameworkConfiguration
{
   /// <summary>
   /// This enum defines the various units that can be used within a framework.
   /// </summary>
   /// <remarks>
   /// Please do not change any number values in this enumeration.    
   /// </remarks>
   public enum UnitType
   {
      /// <summary>
      /// None is 0, and each following member counts up by one. For example, Coping is 1, Reference
      /// 5 and Unavailable 6.
      /// </summary>
      None = 0,
      Coping,
      WaxupCoping,
      Pontic,
      WaxupPontic,
      Reference,
      Unavailable,
      AbutmentCoping,
      AbutmentWaxupCoping,
      LinkAbutment,
      AnatomicalCoping,
      AnatomicalPontic,
      AnatomicalAbutmentCoping,
      FullWaxCoping,
      FullWaxPontic,
      ImplantBridgePontic,
      NobelReplaceNP,
      NobelReplaceRP,
      NobelReplaceWP,
      NobelReplace60,
      NobelActiveInternal35NP,
      NobelActiveInternal43RP,
      FullWaxAbutmentCoping,
      DisplayUnit,
      /// <summary>
      /// Unused1 through Unused4 occupy 24 to 27. Removing them would shift every later member down
      /// by four.
      /// </summary>
      Unused1,
      Unused2,
      Unused3,
      Unused4,
      NobelBranemarkNP,
      NobelBranemarkRP,
      NobelBranemarkWP,
      /// <summary>
      /// Unused5 is 31 and keeps SynOcta48RNAbutment at 32.
      /// </summary>
      Unused5,
      SynOcta48RNAbutment,

      StraumannBoneLevel33NC,
      StraumannBoneLevel41RC,

      Biomet3IExternalHex41,
      Biomet3IExternalHex50,

      Astra20DegUniAbutment3540,
      Astra20DegUniAbutment4550,

      /// <summary>
      /// These placeholder names are not in numeric order: Unused10 is 39, and Unused6 through
      /// Unused9 are 40 to 43. This block keeps Biomet3IExternalHex34 at 44.
      /// </summary>
      Unused10,
      Unused6,
      Unused7,
      Unused8,
      Unused9,

      Biomet3IExternalHex34,
      Biomet3IExternalHex60,
      Biomet3ICertain34,
      Biomet3ICertain41,
      Biomet3ICertain50,
      Biomet3ICertain60,
      Astra45DegUniAbutment3540,
      Astra45DegUniAbutment4550,
      NobelActiveInternal50RP,
      NobelBranemarkNPAbut35,
      NobelBranemarkRPAbut48,
      NobelBranemarkWPAbut60,
      StraumannBoneLevel48RC,
      SynOcta65WNAbutment,
      Cusp,
      FullCrown,
      GCPMetalCeramicComplete,
      Full3QuartersCutteralEdge,
      GCPMetalCeramicLabialSurface,
      GCPResin,
      Full3QuartersLingualEdge,
      FrameworkConnector,
      FullCutback,
      GCPMetalCeramicCutback,
      ImplantRetainer,
      FullCutbackAntagonist,
      GCPMetalCeramicOpOcclusalLabialSurface,
      ImplantBridgePicDistMesRetainer,
      ImplantBridgePicMesialRetainer,
      ImplantBridgePicMesialDistalRetainer,
      ImplantBridgeDistalRetainer,
      ImplantBridgeMesialDistalRetainer,
      ImplantBridgeMesialLingualRetainer,
      ImplantBridgePicRetainer,
      ImplantBridgePic1stPonticRetainer,
      ImplantBridgePic2ndPonticRetainer,
      ImplantBridgePreMolarRetainer,
      ImplantBridgeMolarRetainer,
      ImplantBridgePic1stCutback,
      ImplantBridgePic2ndCutback,
      ImplantBridgePreMolarCutback,
      ImplantBridgeMolarCutback,
      ImplantBridgePontic1st3Quarters,
      ImplantBridgePontic2nd3Quarters,
      ImplantBridgePreMolar3Quarters,
      ImplantBridgeMolar3Quarters,
      ImplantBridgePontic1stComplete,
      ImplantBridgePontic2ndComplete,
      ImplantBridgePreMolarComplete,
      ImplantBridgeMolarComplete,
      ImplantBridgePontic1stLabial3QuartersRetainer,
      ImplantBridgePontic2ndLabial3QuartersRetainer,
      ImplantBridgePreMolarLabial3QuartersRetainer,
      ImplantBridgeMolarLabial3QuartersRetainer,
      ImplantBridgePreMolarPinRetainer,
      ImplantBridgeMolarPinRetainer,
      ImplantBridgePic1stLabial3QuartersCutback,
      ImplantBridgePic2ndLabial3QuartersCutback,
      ImplantBridgePreMolarLabial3QuartersCutback,
      ImplantBridgeMolarLabial3QuartersCutback,
      ImplantBridgePic1stPinRetainer,
      ImplantBridgePic2ndPinRetainer,
      ImplantBridgeCaninePonticRetainer,
      ImplantBridgeCanine3Quarters,
      ImplantBridgeCanineComplete,
      ImplantBridgeCanineCutback,
      ImplantBridgeCanineLabial3QuartersRetainer,
      ImplantBridgeCanineLabial3QuartersCutback,
      /// <summary>
      /// Names the lab client's define stage uses for an empty or a blocked position.
      /// </summary>
      NoUnit = None,
      EmptySpots = None,
      /// <summary>
      /// NotDefined shares Unavailable's value 6. A member appended after this line without an
      /// explicit value would become 7 and collide with AbutmentCoping. New members therefore need
      /// an explicit number or must go before the aliases.
      /// </summary>
      NotDefined = Unavailable
   }
}
