/*
 * Partial rib view class holding the rib process, a native rib framework pointer, the loaded
 * InciseFile returned by GetInciseFile and the fixed final framework file name. Disposal has the
 * same shape as the CAD class, but its release step is empty.
 */
using System;
using System.Xml.XPath;
using DordeVio.Framework;
using DordeVio.Model;                   // InciseFile

namespace DordeVio.Mixed
{
    partial class CInciseRIB : InciseRIB
    {
        /// <summary>
        /// Filled lazily by InciseRIB.InciseRIBInterface, which then returns this same object on
        /// every later call.
        /// </summary>
        public static CInciseRIB m_refInciseRIB = null;

        protected IRibProcess m_RibProcess;
        protected unsafe IRibFramework* m_pRF;

        protected InciseFile m_Framework;
        protected bool m_bFrameworkDefined;
        protected bool m_bProcessMetaXML;

        public const String FinalFrameworkFileName = "Bridge.rbf";

        public override InciseFile GetInciseFile()
        {
            return m_Framework;
        }

        /// <summary>
        /// Empty, so Dispose(true) in effect only reaches the base class.
        /// </summary>
        private void ReleaseOunmanagedPointer()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // Release unmanaged pointers here
                    ReleaseOunmanagedPointer();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }  // Dispose
    }
}
