/*
 * Drives the rib framework workflow over a kernel framework object that the constructor creates
 * once and reaches through an unmanaged pointer. SetInciseFile first resets any earlier case. It
 * then defines the kernel data for the new case, builds a CRibProcess on the same pointer and
 * wires the case's model handlers to the capture delegates. Loading is deferred:
 * ActivateRibProcess calls LoadFramework, which loads the rib element, the bite index and any
 * earlier saved framework only on the first activation after a case is set. Kernel work runs
 * through Run, so the kernel's start and end callbacks reach the capture delegates.
 */
using System;
using System.IO;
using DordeVio.Framework;               // IRibFramework, FrameworkData, eElementType
using DordeVio.Model;                   // InciseFile, Unit, MetaFile

namespace DordeVio.Mixed
{
    partial class CInciseRIB
    {
        /// <summary>
        /// The kernel's operation callbacks read the capture delegates at the moment they fire, so
        /// handlers attached after construction still receive them. The operation code is cast
        /// through int into eOperationInProgress.
        /// </summary>
        public unsafe CInciseRIB()
        {
            m_pRF = IRibFramework.Create();
            m_pRF->Data.OperationStarted = operation => { if (m_CaptureOperationStarted != null) m_CaptureOperationStarted((eOperationInProgress) (int) operation); };
            m_pRF->Data.OperationEnded = () => { if (m_CaptureOperationEnded != null) m_CaptureOperationEnded(); };
        }

        public override IRibProcess GetRibProcess()
        {
            return m_RibProcess;
        }

        /// <summary>
        /// Hands the case to the kernel and sets up the rib process. The rib element is loaded, and
        /// the framework of an earlier save reloaded, when the process is first activated.
        /// </summary>
        public override unsafe void SetInciseFile(InciseFile data)
        {
            // Clearing first unwires the previous case's handlers and disposes its rib process, so
            // setting a case twice never leaves two processes or doubled hooks.
            ClearInciseCAD();

            m_Framework = data;
            m_bFrameworkDefined = data.IsFileValid();
            // The kernel learns only the data directory and each unit's tooth number; an empty
            // unit list defines no teeth.
            m_pRF->Data.Define(data.DataDirectory, data.Units.ConvertAll(u => u.ToothNumber));
            m_RibProcess = new CRibProcess(this, m_pRF);
            // This must follow the assignment of m_Framework, because WireInciseFile walks its
            // units.
            WireInciseFile(true);
            // This only records whether a saved meta file exists; the reload waits for the first
            // LoadFramework.
            m_bProcessMetaXML = File.Exists(MetaFilePath());
        }

        /// <summary>
        /// The same flag attaches (true) or detaches (false) the handlers, so ClearInciseCAD undoes
        /// exactly what SetInciseFile did for the same m_Framework.
        /// </summary>
        private void WireInciseFile(bool bWire)
        {
            CInciseCAD.Hook(ref m_CaptureVisibilityChanged, m_Framework.OnVisibilityChanged, bWire);
            foreach (Unit unit in m_Framework.Units)
            {
                CInciseCAD.Hook(ref m_CaptureSelectUnit, unit.OnSelectUnit, bWire);
                CInciseCAD.Hook(ref m_CaptureDeselectUnit, unit.OnDeselectUnit, bWire);
                CInciseCAD.Hook(ref m_CaptureSelectSurface, unit.OnSelectSurface, bWire);
                CInciseCAD.Hook(ref m_CaptureDeselectSurface, unit.OnDeselectSurface, bWire);
            }
        }

        private string MetaFilePath()
        {
            return Path.Combine(m_Framework.DataDirectory, CInciseCAD.MetaFileName);
        }

        private unsafe void LoadFramework()
        {
            FrameworkData rf = m_pRF->Data;
            // Once the kernel reports Loaded, repeated activations do no loading at all.
            if (rf.Loaded)
                return;

            // Each surface marked as a rib element is loaded and reported once; other surface
            // types are skipped.
            foreach (Surface surface in m_Framework.Surfaces)
            {
                if (surface.SurfaceType == eSurfaceType.RIBElement)
                {
                    rf.Load(eElementType.Value.RibElement, surface.SurfaceFilePath);
                    if (m_CaptureLoadRibElement != null) m_CaptureLoadRibElement();
                }
            }
            // Neighbouring teeth are not loaded into the kernel here; each is only reported with
            // its tooth number.
            foreach (Neighbour neighbour in m_Framework.Neighbours)
            {
                if (m_CaptureLoadRefTooth != null) m_CaptureLoadRefTooth(neighbour.ToothNumber);
            }
            if (m_Framework.BiteIndex != null)
            {
                rf.Load(eElementType.Value.BiteIndex, m_Framework.BiteIndex.SurfaceFilePath);
                if (m_CaptureLoadBiteIndex != null) m_CaptureLoadBiteIndex();
            }

            if (m_bProcessMetaXML)
            {
                // The flag is cleared before the reload runs, so a meta file that failed to read
                // is not tried again on a later activation.
                m_bProcessMetaXML = false;
                rf.Run(eCurrentOperation.ReloadingSavedData, ReloadMetaFile);
                // The final-framework notification is raised only when the reload actually marked
                // the framework final.
                if (rf.FinalFramework && m_CaptureGenerateFinalFramework != null) m_CaptureGenerateFinalFramework();
            }
            // Loaded is set after all loads, so HasLoadCompleted stays false while loading is in
            // progress.
            rf.Loaded = true;
            if (m_CapturePostProcessFileLoad != null) m_CapturePostProcessFileLoad();
        }

        /// <summary>
        /// The saved framework becomes the final framework again; a meta file that cannot be read
        /// is reported as corrupt.
        /// </summary>
        private unsafe void ReloadMetaFile()
        {
            MetaFile meta;
            try
            {
                // Any exception from reading ends the reload with FinalFramework unchanged.
                meta = FileReaderWriter.ReadMetaFile(MetaFilePath());
            }
            catch (Exception)
            {
                if (m_CaptureExceptionOccurred != null) m_CaptureExceptionOccurred(eExceptionReason.eCorruptMetaFile);
                return;
            }
            // A meta file that does not describe a rib framework leaves the kernel untouched.
            if (meta.IsRIBFrameworkFile())
            {
                // The stored path is relative to the case's data directory; it is the name
                // SaveFramework recorded.
                m_pRF->Data.Load(eElementType.Value.Framework, Path.Combine(m_Framework.DataDirectory, meta.RIB.FilePath));
                m_pRF->Data.FinalFramework = true;
            }
        }

        public override unsafe bool ActivateRibProcess()
        {
            // Loading happens here rather than in SetInciseFile; after the first call it returns
            // at once.
            LoadFramework();
            // The view is initialised only on an activation where the process reports no
            // initialised view.
            if (!m_RibProcess.IsViewInitialised() && m_CaptureInitializeRibView != null)
                m_CaptureInitializeRibView();
            m_pRF->Data.Activate(eISTProcess.eSTATE_RIB_PROCESS, -1);
            if (m_CaptureActivateRibView != null) m_CaptureActivateRibView();
            // The result is true in every case; problems during loading go out through the capture
            // delegates instead.
            return true;
        }

        public override unsafe void SetBackGroundColor(uint TopColour, uint BottomColour)
        {
            m_pRF->Data.TopColour = TopColour;
            m_pRF->Data.BottomColour = BottomColour;
        }

        public override bool IsInciseFileWellDefined()
        {
            return m_bFrameworkDefined;
        }

        public override unsafe float CurrentFrameworkHeight()
        {
            return m_pRF->Data.Height();
        }

        public override unsafe bool IsFinalFrameworkGenerated()
        {
            return m_pRF->Data.FinalFramework;
        }

        /// <summary>
        /// Saves the final framework when there is one, the meta file naming it, and then the
        /// return file.
        /// </summary>
        public override unsafe bool SaveFramework()
        {
            FrameworkData rf = m_pRF->Data;
            bool bSaved = false;
            // The lambda captures bSaved, so the result of the work done inside Run is visible
            // after it returns.
            rf.Run(eCurrentOperation.Saving, () =>
            {
                bSaved = m_RibProcess.SaveFinalFramework();
                // If the final framework fails to save, neither the meta file nor the input file
                // is written, and false is returned.
                if (bSaved)
                {
                    MetaFile meta = new MetaFile();
                    meta.RIB = new MetaRIB(FinalFrameworkFileName);
                    FileReaderWriter.WriteMetaFile(MetaFilePath(), meta);
                    // The rib workflow has no strength check
                    m_Framework.WriteInciseInputFile(false);
                }
            });
            // The save notification is raised after Run returns, outside the kernel operation.
            if (bSaved && m_CaptureSaveFramework != null) m_CaptureSaveFramework();
            return bSaved;
        }

        public override unsafe void SetVisibility(eDentalElement eElement, bool bVal)
        {
            // The visibility and transparency arrays are indexed by the element's enum value.
            m_pRF->Data.Visible[(int) eElement] = bVal;
            if (m_CaptureVisibilityChanged != null) m_CaptureVisibilityChanged(eElement, bVal);
        }

        public override unsafe void SetElementTransparency(eDentalElement eElement, bool bTransparent)
        {
            m_pRF->Data.Transparent[(int) eElement] = bTransparent;
        }

        public override unsafe bool SetStandardView(ePreDefinedView eSetView)
        {
            m_pRF->Data.View = (int) eSetView;
            return true;
        }

        public override unsafe void ClearInciseCAD()
        {
            // With no case set there are no hooks or process to undo; SetInciseFile sets
            // m_Framework and m_RibProcess together, so the process is present whenever
            // m_Framework is.
            if (m_Framework != null)
            {
                WireInciseFile(false);
                m_RibProcess.Dispose();
            }
            m_RibProcess = null;
            // An empty directory and an empty tooth list reset the kernel's case definition.
            m_pRF->Data.Define("", new int[0]);
            m_Framework = null;
            m_bFrameworkDefined = false;
            m_bProcessMetaXML = false;
        }

        public override unsafe bool HasLoadCompleted()
        {
            return m_pRF->Data.Loaded;
        }

        public override unsafe void NudgeElement(eDentalElement eElement, eNudgeType eType, float fStep)
        {
            float fOffset;
            // TryGetValue leaves fOffset at 0 for an element never nudged. For example, a first
            // up-nudge with step 0.5 stores 0.5, and a following down-nudge stores 0.
            m_pRF->Data.Offsets.TryGetValue((int) eElement, out fOffset);
            m_pRF->Data.Offsets[(int) eElement] = eType == eNudgeType.eUp ? fOffset + fStep : fOffset - fStep;
            if (m_CaptureChange != null) m_CaptureChange();
        }

        public override unsafe void ResetElementPosition(eDentalElement eElement)
        {
            // Removing the entry rather than storing zero makes the next nudge start from 0, as
            // for a fresh element.
            m_pRF->Data.Run(eCurrentOperation.ResettingPosition, () => m_pRF->Data.Offsets.Remove((int) eElement));
            if (m_CaptureChange != null) m_CaptureChange();
        }
    }
}
