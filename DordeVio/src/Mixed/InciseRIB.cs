/*
 * Abstract base for the rib view that implements IBaseMixed and IDisposable, exposes public
 * delegate fields a host assigns to receive notifications, and declares the operations a concrete
 * class must provide. The static InciseRIBInterface builds a CInciseRIB on its first call, stores
 * it in CInciseRIB.m_refInciseRIB and returns that same object afterwards. Dispose() runs
 * Dispose(true) and suppresses finalization, and derived classes extend Dispose(bool) and chain
 * back to it through base.Dispose.
 */
using System;
using DordeVio.Model;                   // InciseFile, eDentalElement

namespace DordeVio.Mixed
{
    public abstract class InciseRIB : IBaseMixed, IDisposable
    {
        /// <summary>
        /// These are public fields rather than events, so assigning with = replaces any earlier
        /// handler and any holder of the object can invoke them; each stays null until assigned.
        /// </summary>
        public OnIntializeRibView m_CaptureInitializeRibView;
        public OnActivateRibView m_CaptureActivateRibView;
        public OnSelectSurface m_CaptureSelectSurface;
        public OnDeselectSurface m_CaptureDeselectSurface;
        public OnSelectUnit m_CaptureSelectUnit;
        public OnDeselectUnit m_CaptureDeselectUnit;
        public OnLoadBiteIndex m_CaptureLoadBiteIndex;
        public OnLoadRefTooth m_CaptureLoadRefTooth;
        public OnLoadRibElement m_CaptureLoadRibElement;
        public OnLoadTeethAssembly m_CaptureLoadTeethAssembly;
        public OnPostProcessFileLoad m_CapturePostProcessFileLoad;
        public OnGenerateFinalFramework m_CaptureGenerateFinalFramework;
        public OnRejectFinalFramework m_CaptureRejectFinalFramework;
        public OnChangeUndoStack m_CaptureChangeUndoStack;
        public OnChangeRedoStack m_CaptureChangeRedoStack;
        public OnRevertToInitialState m_CaptureRevertToInitialState;
        public OnChange m_CaptureChange;
        public OnVisibilityChanged m_CaptureVisibilityChanged;
        public OnStartOperation m_CaptureOperationStarted;
        public OnEndOperation m_CaptureOperationEnded;
        public OnException m_CaptureExceptionOccurred;
        public OnSaveFramework m_CaptureSaveFramework;
        public OnRefreshRequired m_CaptureRefreshRequired;

        /// <summary>
        /// Beyond the IBaseMixed members, a concrete class also supplies the rib process, its
        /// activation, element transparency, load completion and access to the InciseFile.
        /// </summary>
        public abstract IRibProcess GetRibProcess();
        public abstract bool ActivateRibProcess();
        public abstract void SetInciseFile(InciseFile data);
        public abstract void SetBackGroundColor(uint TopColour, uint BottomColour);
        public abstract bool IsInciseFileWellDefined();
        public abstract float CurrentFrameworkHeight();
        public abstract bool IsFinalFrameworkGenerated();
        public abstract bool SaveFramework();
        public abstract void SetVisibility(eDentalElement eElement, bool bVal);
        public abstract void SetElementTransparency(eDentalElement eElement, bool bTransparent);
        public abstract bool SetStandardView(ePreDefinedView eSetView);
        public abstract void ClearInciseCAD();
        public abstract InciseFile GetInciseFile();
        public abstract bool HasLoadCompleted();
        public abstract void NudgeElement(eDentalElement eElement, eNudgeType eType, float fStep);
        public abstract void ResetElementPosition(eDentalElement eElement);

        protected InciseRIB()
        {
        }

        /// <summary>
        /// A new CInciseRIB is built only while the stored reference is null; after that every call
        /// returns the stored object.
        /// </summary>
        public static InciseRIB InciseRIBInterface()
        {
            if (CInciseRIB.m_refInciseRIB == null)
            {
                CInciseRIB.m_refInciseRIB = new CInciseRIB();
            }
            return CInciseRIB.m_refInciseRIB;
        }

        private void ReleaseManagedResources()
        {
        }

        /// <summary>
        /// At this level disposing only releases managed resources, which does nothing yet;
        /// overrides reach it by calling base.Dispose.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseManagedResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // Suppresses finalization because cleanup has already run; this class declares no
            // finalizer itself.
            GC.SuppressFinalize(this);
        }
    }
}
