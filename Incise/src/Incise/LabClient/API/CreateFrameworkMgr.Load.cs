using System;
using System.IO;

using Incise.FrameworkConfiguration;
using Incise.LabClient.Common;

namespace Incise.LabClient.API
{
    public partial class CreateFrameworkMgr
    {
        #region Functions

        /// <summary>
        /// Puts the framework's units and settings into the definition view, in the configuration
        /// of the framework's type. A type with no configuration leaves the view as it is. The data
        /// is ready at once, so the load is never asynchronous.
        /// </summary>
        public override bool Load()
        {
            Incise.FrameworkConfiguration.FrameworkConfiguration objConfiguration = null;
            switch (m_framework.Type)
            {
                case FrameworkType.StandardBridge:
                    objConfiguration = new CrownBridgeConfiguration();
                    break;

                case FrameworkType.ImplantBridge:
                    objConfiguration = new ImplantBridgeConfiguration();
                    break;
            } // switch

            if (null != objConfiguration)
            {
                // The stored units are placed as they are; Invalidate then blocks the positions
                // their arch and references rule out. Tooth ids are one-based, positions zero-based.
                foreach (FrameworkUnit gcpUnit in m_framework.FrameWorkUnitList)
                {
                    objConfiguration.SetToothUnitWithoutValidation(gcpUnit.ToothId - 1, gcpUnit.UnitType);
                }
                objConfiguration.Invalidate();

                objConfiguration.MaterialType = m_framework.Material;
                objConfiguration.Thickness = m_framework.Thickness;
                objConfiguration.CementSpace = m_framework.CementSpace;

                m_gcpDefinitionControl.SetConfiguration(objConfiguration);
            } // if

            RaiseStageAvailabilityChanged(GetPrevStageAvailability(), GetNextStageAvailability());
            return false;
        } // Load

        #endregion // Functions

        #region Utility Functions

        /// <summary>
        /// True when the view's definition differs from the framework's in a way the CAD design
        /// depends on: a framework-wide setting, or a tooth whose unit changes to or from a major
        /// unit type.
        /// </summary>
        private bool FrameworkRedesignRequired
        {
            get
            {
                Incise.FrameworkConfiguration.FrameworkConfiguration objConfiguration = m_gcpDefinitionControl.GetConfiguration();
                if (objConfiguration.FrameworkType != m_framework.Type ||
                    objConfiguration.MaterialType != m_framework.Material ||
                    objConfiguration.Thickness != m_framework.Thickness ||
                    objConfiguration.CementSpace != m_framework.CementSpace)
                {
                    return true;
                }

                for (int iToothIndex = 0; iToothIndex < Incise.FrameworkConfiguration.FrameworkConfiguration.TOOTH_COUNT; iToothIndex++)
                {
                    Incise.FrameworkConfiguration.UnitType newType = objConfiguration.GetToothUnit(iToothIndex).UnitType;
                    Incise.FrameworkConfiguration.UnitType oldType = Incise.FrameworkConfiguration.UnitType.NoUnit;
                    foreach (FrameworkUnit gcpUnit in m_framework.FrameWorkUnitList)
                    {
                        if (gcpUnit.ToothId == iToothIndex + 1)
                        {
                            oldType = gcpUnit.UnitType;
                        }
                    }

                    if (newType != oldType && (IsMajorUnitType(newType) || IsMajorUnitType(oldType)))
                    {
                        return true;
                    }
                } // loop iToothIndex

                return false;
            }
        } // FrameworkRedesignRequired

        /// <summary>
        /// Removes what the CAD stage wrote: every file in the framework's data directory itself.
        /// Scans and surfaces are kept in folders of their own there and stay.
        /// </summary>
        private void DeleteFrameworkCADFiles()
        {
            String dataDirectory = GetFrameworkDataPath();
            if (Directory.Exists(dataDirectory))
            {
                foreach (String filePath in Directory.GetFiles(dataDirectory))
                {
                    File.Delete(filePath);
                }
            }
        } // DeleteFrameworkCADFiles

        /// <summary>
        /// Gathers the scan units of the framework's units into the framework. The units of an
        /// implant bridge also get their pin scans; the units of any other framework lose them.
        /// </summary>
        private void CreateScanUnits()
        {
            bool bImplantBridge = FrameworkType.ImplantBridge == m_gcpDefinitionControl.GetConfiguration().FrameworkType;

            m_framework.ScanUnits.Clear();
            foreach (FrameworkUnit gcpUnit in m_framework.FrameWorkUnitList)
            {
                if (bImplantBridge)
                {
                    CreateImplantBridgeScanUnits(gcpUnit);
                }
                else
                {
                    RemoveImplantBridgeScanUnits(gcpUnit);
                }
                m_framework.ScanUnits.AddRange(gcpUnit.ScanUnits);
            } // loop gcpUnit
        } // CreateScanUnits

        #endregion // Utility Functions
    }
}
