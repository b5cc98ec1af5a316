using System.Collections.Generic;

namespace Incise.FrameworkConfiguration
{
    /// <summary>
    /// Implant bridge framework: the constructor fixes which unit types and materials may be
    /// chosen, and ConfigurationIsValid accepts only a gap-free run of selected teeth that holds
    /// enough non-pontic units.
    /// </summary>
    public class ImplantBridgeConfiguration : FrameworkConfiguration
    {
        /// <summary>
        /// Lower bound on the units in the occupied span that are neither pontics nor empty; with
        /// 2, a span of implant, pontic, implant passes while pontic, implant, pontic fails.
        /// </summary>
        private const int MIN_SUPPORT_UNIT_COUNT = 2;

        /// <summary>
        /// The order of these additions is the order GetAvailableToothUnitTypes hands back, since
        /// that method copies the list in sequence.
        /// </summary>
        public ImplantBridgeConfiguration()
            : base(FrameworkType.ImplantBridge)
        {
            // Each implant descriptor carries the family label text given with it; descriptors
            // that share a family share one label resource.
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelReplaceNP, Properties.UserFacingText.NobelFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelReplaceRP, Properties.UserFacingText.NobelFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelReplaceWP, Properties.UserFacingText.NobelFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelReplace60, Properties.UserFacingText.NobelFamilyText));

            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelBranemarkNP, Properties.UserFacingText.NobelFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelBranemarkRP, Properties.UserFacingText.NobelFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelBranemarkWP, Properties.UserFacingText.NobelFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelBranemarkNPAbut35, Properties.UserFacingText.NobelFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelBranemarkRPAbut48, Properties.UserFacingText.NobelFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelBranemarkWPAbut60, Properties.UserFacingText.NobelFamilyText));

            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelActiveInternal35NP, Properties.UserFacingText.NobelFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelActiveInternal43RP, Properties.UserFacingText.NobelFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.NobelActiveInternal50RP, Properties.UserFacingText.NobelFamilyText));            
            
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.StraumannBoneLevel33NC, Properties.UserFacingText.StraumannFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.StraumannBoneLevel41RC, Properties.UserFacingText.StraumannFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.StraumannBoneLevel48RC, Properties.UserFacingText.StraumannFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.SynOcta48RNAbutment, Properties.UserFacingText.StraumannFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.SynOcta65WNAbutment, Properties.UserFacingText.StraumannFamilyText));

            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Biomet3ICertain34, Properties.UserFacingText.Biomet3IFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Biomet3ICertain41, Properties.UserFacingText.Biomet3IFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Biomet3ICertain50, Properties.UserFacingText.Biomet3IFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Biomet3ICertain60, Properties.UserFacingText.Biomet3IFamilyText));
            
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Biomet3IExternalHex34, Properties.UserFacingText.Biomet3IFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Biomet3IExternalHex41, Properties.UserFacingText.Biomet3IFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Biomet3IExternalHex50, Properties.UserFacingText.Biomet3IFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Biomet3IExternalHex60, Properties.UserFacingText.Biomet3IFamilyText));

            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Astra20DegUniAbutment3540, Properties.UserFacingText.AstraTechFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Astra20DegUniAbutment4550, Properties.UserFacingText.AstraTechFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Astra45DegUniAbutment3540, Properties.UserFacingText.AstraTechFamilyText));
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.Astra45DegUniAbutment4550, Properties.UserFacingText.AstraTechFamilyText));                        

            // The pontic is the only accepted type built without a family text, and it is the only
            // occupied type ConfigurationIsValid does not count as support.
            this.AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.ImplantBridgePontic));            
                        
            // Three titanium material variants are offered for this framework.
            AcceptedMaterialTypes.Add(new MaterialTypeDescriptor(MaterialType.Titanium));
            AcceptedMaterialTypes.Add(new MaterialTypeDescriptor(MaterialType.TitaniumForAcrylic));
            AcceptedMaterialTypes.Add(new MaterialTypeDescriptor(MaterialType.TitaniumForPorcelain));

            // Clears the base-class cement space and thickness flags for this framework type.
            m_requiresCementSpace = false;
            m_requiresThickness = false;
        }

        public override string ToString()
        {
            // The display name comes from the user-facing resource text, not from the class name.
            return Properties.UserFacingText.ImplantBridgeText;
        }

        /// <summary>
        /// Builds a fresh list on every call, so the per-tooth adjustments below never alter the
        /// shared accepted list.
        /// </summary>
        public override List<UnitTypeDescriptor> GetAvailableToothUnitTypes(int toothIndex)
        {
            List<UnitTypeDescriptor> availableUnitTypes = new List<UnitTypeDescriptor>();

            foreach (UnitTypeDescriptor unitType in m_acceptedUnitTypes)
            {
                availableUnitTypes.Add(unitType);
            }

            // Both helpers work on the copy for the given tooth index: first RemoveCurrentType,
            // then AddNoneToAvailableUnits.
            RemoveCurrentType(toothIndex, availableUnitTypes);
            AddNoneToAvailableUnits(toothIndex, availableUnitTypes);

            return availableUnitTypes;
        }
        
        /// <summary>
        /// Finds the first and last occupied teeth, then walks every position between them,
        /// stopping at the first empty one and counting the support units met along the way.
        /// </summary>
        public override bool ConfigurationIsValid()
        {
            int firstUnit = NOT_SET;
            int lastUnit = NOT_SET;
            // Both bounds start as NOT_SET, and the check below relies on that value to detect an
            // empty map.
            GetMinAndMaxOccupation(out firstUnit, out lastUnit);

            // If either bound is still NOT_SET, nothing is selected, so an empty map never counts as
            // valid.
            if (NOT_SET == firstUnit || NOT_SET == lastUnit) return false;
            
            // Dont allow large spaces - i.e. all teeth must be occupied.
            bool unoccupiedFound = false;
            // Counts occupied units other than pontics. With positions 3 to 6 holding implant,
            // pontic, pontic, implant, the loop ends with no gap and a count of 2.
            int supportUnitCount = 0;
            // The loop also stops as soon as a gap is seen, because one gap already makes the
            // result false.
            for (int i = firstUnit; i <= lastUnit && unoccupiedFound == false; ++i)
            {
                // Unavailable breaks the span just as None does, so a blocked tooth between two
                // selected teeth also fails validation.
                if (m_unitMap[i].UnitType == UnitType.None || m_unitMap[i].UnitType == UnitType.Unavailable)
                {
                    unoccupiedFound = true;
                }
                else if(m_unitMap[i].UnitType != UnitType.ImplantBridgePontic)
                {
                    supportUnitCount++;
                }
            }

            // Both rules must hold. For example, pontic, implant, pontic has no gap but a count of
            // 1, so it returns false.
            return (!unoccupiedFound && supportUnitCount >= MIN_SUPPORT_UNIT_COUNT);
        }
    }
}
