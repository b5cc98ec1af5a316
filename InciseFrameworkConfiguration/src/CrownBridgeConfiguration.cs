using System.Collections.Generic;

namespace Incise.FrameworkConfiguration
{
    public class CrownBridgeConfiguration : FrameworkConfiguration
    {
        /// <summary>
        /// Two references mark the ends of the usable span; the base class blocks the positions
        /// outside them.
        /// </summary>
        private const int MAX_REFERENCE_COUNT = 2;

        public CrownBridgeConfiguration()
            : base(FrameworkType.StandardBridge)
        {
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Coping, Properties.UserFacingText.BasicUnitsFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Pontic, Properties.UserFacingText.BasicUnitsFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.AbutmentCoping, Properties.UserFacingText.BasicUnitsFamilyText));

            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.AnatomicalCoping, Properties.UserFacingText.AnatomicalUnitsFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.AnatomicalPontic, Properties.UserFacingText.AnatomicalUnitsFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.AnatomicalAbutmentCoping, Properties.UserFacingText.AnatomicalUnitsFamilyText));

            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.WaxupCoping, Properties.UserFacingText.WaxupUnitsFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.WaxupPontic, Properties.UserFacingText.WaxupUnitsFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.AbutmentWaxupCoping, Properties.UserFacingText.WaxupUnitsFamilyText));

            // The reference has no family; placing it triggers the reference rules in Invalidate.
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Reference));

            AcceptedMaterialTypes.Add(new MaterialTypeDescriptor(MaterialType.Zirconia0));
            AcceptedMaterialTypes.Add(new MaterialTypeDescriptor(MaterialType.Zirconia1));
            AcceptedMaterialTypes.Add(new MaterialTypeDescriptor(MaterialType.Zirconia2));
            AcceptedMaterialTypes.Add(new MaterialTypeDescriptor(MaterialType.Zirconia3));
            AcceptedMaterialTypes.Add(new MaterialTypeDescriptor(MaterialType.Zirconia4));
            AcceptedMaterialTypes.Add(new MaterialTypeDescriptor(MaterialType.Zirconia5));
            if (CobaltChromeAllowed)
            {
                AcceptedMaterialTypes.Add(new MaterialTypeDescriptor(MaterialType.CobaltChrome));
            }

            // Cement space and thickness stay required, as the base class sets them.
            AcceptedCementSpaces.Add(new CementSpaceDescriptor(CementSpace.Tight));
            AcceptedCementSpaces.Add(new CementSpaceDescriptor(CementSpace.Medium));
            AcceptedCementSpaces.Add(new CementSpaceDescriptor(CementSpace.Loose));

            AcceptedThicknesses.Add(new ThicknessDescriptor(Thickness.Thin));
            AcceptedThicknesses.Add(new ThicknessDescriptor(Thickness.Medium));
            AcceptedThicknesses.Add(new ThicknessDescriptor(Thickness.Thick));
        }

        public override string ToString()
        {
            return Properties.UserFacingText.CrownBridgeText;
        }

        /// <summary>
        /// A blocked position offers nothing. Once two references are placed, no further reference
        /// is offered.
        /// </summary>
        public override List<UnitTypeDescriptor> GetAvailableToothUnitTypes(int toothIndex)
        {
            List<UnitTypeDescriptor> availableUnitTypes = new List<UnitTypeDescriptor>();
            if (m_unitMap[toothIndex].UnitType == UnitType.Unavailable)
            {
                return availableUnitTypes;
            }

            foreach (UnitTypeDescriptor unitType in m_acceptedUnitTypes)
            {
                if (unitType.UnitType != UnitType.Reference || ReferenceToothCount < MAX_REFERENCE_COUNT)
                {
                    availableUnitTypes.Add(unitType);
                }
            }

            RemoveCurrentType(toothIndex, availableUnitTypes);
            AddNoneToAvailableUnits(toothIndex, availableUnitTypes);

            return availableUnitTypes;
        }

        /// <summary>
        /// Valid when at least one unit is placed, the span from the first to the last unit has no
        /// gap, and neither end of the span is a pontic, so every pontic lies between supports.
        /// </summary>
        public override bool ConfigurationIsValid()
        {
            int firstUnit;
            int lastUnit;
            GetMinAndMaxOccupation(out firstUnit, out lastUnit);

            if (NOT_SET == firstUnit) return false;

            for (int i = firstUnit; i <= lastUnit; ++i)
            {
                UnitType unitType = m_unitMap[i].UnitType;
                if (unitType == UnitType.None || unitType == UnitType.Unavailable || unitType == UnitType.Reference)
                {
                    return false;
                }
            }

            return !IsPontic(m_unitMap[firstUnit].UnitType) && !IsPontic(m_unitMap[lastUnit].UnitType);
        }

        private static bool IsPontic(UnitType unitType)
        {
            return unitType == UnitType.Pontic || unitType == UnitType.AnatomicalPontic || unitType == UnitType.WaxupPontic;
        }
    }
}
