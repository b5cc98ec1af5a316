using Incise.FrameworkConfiguration.Properties;

namespace Incise.FrameworkConfiguration
{
   /// <summary>
   /// Wraps a CementSpace so it can be shown as localized text and compared by
   /// the underlying enum value.
   /// </summary>
   public class CementSpaceDescriptor
   {
      private CementSpace m_cementSpace;

      public CementSpaceDescriptor( CementSpace cementSpace )
      {
         m_cementSpace = cementSpace;
      }

      #region Overrides.
      /// <summary>
      ///   However we describe values, the underneath CementSpace enum, must take precedence when doing comparse.
      /// </summary>
      public static bool operator==( CementSpaceDescriptor left, CementSpaceDescriptor right )
      {
         // A null side is equal only to another null.
         if ( ReferenceEquals( left, null ) || ReferenceEquals( right, null ) )
         {
            return ReferenceEquals( left, right );
         }
         return left.CementSpace == right.CementSpace;
      }

      public static bool operator !=( CementSpaceDescriptor left, CementSpaceDescriptor right )
      {
         return !( left == right );
      }

      /// <summary>
      /// Equality follows the enum value, so two descriptors of the same value are equal whatever
      /// text they show.
      /// </summary>
      public override bool Equals( object obj )
      {
         if ( obj is CementSpaceDescriptor )
         {
            CementSpaceDescriptor right = (CementSpaceDescriptor)obj;
            return this == right;
         }
         return false;
      }

      public override int GetHashCode()
      {
         // Matches Equals: equal descriptors share one enum value and so one hash code.
         return (int)m_cementSpace;
      }

      public override string ToString()
      {
         string _Value = string.Empty;
         // A value outside Tight, Medium and Loose falls through and yields an empty string.
         switch ( m_cementSpace )
         {
            case CementSpace.Tight:
               _Value = UserFacingText.TightText;
               break;
            case CementSpace.Medium:
               _Value = UserFacingText.MediumText;
               break;
            case CementSpace.Loose:
               _Value = UserFacingText.LooseText;
               break;
         }
         return _Value;
      }
      #endregion

      #region Properties
      public CementSpace CementSpace
      {
         get { return m_cementSpace; }
      }
      #endregion
   }
}
