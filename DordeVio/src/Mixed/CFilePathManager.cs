using DordeVio.Framework;              // ITooth
using DordeVio.Model;                   // InciseFile, Unit

namespace DordeVio.Mixed
{
    partial class CFilePathManager
    {
        private InciseFile m_InciseFile;
        private unsafe ITooth* m_CurrentTooth;

        /// <summary>
        /// The tooth pointer starts null; no tooth is current until one is set.
        /// </summary>
        public unsafe CFilePathManager(InciseFile inciseFile)
        {
            m_InciseFile = inciseFile;
            m_CurrentTooth = null;
        }

        /// <summary>
        /// Must match the CInciseCAD prefix constants so lookups find the files the design process
        /// writes.
        /// </summary>
        private const string m_CopingPrefix = "Coping_";
        private const string m_COMPrefix = "Centre_";
        private const string m_WaxSurfacePrefix = "gen_wax_surface_";
        private const string m_PonticPrefix = "Pontic_";
        private const string m_ConnectorPrefix = "Connector_";
        private const string m_CustomAbtPrefix = "Abutment_";

        /// @brief This method tries to identify the file path for all the units in the list
        public void SetFilePathForAllUnits()
        {
            System.Diagnostics.Debug.Assert(m_InciseFile != null);

            // Loop through each unit and try to identify the file path
            foreach (Unit aUnit in m_InciseFile.Units)
            {
                SetFilePathsForUnit(aUnit);
            }	
        }
    }
}
