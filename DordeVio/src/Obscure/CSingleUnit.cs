using DordeVio.Adaptor;                 // CUnitDesign
using DordeVio.Model;
using DordeVio.Framework;

namespace DordeVio.Obscure
{
    partial class CSingleUnit : Mixed.IDesignProcess
    {
        protected unsafe CUnitDesign* m_pDesign;

        //Method for checking last strength ratio
        public override bool IsLastStrengthRatioAdequate()
        {
            return false;
        }

        /// <summary>
        /// ReleaseOunmanagedPointer runs only on explicit disposal; the finally still reaches
        /// base.Dispose if it throws.
        /// </summary>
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
