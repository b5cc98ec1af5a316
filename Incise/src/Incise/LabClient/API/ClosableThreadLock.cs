/*
 * Holds a per-scan-unit stop flag that one thread can clear to ask another to finish, guarded by a
 * private lock object, and relays mesh progress as an event. A worker polls ShouldContinue or
 * ContinueThread and calls UpdateMeshProgress, while another thread sets ContinueThread to false.
 */
using System;

using Incise.LabClient.Common;

namespace Incise.LabClient.API
{
    public class ClosableThreadLock : ISurfacingObserver
    {
        object m_LockObject;
        bool m_ContinueThread;
        int m_ScanUnitID;

        public event EventHandler MeshProgressed;

        #region Interface
        /// <summary>
        /// A new lock starts in the running state; the scan unit ID is kept only for callers to
        /// read back.
        /// </summary>
        public ClosableThreadLock(int ScanUnitID)
        {
            m_LockObject = new object();
            m_ContinueThread = true;
            m_ScanUnitID = ScanUnitID;
        }
        public bool ContinueThread
        {
            get 
            {
                // The flag is read under the lock so that a stop request set on another thread is
                // seen here.
                System.Threading.Monitor.Enter(m_LockObject);
                bool bContinue = m_ContinueThread;
                System.Threading.Monitor.Exit(m_LockObject);
                return bContinue;
            }
            set 
            {
                System.Threading.Monitor.Enter(m_LockObject);
                m_ContinueThread = value;
                System.Threading.Monitor.Exit(m_LockObject);
            }
        }

        public int ScanUnitID
        {
            get { return m_ScanUnitID; }
        }

        #endregion


        #region ISurfacingObserver Members

        public virtual bool ShouldContinue()
        {
            System.Threading.Monitor.Enter(m_LockObject);
            bool bContinue = m_ContinueThread;
            System.Threading.Monitor.Exit(m_LockObject);
            return bContinue;
        }

        public virtual void UpdateMeshProgress()
        {
            EventArgs args = new EventArgs();
            EventHandler handler;
            // The delegate is copied first so that a handler removed on another thread between the
            // check and the call cannot cause a null invocation.
            if ((handler = MeshProgressed) != null)
                handler(this, args);
        }

        #endregion
    }
}
