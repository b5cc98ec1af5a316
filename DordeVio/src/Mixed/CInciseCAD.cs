/*
 * Partial CAD view class that holds the design-stage state and how it is torn down: a static
 * instance reference, file-name prefixes and fixed output names, the margin, design and element
 * processes, native framework and option pointers, and the InciseFile that GetInciseFile hands
 * back. Dispose(true) first asks the margin process to remove its temporary files and then
 * disposes the base class inside a finally block. Dispose(false) skips that cleanup and goes
 * straight to the base class.
 */
using System.Globalization;                 // NumberStyles
using System.Xml.XPath;
using DordeVio.Framework;               // IDentalFramework
using DordeVio.Model;                   // InciseFile

namespace DordeVio.Mixed
{
    partial class CInciseCAD : InciseCAD
    {
        //static public member
        public static CInciseCAD m_refInciseCAD = null;
        /// <summary>
        /// CFilePathManager keeps its own private copies of all six of these prefixes with equal
        /// values.
        /// </summary>
        public const string ConnectorPrefix = "Connector_";
        public const string CopingPrefix = "Coping_";
        public const string AbutmentPrefix = "Abutment_";
        public const string PonticPrefix = "Pontic_";
        public const string COMPrefix = "Centre_";
        public const string FinalFrameworkFileName = "Bridge.rbf";
        public const string JawCurveFileName = "JawCurve.rbf";
        public const string WaxSurfacePrefix = "gen_wax_surface_";

        //protected member
        protected IMarginProcess m_MarginProcess;
        protected IDesignProcess m_DesignProcess;
        protected IElementProcess m_ElementProcess;
        protected unsafe IDentalFramework* m_pDF;
        protected unsafe DordeVio.Framework.InciseOptions* m_pInciseOptions;

        protected InciseFile m_Framework;
        protected bool m_bFrameworkDefined;
        protected bool m_bProcessMetaXML;

        public override InciseFile GetInciseFile()
        {
            return m_Framework;
        }

        /// <summary>
        /// Only cleanup done here is removing the margin process's temporary files; a null margin
        /// process is skipped, so disposing before one is set does not throw.
        /// </summary>
        private void ReleaseOunmanagedPointer()
        {
            if (m_MarginProcess != null)
            {

                m_MarginProcess.RemoveAllTempFiles();
            }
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
                    // Sits in finally so the base class is still disposed if removing the
                    // temporary files throws.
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
