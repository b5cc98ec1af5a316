/*
 * Value type holding the per-unit scan and manufacturing fields of a framework metadata record;
 * its public fields become child elements of the Unit element.
 */
namespace InciseSubmissionData
{
    using System;

    /// <summary>
    /// As a struct it is copied on assignment, so edits must be stored back.
    /// </summary>
    [Serializable]
    public struct Unit
    {
        public int ScannerRunCount;
        public int ScannerRunTime;
        public DateTime ScanDate;
        public int ScanPoints;
        public int ScanRecoveries;
        public int ScanDuration;
        public int ToothNumber;
        public string MarginFit;
        public int CementSpace;
        public string ProcessType;
        public string TestParam1;
        public string TestParam2;
        public string TestParam3;
        public string TestParam4;
        public string TestParam5;
        public string TestParam6;
        public string TestParam7;
        public string TestParam8;
        public string TestParam9;
        public string TestParam10;
        public int DialRegionCount;
    }
}
