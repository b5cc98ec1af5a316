using System;
using System.Collections.Generic;
using System.Globalization;

namespace Incise.FrameworkConfiguration {
    public abstract class FrameworkConfiguration {
        /// <summary>
        /// Positions 0 to 15 form the upper arch and 16 to 31 the lower arch. The arch split and
        /// every map scan assume exactly this count.
        /// </summary>
        public const int TOOTH_COUNT = 32;                                          // Total number of tooth positions in the system
        
        protected const int UPPER_MIN_TOOTH_INDEX = 0;                              // Index of first tooth position in upper arch
        protected const int UPPER_MAX_TOOTH_INDEX = 15;                             // Index of last tooth position in upper arch
        protected const int LOWER_MIN_TOOTH_INDEX = 16;                             // Index of first tooth position in lower arch
        protected const int LOWER_MAX_TOOTH_INDEX = 31;                             // Index of last tooth position in lower arch

        /// <summary>
        /// Marker for an index that has not been found yet. It stays -1 when a scan finds no
        /// matching tooth.
        /// </summary>
        protected const int NOT_SET = -1;

        /// <summary>
        /// These are compared to CultureInfo.EnglishName with an ordinal comparison, so they must
        /// match the framework's English culture names exactly, character for character.
        /// </summary>
        private const string US_CULTURE_NAME = "English (United States)";
        private const string CANADA_ENGLISH_CULTURE_NAME = "English (Canada)";
        private const string CANADA_FRENCH_CULTURE_NAME = "French (Canada)";

        private FrameworkType               m_frameworkType;                        // The type of framework configuration
        private MaterialType                m_materialType;                         // The framework material
        private CementSpace                 m_cementSpace;                          // The cement space value, for applicable configs.
        private Thickness                   m_thickness;                            // The thickness value, for applicable configs.
        
        protected List<UnitTypeDescriptor>  m_acceptedUnitTypes;                    // List of acceptable unit types for this configuration
        protected List<MaterialTypeDescriptor>
                                            m_acceptedMaterialTypes;                // List of acceptable material types for this configuration

        protected List<CementSpaceDescriptor>
                                            m_acceptedCementSpaces;                 // List of acceptable cement space amounts
        protected List<ThicknessDescriptor>
                                            m_acceptedThicknesses;                  // List of acceptable thicknesses

        /// <summary>
        /// Always holds TOOTH_COUNT entries and never null ones, because the constructor fills
        /// every entry through ClearMap. Entries are shared descriptor instances, so tests use
        /// UnitType, not identity.
        /// </summary>
        protected UnitTypeDescriptor[]      m_unitMap;                              // Array of all tooth units in the configuration
     
        protected bool                      m_requiresThickness;                    // Does this product type use the thickness descriptor?
        protected bool                      m_requiresCementSpace;                  // Does this product type use the cement space descriptor?

        // Special unit descriptors
        protected static UnitTypeDescriptor s_UnavailableDescriptor = new UnitTypeDescriptor(UnitType.Unavailable);
        protected static UnitTypeDescriptor s_NoneDescriptor = new UnitTypeDescriptor(UnitType.None);

        /// <summary>
        /// Creates a new standard (unspecific) framework configuration
        /// </summary>
        protected FrameworkConfiguration(FrameworkType frameworkType) {
            m_frameworkType = frameworkType;
            m_requiresCementSpace = true;
            m_requiresThickness = true;

            m_acceptedUnitTypes = new List<UnitTypeDescriptor>();
            m_acceptedMaterialTypes = new List<MaterialTypeDescriptor>();
            m_acceptedCementSpaces = new List<CementSpaceDescriptor>();
            m_acceptedThicknesses = new List<ThicknessDescriptor>();

            m_unitMap = new UnitTypeDescriptor[TOOTH_COUNT];
            // Without this, the map would hold nulls, and every UnitType read in Invalidate and
            // the scans would throw.
            ClearMap();
        }


        /// <summary>
        /// The type of framework configuration
        /// </summary>
        public FrameworkType FrameworkType {
            get {
                return m_frameworkType;
            }
        }


        /// <summary>
        /// Gets or sets the framework material type, if applicable
        /// </summary>
        public MaterialType MaterialType {
            get {
                return m_materialType;
            }
            set {
                m_materialType = value;
            }
        }


        /// <summary>
        /// Gets or sets the type of cement-space expansion of the framework, if applicable
        /// </summary>
        public CementSpace CementSpace {
            get {
                return m_cementSpace;
            }
            set {
                m_cementSpace = value;
            }
        }


        /// <summary>
        /// Gets or sets the thickness of the framework, if applicable
        /// </summary>
        public Thickness Thickness {
            get {
                return m_thickness;
            }
            set {
                m_thickness = value;
            }
        }

        
        /// <summary>
        /// The accepted unit types for this configuration.  Use SetToothUnit API
        /// to set the desired unit types in the configuration.
        /// </summary>
        public List<UnitTypeDescriptor> AcceptedUnitTypes {
            get {
                return m_acceptedUnitTypes;
            }
        }

        
        /// <summary>
        /// The accepted material types for this configuration.
        /// </summary>
        public List<MaterialTypeDescriptor> AcceptedMaterialTypes {
            get {
                return m_acceptedMaterialTypes;
            }
        }


        /// <summary>
        /// Does this framework type require a thickness to be specified?
        /// </summary>
        public bool RequiresThickness {
            get {
                return m_requiresThickness;
            }
        }


        /// <summary>
        /// Does this framework type require a cement space to be specified?
        /// </summary>
        public bool RequiresCementSpace {
            get {
                return m_requiresCementSpace;
            }
        }


        /// <summary>
        /// The list of available cement space amounts and their corresponding user-readable text.
        /// </summary>
        public List<CementSpaceDescriptor> AcceptedCementSpaces {
            get {
                return m_acceptedCementSpaces;
            }
        }


        /// <summary>
        /// The list of available thickness amounts and their corresponding user-readable text.
        /// </summary>
        public List<ThicknessDescriptor> AcceptedThicknesses {
            get {
                return m_acceptedThicknesses;
            }
        }


        /// <summary>
        /// Cobalt chrome material only available outside north america
        /// </summary>
        public bool CobaltChromeAllowed {
            get {
                // Uses the current culture, not the UI culture. The answer can therefore change at
                // runtime if the thread culture changes.
                String cultureName = CultureInfo.CurrentCulture.EnglishName;
                return (0 != String.CompareOrdinal(cultureName, US_CULTURE_NAME))
                    && (0 != String.CompareOrdinal(cultureName, CANADA_ENGLISH_CULTURE_NAME))
                    && (0 != String.CompareOrdinal(cultureName, CANADA_FRENCH_CULTURE_NAME));
            }
        }


        /// <summary>
        /// Gets the number of reference units in this configuration
        /// </summary>
        protected int ReferenceToothCount {
            get {
                int referenceCount = 0;
                for (int toothIndex = 0; toothIndex < TOOTH_COUNT; toothIndex++) {
                    // Counts every reference in both arches. After Invalidate, only one arch can
                    // hold any units.
                    if (m_unitMap[toothIndex].UnitType == UnitType.Reference) {
                        referenceCount++;
                    }
                }

                return referenceCount;
            }
        }


        /// <summary>
        /// This method is only to be used by the FrameworkConfigurationHelper class when extracting configurations
        /// from XML.  This method does not perform any error checking or invalidation.  All other clients should use
        /// the bulk configuration API SetProvidedConfiguration()
        /// </summary>
        public void SetToothUnitWithoutValidation(int toothIndex, UnitType unitType) {
            // None and Unavailable are ignored and leave the position unchanged. Any other type
            // must appear in the accepted list, or a bare Exception is thrown. No arch or
            // reference rules are applied here.
            if (unitType != UnitType.Unavailable && unitType != UnitType.None) {
                UnitTypeDescriptor unitToSet = null;
                for (int index = 0, unitCount = m_acceptedUnitTypes.Count; index < unitCount; index++) {
                    if (unitType == m_acceptedUnitTypes[index].UnitType) {
                        unitToSet = m_acceptedUnitTypes[index];
                        break;
                    }
                }

                if (null == unitToSet) {
                    throw new Exception();
                }

                // The map now holds the accepted descriptor instance itself, not a copy.
                m_unitMap[toothIndex] = unitToSet;
            }
        }

        /// <summary>
        /// Sets the type of unit for the specified tooth.
        /// </summary>
        /// <param name="toothIndex">Index of the tooth to change</param>
        /// <param name="unitType">New unit type</param>
        /// <returns>True for success, false if the configuration change is illegal</returns>
        public bool SetToothUnit(int toothIndex, UnitType unitType) {

            // Clearing a position is allowed whenever it is not blocked, even if None is absent
            // from the list of available types. An Unavailable position cannot be cleared here.
            if (this.m_unitMap[toothIndex].UnitType != UnitType.Unavailable && unitType == UnitType.None) {
                this.m_unitMap[toothIndex] = s_NoneDescriptor;

                Invalidate();
                return true;
            }

            UnitTypeDescriptor unitToSet = null;
            // The derived class decides what is legal at this position given the current map. A
            // type that is not in that list leaves the map untouched and returns false.
            List<UnitTypeDescriptor> availableUnits = this.GetAvailableToothUnitTypes(toothIndex);
            bool foundUnit = false;
            for (int i = 0; i < availableUnits.Count; i++) {
                if (unitType == availableUnits[i].UnitType) {
                    foundUnit = true;
                    // With no break, the last matching descriptor in the list wins if the same
                    // type appears twice.
                    unitToSet = availableUnits[i];
                }
            }

            if (foundUnit) {

                this.m_unitMap[toothIndex] = unitToSet;

                // Rerun the arch and reference rules after every accepted change, because one unit
                // can block or free whole ranges of positions.
                Invalidate();
            }

            return foundUnit;
        }


        /// <summary>
        /// Gets the unit configured for the specified tooth.
        /// </summary>
        /// <param name="toothIndex">The index of the tooth to get the unit for</param>
        /// <returns>The unit type of the configured tooth</returns>
        public UnitTypeDescriptor GetToothUnit(int toothIndex) {
            return m_unitMap[toothIndex];
        }


        /// <summary>
        /// Clears the framework configuration.
        /// </summary>
        public void ClearMap() {
            for (int toothIndex = 0; toothIndex < TOOTH_COUNT; toothIndex++) {
                // Only resets the units. Material, cement space and thickness keep their values,
                // and Invalidate is not called.
                m_unitMap[toothIndex] = s_NoneDescriptor;
            }
        }
        

        /// <summary>
        /// Invalidates the unit map and updates units according
        /// to the unit rules.
        /// </summary>
        public void Invalidate() {
            
            // STEP ONE- Update any tooth positions which are
            //           are now unavailable.
            for (int toothIndex = 0; toothIndex < TOOTH_COUNT; toothIndex++) {
                if (m_unitMap[toothIndex].UnitType == UnitType.Unavailable) {
                    m_unitMap[toothIndex] = s_NoneDescriptor;
                }
            }

            // STEP TWO- Set the quadrants forced to be unused
            bool isUpper = true;
            for (int toothIndex = 0; toothIndex < TOOTH_COUNT; toothIndex++) {
                // The lowest-indexed occupied or reference position decides the arch. For example,
                // a unit at 3 blocks 16 to 31, even if another unit sits at 20, which is then
                // overwritten.
                if (m_unitMap[toothIndex].UnitType != UnitType.None) {

                    if (toothIndex <= UPPER_MAX_TOOTH_INDEX) {
                        for (int lowerIndex = LOWER_MIN_TOOTH_INDEX; lowerIndex <= LOWER_MAX_TOOTH_INDEX; lowerIndex++) {
                            m_unitMap[lowerIndex] = s_UnavailableDescriptor;
                        }

                        break;
                    }
                    else {
                        isUpper = false;
                        for (int upperIndex = UPPER_MIN_TOOTH_INDEX; upperIndex <= UPPER_MAX_TOOTH_INDEX; upperIndex++) {
                            m_unitMap[upperIndex] = s_UnavailableDescriptor;
                        }

                        break;
                    }
                }
            }


            // STEP THREE- Set all teeth unavailable based on the
            //             placement of reference units
            int referenceCount = this.ReferenceToothCount;

            // With two references, only positions strictly between them, plus the references
            // themselves, stay usable in the active arch. With three or more references, step
            // three blocks nothing.
            if (referenceCount == 2) {
                int refIndex1 = NOT_SET;
                int refIndex2 = NOT_SET;
                // The scan runs upward, so refIndex1 is always lower than refIndex2. For example,
                // references at 4 and 9 in the upper arch block positions 0 to 3 and 10 to 15.
                for (int toothIndex = 0; toothIndex < TOOTH_COUNT && (NOT_SET == refIndex1 || NOT_SET == refIndex2); toothIndex++) {
                    if (m_unitMap[toothIndex].UnitType == UnitType.Reference) {
                        if (NOT_SET == refIndex1) {
                            refIndex1 = toothIndex;
                        }
                        else {
                            refIndex2 = toothIndex;
                        }
                    }
                }

                // Here we know the reference indicies, so mark the teeth that should be
                // set to unavailable.
                int minIndex = LOWER_MIN_TOOTH_INDEX;
                int maxIndex = LOWER_MAX_TOOTH_INDEX;
                if (isUpper) {
                    minIndex = UPPER_MIN_TOOTH_INDEX;
                    maxIndex = UPPER_MAX_TOOTH_INDEX;
                }

                for (int toothIndex = minIndex; toothIndex < refIndex1; toothIndex++) {
                    m_unitMap[toothIndex] = s_UnavailableDescriptor;
                }

                for (int toothIndex = (refIndex2 + 1); toothIndex <= maxIndex; toothIndex++) {
                    m_unitMap[toothIndex] = s_UnavailableDescriptor;
                }
            }
            else if (referenceCount == 1) {

                // First, find the reference location, so that we know
                // if we must set valid configurations as available or none
                int refIndex = NOT_SET;
                int opRefIndex = NOT_SET;
                // opRefIndex ends as the highest occupied non-reference position. Only that
                // position decides which side of the single reference stays open.
                for (int toothIndex = 0; toothIndex < TOOTH_COUNT; toothIndex++) {
                    if (m_unitMap[toothIndex].UnitType == UnitType.Reference) {
                        refIndex = toothIndex;
                    }
                    else if(
                        m_unitMap[toothIndex].UnitType != UnitType.Unavailable     &&
                        m_unitMap[toothIndex].UnitType != UnitType.None) {
                            
                        opRefIndex = toothIndex;
                    }
                }

                // A lone reference with no other units blocks nothing, so either side of it can
                // still be chosen.
                if (NOT_SET != opRefIndex) {

                    int startIndex = 0;
                    int endIndex = 0;

                    // For example, a reference at 6 with a unit at 10 blocks 0 to 5 in the upper
                    // arch. A unit at 2 would block 7 to 15 instead.
                    if (opRefIndex > refIndex) {

                        if (isUpper) {
                            startIndex = UPPER_MIN_TOOTH_INDEX;
                        }
                        else {
                            startIndex = LOWER_MIN_TOOTH_INDEX;
                        }

                        endIndex = refIndex - 1;
                    }
                    else {

                        if (isUpper) {
                            endIndex = UPPER_MAX_TOOTH_INDEX;
                        }
                        else {
                            endIndex = LOWER_MAX_TOOTH_INDEX;
                        }

                        startIndex = refIndex + 1;
                    }

                    for (int toothIndex = startIndex; toothIndex <= endIndex; toothIndex++) {
                        m_unitMap[toothIndex] = s_UnavailableDescriptor;
                    }                    
                }
            }
            
            // Runs last, so derived rules see the map after the arch and reference blocking.
            InvalidateSpecific();
        }


        /// <summary>
        /// Successively calls the derived configuration to handle any specific occlusion rules for units
        /// </summary>
        protected virtual void InvalidateSpecific() { }


        /// <summary>
        /// Derived classes should use the provided method to remove illegal types for specific tooth positions
        /// or add special types, as desired.
        /// </summary>
        protected void RemoveCurrentType(int toothIndex, List<UnitTypeDescriptor> availableUnits) {
            for (int i = 0; i < availableUnits.Count; i++) {
                if (availableUnits[i].UnitType == m_unitMap[toothIndex].UnitType) {
                    availableUnits.RemoveAt(i);
                    break;
                }
            }
        }


        /// <summary>
        /// Adds special None option to available unit types
        /// </summary>
        protected void AddNoneToAvailableUnits(int toothIndex, List<UnitTypeDescriptor> availableUnits) {
            // None is offered only for a position that holds a real unit or a reference. Empty and
            // blocked positions get no None entry.
            if (m_unitMap[toothIndex].UnitType != UnitType.Unavailable && m_unitMap[toothIndex].UnitType != UnitType.None) {
                availableUnits.Add(s_NoneDescriptor);
            }
        }

        
        /// <summary>
        /// This is a helper function which returns the minumum and maximum occupied indexes.
        /// </summary>
        protected void GetMinAndMaxOccupation(out int minOcc, out int maxOcc) {
            minOcc = NOT_SET;
            maxOcc = NOT_SET;

            for (int toothIndex = 0; toothIndex < TOOTH_COUNT; toothIndex++) {
                // References do not count as occupied here. Only real units set minOcc and maxOcc.
                bool occupied = m_unitMap[toothIndex].UnitType != UnitType.None   &&
                                m_unitMap[toothIndex].UnitType != UnitType.Unavailable  &&
                                m_unitMap[toothIndex].UnitType != UnitType.Reference;
                if (occupied) {
                    // With exactly one occupied position, minOcc and maxOcc both hold that index.
                    // With none, both stay NOT_SET.
                    if (minOcc == NOT_SET) {
                        minOcc = toothIndex;
                    }
                    maxOcc = toothIndex;
                }
            }
        }


        public override abstract String ToString();


        /// <summary>
        /// Derived classes should use this method to determine the
        /// availability of the indicated tooth or if the configuration
        /// is illegal.
        /// </summary>
        /// <param name="toothIndex">Index of the tooth to check</param>
        /// <returns>The type of tooth at the specified tooth index</returns>
        public abstract List<UnitTypeDescriptor> GetAvailableToothUnitTypes(int toothIndex);

        
        /// <summary>
        /// Determines if the framework configuration is valid
        /// </summary>
        public abstract bool ConfigurationIsValid();
    }
}
