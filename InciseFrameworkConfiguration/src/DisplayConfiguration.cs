using System.Collections.Generic;

namespace Incise.FrameworkConfiguration {
    public class DisplayConfiguration : FrameworkConfiguration {

        public DisplayConfiguration() : base(FrameworkType.StandardBridge) {
     
            // DisplayUnit is the only accepted type. This class adds no reference rules of its
            // own.
            AcceptedUnitTypes.Add(new UnitTypeDescriptor(UnitType.DisplayUnit));
        }


        /// <summary>
        /// Returns an empty string - this object only configures single units
        /// </summary>
        /// <returns>The empty string</returns>
        public override string ToString() {
            return string.Empty;
        }

        /// <summary>
        /// The display configuration is always valid
        /// </summary>
        /// <returns>True</returns>
        public override bool ConfigurationIsValid() {
            return true;
        }

        /// <summary>
        /// Any unit is available in the display
        /// </summary>
        /// <param name="toothIndex">Not considered</param>
        /// <returns>All units</returns>
        public override List<UnitTypeDescriptor> GetAvailableToothUnitTypes(int toothIndex) {
            // Returns the live accepted list itself, not a copy. Callers that remove entries from
            // the result change AcceptedUnitTypes.
            return AcceptedUnitTypes;
        }
    }
}
