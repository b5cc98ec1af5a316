using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Incise.LabClient.Common;
using Incise.LabClient.DesignFrameworkMgr;

namespace Incise.LabClient.API
{
    /// <summary>
    /// The SCAN stage manager: the framework's scan units are scanned one by one, and the scanner
    /// controller reports back through IScannerControllerObserver.
    /// </summary>
    public class ScanFrameworkMgr : FrameworkMgr, IScannerControllerObserver
    {
        #region Events
        public event EventHandler<ScanStageChangedEventArgs> ScanStageChanged;
        public event EventHandler<ScanUnitEventArgs> ScanUnitStarted;
        public event EventHandler<ScanUnitEventArgs> ScanUnitCompleted;
        public event EventHandler<ScanErrorEventArgs> ScanError;

        /// <summary>
        /// Raised as a scan unit's surface is built. The sender is that surfacing's
        /// ClosableThreadLock: setting its ContinueThread to false stops the surfacing.
        /// </summary>
        public event EventHandler SurfacingProgressed;
        #endregion // Events

        #region Members
        // Set by Load: every scan unit of the framework has its scan file.
        private bool m_allScanned;
        private ScannerController m_scanner;
        // The scan unit being scanned, as the scanner's ScanStarted names it.
        private ScanUnit m_scanUnit;
        #endregion // Members

        #region Constructors
        public ScanFrameworkMgr(Framework framework)
            : base(framework)
        {
            m_scanner = new ScannerController(this);
        }
        #endregion // Constructors

        #region Functions
        /// <summary>
        /// A scan unit counts as scanned once its scan file exists. The data is ready at once, so
        /// the load is never asynchronous.
        /// </summary>
        public override bool Load()
        {
            m_allScanned = true;
            foreach (ScanUnit scanUnit in m_framework.ScanUnits)
            {
                if (!File.Exists(GetScanFileName(scanUnit)))
                {
                    m_allScanned = false;
                }
            }

            RaiseStageAvailabilityChanged(GetPrevStageAvailability(), GetNextStageAvailability());
            return false;
        }

        /// <summary>
        /// Scans, one after another, the scan units that have no scan file yet, with the settings
        /// the scan configuration holds for the scanner's device.
        /// </summary>
        public void Scan()
        {
            SScanUnitType deviceSettings = CScanConfiguration.GetInstance().ScanUnitTypes.Find(
                delegate(SScanUnitType scanUnitType) { return scanUnitType.Name == m_scanner.Device.ToString(); });
            for (int index = 0; index < m_framework.ScanUnits.Count; index++)
            {
                if (!File.Exists(GetScanFileName(m_framework.ScanUnits[index])))
                {
                    m_scanner.Scan((uint)index, deviceSettings.Settings);
                }
            }
        }

        /// <summary>
        /// Scans are written to their files as they arrive, so there is nothing more to save.
        /// </summary>
        public override bool Save(bool ForceSynchSave)
        {
            return false;
        }

        /// <summary>
        /// Going back to the definition (Back sets the stage to CREATE first) deletes the scan and
        /// surface files of the framework's scan units and leaves each to be scanned again. Close
        /// and Next keep them.
        /// </summary>
        public override bool DestroyStageData()
        {
            if (Framework.FrameworkStage.FRAMEWORK_STAGE_CREATE != m_framework.FrameworkDevStage)
                return false;
            foreach (ScanUnit scanUnit in m_framework.ScanUnits)
            {
                File.Delete(GetScanFileName(scanUnit));
                File.Delete(GetSurfaceFileName(scanUnit));
                scanUnit.UnitScanStage = ScanUnit.ScanStage.ReadyForScan;
            }
            return false;
        }

        public override void RefreshStageData()
        {
            // Not used
        }

        /// <summary>
        /// The definition can always be gone back to.
        /// </summary>
        public override bool GetPrevStageAvailability()
        {
            return true;
        }

        /// <summary>
        /// The CAD stage needs every scan unit scanned.
        /// </summary>
        public override bool GetNextStageAvailability()
        {
            return m_allScanned;
        }

        /// <summary>
        /// The scan unit being scanned is left to be scanned again: its scan file goes.
        /// </summary>
        private void AbandonScan(string instructions)
        {
            if (null != m_scanUnit)
            {
                m_scanUnit.UnitScanStage = ScanUnit.ScanStage.RescanRequired;
                File.Delete(GetScanFileName(m_scanUnit));
            }
            if (null != ScanError)
                ScanError(this, new ScanErrorEventArgs(instructions));
        }
        #endregion // Functions

        #region IScannerControllerObserver Members
        // The scanner names the scan unit by its index in the framework's scan units.
        public void ScanStarted(uint ObjectIndex, int ScanType, float SectionSeparation)
        {
            m_scanUnit = m_framework.ScanUnits[(int)ObjectIndex];
            m_scanUnit.UnitScanStage = ScanUnit.ScanStage.Scanning;
            Directory.CreateDirectory(Path.GetDirectoryName(GetScanFileName(m_scanUnit)));
            if (null != ScanUnitStarted)
                ScanUnitStarted(this, new ScanUnitEventArgs(m_scanUnit));
        }

        /// <summary>
        /// The scan unit's surface is built from its scan. A surfacing stopped on its way leaves
        /// the scan unit to be scanned again.
        /// </summary>
        public void ScanComplete()
        {
            m_scanUnit.UnitScanStage = ScanUnit.ScanStage.CreatingSurface;
            ClosableThreadLock surfacingLock = new ClosableThreadLock(m_framework.ScanUnits.IndexOf(m_scanUnit));
            surfacingLock.MeshProgressed += delegate(object sender, EventArgs e)
            {
                if (null != SurfacingProgressed)
                    SurfacingProgressed(sender, e);
            };

            if (SurfaceBuilder.BuildSurface(GetScanFileName(m_scanUnit), GetSurfaceFileName(m_scanUnit), surfacingLock))
            {
                m_scanUnit.UnitScanStage = ScanUnit.ScanStage.Complete;
                if (null != ScanUnitCompleted)
                    ScanUnitCompleted(this, new ScanUnitEventArgs(m_scanUnit));
            }
            else
            {
                AbandonScan("The surface was not built. Scan again.");
            }
        }

        /// <summary>
        /// pData holds PointCount points of three coordinates; each is appended to the scan file
        /// as a line "x y z".
        /// </summary>
        public unsafe void ScanDataReceived(double* pData, uint PointCount)
        {
            List<string> lines = new List<string>();
            for (uint point = 0; point < PointCount; point++)
            {
                lines.Add(string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}", pData[3 * point], pData[3 * point + 1], pData[3 * point + 2]));
            }
            File.AppendAllLines(GetScanFileName(m_scanUnit), lines);
        }

        // Load counts the scan files again and reports what the stage now allows.
        public void ScansComplete()
        {
            Load();
        }

        public void ScansFailed()
        {
            AbandonScan("The scan failed. Scan again.");
        }

        public void ScansAborted()
        {
            AbandonScan("The scan was stopped. Scan again.");
        }

        public void StateChanged(int NewState)
        {
            if (null != ScanStageChanged)
                ScanStageChanged(this, new ScanStageChangedEventArgs((ScanStage)NewState, new List<string>()));
        }

        // No other callback has anything to do here.
        public void PickPointRequired(uint ObjectIndex, int PickPointType) { }
        public unsafe void PickPointTaken(double* X, double* Y, double* Z, uint ObjectIndex, int PickPointType) { }
        public void AllPickPointsTaken() { }
        public void PickPointDeleted(uint ObjectIndex, int PickPointType) { }
        public unsafe void StylusChangeRequired(char* lpszStylusName) { }
        public void SectionBlockStarted() { }
        public void SectionStarted() { }
        public void NextAllowed() { }
        public void NextDisallowed() { }
        public void BackAllowed() { }
        public void BackDisallowed() { }
        public void TurnoverFlipRequired() { }
        public void BossMeasured(double Radius, double X, double Y, double Z, double I, double J, double K) { }
        #endregion // IScannerControllerObserver Members
    }
}
