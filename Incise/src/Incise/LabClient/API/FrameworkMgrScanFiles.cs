using System;

using Incise.LabClient.Common;

namespace Incise.LabClient.API
{
    public abstract partial class FrameworkMgr
    {
        /// <summary>
        /// The kind of scan names a scan unit's files, so the scan units of one tooth each get
        /// files of their own.
        /// </summary>
        private String GetScanUnitPrefix(ScanUnit scanUnit)
        {
            return scanUnit.UnitType.ToString();
        }
    }
}
