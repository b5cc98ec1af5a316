/*
 * Partial element process holding a native element design pointer. Dispose(true) calls
 * ReleaseOunmanagedPointer and then base.Dispose(true) in a finally block, so the base class is
 * disposed even when the release throws. Dispose(false) only calls the base.
 */
using System.Xml.XPath;
using DordeVio.Adaptor;                 // CElementDesign
using DordeVio.Model;
using DordeVio.Framework;

namespace DordeVio.Obscure
{
    partial class CElementProcess : Mixed.IElementProcess
    {
        protected unsafe CElementDesign* m_pDesign;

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
