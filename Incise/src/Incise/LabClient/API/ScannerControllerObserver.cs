/*
 * Defines a numbered set of scan stages and two callback interfaces. The larger one reports pick
 * points, scan starts, data and outcomes, next/back permission, state changes, turnover flips and
 * a measured boss position. The smaller one offers a yes/no ShouldContinue query alongside a mesh
 * progress callback. Several callbacks take raw pointers, so they are declared unsafe.
 */
namespace Incise.LabClient.API
{
    /// <summary>
    /// Every stage has an explicit value, running from 38 down to Idle at 0, so the numbers stay
    /// fixed even if members are reordered; a new stage needs its own unused value.
    /// </summary>
    public enum ScanStage
    {
        WaitingForImplantBridgeLow = 38,
        WaitingForWaxBridgeBottom = 37,
        WaitingForWaxBridgeTop = 36,
        WaitingForTurnoverFlip = 35,
        ActioningPickPoint = 34,
        ScannerMoving = 33,
        PerformingScan = 32,
        WaitingForImplantCylinderTop = 31,
        WaitingForBridgeCylinderTop = 30,
        WaitingForImplantLimit2 = 29,
        WaitingForImplantLimit1 = 28,
        WaitingForImplantPin2 = 27,
        WaitingForImplantPin1 = 26,
        WaitingForLinkAbutTop = 25,
        WaitingForLinkAbutBottom = 24,
        WaitingForLinkTop = 23,
        WaitingForLinkBottom = 22,
        WaitingForAbutWaxBottom = 21,
        WaitingForAbutWaxTop = 20,
        WaitingForBiteOptional = 19,
        WaitingForBiteFirstEnd = 18,
        WaitingForBiteMid = 17,
        WaitingForBiteStart = 16,
        WaitingForBiteBottom = 15,
        WaitingForReferenceTop = 14,
        WaitingForReferenceBottom = 13,
        WaitingForWaxPonticBottom = 12,
        WaitingForWaxPonticTop = 11,
        WaitingForRidgeEnd = 10,
        WaitingForRidgeBottom = 9,
        WaitingForRidgeStart = 8,
        WaitingForWaxPrepBottom = 7,
        WaitingForWaxPrepTop = 6,
        WaitingForAbutmentBottom = 5,
        WaitingForAbutmentTop = 4,
        WaitingForPreparationBottom = 3,
        WaitingForPreparationTop = 2,
        WaitingForStylus = 1,
        Idle = 0
    }

    internal interface IScannerControllerObserver
    {
        #region interface

        void PickPointRequired(uint ObjectIndex, int PickPointType);
        void ScanStarted(uint ObjectIndex, int ScanType, float SectionSeparation);

        void ScanComplete();
        /// <summary>
        /// Code implementing the unsafe members must be compiled with unsafe code allowed; the
        /// point count is passed separately from the data pointer.
        /// </summary>
        unsafe void ScanDataReceived(double* pData, uint PointCount);
        void ScansComplete();
        void ScansFailed();
        void ScansAborted();
        unsafe void PickPointTaken(double* X, double* Y, double* Z, uint ObjectIndex, int PickPointType);
        void AllPickPointsTaken();
        void PickPointDeleted(uint ObjectIndex, int PickPointType);
        /// <summary>
        /// A C# char is a 16-bit UTF-16 unit, so this pointer refers to wide characters.
        /// </summary>
        unsafe void StylusChangeRequired(char* lpszStylusName);

        void SectionBlockStarted();
        void SectionStarted();

        void NextAllowed();
        void NextDisallowed();
        void BackAllowed();
        void BackDisallowed();

        /// <summary>
        /// The new state arrives as a plain int rather than a ScanStage, so both sides must agree
        /// on the numbering.
        /// </summary>
        void StateChanged(int NewState);

        void TurnoverFlipRequired();

        void BossMeasured(double Radius, double X, double Y, double Z, double I, double J, double K);
        #endregion interface
    }

    internal interface ISurfacingObserver
    {
        #region interface

        /// <summary>
        /// The result is only a bool, so nothing beyond carry on or stop can be signalled here.
        /// </summary>
        bool ShouldContinue();

        void UpdateMeshProgress();

        #endregion interface
    }
}
