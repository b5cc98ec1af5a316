using Incise.FrameworkConfiguration.Properties;

namespace Incise.FrameworkConfiguration
{
   /// <summary>
   /// Wraps a MaterialType so it can be shown as localized text and compared by
   /// the underlying enum value.
   /// </summary>
   public class MaterialTypeDescriptor
   {
      private MaterialType m_materialType;

      public MaterialTypeDescriptor( MaterialType materialType )
      {
         m_materialType = materialType;
      }

      #region Overrides.
      /// <summary>
      ///   However we describe values, the underneath MaterialType enum, must take precedence when doing comparse.
      /// </summary>
      public static bool operator==( MaterialTypeDescriptor left, MaterialTypeDescriptor right )
      {
         // A null side is equal only to another null.
         if ( ReferenceEquals( left, null ) || ReferenceEquals( right, null ) )
         {
            return ReferenceEquals( left, right );
         }
         return left.MaterialType == right.MaterialType;
      }

      public static bool operator !=( MaterialTypeDescriptor left, MaterialTypeDescriptor right )
      {
         return !( left == right );
      }

      /// <summary>
      /// Equality follows the enum value, so two descriptors of the same value are equal whatever
      /// text they show.
      /// </summary>
      public override bool Equals( object obj )
      {
         if ( obj is MaterialTypeDescriptor )
         {
            MaterialTypeDescriptor right = (MaterialTypeDescriptor)obj;
            return this == right;
         }
         return false;
      }

      public override int GetHashCode()
      {
         // Matches Equals: equal descriptors share one enum value and so one hash code.
         return (int)m_materialType;
      }

      public override string ToString()
      {
         string _Value = string.Empty;
         // TitaniumWithTiNiCoating has no text of its own, falls through and yields an empty string.
         switch ( m_materialType )
         {
            case MaterialType.Zirconia0:
               _Value = UserFacingText.ZirconiaText;
               break;
            case MaterialType.Zirconia1:
               _Value = UserFacingText.Zirconia1Text;
               break;
            case MaterialType.Zirconia2:
               _Value = UserFacingText.Zirconia2Text;
               break;
            case MaterialType.Zirconia3:
               _Value = UserFacingText.Zirconia3Text;
               break;
            case MaterialType.Zirconia4:
               _Value = UserFacingText.Zirconia4Text;
               break;
            case MaterialType.Zirconia5:
               _Value = UserFacingText.Zirconia5Text;
               break;
            case MaterialType.CobaltChrome:
               _Value = UserFacingText.CobaltChromeText;
               break;
            case MaterialType.Wax:
               _Value = UserFacingText.WaxText;
               break;
            case MaterialType.Titanium:
               _Value = UserFacingText.TitaniumText;
               break;
            case MaterialType.TitaniumForPorcelain:
               _Value = UserFacingText.TitaniumForPorcelainText;
               break;
            case MaterialType.TitaniumForAcrylic:
               _Value = UserFacingText.TitaniumForAcrylicText;
               break;
         }
         return _Value;
      }
      #endregion

      #region Properties
      public MaterialType MaterialType
      {
         get { return m_materialType; }
      }
      #endregion
   }
}
