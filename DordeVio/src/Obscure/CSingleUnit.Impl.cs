/*
 * Single-tooth counterpart of the multi-unit design: the constructor calls Init, which creates a
 * CUnitDesign from the framework pointer, and Clear releases it. View, tool, undo/redo, influence
 * and selection calls forward to its DesignData. Final framework creation only checks unit
 * completeness and then hands the framework to CInciseCAD, placing no connectors. The connector,
 * pontic, neighbour and anatomical-pontic members all return false with no effect. Partition-set
 * editing and anatomical surface placement still forward.
 */
using System.IO;
using System.Windows.Forms;                 // PictureBox
using DordeVio.Adaptor;                     // CUnitDesign, DesignData, eDesignTool
using DordeVio.Framework;                   // IDentalFramework, FrameworkData, ToothData
using DordeVio.Mixed;
using DordeVio.Model;

namespace DordeVio.Obscure
{
    partial class CSingleUnit
    {
        /// <summary>
        /// Case-level object used for completeness, selection, visibility and framework generation.
        /// </summary>
        private CInciseCAD m_InciseCAD;
        /// <summary>
        /// Native framework given to the constructor; Init builds the unit design from it.
        /// </summary>
        private unsafe IDentalFramework* m_pDF;

        public unsafe CSingleUnit(CInciseCAD inciseCAD, IDentalFramework* pDF)
        {
            m_InciseCAD = inciseCAD;
            m_pDF = pDF;
            // Init runs here so that Design has a live object before any other call.
            Init();
        }

        protected override unsafe void Init()
        {
            m_pDesign = CUnitDesign.Create(m_pDF);
        }

        protected override unsafe void Clear()
        {
            // The null check and the nulling afterwards stop a repeated Clear from releasing the
            // same design twice.
            if (m_pDesign != null)
            {
                CUnitDesign.Release(m_pDesign);
                m_pDesign = null;
            }
        }

        /// <summary>
        /// Only forwards to Clear; after it, Design must not be read until Init runs again.
        /// </summary>
        private void ReleaseOunmanagedPointer()
        {
            Clear();
        }

        /// <summary>
        /// Dereferences m_pDesign directly; every forwarding member depends on it.
        /// </summary>
        private unsafe DesignData Design
        {
            get { return m_pDesign->Data; }
        }

        public override void InitializeView(PictureBox controlParent)
        {
            m_container = controlParent;
            // Sizes the design to the host once; later size changes must come through Resize.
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
            // Does nothing before InitializeView has attached a container.
            if (m_container != null)
                m_container.Invalidate();
        }

        public override bool EnableClippingPlane()
        {
            return Design.SetTool(eDesignTool.ClippingPlane);
        }

        public override bool SetMeasurementGrid(eGridState eState)
        {
            // Stores the enum's integer value and always reports success.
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

        /// <summary>
        /// The unit must be complete; its coping is the framework.
        /// </summary>
        public override bool CreateFinalFramework()
        {
            // Returns false unless every unit is complete; no connector step follows.
            if (!m_InciseCAD.AreAllUnitsComplete())
                return false;
            FrameworkData df = Design.Framework;
            // The result comes straight from CInciseCAD's generation from this framework.
            return m_InciseCAD.GenerateFinalFramework(df);
        }

        public override bool RevertFinalFramework()
        {
            return m_InciseCAD.RevertFinalFramework(Design.Framework);
        }

        public override bool EnableMaterialModification()
        {
            return Design.SetTool(eDesignTool.MaterialModification);
        }

        public override bool EnableTransformationMode()
        {
            return Design.SetTool(eDesignTool.Transformation);
        }

        public override bool EnableConnectorStrength()
        {
            return Design.SetTool(eDesignTool.ConnectorStrength);
        }

        public override bool EnablePoint2PointMeasure()
        {
            return Design.SetTool(eDesignTool.Point2PointMeasure);
        }

        public override bool EnableCopingShellMeasure()
        {
            return Design.SetTool(eDesignTool.CopingShellMeasure);
        }

        public override bool EnableViewManipulation()
        {
            return Design.SetTool(eDesignTool.ViewManipulation);
        }

        public override bool SelectEntity(eDentalElement entityType, int nToothNum)
        {
            return m_InciseCAD.SelectEntity(Design, entityType, nToothNum);
        }

        /// <summary>
        /// A single unit has no connectors, pontics or neighbours.
        /// </summary>
        public override bool SelectConnector(int nToothId1, int nToothId2)
        {
            // Always false, whatever the pair, and the current selection is left unchanged.
            return false;
        }

        public override void DeselectEntity()
        {
            m_InciseCAD.DeselectEntity(Design);
        }

        public override bool ReplacePontic(int nToothNum, string path)
        {
            // Always false: path is never read and no file is copied.
            return false;
        }

        public override bool AreNeighbourCopingsDefinedForPontic(int nToothNum)
        {
            // Always false, so any caller that gates pontic work on it never proceeds for a single
            // unit.
            return false;
        }

        public override void SetInfluenceArea(float fVal)
        {
            Design.InfluenceArea = fVal;
        }

        public override void SetInfluenceMagnitude(float fMagnitude)
        {
            Design.InfluenceMagnitude = fMagnitude;
        }

        public override bool RidgeLapPontic(int nToothNum, float fSignedDistance)
        {
            // Always false; the design is not touched.
            return false;
        }

        public override void SetPartitionSetVisibility(bool bShow)
        {
            m_InciseCAD.SetVisibility(eDentalElement.PartitionSet, bShow);
        }

        public override bool EnableEditOnPartitionSet()
        {
            // Short-circuit: the edit tool is switched only when the framework has a partition
            // set.
            return Design.Framework.Has(eElementType.Value.PartitionSet) && Design.SetTool(eDesignTool.PartitionSetEdit);
        }

        public override bool CanGenerateAnatomicalPontic(int nToothNum)
        {
            // Always false; GenerateAnatomicalPontic below likewise refuses without checking
            // anything.
            return false;
        }

        public override bool GenerateAnatomicalPontic(int nToothNum)
        {
            return false;
        }

        public override void PlaceAllAnatomicalSurfaces()
        {
            // Still forwards, since placing anatomical surfaces does not depend on neighbours.
            m_InciseCAD.PlaceAllAnatomicalSurfaces(Design.Framework);
        }

        internal override bool SaveFinalFramework()
        {
            // Saves under a fixed file name in the framework's directory, replacing any earlier
            // save.
            return Design.Framework.SaveFramework(Path.Combine(Design.Framework.Directory, CInciseCAD.FinalFrameworkFileName));
        }
    }
}
