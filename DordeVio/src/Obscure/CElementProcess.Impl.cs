/*
 * Wraps a kernel element design created over a dental framework pointer. It forwards view sizing,
 * tool, grid and undo requests to that design and raises no notifications of its own. The design
 * lives from construction until Clear releases it.
 */
using System.Windows.Forms;                 // PictureBox
using DordeVio.Adaptor;                     // CElementDesign, DesignData, eDesignTool
using DordeVio.Framework;                   // IDentalFramework
using DordeVio.Mixed;

namespace DordeVio.Obscure
{
    partial class CElementProcess
    {
        private unsafe IDentalFramework* m_pDF;

        /// <summary>
        /// m_pDF must be set before Init, which creates the design from it.
        /// </summary>
        public unsafe CElementProcess(IDentalFramework* pDF)
        {
            m_pDF = pDF;
            Init();
        }

        protected override unsafe void Init()
        {
            m_pDesign = CElementDesign.Create(m_pDF);
        }

        protected override unsafe void Clear()
        {
            // Releasing only a non-null design, and nulling it afterwards, makes repeated Clear
            // calls harmless.
            if (m_pDesign != null)
            {
                CElementDesign.Release(m_pDesign);
                m_pDesign = null;
            }
        }

        /// <summary>
        /// This releases the design through Clear; afterwards Design must not be used.
        /// </summary>
        private void ReleaseOunmanagedPointer()
        {
            Clear();
        }

        /// <summary>
        /// Valid only while m_pDesign is set, between Init and Clear.
        /// </summary>
        private unsafe DesignData Design
        {
            get { return m_pDesign->Data; }
        }

        public override void InitializeView(PictureBox controlParent)
        {
            // The stored control is what Invalidate repaints; before this call, Invalidate does
            // nothing.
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
    }
}
