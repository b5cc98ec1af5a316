/*
 * Partial rib process that holds a native rib design pointer and ties disposal to Clear.
 * Dispose(true) calls Clear and then disposes the base class in a finally block, so the base still
 * runs if Clear throws. Dispose(false) goes straight to the base.
 */
using DordeVio.Adaptor;                 // CRibDesign
using DordeVio.Framework;
using DordeVio.Model;

namespace DordeVio.Mixed
{
    partial class CRibProcess : IRibProcess
    {
        protected unsafe CRibDesign* m_pDesign;

        private void ReleaseOunmanagedPointer()
        {
            Clear();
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
