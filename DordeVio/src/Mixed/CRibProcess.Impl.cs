/*
 * Gives the rib workflow its interactive design: a kernel design object created over the framework
 * pointer it shares with the owning CInciseRIB. Tool, view, grid and undo calls go straight to
 * that design. Framework changes (final framework, restart, selection) run on the design's
 * framework and are reported through the owner's capture delegates. The design exists from
 * construction until Clear releases it.
 */
using System.IO;
using System.Windows.Forms;                 // PictureBox
using DordeVio.Adaptor;                     // CRibDesign, DesignData, eDesignTool
using DordeVio.Framework;                   // IRibFramework, FrameworkData
using DordeVio.Model;                       // eDentalElement, eSurfaceType

namespace DordeVio.Mixed
{
    partial class CRibProcess
    {
        private CInciseRIB m_InciseRIB;
        private unsafe IRibFramework* m_pRF;

        /// <summary>
        /// Both fields must be set before Init, which creates the design from m_pRF and wires
        /// callbacks that reach m_InciseRIB.
        /// </summary>
        public unsafe CRibProcess(CInciseRIB inciseRIB, IRibFramework* pRF)
        {
            m_InciseRIB = inciseRIB;
            m_pRF = pRF;
            Init();
        }

        /// <summary>
        /// The rib process observes its kernel design's undo and redo stacks.
        /// </summary>
        protected override unsafe void Init()
        {
            m_pDesign = CRibDesign.Create(m_pRF);
            // The callbacks look up the owner's delegates when they fire, so handlers set later
            // are still called.
            m_pDesign->Data.UndoStackChanged = () => { if (m_InciseRIB.m_CaptureChangeUndoStack != null) m_InciseRIB.m_CaptureChangeUndoStack(); };
            m_pDesign->Data.RedoStackChanged = () => { if (m_InciseRIB.m_CaptureChangeRedoStack != null) m_InciseRIB.m_CaptureChangeRedoStack(); };
        }

        protected override unsafe void Clear()
        {
            // The null check and the reset to null make a second Clear harmless.
            if (m_pDesign != null)
            {
                CRibDesign.Release(m_pDesign);
                m_pDesign = null;
            }
        }

        /// <summary>
        /// This dereferences m_pDesign, so every member that uses it is valid only between Init and
        /// Clear.
        /// </summary>
        private unsafe DesignData Design
        {
            get { return m_pDesign->Data; }
        }

        public override void InitializeView(PictureBox controlParent)
        {
            // Keeping the control lets Invalidate repaint it later; until this is called,
            // Invalidate does nothing.
            m_container = controlParent;
            Resize(controlParent.Width, controlParent.Height);
        }

        public override bool IsActiveProcess()
        {
            return Design.IsActive;
        }

        public override void Resize(int width, int height)
        {
            Design.Width = width;
            Design.Height = height;
        }

        public override void Invalidate()
        {
            if (m_container != null)
                m_container.Invalidate();
        }

        public override bool EnableClippingPlane()
        {
            return Design.SetTool(eDesignTool.ClippingPlane);
        }

        public override bool SetMeasurementGrid(eGridState eState)
        {
            Design.Grid = (int) eState;
            return true;
        }

        public override bool CanPerformUndo()
        {
            return Design.CanUndo;
        }

        public override bool CanPerformRedo()
        {
            return Design.CanRedo;
        }

        public override bool PerformUndo()
        {
            return Design.Undo();
        }

        public override bool PerformRedo()
        {
            return Design.Redo();
        }

        public override bool ClearUndoRedoStacks()
        {
            return Design.ClearUndo();
        }

        public override bool CreateFinalFramework()
        {
            FrameworkData rf = Design.Framework;
            // Marking the framework final inside Run makes the kernel report the operation's start
            // and end. The method returns true even if the framework was already final.
            rf.Run(eCurrentOperation.GeneratingFinalFramework, () => rf.FinalFramework = true);
            if (m_InciseRIB.m_CaptureGenerateFinalFramework != null) m_InciseRIB.m_CaptureGenerateFinalFramework();
            if (m_InciseRIB.m_CaptureChange != null) m_InciseRIB.m_CaptureChange();
            return true;
        }

        public override bool RevertFinalFramework()
        {
            // Without a final framework there is nothing to revert, so false is returned and no
            // notifications are raised.
            if (!Design.Framework.FinalFramework)
                return false;
            Design.Framework.FinalFramework = false;
            if (m_InciseRIB.m_CaptureRejectFinalFramework != null) m_InciseRIB.m_CaptureRejectFinalFramework();
            if (m_InciseRIB.m_CaptureChange != null) m_InciseRIB.m_CaptureChange();
            return true;
        }

        /// <summary>
        /// Restarts the job: the framework, the element moves and the undo history are dropped,
        /// leaving the rib element as it was loaded.
        /// </summary>
        public override bool RevertToInitialState()
        {
            FrameworkData rf = Design.Framework;
            // Clearing the offsets returns every nudged element to zero, and clearing undo keeps
            // the history from restoring the dropped state.
            rf.Run(eCurrentOperation.RestartingJob, () =>
            {
                rf.FinalFramework = false;
                rf.Offsets.Clear();
                Design.ClearUndo();
            });
            if (m_InciseRIB.m_CaptureRevertToInitialState != null) m_InciseRIB.m_CaptureRevertToInitialState();
            if (m_InciseRIB.m_CaptureChange != null) m_InciseRIB.m_CaptureChange();
            return true;
        }

        public override bool EnableMaterialModification()
        {
            return Design.SetTool(eDesignTool.MaterialModification);
        }

        public override bool EnablePoint2PointMeasure()
        {
            return Design.SetTool(eDesignTool.Point2PointMeasure);
        }

        public override bool EnableViewManipulation()
        {
            return Design.SetTool(eDesignTool.ViewManipulation);
        }

        public override void SetInfluenceArea(float fVal)
        {
            Design.InfluenceArea = fVal;
        }

        public override void SetInfluenceMagnitude(float fMagnitude)
        {
            Design.InfluenceMagnitude = fMagnitude;
        }

        /// <summary>
        /// The rib framework is one surface, so any element selects it.
        /// </summary>
        public override bool SelectEntity(eDentalElement entityType)
        {
            // -1 fills the remaining selection arguments, and the selection is reported as surface
            // 0 of type RIBElement.
            Design.Select((int) entityType, -1, -1);
            if (m_InciseRIB.m_CaptureSelectSurface != null) m_InciseRIB.m_CaptureSelectSurface(0, eSurfaceType.RIBElement);
            return true;
        }

        public override void DeselectEntity()
        {
            // -1 means nothing is selected, so an empty selection raises no deselect notification.
            if (Design.SelectedElement == -1)
                return;
            Design.Select(-1, -1, -1);
            if (m_InciseRIB.m_CaptureDeselectSurface != null) m_InciseRIB.m_CaptureDeselectSurface(0, eSurfaceType.RIBElement);
        }

        internal override bool SaveFinalFramework()
        {
            // The file name matches the one SaveFramework writes into the meta file; the directory
            // is the framework's own.
            return Design.Framework.SaveFramework(Path.Combine(Design.Framework.Directory, CInciseRIB.FinalFrameworkFileName));
        }
    }
}
