namespace Incise.FrameworkConfiguration
{
   /// <summary>
   /// Types of material usable in Incise.
   /// 
   /// Please do not change the number values of these enums.
   /// </summary>
   public enum MaterialType
   {
      /// <summary>
      /// Only Zirconia0 is pinned; the rest count up from it, so inserting or reordering a member
      /// shifts every later value.
      /// </summary>
      Zirconia0 = 0,
      ZirconiaShadeCount0 = Zirconia0,
      Zirconia1,
      ZirconiaShadeCount1 = Zirconia1,
      Zirconia2,
      ZirconiaShadeCount2 = Zirconia2,
      Zirconia3,
      ZirconiaShadeCount3 = Zirconia3,
      Zirconia4,
      ZirconiaShadeCount4 = Zirconia4,
      Zirconia5,
      ZirconiaShadeCount5 = Zirconia5,
      CobaltChrome,
      Wax,
      Titanium,
      /// <summary>
      /// A specialization of the titanium material to be used only with Milling ( meaning the material can cause cracks )
      /// </summary>
      TitaniumWithTiNiCoating,
      /// <summary>
      /// Appending new members after the last one is the only change that keeps earlier values.
      /// </summary>
      TitaniumForPorcelain,
      TitaniumForAcrylic
   }
}
