/*
 * Wraps a native design object for a multi-unit case and forwards view, tool, undo/redo and
 * selection calls to its DesignData. Operations that need case-level knowledge, such as unit
 * completeness, file paths and capture callbacks, go through the CInciseCAD passed to the
 * constructor. The constructor calls Init, which creates the design from m_pDF. Clear releases the
 * design and nulls the pointer, and Design dereferences that pointer, so every forwarding member
 * needs Init to have run and Clear not to have run since. Final framework creation places
 * connectors between units, reports each one through a callback, then hands the framework to
 * CInciseCAD. The pontic members check the neighbouring teeth before they load, generate or
 * ridge-lap pontic geometry.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;                 // PictureBox
using DordeVio.Adaptor;                     // CFrameDesign, DesignData, eDesignTool
using DordeVio.Framework;                   // IDentalFramework, FrameworkData, ToothData
using DordeVio.Mixed;
using DordeVio.Model;

namespace DordeVio.Obscure
{
    partial class CMultipleUnit
    {
        /// <summary>
        /// Case-level object that supplies completeness checks, file paths, selection and the
        /// capture callbacks this unit raises.
        /// </summary>
        private CInciseCAD m_InciseCAD;
        /// <summary>
        /// Native framework given to the constructor; Init builds the design object from it, so it
        /// must stay valid for as long as Init can run.
        /// </summary>
        private unsafe IDentalFramework* m_pDF;

        public unsafe CMultipleUnit(CInciseCAD inciseCAD, IDentalFramework* pDF)
        {
            m_InciseCAD = inciseCAD;
            m_pDF = pDF;
            // Init runs here so that the design pointer exists before any member reads Design.
            Init();
        }

        protected override unsafe void Init()
        {
            m_pDesign = CFrameDesign.Create(m_pDF);
        }

        protected override unsafe void Clear()
        {
            // With the null check, a second Clear, or a Clear when no design exists, releases
            // nothing; nulling the pointer afterwards stops a later call from releasing it twice.
            if (m_pDesign != null)
            {
                CFrameDesign.Release(m_pDesign);
                m_pDesign = null;
            }
        }

        private void ReleaseOunmanagedPointer()
        {
            Clear();
        }

        /// <summary>
        /// Every forwarding member reads through this property, which dereferences m_pDesign
        /// directly, so it requires a live design from Init.
        /// </summary>
        private unsafe DesignData Design
        {
            get { return m_pDesign->Data; }
        }

        public override void InitializeView(PictureBox controlParent)
        {
            m_container = controlParent;
            // Sizes the design to the host control once, on attach; later size changes must arrive
            // through Resize.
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
            // Does nothing until InitializeView has attached a container.
            if (m_container != null)
                m_container.Invalidate();
        }

        public override bool EnableClippingPlane()
        {
            return Design.SetTool(eDesignTool.ClippingPlane);
        }

        public override bool SetMeasurementGrid(eGridState eState)
        {
            // The grid state is stored as its integer enum value, and success is reported whatever
            // the design does with it.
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
        /// Every unit must be complete; neighbouring units are joined by connectors first.
        /// </summary>
        public override bool CreateFinalFramework()
        {
            // Refuses before any connector is placed unless every unit of the case is complete.
            if (!m_InciseCAD.AreAllUnitsComplete())
                return false;
            FrameworkData df = Design.Framework;
            List<ConnectorData> placed = null;
            // Placement runs as a PlacingConnectors operation on the framework. The path callback
            // gets the tooth pair: for a=11 and b=12 it asks FilePath for the connector prefix,
            // tooth 11, and "_12" followed by the geometry extension. The loop below reads placed,
            // so it relies on Run having invoked this lambda before returning.
            df.Run(eCurrentOperation.PlacingConnectors, () => placed = df.PlaceConnectors((a, b) => m_InciseCAD.FilePath(CInciseCAD.ConnectorPrefix, a, "_" + b + CInciseCAD.GeometryFileExtension)));
            foreach (ConnectorData connector in placed)
            {
                // Each placed connector is reported by its tooth pair, but only when a capture
                // callback is set.
                if (m_InciseCAD.m_CaptureLoadConnector != null) m_InciseCAD.m_CaptureLoadConnector(connector.A, connector.B);
            }
            // The overall result is whatever CInciseCAD returns when it generates from this same
            // framework data.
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

        public override bool SelectConnector(int nToothId1, int nToothId2)
        {
            // Only an exact ordered pair matches: a connector stored as A=11, B=12 is found for
            // (11, 12) but not for (12, 11). On a miss nothing is deselected.
            if (!Design.Framework.Connectors.Exists(c => c.A == nToothId1 && c.B == nToothId2))
                return false;
            // Clears the current selection through DeselectEntity before the connector is selected
            // and the callback fires.
            DeselectEntity();
            Design.Select((int) eDentalElement.Connector, nToothId1, nToothId2);
            if (m_InciseCAD.m_CaptureSelectConnector != null) m_InciseCAD.m_CaptureSelectConnector(nToothId1, nToothId2);
            return true;
        }

        public override void DeselectEntity()
        {
            m_InciseCAD.DeselectEntity(Design);
        }

        /// <summary>
        /// The pontic taken from path becomes the tooth's pontic.
        /// </summary>
        public override bool ReplacePontic(int nToothNum, string path)
        {
            // Only teeth that CInciseCAD reports as ridge pontic teeth accept a replacement;
            // others return false without touching any file.
            if (!m_InciseCAD.IsRidgePonticTooth(nToothNum))
                return false;
            string ponticFile = m_InciseCAD.FilePath(CInciseCAD.PonticPrefix, nToothNum, CInciseCAD.GeometryFileExtension);
            // Copies the source over the tooth's pontic file, overwriting any existing one; the
            // tooth then loads from that copy, not from path.
            File.Copy(path, ponticFile, true);
            Design.Framework.Tooth(nToothNum).Load(eElementType.Value.Pontic, ponticFile);
            // The load callback fires before the general change callback.
            if (m_InciseCAD.m_CaptureLoadPontic != null) m_InciseCAD.m_CaptureLoadPontic(nToothNum);
            if (m_InciseCAD.m_CaptureChange != null) m_InciseCAD.m_CaptureChange();
            return true;
        }

        /// <summary>
        /// A pontic is carried by the units on both sides of it: each needs its coping or pontic.
        /// </summary>
        public override bool AreNeighbourCopingsDefinedForPontic(int nToothNum)
        {
            // Neighbours are defined by the order in which the framework's Teeth.Keys yields the
            // tooth numbers.
            List<int> teeth = new List<int>(Design.Framework.Teeth.Keys);
            int i = teeth.IndexOf(nToothNum);
            // Example: keys [11, 12, 13] and tooth 12 give i=1, so teeth 11 and 13 must both be
            // defined. The first tooth (i=0), the last tooth, or a tooth not in the list (i=-1)
            // gives false.
            return i > 0 && i < teeth.Count - 1 && IsUnitDefined(teeth[i - 1]) && IsUnitDefined(teeth[i + 1]);
        }

        private bool IsUnitDefined(int nToothNum)
        {
            // A unit counts as defined if it has either a coping or a pontic.
            return Design.Framework.Has(nToothNum, eElementType.Value.Coping) || Design.Framework.Has(nToothNum, eElementType.Value.Pontic);
        }

        public override bool IsLastStrengthRatioAdequate()
        {
            return Design.Framework.IsStrengthAdequate();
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
            // Only a tooth that already has a pontic can be ridge-lapped; any other returns false
            // and nothing changes.
            if (!Design.Framework.Has(nToothNum, eElementType.Value.Pontic))
                return false;
            // The signed distance is passed unchanged to the design, inside a PerformingRidgeLap
            // framework operation.
            Design.Framework.Run(eCurrentOperation.PerformingRidgeLap, () => Design.RidgeLap(nToothNum, fSignedDistance));
            if (m_InciseCAD.m_CaptureChange != null) m_InciseCAD.m_CaptureChange();
            return true;
        }

        public override void SetPartitionSetVisibility(bool bShow)
        {
            m_InciseCAD.SetVisibility(eDentalElement.PartitionSet, bShow);
        }

        public override bool EnableEditOnPartitionSet()
        {
            // Short-circuit: without a partition set the tool is never switched, and false is
            // returned.
            return Design.Framework.Has(eElementType.Value.PartitionSet) && Design.SetTool(eDesignTool.PartitionSetEdit);
        }

        public override bool CanGenerateAnatomicalPontic(int nToothNum)
        {
            Unit unit = m_InciseCAD.GetUnit(nToothNum);
            // All four conditions must hold. The unit must be an anatomical pontic with an
            // anatomical surface, it must have no pontic yet, so a second generation is refused,
            // and both of its neighbours must be defined.
            return unit != null && unit.Type == eUnitType.AnatomicalPontic
                && Design.Framework.Has(nToothNum, eElementType.Value.AnatomicalSurface)
                && !Design.Framework.Has(nToothNum, eElementType.Value.Pontic)
                && AreNeighbourCopingsDefinedForPontic(nToothNum);
        }

        public override bool GenerateAnatomicalPontic(int nToothNum)
        {
            // Repeats every check of CanGenerateAnatomicalPontic, so a direct call can't bypass
            // them.
            if (!CanGenerateAnatomicalPontic(nToothNum))
                return false;
            ToothData tooth = Design.Framework.Tooth(nToothNum);
            // Both elements are generated within one GeneratingPontic operation. The pontic goes
            // to the pontic-prefixed geometry file and the centre goes to the COM-prefixed file
            // with the centre extension.
            Design.Framework.Run(eCurrentOperation.GeneratingPontic, () =>
            {
                tooth.Generate(eElementType.Value.Pontic, m_InciseCAD.FilePath(CInciseCAD.PonticPrefix, nToothNum, CInciseCAD.GeometryFileExtension));
                tooth.Generate(eElementType.Value.Centre, m_InciseCAD.FilePath(CInciseCAD.COMPrefix, nToothNum, CInciseCAD.CentreFileExtension));
            });
            if (m_InciseCAD.m_CaptureGenerateAnatPontic != null) m_InciseCAD.m_CaptureGenerateAnatPontic(nToothNum);
            if (m_InciseCAD.m_CaptureChange != null) m_InciseCAD.m_CaptureChange();
            return true;
        }

        public override void PlaceAllAnatomicalSurfaces()
        {
            m_InciseCAD.PlaceAllAnatomicalSurfaces(Design.Framework);
        }

        internal override bool SaveFinalFramework()
        {
            // Writes to a fixed file name inside the framework's own directory, so each save
            // replaces the previous one.
            return Design.Framework.SaveFramework(Path.Combine(Design.Framework.Directory, CInciseCAD.FinalFrameworkFileName));
        }
    }
}
