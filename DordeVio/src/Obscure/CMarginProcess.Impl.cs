/*
 * Manages the per-tooth margin work of a kernel prep-margin design: primary and secondary margin
 * lines, copings, partial nudge spans and collars. Each sketched margin line is written to a
 * temporary file in the working directory. The file is named by a primary or underscore prefix,
 * the tooth number and an extension, and that prefix alone later tells LoadMarginLine which kind
 * of line it holds. SaveMarginLines writes the lines under their saved names and lists them in a
 * meta file. Temporary files are checked, reloaded or deleted per tooth or all at once. Changes
 * are mostly reported through the owning CInciseCAD's capture delegates, a few through this
 * process's own.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;    // Marshal
using System.Windows.Forms;                 // PictureBox
using DordeVio.Adaptor;                     // CPrepMargin, DesignData, eDesignTool
using DordeVio.Framework;                   // IDentalFramework, ToothData, eElementType
using DordeVio.Mixed;
using DordeVio.Model;                       // eSurfaceType, MetaFile

namespace DordeVio.Obscure
{
    partial class CMarginProcess
    {
        private CInciseCAD m_InciseCAD;
        private unsafe IDentalFramework* m_pDF;

        /// <summary>
        /// The fields are set before Init, so the design is created over the given framework
        /// pointer.
        /// </summary>
        public unsafe CMarginProcess(CInciseCAD inciseCAD, IDentalFramework* pDF, string workingDirectory)
        {
            m_InciseCAD = inciseCAD;
            m_pDF = pDF;
            m_WorkingDirectory = workingDirectory;
            Init();
        }

        protected override unsafe void Init()
        {
            m_pDesign = CPrepMargin.Create(m_pDF);
        }

        protected override unsafe void Clear()
        {
            if (m_pDesign != null)
            {
                CPrepMargin.Release(m_pDesign);
                m_pDesign = null;
            }
        }

        private unsafe DesignData Design
        {
            get { return m_pDesign->Data; }
        }

        /// <summary>
        /// For tooth 14 the name is the primary or underscore temporary prefix, then 14, then the
        /// extension. LoadMarginLine relies on the underscore prefix to mark a secondary line.
        /// </summary>
        private string TempFile(int nToothNum, bool bIsPrimary)
        {
            return Path.Combine(m_WorkingDirectory, (bIsPrimary ? MarginTempFileName : _MarginTempFileName) + nToothNum + MarginTempFileExtension);
        }

        /// <summary>
        /// This is the single mapping from the primary flag to the kernel element. Delete, sketch,
        /// save and the validity check all use it, so they agree on which line is which.
        /// </summary>
        private static eElementType.Value MarginLine(bool bIsPrimary)
        {
            return bIsPrimary ? eElementType.Value.MarginLine : eElementType.Value.SecondaryMarginLine;
        }

        /// <summary>
        /// Each access looks up the framework's current active tooth, so changing the active tooth
        /// redirects every span and collar method.
        /// </summary>
        private ToothData ActiveTooth
        {
            get { return Design.Framework.Tooth(GetActiveTooth()); }
        }

        public override void InitializeView(PictureBox controlParent)
        {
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

        public override bool CleanMarginLineInfo(int nToothNum)
        {
            return DeleteMarginLine(nToothNum, true);
        }

        public override bool CleanSecondaryMarginLineInfo(int nToothNum)
        {
            return DeleteMarginLine(nToothNum, false);
        }

        private bool DeleteMarginLine(int nToothNum, bool bIsPrimary)
        {
            // When the tooth has no line of that kind, this returns false without notifications;
            // the temporary file is not touched either way.
            if (!Design.Framework.Tooth(nToothNum).Remove(MarginLine(bIsPrimary)))
                return false;
            if (m_InciseCAD.m_CaptureDeleteMarginLine != null) m_InciseCAD.m_CaptureDeleteMarginLine(nToothNum, bIsPrimary);
            if (m_InciseCAD.m_CaptureChange != null) m_InciseCAD.m_CaptureChange();
            return true;
        }

        /// <summary>
        /// Loads the margin lines that an earlier session left in the temporary files.
        /// </summary>
        public override unsafe bool LoadTempMarginLine(int nToothNum)
        {
            bool bLoaded = false;
            // The primary file is tried before the secondary one; the result is true if either
            // file existed.
            foreach (bool bIsPrimary in new bool[] { true, false })
            {
                string path = TempFile(nToothNum, bIsPrimary);
                if (File.Exists(path))
                {
                    // LoadMarginLine takes an unmanaged ANSI string, so the path is copied to
                    // unmanaged memory and freed once the load returns.
                    IntPtr filePath = Marshal.StringToHGlobalAnsi(path);
                    LoadMarginLine(nToothNum, (sbyte*) filePath);
                    Marshal.FreeHGlobal(filePath);
                    bLoaded = true;
                }
            }
            return bLoaded;
        }

        public override bool RemoveTempMarginLine(int nToothNum)
        {
            bool bRemoved = false;
            // The result is true when at least one of the two files existed and was deleted.
            foreach (bool bIsPrimary in new bool[] { true, false })
            {
                string path = TempFile(nToothNum, bIsPrimary);
                if (File.Exists(path))
                {
                    File.Delete(path);
                    bRemoved = true;
                }
            }
            return bRemoved;
        }

        public override bool IsMarginLineLoaded(int nToothNum)
        {
            return Design.Framework.Has(nToothNum, eElementType.Value.MarginLine);
        }

        public override bool IsSecondaryMarginLineLoaded(int nToothNum)
        {
            return Design.Framework.Has(nToothNum, eElementType.Value.SecondaryMarginLine);
        }

        public override bool GenerateCoping(int nToothNum)
        {
            // A coping needs the primary margin line; a secondary line alone is not enough.
            if (!IsMarginLineLoaded(nToothNum))
            {
                if (m_InciseCAD.m_CaptureExceptionOccurred != null) m_InciseCAD.m_CaptureExceptionOccurred(eExceptionReason.eMarginLineNotPresent);
                return false;
            }
            ToothData tooth = Design.Framework.Tooth(nToothNum);
            // The coping and its centre file are generated inside one kernel operation. Each goes
            // to a file named from its prefix, the tooth number and its extension.
            Design.Framework.Run(eCurrentOperation.GeneratingCoping, () =>
            {
                tooth.Generate(eElementType.Value.Coping, m_InciseCAD.FilePath(CInciseCAD.CopingPrefix, nToothNum, CInciseCAD.GeometryFileExtension));
                tooth.Generate(eElementType.Value.Centre, m_InciseCAD.FilePath(CInciseCAD.COMPrefix, nToothNum, CInciseCAD.CentreFileExtension));
            });
            // The new coping is made visible before the notifications go out.
            m_InciseCAD.SetVisibility(eDentalElement.Coping, true);
            if (m_InciseCAD.m_CaptureGenerateCoping != null) m_InciseCAD.m_CaptureGenerateCoping(nToothNum);
            if (m_InciseCAD.m_CaptureChange != null) m_InciseCAD.m_CaptureChange();
            return true;
        }

        /// <summary>
        /// Takes the coping away with the connectors that joined it.
        /// </summary>
        public override bool RejectCoping(int nToothNum)
        {
            ToothData tooth = Design.Framework.Tooth(nToothNum);
            // Without a coping nothing is removed, not even the centre or the connectors, and
            // false is returned.
            if (!tooth.Remove(eElementType.Value.Coping))
                return false;
            tooth.Remove(eElementType.Value.Centre);
            // Each connector removed with the tooth is reported by its two end values.
            foreach (ConnectorData connector in Design.Framework.RemoveConnectors(nToothNum))
            {
                if (m_InciseCAD.m_CaptureDeleteConnector != null) m_InciseCAD.m_CaptureDeleteConnector(connector.A, connector.B);
            }
            if (m_CaptureRejectCoping != null) m_CaptureRejectCoping(nToothNum);
            if (m_InciseCAD.m_CaptureChange != null) m_InciseCAD.m_CaptureChange();
            return true;
        }

        public override int GetActiveTooth()
        {
            return Design.Framework.ActiveTooth;
        }

        public override void EnableSketchingOnTooth(bool bVal)
        {
            Design.Sketching = bVal;
        }

        /// <summary>
        /// The kernel's stand-in for the user's sketch of the active sketching unit's margin line
        /// on the active tooth, once the caller has set the margin view's controls.
        /// </summary>
        internal void CompleteSketch()
        {
            // Sketching on the preparation surface produces the primary line; any other surface
            // produces the secondary line.
            bool bIsPrimary = GetActiveSketchingUnit() == eSurfaceType.Preparation;
            int nToothNum = GetActiveTooth();
            // The sketch goes to the tooth's temporary file, which is what
            // CheckMarginTempFileExists and LoadTempMarginLine look for later. Notifications are
            // raised only when the kernel reports success.
            if (Design.Sketch(MarginLine(bIsPrimary), TempFile(nToothNum, bIsPrimary)))
            {
                if (m_InciseCAD.m_CaptureCreateMarginLine != null) m_InciseCAD.m_CaptureCreateMarginLine(nToothNum, bIsPrimary);
                if (m_InciseCAD.m_CaptureChange != null) m_InciseCAD.m_CaptureChange();
            }
        }

        public override void ModifySpan(eChangeSpan spanChange)
        {
            // This edits the active tooth's nudge span array in place.
            DesignData.ModifySpan(ActiveTooth.NudgeSpan, spanChange);
        }

        public override void EnablePartialNudgeOnTooth(bool bVal)
        {
            ToothData tooth = ActiveTooth;
            tooth.PartialNudge = bVal;
            // A span whose first entry is -1 is undefined. Enabling then gives the default span
            // {0, 1}, while an existing span is kept.
            if (bVal && tooth.NudgeSpan[0] == -1)
                tooth.NudgeSpan = new int[] { 0, 1 };
            if (m_InciseCAD.m_CaptureActivePartialSpan != null) m_InciseCAD.m_CaptureActivePartialSpan(tooth.Number, bVal);
        }

        public override void EnablePointSelection(bool bEnable)
        {
            // Disabling selects no tool at all rather than restoring the previous one, and the
            // kernel's result is discarded.
            Design.SetTool(bEnable ? eDesignTool.PointSelection : eDesignTool.None);
        }

        public override bool EnablePoint2PointMeasure()
        {
            return Design.SetTool(eDesignTool.Point2PointMeasure);
        }

        public override bool EnableCopingShellMeasure()
        {
            return Design.SetTool(eDesignTool.CopingShellMeasure);
        }

        /// <summary>
        /// Takes up the partial nudge span the active tooth kept, if it has one.
        /// </summary>
        public override bool CheckAndRestorePartNudgeSpan()
        {
            ToothData tooth = ActiveTooth;
            if (tooth.NudgeSpan[0] == -1)
                return false;
            // Because the span is already defined, enabling keeps it instead of resetting it to
            // {0, 1}.
            EnablePartialNudgeOnTooth(true);
            return true;
        }

        public override bool ClearCurrentNudgeSpan()
        {
            ToothData tooth = ActiveTooth;
            // The span is reset before disabling, so the next enable starts from the default {0,
            // 1}.
            tooth.NudgeSpan = new int[] { -1, -1 };
            EnablePartialNudgeOnTooth(false);
            return true;
        }

        public override void NudgeMargin(bool bZ_Up)
        {
            Design.NudgeMargin(GetActiveTooth(), bZ_Up);
        }

        public override void SmoothMargin()
        {
            Design.SmoothMargin(GetActiveTooth());
        }

        public override bool IsValidMarginLine()
        {
            // This checks the line kind that matches the current sketching surface: primary for
            // the preparation surface, secondary otherwise.
            return Design.Framework.Has(GetActiveTooth(), MarginLine(GetActiveSketchingUnit() == eSurfaceType.Preparation));
        }

        public override eSurfaceType GetActiveSketchingUnit()
        {
            // The kernel holds the surface as an int, cast back to the enum here.
            return (eSurfaceType) Design.SketchingSurface;
        }

        /// <summary>
        /// While sketching is on, the kernel goes on sketching on the new unit.
        /// </summary>
        public override void SetActiveSketchingUnit(eSurfaceType etype)
        {
            // The surface is stored before CompleteSketch, so the sketch produces the new unit's
            // line kind and temporary file.
            Design.SketchingSurface = (int) etype;
            if (m_CaptureSketchingUnitChanged != null) m_CaptureSketchingUnitChanged(GetActiveTooth(), etype);
            CompleteSketch();
        }

        public override void CreateSecondaryMarginLineForAllWaxPrep()
        {
            foreach (ToothData tooth in Design.Framework.Teeth.Values)
            {
                // Teeth that already have a secondary line are skipped, so calling again generates
                // nothing twice. No change notification is raised.
                if (tooth.Has(eElementType.Value.WaxPreparation) && !tooth.Has(eElementType.Value.SecondaryMarginLine))
                {
                    tooth.Generate(eElementType.Value.SecondaryMarginLine, TempFile(tooth.Number, false));
                    if (m_InciseCAD.m_CaptureCreateMarginLine != null) m_InciseCAD.m_CaptureCreateMarginLine(tooth.Number, false);
                }
            }
        }

        public override void SetWaxUpTransparency(bool bVal)
        {
            m_InciseCAD.SetElementTransparency(eDentalElement.WaxPreparation, bVal);
        }

        public override void ShowMainViewPortOnly(bool bVal)
        {
            Design.MainViewPortOnly = bVal;
        }

        /// <summary>
        /// Switching the collar on for a tooth without one defines its collar span.
        /// </summary>
        public override void EnableCollarOnTooth(bool bVal)
        {
            ToothData tooth = ActiveTooth;
            tooth.CollarActive = bVal;
            // As with the nudge span, -1 marks an undefined collar span. Only a newly defined span
            // raises the define-collar notification.
            if (bVal && tooth.CollarSpan[0] == -1)
            {
                tooth.CollarSpan = new int[] { 0, 1 };
                if (m_InciseCAD.m_CaptureDefineCollar != null) m_InciseCAD.m_CaptureDefineCollar(tooth.Number);
            }
            if (m_InciseCAD.m_CaptureActiveCollarSpan != null) m_InciseCAD.m_CaptureActiveCollarSpan(tooth.Number, bVal);
        }

        public override bool ClearCurrentCollarSpan()
        {
            ToothData tooth = ActiveTooth;
            // Only the span is reset; CollarActive keeps its value.
            tooth.CollarSpan = new int[] { -1, -1 };
            if (m_InciseCAD.m_CaptureDeleteCollar != null) m_InciseCAD.m_CaptureDeleteCollar(tooth.Number);
            return true;
        }

        public override void ModifyCollarSpan(eChangeSpan spanChange)
        {
            // This edits the active tooth's collar span array in place.
            DesignData.ModifySpan(ActiveTooth.CollarSpan, spanChange);
        }

        public override float GetCollarHeight(int nToothNum)
        {
            return Design.Framework.Tooth(nToothNum).CollarHeight;
        }

        public override float GetCollarWidth(int nToothNum)
        {
            return Design.Framework.Tooth(nToothNum).CollarWidth;
        }

        public override void SetCollarHeight(int nToothNum, float nHeight)
        {
            // Height and width are set through the design, while the getters read them straight
            // from the tooth data.
            Design.SetCollarHeight(nToothNum, nHeight);
        }

        public override void SetCollarWidth(int nToothNum, float nWidth)
        {
            Design.SetCollarWidth(nToothNum, nWidth);
        }

        public override void CloseCollar(int nToothNum)
        {
            Design.Framework.Tooth(nToothNum).CollarClosed = true;
            if (m_InciseCAD.m_CaptureCloseCollar != null) m_InciseCAD.m_CaptureCloseCollar(nToothNum);
        }

        public override void OpenCollar(int nToothNum)
        {
            Design.Framework.Tooth(nToothNum).CollarClosed = false;
            if (m_InciseCAD.m_CaptureOpenCollar != null) m_InciseCAD.m_CaptureOpenCollar(nToothNum);
        }

        public override bool IsCollarClosed(int nToothNum)
        {
            return Design.Framework.Tooth(nToothNum).CollarClosed;
        }

        public override void SetEmergenceProfileRadiusActive(int nToothNum, bool bIsActive)
        {
            Design.Framework.SetEmergenceProfileRadius(nToothNum, bIsActive);
        }

        public override bool IsEmergenceProfileRadiusActive(int nToothNum)
        {
            return Design.Framework.Tooth(nToothNum).EmergenceProfileRadius;
        }

        /// <summary>
        /// A temporary file holds a margin line made after the last save; it is offered only while
        /// the tooth has not got that line.
        /// </summary>
        internal override void CheckMarginTempFileExists(int nToothNum)
        {
            // A temporary file counts only while its line is not loaded. For example, a primary
            // temporary file for a tooth whose primary line is loaded, with no secondary temporary
            // file, raises nothing.
            bool bFound = (File.Exists(TempFile(nToothNum, true)) && !IsMarginLineLoaded(nToothNum))
                || (File.Exists(TempFile(nToothNum, false)) && !IsSecondaryMarginLineLoaded(nToothNum));
            // The notification also tells whether the tooth already has a coping.
            if (bFound && m_CaptureFoundTempMargin != null)
                m_CaptureFoundTempMargin(nToothNum, Design.Framework.Has(nToothNum, eElementType.Value.Coping));
        }

        internal override bool RemoveAllTempFiles()
        {
            foreach (string prefix in new string[] { MarginTempFileName, _MarginTempFileName })
            {
                // The pattern matches every file that starts with either temporary prefix and ends
                // in the extension, whatever the tooth number. True is returned once all of them
                // are deleted.
                foreach (string path in Directory.GetFiles(m_WorkingDirectory, prefix + "*" + MarginTempFileExtension))
                {
                    File.Delete(path);
                }
            }
            return true;
        }

        /// <summary>
        /// Files named with the underscore prefixes hold secondary margin lines.
        /// </summary>
        internal override unsafe bool LoadMarginLine(int nToothNum, sbyte* filePath)
        {
            string path = Module1.AllocString(filePath);
            string name = Path.GetFileName(path);
            // Both the saved secondary prefix and the secondary temporary prefix mark a secondary
            // line; every other name loads as primary.
            bool bIsPrimary = !name.StartsWith(_MarginPrefix) && !name.StartsWith(_MarginTempFileName);
            Design.Framework.Tooth(nToothNum).Load(MarginLine(bIsPrimary), path);
            // Both the create and the load notification are raised for each loaded line.
            if (m_InciseCAD.m_CaptureCreateMarginLine != null) m_InciseCAD.m_CaptureCreateMarginLine(nToothNum, bIsPrimary);
            if (m_InciseCAD.m_CaptureLoadMarginLine != null) m_InciseCAD.m_CaptureLoadMarginLine(nToothNum);
            return true;
        }

        /// <summary>
        /// Writes each margin line under its saved name and lists it, with its collar, in the meta
        /// file.
        /// </summary>
        internal void SaveMarginLines(MetaFile meta)
        {
            foreach (ToothData tooth in Design.Framework.Teeth.Values)
            {
                foreach (bool bIsPrimary in new bool[] { true, false })
                {
                    if (tooth.Has(MarginLine(bIsPrimary)))
                    {
                        // The saved name uses MarginPrefix or _MarginPrefix with the
                        // temporary-file extension, so LoadMarginLine later recognises it by the
                        // same prefix rule.
                        MetaMarginLine line = new MetaMarginLine((bIsPrimary ? MarginPrefix : _MarginPrefix) + tooth.Number + MarginTempFileExtension, tooth.Number);
                        // Collar values are recorded for every line, so a cleared collar span is
                        // stored as -1, -1.
                        line.CollarInfo = new CollarMetaData(tooth.CollarSpan[0], tooth.CollarSpan[1], tooth.CollarHeight, tooth.CollarWidth);
                        // The line file is written into the working directory before it is listed;
                        // the meta file holds only its name.
                        tooth.Save(MarginLine(bIsPrimary), Path.Combine(m_WorkingDirectory, line.FilePath));
                        meta.MarginLines.Add(line);
                    }
                }
            }
        }
    }
}
