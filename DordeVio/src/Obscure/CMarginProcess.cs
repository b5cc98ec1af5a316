/*
 * Partial margin process holding a native margin design pointer, a working directory and the name
 * parts for margin line files. It keeps plain prefixes for margin lines and ~$-prefixed variants
 * with an .asd extension for its temp files. Disposal calls Clear, then disposes the base class
 * inside a finally block so the base runs even if Clear throws.
 */
using DordeVio.Adaptor;                 // CPrepMargin

namespace DordeVio.Obscure
{
    partial class CMarginProcess : Mixed.IMarginProcess
    {
        /// <summary>
        /// These are static and not readonly, so an assignment anywhere changes the names for every
        /// instance.
        /// </summary>
        protected static string MarginTempFileName = "~$MarginLine_";
        protected static string _MarginTempFileName = "~$_MarginLine_";
        protected static string MarginTempFileExtension = ".asd";
        public static string MarginPrefix = "MarginLine_";
        public static string _MarginPrefix = "_MarginLine_";

        protected unsafe CPrepMargin* m_pDesign;
        protected string m_WorkingDirectory;

        private void ReleaseOunmanagedPointer()
        {
            Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if ( disposing )
            {
                try
                {
                    // Release unmanaged pointers here
                    ReleaseOunmanagedPointer();
                }
                finally
                {
                    // Call base class Dispose.
                    base.Dispose(true);
                }
            }
            else
            {
                // Call base class Dispose.
                base.Dispose(false);
            }

        }
    }
}
