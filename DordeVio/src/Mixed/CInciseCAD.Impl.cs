/*
 * Stands between a host and a native framework kernel, reached through the m_pDF and
 * m_pInciseOptions pointers, and keeps a case's units in step with the kernel's teeth.
 * SetInciseFile stores the case, defines one kernel tooth per unit, builds the margin, design and
 * element processes, and wires the case's own handlers into the m_Capture delegates that every
 * operation raises. The geometry is loaded late: SuggestProcess and each Activate call run
 * LoadFramework, which loads the surfaces once and then replays an earlier save through
 * ReloadMetaFile. Most edits run inside df.Run with an operation tag and then raise their
 * captures, often followed by m_CaptureChange. SaveFramework writes the meta file and the return
 * file, and ClearInciseCAD unwires the case and releases the processes before the next case is
 * set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;  // Marshal
using DordeVio.Adaptor;                 // DesignData
using DordeVio.Framework;               // IDentalFramework, FrameworkData, ToothData
using DordeVio.Model;                   // InciseFile, Unit, MetaFile
using DordeVio.Obscure;                 // CMarginProcess, CSingleUnit, CMultipleUnit, CElementProcess

namespace DordeVio.Mixed
{
    partial class CInciseCAD
    {
        /// <summary>
        /// Written by SaveFramework beside the case file; SetInciseFile finds it there and the work
        /// it lists is reloaded with the case.
        /// </summary>
        public const string MetaFileName = "InciseMetaData.xml";
        /// <summary>
        /// The geometry files are named from a prefix, a tooth number and this extension; for tooth
        /// 21 the name is the prefix followed by "21.rbf". CFilePathManager looks for the same
        /// names when it sets each unit's FilePath.
        /// </summary>
        public const string GeometryFileExtension = ".rbf";
        /// <summary>
        /// Used for the Centre element that GeneratePontic and GenerateCustomWaxAbutment make
        /// beside each pontic or abutment.
        /// </summary>
        public const string CentreFileExtension = ".dat";

        /// <summary>
        /// Holds the preferences that SetInciseFile reads. Each Set...Preference method changes one
        /// field and writes the whole object back, so it must not be null once a case is set.
        /// </summary>
        private InciseOptionsFile m_InciseOptionsFile;

        /// <summary>
        /// Both kernel objects are created here, and every other member dereferences these
        /// pointers.
        /// </summary>
        public unsafe CInciseCAD()
        {
            m_pDF = IDentalFramework.Create();
            m_pInciseOptions = DordeVio.Framework.InciseOptions.Create();
        }

        /// <summary>
        /// Hands the case to the kernel and sets up its processes. The geometry is loaded, and the
        /// work of an earlier save reloaded, when a process is first suggested or activated, so that
        /// the host has subscribed by then.
        /// </summary>
        public override unsafe void SetInciseFile(InciseFile data)
        {
            // Clearing first unhooks the previous case's handlers while m_Framework still points
            // at that case, because WireInciseFile(false) walks m_Framework and its units. It also
            // disposes the old processes before these fields are overwritten.
            ClearInciseCAD();

            m_Framework = data;
            // Only recorded, for IsInciseFileWellDefined to return. The processes below are built
            // even when the file is not valid.
            m_bFrameworkDefined = data.IsFileValid();
            // Gives the kernel one tooth for each unit's tooth number. The later df.Tooth lookups
            // reach these teeth.
            m_pDF->Data.Define(data.DataDirectory, data.Units.ConvertAll(u => u.ToothNumber));

            m_MarginProcess = new CMarginProcess(this, m_pDF, data.DataDirectory);
            // The design process depends on the unit count: exactly 1 unit gives CSingleUnit, and
            // 0 or 3 units give CMultipleUnit.
            if (data.Units.Count == 1)
                m_DesignProcess = new CSingleUnit(this, m_pDF);
            else
                m_DesignProcess = new CMultipleUnit(this, m_pDF);
            m_ElementProcess = new CElementProcess(m_pDF);

            // Must follow the process construction, because wiring hooks
            // m_MarginProcess.m_CaptureRejectCoping, a field of the margin process.
            WireInciseFile(true);

            // Without an options file the preferences start off and are not written back
            m_InciseOptionsFile = FileReaderWriter.ReadInciseOptionsFile();
            if (m_InciseOptionsFile == null)
                m_InciseOptionsFile = new InciseOptionsFile();
            // The preferences are copied into the kernel options. The Is...On getters read them
            // back from there and not from the file.
            OptionsData options = m_pInciseOptions->Data;
            options.ToolCompensation = m_InciseOptionsFile.ToolCompensationPreference;
            options.EdgeThickening = m_InciseOptionsFile.AutoLocalThickeningValue;
            options.EmergenceProfileRadius = m_InciseOptionsFile.CollarSmoothingParameters.IsActive;

            // Checked only once, when the case opens. LoadFramework acts on it and ReloadMetaFile
            // clears it.
            m_bProcessMetaXML = File.Exists(MetaFilePath());
        }

        /// <summary>
        /// The case's own handlers follow the kernel's reports, so the unit statuses change before
        /// any handler the host adds later sees them.
        /// </summary>
        private void WireInciseFile(bool bWire)
        {
            InciseFile file = m_Framework;
            // Each call adds the case's handler to the matching capture field when bWire is true,
            // and removes the same handler when it is false.
            Hook(ref m_CaptureCreateMarginLine, file.OnCreateMarginForUnit, bWire);
            Hook(ref m_CaptureDeleteMarginLine, file.OnDeleteMarginForUnit, bWire);
            // The generate and load captures for copings, pontics, anatomical pontics and custom
            // abutments all feed file.OnCompleteUnit. The same handler therefore runs whether a
            // part was made now or reloaded from a save.
            Hook(ref m_CaptureGenerateCoping, file.OnCompleteUnit, bWire);
            Hook(ref m_CaptureLoadCoping, file.OnCompleteUnit, bWire);
            Hook(ref m_CaptureGeneratePontic, file.OnCompleteUnit, bWire);
            Hook(ref m_CaptureLoadPontic, file.OnCompleteUnit, bWire);
            Hook(ref m_CaptureGenerateAnatPontic, file.OnCompleteUnit, bWire);
            Hook(ref m_CaptureGenerateCustomAbutment, file.OnCompleteUnit, bWire);
            Hook(ref m_CaptureLoadCustomAbutment, file.OnCompleteUnit, bWire);
            // This capture lives on the margin process. The same instance must still exist when
            // the case is unwired, which is why ClearInciseCAD unwires before it disposes.
            Hook(ref m_MarginProcess.m_CaptureRejectCoping, file.OnRejectUnit, bWire);
            Hook(ref m_CaptureRejectCustomAbutment, file.OnRejectUnit, bWire);
            Hook(ref m_CaptureRejectAnatCoreUnit, file.OnRejectUnit, bWire);
            Hook(ref m_CaptureDeletePontic, file.OnDeletePontic, bWire);
            Hook(ref m_CaptureLoadWaxPreparation, file.OnLoadWaxPreparation, bWire);
            Hook(ref m_CaptureDeleteWaxPreparation, file.OnDeleteWaxPreparation, bWire);
            Hook(ref m_CapturePartitionSetLocked, file.OnLockUnit, bWire);
            Hook(ref m_CapturePartitionSetUnLocked, file.OnUnlockUnit, bWire);
            Hook(ref m_CaptureVisibilityChanged, file.OnVisibilityChanged, bWire);
            Hook(ref m_CaptureActivateDesignView, file.OnActivateDesignView, bWire);
            // Every unit adds its handler to one shared capture. Each invocation, which carries a
            // tooth number, therefore calls the handler of every unit.
            foreach (Unit unit in file.Units)
            {
                Hook(ref m_CaptureActivateMarginView, unit.OnActivateUnit, bWire);
                Hook(ref m_CaptureSelectUnit, unit.OnSelectUnit, bWire);
                Hook(ref m_CaptureDeselectUnit, unit.OnDeselectUnit, bWire);
                Hook(ref m_CaptureSelectSurface, unit.OnSelectSurface, bWire);
                Hook(ref m_CaptureDeselectSurface, unit.OnDeselectSurface, bWire);
                Hook(ref m_CapturePlaceAllAnatSurf, unit.OnPlaceAnatatomicalSurf, bWire);
            }
        }

        /// <summary>
        /// Delegate.Combine with a null capture returns the handler itself, and removing the last
        /// handler returns null, so the null checks before each invocation skip an empty capture.
        /// Removing a handler that is not present leaves the capture unchanged. Combine appends, so
        /// handlers run in the order they were hooked.
        /// </summary>
        internal static void Hook<T>(ref T capture, T handler, bool bAdd) where T : Delegate
        {
            capture = (T) (bAdd ? Delegate.Combine(capture, handler) : Delegate.Remove(capture, handler));
        }

        private string MetaFilePath()
        {
            // Depends on m_Framework, which is null after ClearInciseCAD.
            return Path.Combine(m_Framework.DataDirectory, MetaFileName);
        }

        internal string FilePath(string prefix, int nToothNum, string extension)
        {
            // For tooth 14 with GeometryFileExtension, the result is DataDirectory joined with the
            // prefix followed by "14.rbf".
            return Path.Combine(m_Framework.DataDirectory, prefix + nToothNum + extension);
        }

        /// <summary>
        /// The facade holds no case in an implant job, and so no unit.
        /// </summary>
        internal Unit GetUnit(int nToothNum)
        {
            // Find returns the first unit with that number, or null when there is none. Callers
            // treat null as "not this kind of tooth".
            return m_Framework == null ? null : m_Framework.Units.Find(u => u.ToothNumber == nToothNum);
        }

        /// <summary>
        /// Loads the case's surfaces into the kernel, then the work listed in the meta file of an
        /// earlier save. Runs once, on the first suggestion or activation.
        /// </summary>
        private unsafe void LoadFramework()
        {
            FrameworkData df = m_pDF->Data;
            // Loaded is set only at the end. A second call returns here, but an exception midway
            // leaves it false, so the next call starts loading again from the top.
            if (df.Loaded)
                return;

            // Only FullWax surfaces are loaded at the framework level. The wax-up they give is
            // what GeneratePartitionSet and the full-wax-up generators require.
            foreach (Surface surface in m_Framework.Surfaces)
            {
                if (surface.SurfaceType == eSurfaceType.FullWax)
                {
                    df.Load(eElementType.Value.WaxUp, surface.SurfaceFilePath);
                    if (m_CaptureLoadWaxUpSurface != null) m_CaptureLoadWaxUpSurface();
                }
            }
            foreach (Unit unit in m_Framework.Units)
            {
                foreach (Surface surface in unit.Surfaces)
                {
                    // Each unit's surfaces go onto its own kernel tooth through LoadSurface.
                    LoadSurface(df.Tooth(unit.ToothNumber), surface);
                }
            }
            foreach (Neighbour neighbour in m_Framework.Neighbours)
            {
                // Neighbours are only reported through the capture; nothing is loaded into the
                // kernel for them here.
                if (m_CaptureLoadRefTooth != null) m_CaptureLoadRefTooth(neighbour.ToothNumber);
            }
            if (m_Framework.BiteIndex != null)
            {
                df.Load(eElementType.Value.BiteIndex, m_Framework.BiteIndex.SurfaceFilePath);
                if (m_CaptureLoadBiteIndex != null) m_CaptureLoadBiteIndex();
            }

            // Runs after the case's own surfaces, so the saved margin lines and parts are applied
            // to teeth that already hold their preparations.
            if (m_bProcessMetaXML)
            {
                df.Run(eCurrentOperation.ReloadingSavedData, ReloadMetaFile);
            }
            // Set before the post-load capture, so a handler that calls HasLoadCompleted already
            // sees true.
            df.Loaded = true;
            if (m_CapturePostProcessFileLoad != null) m_CapturePostProcessFileLoad();
        }

        private void LoadSurface(ToothData tooth, Surface surface)
        {
            int n = tooth.Number;
            // Surface types with no case here are skipped without a report.
            switch (surface.SurfaceType)
            {
                case eSurfaceType.Preparation:
                    tooth.Load(eElementType.Value.Preparation, surface.SurfaceFilePath);
                    if (m_CaptureLoadBasePreparation != null) m_CaptureLoadBasePreparation(n);
                    break;
                // All three surface types are loaded as the tooth's wax preparation and reported
                // the same way.
                case eSurfaceType.WaxupPreparation:
                case eSurfaceType.WaxPontic:
                case eSurfaceType.WaxupImplantLinkAbutment:
                    tooth.Load(eElementType.Value.WaxPreparation, surface.SurfaceFilePath);
                    if (m_CaptureLoadWaxPreparation != null) m_CaptureLoadWaxPreparation(n);
                    break;
                case eSurfaceType.Ridge:
                    tooth.Load(eElementType.Value.Ridge, surface.SurfaceFilePath);
                    if (m_CaptureLoadRidge != null) m_CaptureLoadRidge(n);
                    break;
                case eSurfaceType.ImplantLink:
                    tooth.Load(eElementType.Value.Platform, surface.SurfaceFilePath);
                    if (m_CaptureLoadPlatform != null) m_CaptureLoadPlatform(n);
                    // The platform's edge is the abutment's primary margin line; only the
                    // secondary one is sketched
                    tooth.Load(eElementType.Value.MarginLine, surface.SurfaceFilePath);
                    // The flag is true here, for the line taken from the platform, and false in
                    // AutoGenerateCustAbutmentSecML.
                    if (m_CaptureCreateMarginLine != null) m_CaptureCreateMarginLine(n, true);
                    break;
            }
        }

        /// <summary>
        /// A meta file that cannot be read is reported as corrupt and the case opens without it.
        /// </summary>
        private unsafe void ReloadMetaFile()
        {
            // Cleared before reading, so a corrupt file is not read again.
            m_bProcessMetaXML = false;
            MetaFile meta;
            try
            {
                // Any exception from the read is reported through m_CaptureExceptionOccurred and
                // the method returns, so nothing from the meta file is applied.
                meta = FileReaderWriter.ReadMetaFile(MetaFilePath());
            }
            catch (Exception)
            {
                if (m_CaptureExceptionOccurred != null) m_CaptureExceptionOccurred(eExceptionReason.eCorruptMetaFile);
                return;
            }

            FrameworkData df = m_pDF->Data;
            string dir = m_Framework.DataDirectory;
            foreach (MetaMarginLine line in meta.MarginLines)
            {
                // The margin process takes an ANSI C string. The path is copied to unmanaged
                // memory and must be freed after the call, because the marshaller does not free
                // it.
                IntPtr path = Marshal.StringToHGlobalAnsi(Path.Combine(dir, line.FilePath));
                m_MarginProcess.LoadMarginLine(line.ToothNumber, (sbyte*) path);
                Marshal.FreeHGlobal(path);
                // Without valid collar info the tooth keeps its span unchanged; IsCollarDefined
                // tests the first span entry against -1.
                if (line.CollarInfo.IsCollarInfoValid)
                {
                    ToothData tooth = df.Tooth(line.ToothNumber);
                    tooth.CollarSpan = new int[] { line.CollarInfo[0], line.CollarInfo[1] };
                    tooth.CollarHeight = line.CollarInfo.Height;
                    tooth.CollarWidth = line.CollarInfo.Width;
                }
            }
            foreach (MetaSurface surface in meta.WaxSurfaces)
            {
                df.Tooth(surface.ToothNumber).Load(eElementType.Value.WaxPreparation, Path.Combine(dir, surface.FilePath));
                if (m_CaptureLoadWaxPreparation != null) m_CaptureLoadWaxPreparation(surface.ToothNumber);
                // A lock saved with the wax surface is applied again through the same call the
                // host uses.
                if (surface.Lock)
                    LockPartitionSetForTooth(surface.ToothNumber);
            }
            foreach (MetaCoping coping in meta.Copings)
            {
                df.Tooth(coping.ToothNumber).Load(eElementType.Value.Coping, Path.Combine(dir, coping.FilePath));
                // m_CaptureLoadCoping is hooked to the case's OnCompleteUnit, so a reloaded coping
                // reaches the same handler as a newly generated one.
                if (m_CaptureLoadCoping != null) m_CaptureLoadCoping(coping.ToothNumber);
            }
            foreach (MetaPontic pontic in meta.Pontics)
            {
                df.Tooth(pontic.ToothNumber).Load(eElementType.Value.Pontic, Path.Combine(dir, pontic.FilePath));
                if (m_CaptureLoadPontic != null) m_CaptureLoadPontic(pontic.ToothNumber);
            }
            foreach (MetaCustomAbutment abutment in meta.CustomAbutments)
            {
                ToothData tooth = df.Tooth(abutment.ToothNumber);
                tooth.Load(eElementType.Value.CustomAbutment, Path.Combine(dir, abutment.FilePath));
                // The offset and reduction that SaveFramework stored with the abutment are
                // restored onto the tooth.
                tooth.VerticalOffset = abutment.VertiCalOffset;
                tooth.Reduction = abutment.ReductionLength;
                if (m_CaptureLoadCustomAbutment != null) m_CaptureLoadCustomAbutment(abutment.ToothNumber);
            }
            foreach (MetaConnector connector in meta.Connectors)
            {
                // A connector is keyed by its two tooth numbers and has no tooth of its own.
                df.LoadConnector(connector.ToothNumberA, connector.ToothNumberB, Path.Combine(dir, connector.FilePath));
                if (m_CaptureLoadConnector != null) m_CaptureLoadConnector(connector.ToothNumberA, connector.ToothNumberB);
            }
        }

        public override unsafe void SetBackGroundColor(uint TopColour, uint BottomColour)
        {
            m_pDF->Data.TopColour = TopColour;
            m_pDF->Data.BottomColour = BottomColour;
        }

        public override bool IsInciseFileWellDefined()
        {
            return m_bFrameworkDefined;
        }

        public override int GetPrepTeethCount()
        {
            // Counts units by type. With units 11 coping, 12 pontic and 13 custom CAD abutment,
            // the result is 2.
            return m_Framework.Units.FindAll(u => IsPrepCopingTooth(u.ToothNumber)).Count;
        }

        public override int GetRefTeethCount()
        {
            return m_Framework.Neighbours.Count;
        }

        public override int GetPonticTeethCount()
        {
            return m_Framework.Units.FindAll(u => IsRidgePonticTooth(u.ToothNumber)).Count;
        }

        public override unsafe float CurrentFrameworkHeight()
        {
            return m_pDF->Data.Height();
        }

        /// <summary>
        /// The margin process on the first prep tooth still to be completed; the design process once
        /// every prep tooth is complete. The case is loaded first, with the work of an earlier save.
        /// </summary>
        public override eISTProcess SuggestProcess(ref int nToothNum)
        {
            // Loading comes first, so reloaded copings have already reached OnCompleteUnit before
            // completeness is read. This can change which tooth, if any, is suggested.
            LoadFramework();
            nToothNum = GetFirstIncompletePrepToothNum();
            // -1 means every prep tooth is complete or there is none. A bridge made only of
            // pontics therefore goes straight to the design process.
            return nToothNum != -1 ? eISTProcess.eSTATE_MARGIN_PROCESS : eISTProcess.eSTATE_DESIGN_PROCESS;
        }

        public override unsafe bool ActivateMarginProcess(int nToothNum)
        {
            // A tooth that is not a prep tooth is refused before anything is loaded.
            if (!IsPrepCopingTooth(nToothNum))
                return false;

            LoadFramework();
            // The host is asked to set up the margin view only once, while the process reports its
            // view as not yet initialised.
            if (!m_MarginProcess.IsViewInitialised() && m_CaptureInitializeMarginView != null)
                m_CaptureInitializeMarginView();
            m_MarginProcess.CheckMarginTempFileExists(nToothNum);
            m_pDF->Data.Activate(eISTProcess.eSTATE_MARGIN_PROCESS, nToothNum);
            if (m_CaptureActivateMarginView != null) m_CaptureActivateMarginView(nToothNum);
            ((CMarginProcess) m_MarginProcess).CompleteSketch();
            return true;
        }

        public override bool IsEachMarginProcessComplete()
        {
            // Units that are not prep teeth count as done, and a case with no units gives true.
            return m_Framework.Units.TrueForAll(u => !IsPrepCopingTooth(u.ToothNumber) || IsMarginProcessComplete(u.ToothNumber));
        }

        /// <summary>
        /// Ridge pontics take a pontic as the design view opens.
        /// </summary>
        public override unsafe bool ActivateDesignProcess()
        {
            LoadFramework();
            if (!m_DesignProcess.IsViewInitialised() && m_CaptureInitializeDesignView != null)
                m_CaptureInitializeDesignView();
            // The design process covers every unit, so -1 is passed instead of a tooth number.
            m_pDF->Data.Activate(eISTProcess.eSTATE_DESIGN_PROCESS, -1);
            foreach (Unit unit in m_Framework.Units)
            {
                // Only plain Pontic units are picked here, although GeneratePontic also accepts
                // the wax-up and anatomical pontic types. A pontic already generated is skipped,
                // so reopening the view does not regenerate it.
                if (unit.Type == eUnitType.Pontic && !IsPonticGenerated(unit.ToothNumber))
                    GeneratePontic(unit.ToothNumber);
            }
            if (m_CaptureActivateDesignView != null) m_CaptureActivateDesignView();
            return true;
        }

        public override unsafe bool ActivateElementProcess(int nToothNum)
        {
            LoadFramework();
            m_pDF->Data.Activate(eISTProcess.eSTATE_ELEMENT_PROCESS, nToothNum);
            return true;
        }

        public override IMarginProcess GetMarginProcess()
        {
            return m_MarginProcess;
        }

        public override IDesignProcess GetDesignProcess()
        {
            return m_DesignProcess;
        }

        public override IElementProcess GetElementProcess()
        {
            return m_ElementProcess;
        }

        /// <summary>
        /// Saves the final framework when there is one, the work so far to the meta file (the
        /// margin lines' temporary files are then done with), and then the return file, which
        /// names the saved framework.
        /// </summary>
        public override unsafe bool SaveFramework()
        {
            FrameworkData df = m_pDF->Data;
            bool bSaved = false;
            // All the save work runs in one operation tagged Saving. The lambda sets bSaved, which
            // is read after Run returns.
            df.Run(eCurrentOperation.Saving, () =>
            {
                // The meta file below is written whatever this returns; only the return file
                // depends on it.
                bSaved = m_DesignProcess.SaveFinalFramework();

                MetaFile meta = new MetaFile();
                ((CMarginProcess) m_MarginProcess).SaveMarginLines(meta);
                // The meta file is built from the kernel's state and stores only file names.
                // ReloadMetaFile joins them with DataDirectory again.
                foreach (ToothData tooth in df.Teeth.Values)
                {
                    if (tooth.Has(eElementType.Value.Coping))
                        meta.Copings.Add(new MetaCoping(Path.GetFileName(tooth.FileOf(eElementType.Value.Coping)), tooth.Number));
                    if (tooth.Has(eElementType.Value.Pontic))
                        meta.Pontics.Add(new MetaPontic(Path.GetFileName(tooth.FileOf(eElementType.Value.Pontic)), tooth.Number));
                    if (tooth.Has(eElementType.Value.CustomAbutment))
                        meta.CustomAbutments.Add(new MetaCustomAbutment(Path.GetFileName(tooth.FileOf(eElementType.Value.CustomAbutment)), tooth.Number, tooth.VerticalOffset, tooth.Reduction));
                    // A wax preparation goes into the meta file only when Module1.IsWaxSurfaceName
                    // accepts its file name; its lock state goes with it.
                    if (tooth.Has(eElementType.Value.WaxPreparation) && Module1.IsWaxSurfaceName(tooth.FileOf(eElementType.Value.WaxPreparation)))
                        meta.WaxSurfaces.Add(new MetaSurface(Path.GetFileName(tooth.FileOf(eElementType.Value.WaxPreparation)), tooth.Number, tooth.PartitionLocked));
                }
                foreach (ConnectorData connector in df.Connectors)
                {
                    meta.Connectors.Add(new MetaConnector(Path.GetFileName(connector.File), connector.A, connector.B));
                }
                FileReaderWriter.WriteMetaFile(MetaFilePath(), meta);
                m_MarginProcess.RemoveAllTempFiles();

                if (bSaved)
                {
                    // Each unit's FilePath is pointed at its geometry file, where one exists,
                    // before the return file naming them is written.
                    new CFilePathManager(m_Framework).SetFilePathForAllUnits();
                    m_Framework.WriteInciseInputFile(m_DesignProcess.IsLastStrengthRatioAdequate());
                }
            });
            // Raised after every save, including one where no final framework was saved.
            if (m_CaptureSaveFramework != null) m_CaptureSaveFramework();
            return bSaved;
        }

        public override unsafe bool SaveCurrentPonticAsCustomPontic(int nToothNum, String stringFullRbfPath)
        {
            ToothData tooth = m_pDF->Data.Tooth(nToothNum);
            // Returns false when the tooth has no pontic to copy.
            if (!tooth.Has(eElementType.Value.Pontic))
                return false;
            tooth.Save(eElementType.Value.Pontic, stringFullRbfPath);
            return true;
        }

        /// <summary>
        /// A prep tooth's margin work is done once it has all its margin lines, or is complete.
        /// </summary>
        public override bool IsMarginProcessComplete(int nToothNum)
        {
            Unit unit = GetUnit(nToothNum);
            // Example: a unit whose status is SinglePrepWithMargin counts as done before it is
            // complete; an unknown tooth number gives false.
            return unit != null && (unit.Details.IsComplete || unit.Details.Status == eUnitStatus.SinglePrepWithMargin
                || unit.Details.Status == eUnitStatus.DualPrepWithDualMargin);
        }

        public override unsafe bool IsFinalFrameworkGenerated()
        {
            return m_pDF->Data.FinalFramework;
        }

        public override unsafe bool IsPartitionWaxupDefined(int nToothNum)
        {
            // Needs both the tooth's wax preparation and the framework-level partition set.
            return m_pDF->Data.Has(nToothNum, eElementType.Value.WaxPreparation) && m_pDF->Data.Has(eElementType.Value.PartitionSet);
        }

        public override unsafe void LockPartitionSetForTooth(int nToothNum)
        {
            m_pDF->Data.Lock(nToothNum, true);
        }

        public override unsafe void UnLockPartitionSetForTooth(int nToothNum)
        {
            m_pDF->Data.Lock(nToothNum, false);
        }

        public override unsafe bool IsPartitionSetLockedForTooth(int nToothNum)
        {
            return m_pDF->Data.Tooth(nToothNum).PartitionLocked;
        }

        public override bool IsPrepCopingTooth(int nToothNum)
        {
            Unit unit = GetUnit(nToothNum);
            // The six prep types, which include the implant link and both custom abutment types.
            return unit != null && (unit.Type == eUnitType.Coping || unit.Type == eUnitType.WaxupCoping
                || unit.Type == eUnitType.AnatomicalCoping || unit.Type == eUnitType.ImplantLinkAbutment
                || unit.Type == eUnitType.CustomWaxAbutment || unit.Type == eUnitType.CustomCADAbutment);
        }

        public override bool IsRidgePonticTooth(int nToothNum)
        {
            Unit unit = GetUnit(nToothNum);
            return unit != null && (unit.Type == eUnitType.Pontic || unit.Type == eUnitType.WaxupPontic
                || unit.Type == eUnitType.AnatomicalPontic);
        }

        public override unsafe bool IsCopingGenerated(int nToothNum)
        {
            return m_pDF->Data.Has(nToothNum, eElementType.Value.Coping);
        }

        public override unsafe bool IsPonticGenerated(int nToothNum)
        {
            return m_pDF->Data.Has(nToothNum, eElementType.Value.Pontic);
        }

        public override unsafe bool IsAnyOuterSurfacePresent()
        {
            return m_pDF->Data.Has(eElementType.Value.OuterSurface);
        }

        public override unsafe void SetVisibility(eDentalElement eElement, bool bVal)
        {
            // Visibility is indexed by the element's enum value. The capture reaches the case's
            // OnVisibilityChanged.
            m_pDF->Data.Visible[(int) eElement] = bVal;
            if (m_CaptureVisibilityChanged != null) m_CaptureVisibilityChanged(eElement, bVal);
        }

        public override unsafe void ShowAbutmentCylinder(bool bVal)
        {
            m_pDF->Data.AbutmentCylinder = bVal;
        }

        public override unsafe void SetElementTransparency(eDentalElement eElement, bool bTransparent)
        {
            m_pDF->Data.Transparent[(int) eElement] = bTransparent;
        }

        public override unsafe bool SetStandardView(ePreDefinedView eSetView)
        {
            m_pDF->Data.View = (int) eSetView;
            return true;
        }

        /// <summary>
        /// Closes the case: its handlers come off, the processes are released and the kernel
        /// forgets it.
        /// </summary>
        public override unsafe void ClearInciseCAD()
        {
            // On the first SetInciseFile no case is held and no processes exist, so unwiring and
            // disposal are skipped.
            if (m_Framework != null)
            {
                WireInciseFile(false);
                m_MarginProcess.Dispose();
                m_DesignProcess.Dispose();
                m_ElementProcess.Dispose();
            }
            m_MarginProcess = null;
            m_DesignProcess = null;
            m_ElementProcess = null;
            // An empty tooth list leaves the kernel without teeth.
            m_pDF->Data.Define("", new int[0]);
            m_Framework = null;
            m_bFrameworkDefined = false;
            m_bProcessMetaXML = false;
        }

        /// <summary>
        /// Splits the tooth's part off the partition set as its wax preparation.
        /// </summary>
        public override unsafe bool ExecutePartitionSet(int nToothNum)
        {
            FrameworkData df = m_pDF->Data;
            if (!df.Has(eElementType.Value.PartitionSet))
                return false;
            // Writes the same file name as GenerateWaxPrepForFullWaxup for that tooth, that is
            // WaxSurfacePrefix, the tooth number and ".rbf".
            df.Run(eCurrentOperation.ExecutingParitionSet, () => df.Tooth(nToothNum).Generate(eElementType.Value.WaxPreparation, FilePath(WaxSurfacePrefix, nToothNum, GeometryFileExtension)));
            if (m_CaptureLoadWaxPreparation != null) m_CaptureLoadWaxPreparation(nToothNum);
            return true;
        }

        public override unsafe bool OffsetUnit(int nToothNum, float fFactor)
        {
            // The reduction is set inside a PerformingReduction operation, and any handler is told
            // of the change afterwards.
            m_pDF->Data.Run(eCurrentOperation.PerformingReduction, () => m_pDF->Data.Tooth(nToothNum).Reduction = fFactor);
            if (m_CaptureChange != null) m_CaptureChange();
            return true;
        }

        public override unsafe float GetReductionOnUnit(int nToothNum)
        {
            return m_pDF->Data.Tooth(nToothNum).Reduction;
        }

        public override unsafe bool IsCollarDefined(int nToothNum)
        {
            // -1 in the first span entry means no collar.
            return m_pDF->Data.Tooth(nToothNum).CollarSpan[0] != -1;
        }

        public override unsafe bool RejectAnatomicalCoreUnit(int nToothNum)
        {
            ToothData tooth = m_pDF->Data.Tooth(nToothNum);
            // The || short-circuits, so when a coping is removed no pontic removal is tried. False
            // means the tooth held neither.
            if (!tooth.Remove(eElementType.Value.Coping) && !tooth.Remove(eElementType.Value.Pontic))
                return false;
            // The centre made with the pontic or abutment goes with it.
            tooth.Remove(eElementType.Value.Centre);
            if (m_CaptureRejectAnatCoreUnit != null) m_CaptureRejectAnatCoreUnit(nToothNum);
            if (m_CaptureChange != null) m_CaptureChange();
            return true;
        }

        public override bool IsAnatomicalTooth(int nToothNum)
        {
            Unit unit = GetUnit(nToothNum);
            return unit != null && (unit.Type == eUnitType.AnatomicalCoping || unit.Type == eUnitType.AnatomicalPontic);
        }

        public override bool HasAnatomicalTooth()
        {
            return m_Framework.Units.Exists(u => IsAnatomicalTooth(u.ToothNumber));
        }

        public override unsafe bool IsAnyAnatomicalSurfacePlaced()
        {
            foreach (ToothData tooth in m_pDF->Data.Teeth.Values)
            {
                // Returns at the first tooth holding an anatomical surface; false when there is
                // none, including when the kernel has no teeth.
                if (tooth.Has(eElementType.Value.AnatomicalSurface))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The next prep tooth after nToothNum, in tooth order and wrapping round, that is not
        /// complete; -1 when there is none.
        /// </summary>
        public override int GetNextIncompletePrepToothNum(int nToothNum)
        {
            // Example: incomplete prep teeth 21, 11 and 13 sort to 11, 13, 21. From 13 the next is
            // 21; from 21 nothing is larger, so it wraps to 11.
            List<Unit> units = m_Framework.Units.FindAll(u => IsPrepCopingTooth(u.ToothNumber) && !u.Details.IsComplete);
            if (units.Count == 0)
                return -1;
            units.Sort(new SortUnitsByToothNumber());
            // Find takes the first unit in sorted order whose number exceeds nToothNum.
            Unit next = units.Find(u => u.ToothNumber > nToothNum);
            return next != null ? next.ToothNumber : units[0].ToothNumber;
        }

        public override int GetFirstIncompletePrepToothNum()
        {
            // Passing -1 returns the first unit in sorted order whose number exceeds -1.
            return GetNextIncompletePrepToothNum(-1);
        }

        public override unsafe bool HasLoadCompleted()
        {
            return m_pDF->Data.Loaded;
        }

        /// <summary>
        /// Cuts the tooth's wax preparation out of the full wax-up.
        /// </summary>
        public override unsafe bool GenerateWaxPrepForFullWaxup(int nToothNum)
        {
            FrameworkData df = m_pDF->Data;
            // A full wax-up must have been loaded from a FullWax surface.
            if (!df.Has(eElementType.Value.WaxUp))
                return false;
            df.Run(eCurrentOperation.Generating, () => df.Tooth(nToothNum).Generate(eElementType.Value.WaxPreparation, FilePath(WaxSurfacePrefix, nToothNum, GeometryFileExtension)));
            if (m_CaptureLoadWaxPreparation != null) m_CaptureLoadWaxPreparation(nToothNum);
            return true;
        }

        public override unsafe bool GeneratePonticTopForFullWaxups(int nToothNum)
        {
            FrameworkData df = m_pDF->Data;
            if (!df.Has(eElementType.Value.WaxUp))
                return false;
            // Makes the same wax preparation file as GenerateWaxPrepForFullWaxup but raises only
            // m_CaptureChange, not the wax preparation load.
            df.Run(eCurrentOperation.Generating, () => df.Tooth(nToothNum).Generate(eElementType.Value.WaxPreparation, FilePath(WaxSurfacePrefix, nToothNum, GeometryFileExtension)));
            if (m_CaptureChange != null) m_CaptureChange();
            return true;
        }

        public override unsafe bool IsPartitionSetDefined()
        {
            return m_pDF->Data.Has(eElementType.Value.PartitionSet);
        }

        /// <summary>
        /// Splits the full wax-up into one part for each unit; the parts are its outer surfaces.
        /// </summary>
        public override unsafe bool GeneratePartitionSet()
        {
            FrameworkData df = m_pDF->Data;
            if (!df.Has(eElementType.Value.WaxUp))
                return false;
            df.Run(eCurrentOperation.GeneratingPartitionSet, () =>
            {
                // Both the partition set and the outer surface are loaded from the wax-up's own
                // file, inside one operation.
                df.Load(eElementType.Value.PartitionSet, df.FileOf(eElementType.Value.WaxUp));
                df.Load(eElementType.Value.OuterSurface, df.FileOf(eElementType.Value.WaxUp));
            });
            if (m_CaptureLoadOuterSurface != null) m_CaptureLoadOuterSurface();
            return true;
        }

        public override unsafe bool GeneratePontic(int nToothNum)
        {
            // Only the three ridge pontic types are accepted.
            if (!IsRidgePonticTooth(nToothNum))
                return false;
            ToothData tooth = m_pDF->Data.Tooth(nToothNum);
            m_pDF->Data.Run(eCurrentOperation.GeneratingPontic, () =>
            {
                // The pontic is made first, then its centre, both inside one GeneratingPontic
                // operation.
                tooth.Generate(eElementType.Value.Pontic, FilePath(PonticPrefix, nToothNum, GeometryFileExtension));
                tooth.Generate(eElementType.Value.Centre, FilePath(COMPrefix, nToothNum, CentreFileExtension));
            });
            // This capture is hooked to OnCompleteUnit.
            if (m_CaptureGeneratePontic != null) m_CaptureGeneratePontic(nToothNum);
            if (m_CaptureChange != null) m_CaptureChange();
            return true;
        }

        public override unsafe void NudgeElement(eDentalElement eElement, eNudgeType eType, float fStep)
        {
            float fOffset;
            // TryGetValue leaves 0 when the element has no entry. A first nudge up by 0.5
            // therefore stores 0.5, and a first nudge down stores -0.5.
            m_pDF->Data.Offsets.TryGetValue((int) eElement, out fOffset);
            m_pDF->Data.Offsets[(int) eElement] = eType == eNudgeType.eUp ? fOffset + fStep : fOffset - fStep;
            if (m_CaptureChange != null) m_CaptureChange();
        }

        public override unsafe void ResetElementPosition(eDentalElement eElement)
        {
            // Removing the entry returns the element to the 0 that NudgeElement starts from.
            m_pDF->Data.Run(eCurrentOperation.ResettingPosition, () => m_pDF->Data.Offsets.Remove((int) eElement));
            if (m_CaptureChange != null) m_CaptureChange();
        }

        public override unsafe bool GenerateCustomWaxAbutment(int nToothNum)
        {
            // Without a margin line the host gets eMarginLineNotPresent and nothing is generated.
            if (!m_pDF->Data.Has(nToothNum, eElementType.Value.MarginLine))
            {
                if (m_CaptureExceptionOccurred != null) m_CaptureExceptionOccurred(eExceptionReason.eMarginLineNotPresent);
                return false;
            }
            ToothData tooth = m_pDF->Data.Tooth(nToothNum);
            m_pDF->Data.Run(eCurrentOperation.Generating, () =>
            {
                tooth.Generate(eElementType.Value.CustomAbutment, FilePath(AbutmentPrefix, nToothNum, GeometryFileExtension));
                tooth.Generate(eElementType.Value.Centre, FilePath(COMPrefix, nToothNum, CentreFileExtension));
            });
            if (m_CaptureGenerateCustomAbutment != null) m_CaptureGenerateCustomAbutment(nToothNum);
            if (m_CaptureChange != null) m_CaptureChange();
            return true;
        }

        public override unsafe bool RejectCustomWaxAbutment(int nToothNum)
        {
            // False when the tooth had no custom abutment to remove.
            if (!m_pDF->Data.Tooth(nToothNum).Remove(eElementType.Value.CustomAbutment))
                return false;
            if (m_CaptureRejectCustomAbutment != null) m_CaptureRejectCustomAbutment(nToothNum);
            if (m_CaptureChange != null) m_CaptureChange();
            return true;
        }

        public override unsafe void SwitchPlatform(int nToothNum, float fReductionLength)
        {
            // Set directly, outside df.Run, and followed by a capture of its own.
            m_pDF->Data.Tooth(nToothNum).Reduction = fReductionLength;
            if (m_CaptureSwitchPlatform != null) m_CaptureSwitchPlatform(nToothNum);
        }

        public override unsafe void SetVerticalOffset(int nToothNum, float fOffset)
        {
            m_pDF->Data.Tooth(nToothNum).VerticalOffset = fOffset;
            if (m_CaptureVerticleOffsetChanged != null) m_CaptureVerticleOffsetChanged(nToothNum);
        }

        public override unsafe void SetEmergenceLength(int nToothNum, float fLength)
        {
            // No capture is raised for this change.
            m_pDF->Data.Tooth(nToothNum).EmergenceLength = fLength;
        }

        /// <summary>
        /// The abutment's secondary margin line is made without sketching.
        /// </summary>
        public override unsafe bool AutoGenerateCustAbutmentSecML(int nToothNum)
        {
            // A tooth that already has a secondary margin line is left alone and false is
            // returned.
            if (m_pDF->Data.Has(nToothNum, eElementType.Value.SecondaryMarginLine))
                return false;
            m_pDF->Data.Tooth(nToothNum).Generate(eElementType.Value.SecondaryMarginLine,
                FilePath(CMarginProcess._MarginPrefix, nToothNum, ".asd"));
            if (m_CaptureCreateMarginLine != null) m_CaptureCreateMarginLine(nToothNum, false);
            return true;
        }

        public override unsafe void SetToolCompensation(int nToothNum, bool bIsToolCompensationOn)
        {
            m_pDF->Data.SetToolCompensation(nToothNum, bIsToolCompensationOn);
        }

        public override unsafe bool IsToolCompensationOn(int nToothNum)
        {
            return m_pDF->Data.Tooth(nToothNum).ToolCompensation;
        }

        public override unsafe void SetToolCompensationPreference(bool bIsToolCompensationOn)
        {
            m_pInciseOptions->Data.ToolCompensation = bIsToolCompensationOn;
            // The preference goes both into the kernel options and into the options file, which is
            // written at once on each call.
            m_InciseOptionsFile.ToolCompensationPreference = bIsToolCompensationOn;
            FileReaderWriter.WriteInciseOptionsFile(m_InciseOptionsFile);
            if (m_CaptureToolCompensationPreference != null) m_CaptureToolCompensationPreference(bIsToolCompensationOn);
        }

        public override unsafe bool IsToolCompensationPreferenceOn()
        {
            return m_pInciseOptions->Data.ToolCompensation;
        }

        public override unsafe void SetMarginLineEdgeThickening(bool bIsEdgeThickeningOn)
        {
            m_pInciseOptions->Data.EdgeThickening = bIsEdgeThickeningOn;
            // Also written straight back to the options file, but no capture is raised for this
            // preference.
            m_InciseOptionsFile.AutoLocalThickeningValue = bIsEdgeThickeningOn;
            FileReaderWriter.WriteInciseOptionsFile(m_InciseOptionsFile);
        }

        public override unsafe bool IsMarginLineEdgeThickeningOn()
        {
            return m_pInciseOptions->Data.EdgeThickening;
        }

        public override unsafe void SetEmergenceProfileRadiusPreference(bool bIsEmeProfRadOn)
        {
            m_pInciseOptions->Data.EmergenceProfileRadius = bIsEmeProfRadOn;
            m_InciseOptionsFile.CollarSmoothingParameters.IsActive = bIsEmeProfRadOn;
            FileReaderWriter.WriteInciseOptionsFile(m_InciseOptionsFile);
            if (m_CaptureEmergenceProfRadPreferenceChanged != null) m_CaptureEmergenceProfRadPreferenceChanged(bIsEmeProfRadOn);
        }

        public override unsafe bool IsEmergenceProfileRadiusPreferenceOn()
        {
            return m_pInciseOptions->Data.EmergenceProfileRadius;
        }

        /// <summary>
        /// Selecting a preparation, wax preparation or ridge selects that surface of the unit;
        /// any other element selects the unit.
        /// </summary>
        internal void FireOnSelection(eDentalElement eElement, int nToothNum, bool bSelect)
        {
            Unit unit = GetUnit(nToothNum);
            // An unknown tooth number raises nothing.
            if (unit == null)
                return;
            // Only these three elements map to a surface type; anything else gives Invalid and is
            // reported as a whole-unit selection.
            eSurfaceType surface = eElement == eDentalElement.Preparation ? eSurfaceType.Preparation
                : eElement == eDentalElement.WaxPreparation ? eSurfaceType.WaxupPreparation
                : eElement == eDentalElement.Ridge ? eSurfaceType.Ridge : eSurfaceType.Invalid;
            if (surface == eSurfaceType.Invalid)
            {
                if (bSelect && m_CaptureSelectUnit != null) m_CaptureSelectUnit(nToothNum, unit.Type);
                if (!bSelect && m_CaptureDeselectUnit != null) m_CaptureDeselectUnit(nToothNum, unit.Type);
            }
            else
            {
                if (bSelect && m_CaptureSelectSurface != null) m_CaptureSelectSurface(nToothNum, surface);
                if (!bSelect && m_CaptureDeselectSurface != null) m_CaptureDeselectSurface(nToothNum, surface);
            }
        }

        // The design steps that the single unit and the bridge design processes share

        /// <summary>
        /// A final framework needs every unit complete; otherwise eMissingElements is reported.
        /// </summary>
        internal bool AreAllUnitsComplete()
        {
            // A case with no units counts as complete.
            if (m_Framework.Units.TrueForAll(u => u.Details.IsComplete))
                return true;
            if (m_CaptureExceptionOccurred != null) m_CaptureExceptionOccurred(eExceptionReason.eMissingElements);
            return false;
        }

        internal bool GenerateFinalFramework(FrameworkData df)
        {
            // The flag is set inside a GeneratingFinalFramework operation, and the method reports
            // success in every case.
            df.Run(eCurrentOperation.GeneratingFinalFramework, () => df.FinalFramework = true);
            if (m_CaptureGenerateFinalFramework != null) m_CaptureGenerateFinalFramework();
            if (m_CaptureChange != null) m_CaptureChange();
            return true;
        }

        internal bool RevertFinalFramework(FrameworkData df)
        {
            // Returns false without raising anything when no final framework exists.
            if (!df.FinalFramework)
                return false;
            df.FinalFramework = false;
            if (m_CaptureRejectFinalFramework != null) m_CaptureRejectFinalFramework();
            if (m_CaptureChange != null) m_CaptureChange();
            return true;
        }

        internal bool SelectEntity(DesignData design, eDentalElement entityType, int nToothNum)
        {
            // The -1 passed last means no second tooth is selected.
            design.Select((int) entityType, nToothNum, -1);
            FireOnSelection(entityType, nToothNum, true);
            return true;
        }

        internal void DeselectEntity(DesignData design)
        {
            // A connector is reported with both its tooth numbers; -1 means nothing was selected,
            // so nothing is reported.
            if (design.SelectedElement == (int) eDentalElement.Connector)
            {
                if (m_CaptureDeselectConnector != null) m_CaptureDeselectConnector(design.SelectedTooth, design.SelectedToothB);
            }
            else if (design.SelectedElement != -1)
            {
                FireOnSelection((eDentalElement) design.SelectedElement, design.SelectedTooth, false);
            }
            // The stored selection is cleared whether or not anything was reported.
            design.Select(-1, -1, -1);
        }

        /// <summary>
        /// Each anatomical unit takes its surface from the anatomical library.
        /// </summary>
        internal void PlaceAllAnatomicalSurfaces(FrameworkData df)
        {
            df.Run(eCurrentOperation.PlacingAnatomicals, () =>
            {
                foreach (Unit unit in m_Framework.Units)
                {
                    // Every anatomical unit loads its surface from the same library path.
                    if (IsAnatomicalTooth(unit.ToothNumber))
                        df.Tooth(unit.ToothNumber).Load(eElementType.Value.AnatomicalSurface, m_Framework.AnatomicalLibraryPath);
                }
            });
            if (m_CapturePlaceAllAnatSurf != null) m_CapturePlaceAllAnatSurf();
            if (m_CaptureChange != null) m_CaptureChange();
        }

        // Reports that reach the facade through Module1's observer functions

        public void FireOnChangeUndoStack()
        {
            if (m_CaptureChangeUndoStack != null) m_CaptureChangeUndoStack();
        }

        public void FireOnChangeRedoStack()
        {
            if (m_CaptureChangeRedoStack != null) m_CaptureChangeRedoStack();
        }

        public void FireOnPartitionSetLocked(int nToothNum)
        {
            if (m_CapturePartitionSetLocked != null) m_CapturePartitionSetLocked(nToothNum);
        }

        public void FireOnPartitionSetUnLocked(int nToothNum)
        {
            if (m_CapturePartitionSetUnLocked != null) m_CapturePartitionSetUnLocked(nToothNum);
        }

        /// <summary>
        /// The kernel changed the tooth's margin line: it is shown again and the case is changed.
        /// </summary>
        public void RegenerateMarginLines(int nToothNum)
        {
            // Reported as a margin line load, followed by a general change.
            if (m_CaptureLoadMarginLine != null) m_CaptureLoadMarginLine(nToothNum);
            if (m_CaptureChange != null) m_CaptureChange();
        }

        public void FireOnToolCompensationStateChanged(int nToothNum, bool bIsToolCompensationOn)
        {
            if (m_CaptureToolCompensationState != null) m_CaptureToolCompensationState(nToothNum, bIsToolCompensationOn);
        }

        public void FireOnEmergenceProfRadStateStateChanged(int nToothNum, bool bIsActive)
        {
            if (m_CaptureEmergenceProfRadStateStateChanged != null) m_CaptureEmergenceProfRadStateStateChanged(nToothNum, bIsActive);
        }
    }
}
