using System;
using System.IO;

using Incise.LabClient.Common;

namespace Incise.LabClient.API
{
    /// <summary>
    /// The SCAN stage manager: the framework's scan units are scanned one by one, and the scanner
    /// controller reports back through IScannerControllerObserver.
    /// </summary>
    public class ScanFrameworkMgr : FrameworkMgr, IScannerControllerObserver
    {
        #region Members
        // Set by Load: every scan unit of the framework has its scan file.
        private bool m_allScanned;
        #endregion // Members

        #region Constructors
        public ScanFrameworkMgr(Framework framework)
            : base(framework)
        {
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
        /// Scans are written to their files as they arrive, so there is nothing more to save.
        /// </summary>
        public override bool Save(bool ForceSynchSave)
        {
            return false;
        }

        public override bool DestroyStageData()
        {
            // Not used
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
        #endregion // Functions

        #region IScannerControllerObserver Members
        // No scan is started by this stage yet, so no callback has anything to do.
        public void PickPointRequired(uint ObjectIndex, int PickPointType) { }
        public void ScanStarted(uint ObjectIndex, int ScanType, float SectionSeparation) { }
        public void ScanComplete() { }
        public unsafe void ScanDataReceived(double* pData, uint PointCount) { }
        public void ScansComplete() { }
        public void ScansFailed() { }
        public void ScansAborted() { }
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
        public void StateChanged(int NewState) { }
        public void TurnoverFlipRequired() { }
        public void BossMeasured(double Radius, double X, double Y, double Z, double I, double J, double K) { }
        #endregion // IScannerControllerObserver Members
    }
}
