/*
 * Pairs one unit type with a family label and turns that type into a display colour and a display
 * label. Both come from switch statements over the same UnitType values; neither result is cached.
 * The bridge configuration above fills its accepted-type list with these descriptors, passing a
 * family label for each implant type and none for the pontic. Both fields are set only in the
 * constructors and have no setters, so a descriptor cannot change after it is built. Equals and
 * GetHashCode are not overridden, so two descriptors for the same type are distinct objects under
 * default equality. The IConvertible members return constants and carry no information about the
 * unit.
 */
using System;
using System.Drawing;

namespace Incise.FrameworkConfiguration
{
    /// <summary>
    /// Pairs a unit type with an optional family label, and gives that type's display colour and
    /// display text. It implements IConvertible so it can be used where a convertible value is
    /// expected. The conversions do not reflect the unit.
    /// </summary>
    public class UnitTypeDescriptor : IConvertible
    {
        /// <summary>
        /// Written only by the constructors; every other member reads it, and it is what both
        /// switch statements branch on.
        /// </summary>
        private UnitType m_unitType;
        /// <summary>
        /// Holds whatever label the caller passed; the bridge configuration passes one shared
        /// resource string per family, so members of a family hold equal labels.
        /// </summary>
        private string m_family;

        /// <summary>
        /// The family is stored exactly as given, with no check, so passing null stores null here.
        /// The one-argument constructor below stores the empty string instead.
        /// </summary>
        public UnitTypeDescriptor(UnitType unitType, string family)
        {
            m_unitType = unitType;
            m_family = family;
        }

        /// <summary>
        /// For types outside any family, the family is the empty string, never null.
        /// </summary>
        public UnitTypeDescriptor(UnitType unitType)
        {
            // The unit type is stored unchanged, with no range check, so a value that no case
            // handles gives Black and an empty label.
            m_unitType = unitType;
            m_family = string.Empty;
        }

        /// <summary>
        /// This property is the only way to read the unit type back, because every numeric
        /// IConvertible conversion below returns zero whatever the unit.
        /// </summary>
        public UnitType UnitType
        {
            get { return m_unitType; }
        }

        /// <summary>
        /// This is the empty string for a descriptor built with the one-argument constructor, such
        /// as the implant bridge pontic, and otherwise whatever label was passed in.
        /// </summary>
        public string Family
        {
            get { return m_family; }
        }
        
        /// <summary>
        /// Maps each unit type to a fixed display colour. Colours are not unique: WaxupCoping and
        /// FullWaxAbutmentCoping are both LimeGreen, and Biomet3IExternalHex60 and
        /// Astra20DegUniAbutment3540 are both (51, 153, 153). A colour therefore cannot be mapped
        /// back to a single type.
        /// </summary>
        public Color Colour
        {
            // The colour is worked out again on every read. Color is a struct, so each caller
            // receives its own value.
            get
            {
                // Any type without a case below is drawn in black.
                Color colour = Color.Black;

                // Exactly one case matches at most. Each case assigns a colour and breaks, with no
                // fall-through, so the order of the cases has no effect on the result.
                switch (m_unitType)
                {
                    // None maps to White and Unavailable maps to Gray below. The bridge check
                    // treats these two types alike as gaps, but they are still drawn differently.
                    case UnitType.None:
                        colour = Color.White;
                        break;
                    case UnitType.Coping:
                        colour = Color.Green;
                        break;
                    case UnitType.WaxupCoping:
                        colour = Color.LimeGreen;
                        break;
                    case UnitType.Pontic:
                        colour = Color.Yellow;
                        break;
                    case UnitType.WaxupPontic:
                        colour = Color.Magenta;
                        break;
                    case UnitType.Reference:
                        colour = Color.Purple;
                        break;
                    case UnitType.Unavailable:
                        colour = Color.Gray;
                        break;
                    case UnitType.AbutmentCoping:
                        colour = Color.MediumOrchid;
                        break;
                    case UnitType.AbutmentWaxupCoping:
                        colour = Color.PaleGoldenrod;
                        break;
                    case UnitType.LinkAbutment:
                        colour = Color.Orange;
                        break;
                    case UnitType.AnatomicalCoping:
                        colour = Color.SkyBlue;
                        break;
                    case UnitType.AnatomicalPontic:
                        colour = Color.DarkKhaki;
                        break;
                    case UnitType.AnatomicalAbutmentCoping:
                        colour = Color.PaleVioletRed;
                        break;
                    case UnitType.FullWaxCoping:
                        colour = Color.SeaGreen;
                        break;
                    case UnitType.FullWaxPontic:
                        colour = Color.Salmon;
                        break;
                    // This is the only pontic type the bridge configuration accepts. Its colour is
                    // distinct from the Pontic, WaxupPontic, AnatomicalPontic and FullWaxPontic
                    // colours above.
                    case UnitType.ImplantBridgePontic:
                        colour = Color.PeachPuff;
                        break;
                    // Within a family, shades step down by a fixed amount as the size grows. Here
                    // green goes 255, 204, 153, 102, a step of 51.
                    case UnitType.NobelReplaceNP:
                        colour = Color.FromArgb(0, 255, 0);
                        break;
                    case UnitType.NobelReplaceRP:
                        colour = Color.FromArgb(0, 204, 0);
                        break;
                    case UnitType.NobelReplaceWP:
                        colour = Color.FromArgb(0, 153, 0);
                        break;
                    case UnitType.NobelReplace60:
                        colour = Color.FromArgb(0, 102, 0);
                        break;
                    // This group steps the red channel by the same 51 as the green group above,
                    // giving 255, 204, 153 for three sizes.
                    case UnitType.NobelActiveInternal35NP:
                        colour = Color.FromArgb(255, 0, 0);
                        break;
                    case UnitType.NobelActiveInternal43RP:
                        colour = Color.FromArgb(204, 0, 0);
                        break;
                    case UnitType.NobelActiveInternal50RP:
                        colour = Color.FromArgb(153, 0, 0);
                        break;
                    case UnitType.FullWaxAbutmentCoping:
                        colour = Color.LimeGreen;
                        break;
                    case UnitType.DisplayUnit:
                        colour = Color.Red;
                        break;
                    // Unused1 to Unused3 step the blue channel by 51: 255, 204, 153. Unused10
                    // further down continues this with 102. Unused1 and Unused3 give the same
                    // values as two later cases, (0, 0, 255) and (0, 0, 153).
                    case UnitType.Unused1:
                        colour = Color.FromArgb(0, 0, 255);
                        break;
                    case UnitType.Unused2:
                        colour = Color.FromArgb(0, 0, 204);
                        break;
                    case UnitType.Unused3:
                        colour = Color.FromArgb(0, 0, 153);
                        break;
                    // Unused4 does not follow the blue steps above: it sets red and blue to 102
                    // and green to 0.
                    case UnitType.Unused4:
                        colour = Color.FromArgb(102, 0, 102);
                        break;
                    // This family steps by 34 per size: 255, 221, 187, 153, 119, 85 in the red and
                    // blue channels.
                    case UnitType.NobelBranemarkNP:
                        colour = Color.FromArgb(255, 0, 255);
                        break;
                    case UnitType.NobelBranemarkRP:
                        colour = Color.FromArgb(221, 0, 221);
                        break;
                    case UnitType.NobelBranemarkWP:
                        colour = Color.FromArgb(187, 0, 187);
                        break;
                    case UnitType.NobelBranemarkNPAbut35:
                        colour = Color.FromArgb(153, 0, 153);
                        break;
                    case UnitType.NobelBranemarkRPAbut48:
                        colour = Color.FromArgb(119, 0, 119);
                        break;
                    case UnitType.NobelBranemarkWPAbut60:
                        colour = Color.FromArgb(85, 0, 85);
                        break;
                    // Unused5 has a colour here, but ToString gives it an empty label, so it would
                    // be drawn with blank text.
                    case UnitType.Unused5:
                        colour = Color.FromArgb(0, 102, 102);
                        break;
                    // Red stays at 255 and green at 153, while blue falls by 34 per size: 153,
                    // 119, 85, 51, 0.
                    case UnitType.StraumannBoneLevel33NC:
                        colour = Color.FromArgb(255, 153, 153);
                        break;
                    case UnitType.StraumannBoneLevel41RC:
                        colour = Color.FromArgb(255, 153, 119);
                        break;
                    case UnitType.StraumannBoneLevel48RC:
                        colour = Color.FromArgb(255, 153, 85);
                        break;
                    case UnitType.SynOcta48RNAbutment:
                        colour = Color.FromArgb(255, 153, 51);
                        break;
                    case UnitType.SynOcta65WNAbutment:
                        colour = Color.FromArgb(255, 153, 0);
                        break;
                    // Blue falls by 34 per size: 255, 221, 187, 153.
                    case UnitType.Biomet3ICertain34:
                        colour = Color.FromArgb(0, 0, 255);
                        break;
                    case UnitType.Biomet3ICertain41:
                        colour = Color.FromArgb(0, 0, 221);
                        break;
                    case UnitType.Biomet3ICertain50:
                        colour = Color.FromArgb(0, 0, 187);
                        break;
                    case UnitType.Biomet3ICertain60:
                        colour = Color.FromArgb(0, 0, 153);
                        break;
                    // This group keeps red at 51 and green at 153 and steps blue by 34: 255, 221,
                    // 187, 153. These are the same blue values as the group just above.
                    case UnitType.Biomet3IExternalHex34:
                        colour = Color.FromArgb(51, 153, 255);
                        break;
                    case UnitType.Biomet3IExternalHex41:
                        colour = Color.FromArgb(51, 153, 221);
                        break;
                    case UnitType.Biomet3IExternalHex50:
                        colour = Color.FromArgb(51, 153, 187);
                        break;
                    case UnitType.Biomet3IExternalHex60:
                        colour = Color.FromArgb(51, 153, 153);
                        break;
                    // Green and blue fall together by 34 per size, from 153 down to 51.
                    case UnitType.Astra20DegUniAbutment3540:
                        colour = Color.FromArgb(51, 153, 153);
                        break;
                    case UnitType.Astra20DegUniAbutment4550:
                        colour = Color.FromArgb(51, 119, 119);
                        break;
                    case UnitType.Astra45DegUniAbutment3540:
                        colour = Color.FromArgb(51, 85, 85);
                        break;
                    case UnitType.Astra45DegUniAbutment4550:
                        colour = Color.FromArgb(51, 51, 51);
                        break;
                    // Unused10 sits between the last four-case group and Unused6. Its value (0, 0,
                    // 102) is the fourth step of the Unused1 to Unused3 blue sequence.
                    case UnitType.Unused10:
                        colour = Color.FromArgb(0, 0, 102);
                        break;
                    // Unused6 to Unused9 share no single step: (102, 102, 102), (102, 51, 51),
                    // (102, 0, 0) and (51, 0, 0).
                    case UnitType.Unused6:
                        colour = Color.FromArgb(102, 102, 102);
                        break;
                    case UnitType.Unused7:
                        colour = Color.FromArgb(102, 51, 51);
                        break;
                    case UnitType.Unused8:
                        colour = Color.FromArgb(102, 0, 0);
                        break;
                    case UnitType.Unused9:
                        colour = Color.FromArgb(51, 0, 0);
                        break;
                }

                // If the unit type has no case, the Black set before the switch is returned
                // unchanged. A new UnitType member therefore needs a case here as well as in
                // ToString, or it shows as Black.
                return colour;
            }
        }

        #region IConvertible Members

        /// <summary>
        /// Every IConvertible member returns a constant that does not depend on the unit.
        /// GetTypeCode reports Object, ToBoolean is always true, ToChar is always '0', and every
        /// numeric conversion is always zero.
        /// </summary>
        public TypeCode GetTypeCode()
        {
            // Object is the code for types that are not one of the built-in primitives.
            return TypeCode.Object;
        }

        /// <summary>
        /// This returns true even for UnitType.None, so Convert.ToBoolean on any descriptor yields
        /// true.
        /// </summary>
        public bool ToBoolean(IFormatProvider provider)
        {
            return true;
        }

        public char ToChar(IFormatProvider provider)
        {
            // The result is the digit character '0' (code 48), not the null character.
            return '0';
        }

        public sbyte ToSByte(IFormatProvider provider)
        {
            // Like every other numeric conversion here, this ignores the provider and the unit.
            return 0;
        }

        public byte ToByte(IFormatProvider provider)
        {
            return 0;
        }

        public short ToInt16(IFormatProvider provider)
        {
            return 0;
        }

        public ushort ToUInt16(IFormatProvider provider)
        {
            return 0;
        }

        public int ToInt32(IFormatProvider provider)
        {
            // Convert.ToInt32 on a descriptor gives 0 for every unit type, so it cannot stand in
            // for casting the UnitType property.
            return 0;
        }

        public uint ToUInt32(IFormatProvider provider)
        {
            return 0;
        }

        public long ToInt64(IFormatProvider provider)
        {
            return 0;
        }

        public ulong ToUInt64(IFormatProvider provider)
        {
            return 0;
        }

        public float ToSingle(IFormatProvider provider)
        {
            // The int literal 0 converts implicitly to 0f.
            return 0;
        }

        public double ToDouble(IFormatProvider provider)
        {
            return 0;
        }

        public decimal ToDecimal(IFormatProvider provider)
        {
            // The literal 0.0m has one decimal place of scale, so formatting the result gives
            // "0.0" rather than "0".
            return 0.0m;
        }

        /// <summary>
        /// This returns the current clock time, so two calls give different values.
        /// </summary>
        public DateTime ToDateTime(IFormatProvider provider)
        {
            // DateTime.Now is local time with Kind set to Local, and it is read fresh on each
            // call.
            return DateTime.Now;
        }

        /// <summary>
        /// The format provider is ignored, and the result is the same display label as ToString().
        /// </summary>
        public string ToString(IFormatProvider provider)
        {
            // This calls the parameterless override below, whose label comes from the resource
            // properties. Because the provider is never passed on, Convert.ToString on a
            // descriptor yields that same label.
            return ToString();
        }

        /// <summary>
        /// The requested type is ignored. A new plain object is returned on every call, never a
        /// value of the requested type.
        /// </summary>
        public object ToType(Type type, IFormatProvider provider)
        {
            // A fresh object is created on each call, so two results are never reference-equal to
            // each other or to any earlier result.
            return new object();
        }

        #endregion

        /// <summary>
        /// Returns the user-facing label for the unit type, read from the resource strings. Any
        /// type without a case, and Unused5, gives the empty string, so callers may receive an
        /// empty label.
        /// </summary>
        public override string ToString()
        {
            // This stays empty when no case matches.
            string unitTypeText = string.Empty;

            // These cases are not in the same order as the Colour switch, and the order has no
            // effect on the result. Adding a UnitType member needs a case here and in Colour, or
            // it gets an empty label and Black.
            switch (m_unitType)
            {
                case UnitType.AbutmentCoping:
                    unitTypeText = Properties.UserFacingText.AbutmentCopingText;
                    break;
                // None has its own label text, unlike Unused5 below, which maps to the empty
                // string.
                case UnitType.None:
                    unitTypeText = Properties.UserFacingText.NoneText;
                    break;
                case UnitType.AbutmentWaxupCoping:
                    unitTypeText = Properties.UserFacingText.AbutmentWaxupCopingText;
                    break;
                case UnitType.AnatomicalCoping:
                    unitTypeText = Properties.UserFacingText.AnatomicalCopingText;
                    break;
                case UnitType.AnatomicalAbutmentCoping:
                    unitTypeText = Properties.UserFacingText.AnatomicalAbutmentCopingText;
                    break;
                case UnitType.AnatomicalPontic:
                    unitTypeText = Properties.UserFacingText.AnatomicalPonticText;
                    break;
                case UnitType.Coping:
                    unitTypeText = Properties.UserFacingText.CopingText;
                    break;
                case UnitType.LinkAbutment:
                    unitTypeText = Properties.UserFacingText.LinkAbutmentText;
                    break;
                case UnitType.Pontic:
                    unitTypeText = Properties.UserFacingText.PonticText;
                    break;
                case UnitType.Reference:
                    unitTypeText = Properties.UserFacingText.ReferenceText;
                    break;
                case UnitType.WaxupCoping:
                    unitTypeText = Properties.UserFacingText.WaxupCopingText;
                    break;
                case UnitType.WaxupPontic:
                    unitTypeText = Properties.UserFacingText.WaxupPonticText;
                    break;
                case UnitType.FullWaxCoping:
                    unitTypeText = Properties.UserFacingText.FullWaxCopingText;
                    break;
                case UnitType.FullWaxPontic:
                    unitTypeText = Properties.UserFacingText.FullWaxPonticText;
                    break;
                // The bridge configuration builds this pontic's descriptor with no family, so only
                // this label identifies it.
                case UnitType.ImplantBridgePontic:
                    unitTypeText = Properties.UserFacingText.ImplantBridgePonticText;
                    break;
                case UnitType.NobelReplaceNP:
                    unitTypeText = Properties.UserFacingText.NobelReplaceNPText;
                    break;
                case UnitType.NobelReplaceRP:
                    unitTypeText = Properties.UserFacingText.NobelReplaceRPText;
                    break;
                case UnitType.NobelReplaceWP:
                    unitTypeText = Properties.UserFacingText.NobelReplaceWPText;
                    break;
                case UnitType.NobelReplace60:
                    unitTypeText = Properties.UserFacingText.NobelReplace60Text;
                    break;
                case UnitType.NobelActiveInternal35NP:
                    unitTypeText = Properties.UserFacingText.NobelActiveInternal35NPText;
                    break;
                case UnitType.NobelActiveInternal43RP:
                    unitTypeText = Properties.UserFacingText.NobelActiveInternal43RPText;
                    break;
                case UnitType.NobelActiveInternal50RP:
                    unitTypeText = Properties.UserFacingText.NobelActiveInternal50RPText;
                    break;
                case UnitType.FullWaxAbutmentCoping:
                    unitTypeText = Properties.UserFacingText.FullWaxAbutmentCopingText;
                    break;
                // The label comes from the resource named in each case, not from the member's own
                // name.
                case UnitType.Unused1:
                    unitTypeText = Properties.UserFacingText.AvinentHE35Text;
                    break;
                case UnitType.Unused2:
                    unitTypeText = Properties.UserFacingText.AvinentHE41Text;
                    break;
                case UnitType.Unused3:
                    unitTypeText = Properties.UserFacingText.AvinentHE51Text;
                    break;
                case UnitType.Unused4:
                    unitTypeText = Properties.UserFacingText.AvinentTransepithelialText;
                    break;
                case UnitType.NobelBranemarkNP:
                    unitTypeText = Properties.UserFacingText.NobelBranemarkNPText;
                    break;
                case UnitType.NobelBranemarkRP:
                    unitTypeText = Properties.UserFacingText.NobelBranemarkRPText;
                    break;
                case UnitType.NobelBranemarkWP:
                    unitTypeText = Properties.UserFacingText.NobelBranemarkWPText;
                    break;
                // These cases read resource keys whose names differ from the enum member names.
                // The label shown is whatever those resources hold.
                case UnitType.NobelBranemarkNPAbut35:
                    unitTypeText = Properties.UserFacingText.NobelBranemarkMUNPAbutText;
                    break;
                case UnitType.NobelBranemarkRPAbut48:
                    unitTypeText = Properties.UserFacingText.NobelBranemarkMURPAbutText;
                    break;
                case UnitType.NobelBranemarkWPAbut60:
                    unitTypeText = Properties.UserFacingText.NobelBranemarkMUWPAbutText;
                    break;
                // This assignment gives the same result as having no case, because the variable
                // already starts as string.Empty.
                case UnitType.Unused5:
                    unitTypeText = string.Empty;
                    break;
                // These two cases read resource keys that add a family word missing from the enum
                // member names.
                case UnitType.SynOcta48RNAbutment:
                    unitTypeText = Properties.UserFacingText.StraumannSynOcta48RNText;
                    break;
                case UnitType.SynOcta65WNAbutment:
                    unitTypeText = Properties.UserFacingText.StraumannSynOcta65WNText;
                    break;
                case UnitType.StraumannBoneLevel33NC:
                    unitTypeText = Properties.UserFacingText.StraumannBoneLevel33NCText;
                    break;
                case UnitType.StraumannBoneLevel41RC:
                    unitTypeText = Properties.UserFacingText.StraumannBoneLevel41RCText;
                    break;
                case UnitType.StraumannBoneLevel48RC:
                    unitTypeText = Properties.UserFacingText.StraumannBoneLevel48RCText;
                    break;
                case UnitType.Biomet3ICertain34:
                    unitTypeText = Properties.UserFacingText.Biomet3ICertain34Text;
                    break;
                case UnitType.Biomet3ICertain41:
                    unitTypeText = Properties.UserFacingText.Biomet3ICertain41Text;
                    break;
                case UnitType.Biomet3ICertain50:
                    unitTypeText = Properties.UserFacingText.Biomet3ICertain50Text;
                    break;
                case UnitType.Biomet3ICertain60:
                    unitTypeText = Properties.UserFacingText.Biomet3ICertain60Text;
                    break;
                case UnitType.Biomet3IExternalHex34:
                    unitTypeText = Properties.UserFacingText.Biomet3IExternalHex34Text;
                    break;
                case UnitType.Biomet3IExternalHex41:
                    unitTypeText = Properties.UserFacingText.Biomet3IExternalHex41Text;
                    break;
                case UnitType.Biomet3IExternalHex50:
                    unitTypeText = Properties.UserFacingText.Biomet3IExternalHex50Text;
                    break;
                case UnitType.Biomet3IExternalHex60:
                    unitTypeText = Properties.UserFacingText.Biomet3IExternalHex60Text;
                    break;
                // The resource key names here spell the family differently from the enum members,
                // so a search by member name will not find the keys.
                case UnitType.Astra20DegUniAbutment3540:
                    unitTypeText = Properties.UserFacingText.AstraTech20UniAbutment3540Text;
                    break;
                case UnitType.Astra20DegUniAbutment4550:
                    unitTypeText = Properties.UserFacingText.AstraTech20UniAbutment4550Text;
                    break;
                case UnitType.Astra45DegUniAbutment3540:
                    unitTypeText = Properties.UserFacingText.AstraTech45UniAbutment3540Text;
                    break;
                case UnitType.Astra45DegUniAbutment4550:
                    unitTypeText = Properties.UserFacingText.AstraTech45UniAbutment4550Text;
                    break;
                // Unused10 comes before Unused6 here, as it does in Colour. Each of these five
                // cases reads a resource key whose name is unrelated to the member name.
                case UnitType.Unused10:
                    unitTypeText = Properties.UserFacingText.NeossImplantSystemText;
                    break;
                case UnitType.Unused6:
                    unitTypeText = Properties.UserFacingText.OsstemExternalNonHex35Text;
                    break;
                case UnitType.Unused7:
                    unitTypeText = Properties.UserFacingText.OsstemExternalNonHex41Text;
                    break;
                case UnitType.Unused8:
                    unitTypeText = Properties.UserFacingText.OsstemExternalNonHex51Text;
                    break;
                case UnitType.Unused9:
                    unitTypeText = Properties.UserFacingText.OsstemMultiUnit48Text;
                    break;
            }

            // The result may be the empty string but is never null from the default path. A case
            // still returns whatever its resource property holds.
            return unitTypeText;
        }
    }
}
