/*
 * Wraps a Thickness value so it can be shown, compared and passed around as a user-facing label.
 * The value is set once in the constructor and only read afterwards. Equality and the hash code go
 * by the underlying enum value, while CompareTo orders by the localized label from ToString. So
 * sorting is alphabetical by label, not Thin, Medium, Thick by number.
 */
using System;
using Incise.FrameworkConfiguration.Properties;

namespace Incise.FrameworkConfiguration
{
   public class ThicknessDescriptor : IConvertible, IComparable
   {
      /// <summary>
      /// Only the constructor assigns this; equality, hashing and ToString all read it.
      /// </summary>
      private Thickness m_thickness;

      public ThicknessDescriptor( Thickness thickness )
      {
         m_thickness = thickness;
      }

      #region IComparable Members
      /// <summary>
      /// Orders by comparing this label with obj.ToString() using string.CompareTo, which is
      /// culture-sensitive. Any object is accepted, not only descriptors. A null obj throws
      /// NullReferenceException.
      /// </summary>
      public int CompareTo( object obj )
      {
         string _myString = this.ToString();        
         return _myString.CompareTo( obj.ToString() );
      }
      #endregion

      #region Overrides.
      /// <summary>
      ///   However we describe values, the underneath Thickness enum, must take precedence when doing comparse.
      /// </summary>
      public static bool operator==( ThicknessDescriptor left, ThicknessDescriptor right )
      {
         // A null side is equal only to another null.
         if ( ReferenceEquals( left, null ) || ReferenceEquals( right, null ) )
         {
            return ReferenceEquals( left, right );
         }
         // VeryLight and mm5 are aliases of Thin, so descriptors built from any of the three
         // compare equal here.
         return left.Thickness == right.Thickness;
      }

      public static bool operator !=( ThicknessDescriptor left, ThicknessDescriptor right )
      {
         return !( left == right );
      }

      public override bool Equals( object obj )
      {
         if ( obj is ThicknessDescriptor )
         {
            ThicknessDescriptor right = (ThicknessDescriptor)obj;
            // Delegates to operator== so Equals and == always agree. Any other type, including
            // null, gives false.
            return this == right;
         }
         return false;
      }

      public override int GetHashCode()
      {
         // Uses the enum number (Thin 0, Medium 1, Thick 2), so equal descriptors always share a
         // hash code.
         return (int)m_thickness;
      }

      public override string ToString()
      {
         string _Value = string.Empty;
         // A Thickness outside the three named values matches no case and yields an empty label.
         switch ( m_thickness )
         {
            case Thickness.Thin:
               _Value = UserFacingText.ThinText;
               break;
            case Thickness.Medium:
               _Value = UserFacingText.MediumText;
               break;
            case Thickness.Thick:
               _Value = UserFacingText.ThickText;
               break;
         }
         return _Value;
      }
      #endregion


      #region IConvertible Members

      public TypeCode GetTypeCode()
      {
         return TypeCode.Object;
      }

      public bool ToBoolean( IFormatProvider provider )
      {
         return true;
      }

      public char ToChar( IFormatProvider provider )
      {
         return '0';
      }

      public sbyte ToSByte( IFormatProvider provider )
      {
         return 0;
      }

      public byte ToByte( IFormatProvider provider )
      {
         return 0;
      }

      public short ToInt16( IFormatProvider provider )
      {
         return 0;
      }

      public ushort ToUInt16( IFormatProvider provider )
      {
         return 0;
      }

      public int ToInt32( IFormatProvider provider )
      {
         return 0;
      }

      public uint ToUInt32( IFormatProvider provider )
      {
         return 0;
      }

      public long ToInt64( IFormatProvider provider )
      {
         return 0;
      }

      public ulong ToUInt64( IFormatProvider provider )
      {
         return 0;
      }

      public float ToSingle( IFormatProvider provider )
      {
         return 0;
      }

      public double ToDouble( IFormatProvider provider )
      {
         return 0;
      }

      public decimal ToDecimal( IFormatProvider provider )
      {
         return 0.0M;
      }

      public DateTime ToDateTime( IFormatProvider provider )
      {
         return DateTime.Now;
      }

      public string ToString( IFormatProvider provider )
      {
         // The provider is ignored; the same resource label as ToString() is returned.
         return ToString();
      }

      public object ToType( Type type, IFormatProvider provider )
      {
         return new object();
      }
      #endregion

      #region Properties
      public Thickness Thickness
      {
         get { return m_thickness; }
      }
      #endregion
   }
}
