/*
 * Stores frameworks, their units and their scan units in the lab client's database through
 * InciseDatabase.Execute, one statement per call, with parameters given as alternating names and
 * values. A framework's row is saved by updating it first and inserting it only when no row
 * matched. Units and scan units are inserted and deleted row by row or by framework id. A scan
 * unit takes its framework id from its unit's stored row, so a unit must be created before its
 * scan units.
 */
using Incise.LabClient.Common;

namespace Incise.LabClient.Data
{
    /// <summary>
    /// Writes frameworks, their units and their scan units to the database. Ids are stored as
    /// their string form and enums as their numbers.
    /// </summary>
    public static class FrameworkDALC
    {
        /// <summary>
        /// Stores the framework's row, inserting it when absent.
        /// </summary>
        public static void UpdateFrameworkDetails(Framework framework)
        {
            // One array serves both the UPDATE and the INSERT below because both statements use
            // the same parameter names. Enum fields and Thickness are stored as ints.
            object[] values = new object[]
            {
                "@frameworkId", framework.FrameworkId.ToString(),
                "@orderId", framework.OrderId.ToString(),
                "@frameworkReference", framework.FrameworkReference,
                "@frameworkType", (int)framework.Type,
                "@frameworkStage", (int)framework.FrameworkDevStage,
                "@material", (int)framework.Material,
                "@thickness", (int)framework.Thickness,
                "@cementSpace", (int)framework.CementSpace,
                "@isOfRecommendedStrength", framework.IsOfRecommendedStrength,
                "@scannerSerial", framework.ScannerSerial,
                "@controllerSoftwareVersion", framework.ControllerSoftwareVersion,
                "@designedByIncise", framework.DesignedByIncise
            };

            // Execute returns the number of rows changed, so this count shows whether a row with
            // this FrameworkId already existed.
            int updated = InciseDatabase.Execute(
                "UPDATE Frameworks SET OrderId = @orderId, FrameworkReference = @frameworkReference, " +
                "FrameworkType = @frameworkType, FrameworkStage = @frameworkStage, Material = @material, " +
                "Thickness = @thickness, CementSpace = @cementSpace, IsOfRecommendedStrength = @isOfRecommendedStrength, " +
                "ScannerSerial = @scannerSerial, ControllerSoftwareVersion = @controllerSoftwareVersion, " +
                "DesignedByIncise = @designedByIncise WHERE FrameworkId = @frameworkId",
                values);

            // A framework saved for the first time matches no row, so updated is 0 and the INSERT
            // runs. A second save matches its one row, so updated is 1 and the insert is skipped.
            if (0 == updated)
            {
                // The insert reuses the same name and value pairs, so the new row holds exactly
                // what the update would have written.
                InciseDatabase.Execute(
                    "INSERT INTO Frameworks (FrameworkId, OrderId, FrameworkReference, FrameworkType, FrameworkStage, " +
                    "Material, Thickness, CementSpace, IsOfRecommendedStrength, ScannerSerial, ControllerSoftwareVersion, " +
                    "DesignedByIncise) VALUES (@frameworkId, @orderId, @frameworkReference, @frameworkType, @frameworkStage, " +
                    "@material, @thickness, @cementSpace, @isOfRecommendedStrength, @scannerSerial, @controllerSoftwareVersion, " +
                    "@designedByIncise)",
                    values);
            }
        }

        /// <summary>
        /// Stores the framework's stage in its row; a framework with no row yet is left unstored.
        /// </summary>
        public static void UpdateFrameworkStage(Framework framework)
        {
            // This is an update with no insert fallback, and the count of changed rows is
            // discarded, so a missing row goes unnoticed.
            InciseDatabase.Execute(
                "UPDATE Frameworks SET FrameworkStage = @frameworkStage WHERE FrameworkId = @frameworkId",
                "@frameworkStage", (int)framework.FrameworkDevStage,
                "@frameworkId", framework.FrameworkId.ToString());
        }

        /// <summary>
        /// The unit's row must exist before CreateFrameworkScanUnit runs for its scan units,
        /// because they read their framework id from this row.
        /// </summary>
        public static void CreateFrameworkUnit(FrameworkUnit unit)
        {
            InciseDatabase.Execute(
                "INSERT INTO FrameworkUnits (FrameworkUnitId, FrameworkId, ToothId, UnitType) " +
                "VALUES (@frameworkUnitId, @frameworkId, @toothId, @unitType)",
                "@frameworkUnitId", unit.FrameworkUnitId.ToString(),
                "@frameworkId", unit.FrameworkId.ToString(),
                "@toothId", unit.ToothId,
                "@unitType", (int)unit.UnitType);
        }

        public static void DeleteFrameworkUnit(FrameworkUnit unit)
        {
            // This statement deletes only the unit's own row in FrameworkUnits, matched by its id.
            InciseDatabase.Execute(
                "DELETE FROM FrameworkUnits WHERE FrameworkUnitId = @frameworkUnitId",
                "@frameworkUnitId", unit.FrameworkUnitId.ToString());
        }

        public static void DeleteFrameworkUnits(Framework framework)
        {
            // Removes every unit row of the framework in one statement, matched on the FrameworkId
            // stored with each unit.
            InciseDatabase.Execute(
                "DELETE FROM FrameworkUnits WHERE FrameworkId = @frameworkId",
                "@frameworkId", framework.FrameworkId.ToString());
        }

        /// <summary>
        /// The scan unit's framework is taken from its unit's row, so the unit must be stored
        /// first.
        /// </summary>
        public static void CreateFrameworkScanUnit(ScanUnit scanUnit)
        {
            // The inner SELECT copies the framework id from the unit's row into the scan unit's
            // row. The tooth is stored by its ToothNumber.Index, and enums are stored as ints.
            InciseDatabase.Execute(
                "INSERT INTO ScanUnits (ScanUnitId, FrameworkUnitId, FrameworkId, ToothIndex, ScanUnitType, ScanStage, " +
                "AxisI, AxisJ, AxisK, CentreX, CentreY, CentreZ, Radius) VALUES (@scanUnitId, @frameworkUnitId, " +
                "(SELECT FrameworkId FROM FrameworkUnits WHERE FrameworkUnitId = @frameworkUnitId), @toothIndex, " +
                "@scanUnitType, @scanStage, @axisI, @axisJ, @axisK, @centreX, @centreY, @centreZ, @radius)",
                "@scanUnitId", scanUnit.ScanUnitID.ToString(),
                "@frameworkUnitId", scanUnit.FrameworkUnitID.ToString(),
                "@toothIndex", scanUnit.ToothNumber.Index,
                "@scanUnitType", (int)scanUnit.UnitType,
                "@scanStage", (int)scanUnit.UnitScanStage,
                "@axisI", scanUnit.AxisI,
                "@axisJ", scanUnit.AxisJ,
                "@axisK", scanUnit.AxisK,
                "@centreX", scanUnit.CentreX,
                "@centreY", scanUnit.CentreY,
                "@centreZ", scanUnit.CentreZ,
                "@radius", scanUnit.Radius);
        }

        public static void DeleteFrameworkScanUnits(Framework framework)
        {
            // Matches on the FrameworkId copied into each scan unit at insert, so it still finds
            // them after their unit rows have been deleted.
            InciseDatabase.Execute(
                "DELETE FROM ScanUnits WHERE FrameworkId = @frameworkId",
                "@frameworkId", framework.FrameworkId.ToString());
        }
    }
}
