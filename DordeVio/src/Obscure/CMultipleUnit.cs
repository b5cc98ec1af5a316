/*
 * Partial design process holding a native frame design pointer. Dispose(true) calls
 * ReleaseOunmanagedPointer, then base.Dispose(true) inside a finally block so the base class is
 * still disposed if the release throws. Dispose(false) calls only the base.
 */
using DordeVio.Adaptor;                 // CFrameDesign
using DordeVio.Model;
using DordeVio.Framework;

namespace DordeVio.Obscure
{
    partial class CMultipleUnit : Mixed.IDesignProcess
    {
        protected unsafe CFrameDesign* m_pDesign;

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
