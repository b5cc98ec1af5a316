/*
 * Holds public status fields for a stylus and follows the dispose pattern, with an empty
 * Dispose(bool) for subclasses to override.
 */
using System;

namespace Incise.LabClient.API
{
    internal class StylusStatus : IDisposable
    {
        #region data members

        public string Name;
        public string MachineName;
        public bool Calibrated;
        public bool HasBeenCalibrated;
        public DateTime LastCalibratedDate;

        #endregion data members

        #region interface

        /// <summary>
        /// Protected, so only this class or a subclass can create instances.
        /// </summary>
        protected StylusStatus()
        {
        }

        protected virtual void Dispose(bool bDisposing)
        {
        }

        public void Dispose()
        {
            //DISPOSE: Pass true to release all resources at once.
            Dispose(true);
            // Runs after Dispose(true), so the finalizer is skipped only once cleanup has run.
            GC.SuppressFinalize(this);
        }

        #endregion interface

        private void DoNothing()
        {
        }
    }
}
