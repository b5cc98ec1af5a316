/*
 * Turns the tooth-by-tooth layout chosen in a framework definition view into the framework's
 * stored units and scan units, as the save step of the create-framework stage. Save reads the
 * view's configuration and walks every tooth slot in order. For each slot, AddNewUnit either keeps
 * the existing unit for that tooth or builds a new one, and CreateScanUnits gives the new one its
 * scan units. The resulting list replaces m_framework's unit list, and units, scan units and
 * framework details are then written through FrameworkDALC. The order matters: AddNewUnit must run
 * while m_framework still holds the previous unit list, because that list is how it recognises
 * unchanged teeth. The implant-bridge helpers add or remove a second scan unit on a unit, and the
 * stage overrides report no previous stage and an always-available next stage.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using Incise.FrameworkConfiguration;
using Incise.LabClient.Common;
using Incise.LabClient.Data;
using Meltazo.Incise.InciseUI;


namespace Incise.LabClient.API
{
    /// <summary>
    /// Description of CreateFrameworkMgr.
    /// </summary>
    public partial class CreateFrameworkMgr : FrameworkMgr
    {

        #region Members

        /// <summary>
        /// Gate for Save. The constructor sets it to true, and only the write-only
        /// SaveToBePerformed property can clear it; while it is false Save does nothing and returns
        /// false.
        /// </summary>
        private bool m_saveToBePerformed;
        /// <summary>
        /// View created by the constructor and kept for the manager's lifetime. Save and AddNewUnit
        /// read their configuration from this same instance, so edits must be made in the view
        /// returned by FrameworkDefinitionControl to reach storage.
        /// </summary>
        private Meltazo.Incise.InciseUI.DefineFrameworkView m_gcpDefinitionControl;
        #endregion // Members

        #region Events
        public event System.EventHandler ErrorOccured;
        #endregion // Events

        #region Constructors
        /// <summary>
        /// The base constructor receives the framework first; this constructor then builds the
        /// definition view and enables saving.
        /// </summary>
        public CreateFrameworkMgr(Incise.LabClient.Common.Framework framework)
            : base(framework)
        {
            try
            {
                // If creating the view throws, the handler below disposes the already constructed
                // base part before letting the exception out, so a failed construction leaves
                // nothing for the caller to dispose.
                m_gcpDefinitionControl = new Meltazo.Incise.InciseUI.DefineFrameworkView();
                m_saveToBePerformed = true;
            }
            catch
            {
                // Calls the base Dispose with true because the caller never receives a reference
                // to this object when the constructor throws, so it could not dispose it later.
                base.Dispose(true);
                throw;
            } // try-catch
           
        } // CreateFrameworkMgr

        #endregion Constructors
        #region Properties Definition
        /// <summary>
        /// Returns the same view instance every time; callers show or edit it, and Save later reads
        /// the configuration back from it.
        /// </summary>
        public Meltazo.Incise.InciseUI.DefineFrameworkView FrameworkDefinitionControl
        {
            get { return m_gcpDefinitionControl; }
        }

        /// <summary>
        /// Write-only. Setting false makes later Save calls skip every deletion and write; setting
        /// true again restores normal saving.
        /// </summary>
        public bool SaveToBePerformed
        {
            set { m_saveToBePerformed = value; }
        }

        #endregion // Properties Definition

        #region Functions

        /// <summary>
        /// Rebuilds the framework's stored definition from the view. Stored units and scan units
        /// are deleted first. Units are then rebuilt per tooth (reusing unchanged ones), and
        /// framework-wide settings are copied. Finally every unit, every scan unit and the
        /// framework details are written in that order. ForceSynchSave is not read here.
        /// </summary>
        public override bool Save(bool ForceSynchSave)
        {
            try
            {
                // When the flag is false, control goes straight to the final return false, and no
                // file or record is touched.
                if (m_saveToBePerformed)
                {
                    // Check if major changes have been done
                    if (FrameworkRedesignRequired)
                    {
                        // The two file deletions happen only when the redesign flag from the base
                        // class is true. When it is false, files tied to the framework are left in
                        // place, and only the unit and scan-unit records below are rebuilt.
                        DeleteFrameworkCADFiles();
                        DeleteInputFile();
                    } // if

                    // remove all old defintion of units and scan unit lists
                    FrameworkDALC.DeleteFrameworkUnits(m_framework);
                    // These calls clear stored records only; the in-memory
                    // m_framework.FrameWorkUnitList still holds the previous units at this point,
                    // and AddNewUnit depends on that.
                    FrameworkDALC.DeleteFrameworkScanUnits(m_framework);

                    Incise.FrameworkConfiguration.FrameworkConfiguration objNativeToothConfiguration;

                    // The configuration carries one unit type per tooth slot plus the framework
                    // type, cement space, thickness and material copied further down.
                    objNativeToothConfiguration = m_gcpDefinitionControl.GetConfiguration();
                    // Collects the units that will form the new framework: reused existing units
                    // and freshly built ones, in tooth order.
                    List<FrameworkUnit> gcpNewUnits = new List<FrameworkUnit>();

                    // Add tooth configuration to add new units and scan units
                    int iNewToothConfigurIndex = 0;
                    
                    // Runs exactly TOOTH_COUNT times in ascending index order, so gcpNewUnits ends
                    // up ordered by tooth id. Slots whose type is NoUnit or NotDefined add
                    // nothing, so the list can be shorter than TOOTH_COUNT or even empty.
                    while (iNewToothConfigurIndex < Incise.FrameworkConfiguration.FrameworkConfiguration.TOOTH_COUNT)       // Loop for each tooth
                    {
                        // GetToothUnit is indexed from 0, matching the loop counter.
                        UnitTypeDescriptor CurrentToothUnit = objNativeToothConfiguration.GetToothUnit(iNewToothConfigurIndex);
                        // Tooth ids stored on units are 1-based while the configuration index is
                        // 0-based: index 0 becomes tooth id 1, and index 7 becomes tooth id 8.
                        // AddNewUnit compares this same 1-based id with ToothId on the existing
                        // units.
                        int toothType = iNewToothConfigurIndex + 1;
                        // Only the unit type from the descriptor is passed on; AddNewUnit decides
                        // whether a unit for this tooth is kept, replaced or skipped.
                        AddNewUnit(gcpNewUnits, toothType, CurrentToothUnit.UnitType);

                        iNewToothConfigurIndex = iNewToothConfigurIndex + 1;
                    }               // while

                    // Must come after the loop. If the new list were assigned first, AddNewUnit
                    // would search the list it is still filling, would never find an earlier unit
                    // for the current tooth, and would rebuild every unit from scratch.
                    m_framework.FrameWorkUnitList = gcpNewUnits;

                    // Called only once the new unit list is in place, so it works from the rebuilt
                    // units rather than the previous ones.
                    m_framework.AssignToothNumberString();

                    // This is the parameterless overload, not the per-unit CreateScanUnits further
                    // down; m_framework.ScanUnits is read only after this call, when scan units
                    // are persisted.
                    CreateScanUnits();
               

                    // The framework-wide values are copied onto m_framework here and reach storage
                    // only through UpdateFrameworkDetails at the end of this block.
                    m_framework.Type = objNativeToothConfiguration.FrameworkType;
                    m_framework.CementSpace = objNativeToothConfiguration.CementSpace;
                    m_framework.Thickness = objNativeToothConfiguration.Thickness;
                    m_framework.Material = objNativeToothConfiguration.MaterialType;

                    // Every unit in the new list is written, including reused ones, because
                    // DeleteFrameworkUnits above removed the stored rows. Reused units keep the
                    // scan units they already had; new units carry the ones CreateScanUnits gave
                    // them.
                    int iCountToothConfig = gcpNewUnits.Count;
                    int iCurrToothConfigIndex = 0;
                    // repopulate the information
                    
                    while (iCurrToothConfigIndex < iCountToothConfig)        // Save each Unit component Data.
                    {

                        // The count was taken once before the loop, which is sound because
                        // gcpNewUnits is not changed while units are written.
                        FrameworkDALC.CreateFrameworkUnit(gcpNewUnits[iCurrToothConfigIndex]);
                        iCurrToothConfigIndex = iCurrToothConfigIndex + 1;
                    }

                    // Scan units are persisted from m_framework.ScanUnits, not from each unit's
                    // own ScanUnits list.
                    int iCountScanUnits = m_framework.ScanUnits.Count;
                    int iCurrScanUnitIndex = 0;
                    while (iCurrScanUnitIndex < iCountScanUnits)                      // Saving Scan Unit Data.
                    {                                                                           
                        // Each scan unit is written separately. An exception here leaves the
                        // earlier writes in place and is handled by the catch below.
                        FrameworkDALC.CreateFrameworkScanUnit(m_framework.ScanUnits[iCurrScanUnitIndex]);
                        iCurrScanUnitIndex = iCurrScanUnitIndex + 1;
                    }

                    // Framework details are written last, after every unit and scan unit row.
                    FrameworkDALC.UpdateFrameworkDetails(m_framework);

                }
            }
            catch (Exception exc)
            {
                // The exception is logged first and then thrown again, so the caller still sees
                // the failure.
                LogError(exc);
                throw exc;
            } // try-catch
            // Returns false both after a full save and when saving is skipped. A failure is
            // reported only through the rethrown exception, never through the return value.
            return false;
        } //Save

        /// <summary>
        /// Performs no work and reports false.
        /// </summary>
        public override bool DestroyStageData()
        {
            // Not used
            return false;
        }
        /// <summary>
        /// Has an empty body, so nothing is reloaded in this stage.
        /// </summary>
        public override void RefreshStageData()
        {
            // Not used
        }
        /// <summary>
        /// This stage never offers a previous stage.
        /// </summary>
        public override bool GetPrevStageAvailability()
        {
            return false;
        }

        /// <summary>
        /// The next stage is always reported as available, regardless of what has been saved.
        /// </summary>
        public override bool GetNextStageAvailability()
        {
            return true;
        }

        #endregion // Functions

        #region Utility Functions

        /// <summary>
        /// Rebuilds one unit's scan units from its unit type. The list is cleared first, so calling
        /// this twice does not duplicate entries. Depending on the type the unit ends up with zero,
        /// one or two scan units, all tagged with the unit's FrameworkUnitId and the tooth number
        /// looked up from its ToothId. For example, a Coping on tooth 5 gets a Full and an
        /// OpOcclusalAntagonist scan unit for tooth 5.
        /// </summary>
        private void CreateScanUnits(FrameworkUnit gcpUnit)
        {
                // Create tooth's scan units according to its unit pefinition
                gcpUnit.ScanUnits.Clear();

                // The tooth number is looked up once and shared by every scan unit added below.
                ToothNumber gcpToothType = ToothNumber.GetToothNumber(gcpUnit.ToothId);
                // Switches on the integer value of the unit type, so each case label is the cast
                // enum member. Any value without a case falls to default and leaves the list
                // empty.
                switch ((int)gcpUnit.UnitType)
                {
                    // These three types share the same result: a single Full scan unit.
                    case (int)Incise.FrameworkConfiguration.UnitType.FullCrown:
                    case (int)Incise.FrameworkConfiguration.UnitType.GCPMetalCeramicComplete:
                    case (int)Incise.FrameworkConfiguration.UnitType.Pontic:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType, 
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Full));
                        break;

                    // Coping is one of the types with two scan units, added as Full first, then
                    // OpOcclusalAntagonist.
                    case (int)Incise.FrameworkConfiguration.UnitType.Coping:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Full));
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.OpOcclusalAntagonist));
                        break;

                    // These three types share a single LabialSurface scan unit.
                    case (int)Incise.FrameworkConfiguration.UnitType.Full3QuartersCutteralEdge:
                    case (int)Incise.FrameworkConfiguration.UnitType.GCPMetalCeramicLabialSurface:
                    case (int)Incise.FrameworkConfiguration.UnitType.GCPResin:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.LabialSurface));
                        break;

                    // Here the antagonist scan unit is added before LabialSurface, so the list
                    // order differs from the Coping case above.
                    case (int)Incise.FrameworkConfiguration.UnitType.Full3QuartersLingualEdge:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.LabialSurfaceAntagonist));
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.LabialSurface));
                        break;

                    // A connector gets one scan unit of its own connector kind.
                    case (int)Incise.FrameworkConfiguration.UnitType.FrameworkConnector:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.FrameworkConnector));
                        break;

                    // NotDefined gives no scan units. AddNewUnit never passes this type, but a
                    // direct call would leave the list cleared and empty.
                    case (int)Incise.FrameworkConfiguration.UnitType.NotDefined:
                        break;

                    // These three types share a single Cutback scan unit.
                    case (int)Incise.FrameworkConfiguration.UnitType.FullCutback:
                    case (int)Incise.FrameworkConfiguration.UnitType.GCPMetalCeramicCutback:
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Cutback));
                        break;

                    // Two scan units: Cutback, then CutbackAntagonist.
                    case (int)Incise.FrameworkConfiguration.UnitType.FullCutbackAntagonist:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Cutback));
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackAntagonist));
                        break;

                    // Two scan units, the labial-surface one first and the occlusal antagonist
                    // second.
                    case (int)Incise.FrameworkConfiguration.UnitType.GCPMetalCeramicOpOcclusalLabialSurface:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MesialOpLabialSurface));
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MesialOpOcclusalAntagonist));
                        break;

                    // EmptySpots leaves the unit with no scan units.
                    case (int)Incise.FrameworkConfiguration.UnitType.EmptySpots:
                        break;

                    // From here on, every implant-bridge type except ImplantBridgePicRetainer maps
                    // to exactly one scan unit. That single entry is what
                    // CreateImplantBridgeScanUnits requires before it adds a second one.
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePicDistMesRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.RetainerPIC));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePicMesialRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.RetainerPICM));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePicMesialDistalRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.RetainerPICMD));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeDistalRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.RetainerD));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMesialDistalRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.RetainerMD));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMesialLingualRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.RetainerML));
                        break;

                    // ImplantBridgePicRetainer gets no scan units here, and
                    // CreateImplantBridgeScanUnits has no case for it either, so it stays empty.
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePicRetainer:
                        break;

                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic1stPonticRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic1stPontic));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic2ndPonticRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic2ndPontic));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarPontic));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarPontic));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic1stCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic1stCutback));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic2ndCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic2ndCutback));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarCutback));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarCutback));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic1st3Quarters:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic1st3Quarters));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic2nd3Quarters:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic2nd3Quarters));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolar3Quarters:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolar3Quarters));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolar3Quarters:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Molar3Quarters));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic1stComplete:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic1stComplete));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic2ndComplete:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic2ndComplete));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarComplete:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarComplete));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarComplete:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarComplete));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic1stLabial3QuartersRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic1stLabial3Quarters));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic2ndLabial3QuartersRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic2ndLabial3Quarters));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarLabial3QuartersRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarLabial3Quarters));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarLabial3QuartersRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarLabial3Quarters));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarPinRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarPinRetainer));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarPinRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarPinRetainer));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic1stLabial3QuartersCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic1stLabial3QuartersCutback));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic2ndLabial3QuartersCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic2ndLabial3QuartersCutback));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarLabial3QuartersCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarLabial3QuartersCutback));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarLabial3QuartersCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarLabial3QuartersCutback));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic1stPinRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic1stPinRetainer));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic2ndPinRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Pic2ndPinRetainer));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCaninePonticRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CaninePontic));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCanine3Quarters:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.Canine3Quarters));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCanineComplete:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CanineComplete));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCanineCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CanineCutback));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCanineLabial3QuartersRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CanineLabial3Quarters));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCanineLabial3QuartersCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CanineLabial3QuartersCutback));
                        break;

                    // Any unlisted type, such as a value added to the enum later, leaves the
                    // cleared list empty.
                    default:
                        break;
                } // switch
        } // CreateScanUnits

        /// <summary>
        /// Adds a second scan unit to an implant-bridge unit, chosen by its unit type. The Count ==
        /// 1 guard means it acts only on a unit holding exactly the single scan unit
        /// CreateScanUnits gives these types. After one call the count is 2, so a repeat call adds
        /// nothing. For example, ImplantBridgeMolarRetainer starts with MolarPontic and gains
        /// MolarPonticPM.
        /// </summary>
        private void CreateImplantBridgeScanUnits(FrameworkUnit gcpUnit)
        {
            //add the additional scan units for an implant bridge
            //i.e. those marked as IsBridgePin
            if (gcpUnit.ScanUnits.Count == 1)
            {
                // Uses the same tooth-number lookup as CreateScanUnits, so both scan units refer
                // to the same tooth.
                ToothNumber gcpToothType = ToothNumber.GetToothNumber(gcpUnit.ToothId);
                // There is no default case. A unit type without a case here, such as FullCrown
                // with its single Full scan unit, passes through with nothing added.
                switch ((int)gcpUnit.UnitType)
                {
                    // For the six retainer types the second scan unit is the matching Cutback
                    // kind, for example ImplantBridgeDistalRetainer gains CutbackD beside its
                    // RetainerD.
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePicDistMesRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackPIC));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePicMesialRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackPICM));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePicMesialDistalRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackPICMD));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeDistalRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackD));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMesialDistalRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackMD));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMesialLingualRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackML));
                        break;
                    // Pontic retainers gain the matching pontic pin kind; for example, the
                    // first-pontic retainer pairs Pic1stPontic with PicPonticPIC1.
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic1stPonticRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PicPonticPIC1));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic2ndPonticRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PicPonticPIC2));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarPonticPM));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarPonticPM));
                        break;
                    // The cutback types gain a pin kind; for example, ImplantBridgePic1stCutback
                    // pairs Pic1stCutback with CutbackPIC1_Pin.
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic1stCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackPIC1_Pin));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic2ndCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackPIC2_Pin));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarPonticPM_Pin));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarPonticPM_Pin));
                        break;
                    // The three-quarter types gain the matching BL kind; for example,
                    // ImplantBridgeMolar3Quarters pairs Molar3Quarters with MolarBL.
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic1st3Quarters:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PicPonticPIC1BL));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic2nd3Quarters:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PicPonticPIC2BL));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolar3Quarters:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarBL));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolar3Quarters:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarBL));
                        break;
                    // The complete types gain the matching F kind; for example,
                    // ImplantBridgeMolarComplete pairs MolarComplete with MolarF.
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic1stComplete:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PicPonticPIC1F));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic2ndComplete:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PicPonticPIC2F));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarComplete:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarF));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarComplete:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarF));
                        break;
                    //Labial 3/4 sets
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic1stLabial3QuartersRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PicPonticPIC1L));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePontic2ndLabial3QuartersRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PicPonticPIC2L));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarLabial3QuartersRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarPonticPM_BL));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarLabial3QuartersRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarPonticPM_BL));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarPinRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarPin));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarPinRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarPin));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic1stLabial3QuartersCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackPIC1_BL));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic2ndLabial3QuartersCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackPIC2_BL));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePreMolarLabial3QuartersCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.PreMolarPonticPM_BLPin));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeMolarLabial3QuartersCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.MolarPonticPM_BLPin));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic1stPinRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackPIC1_PinRetainer));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgePic2ndPinRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CutbackPIC2_PinRetainer));
                        break;
                    // The canine types follow the same one-to-one pairing with their own pin, BL
                    // and F kinds.
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCaninePonticRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CaninePonticPin));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCanine3Quarters:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CanineBL));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCanineComplete:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CanineF));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCanineCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CanineCutback_Pin));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCanineLabial3QuartersRetainer:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CaninePontic_BL));
                        break;
                    case (int)Incise.FrameworkConfiguration.UnitType.ImplantBridgeCanineLabial3QuartersCutback:
                        gcpUnit.ScanUnits.Add(new ScanUnit(gcpUnit.FrameworkUnitId, gcpToothType,
                            Incise.LabClient.Common.ScanUnit.ScanUnitType.CaninePontic_BLPin));
                        break;
                }

            }
        }

        /// <summary>
        /// Strips every scan unit flagged IsBridgePin from a unit while keeping the others in their
        /// original order, undoing what CreateImplantBridgeScanUnits adds.
        /// </summary>
        private void RemoveImplantBridgeScanUnits(FrameworkUnit gcpUnit)
        {
            //remove the additional scan units for an implant bridge
            //i.e. those marked as IsBridgePin
            int iCount = gcpUnit.ScanUnits.Count;
            // A unit with exactly one scan unit is left alone even if that entry is flagged. With
            // zero scan units the guard passes, but the loop does not run.
            if (iCount != 1)
            {
                // iCount stands in for the list's current Count and is lowered on each removal, so
                // the loop never reads past the shrinking list.
                for (int i = 0; i < iCount; i++)
                {
                    // IsBridgePin is read from each scan unit; the unit type plays no part in what
                    // is removed.
                    if (gcpUnit.ScanUnits[i].IsBridgePin)
                    {
                        // RemoveAt shifts every later entry down one slot. Trace for [Full, PinA,
                        // PinB]: at i=1 PinA is removed, giving [Full, PinB] with i back to 0 and
                        // iCount 2. Next i=1 removes PinB, leaving [Full] with iCount 1, and the
                        // loop ends.
                        gcpUnit.ScanUnits.RemoveAt(i);
                        // Steps back so the entry that moved into slot i is examined on the next
                        // pass instead of being skipped.
                        i--;
                        iCount--;
                    }
                }
            }
        }

        /// <summary>
        /// Adds the unit for one tooth to gcpNewUnits. ToothIndex is the 1-based tooth id. An
        /// existing unit for that tooth with the same type is reused as is. A changed type or a
        /// tooth with no unit yet gets a fresh unit with new scan units. NoUnit and NotDefined add
        /// nothing.
        /// </summary>
        private void AddNewUnit(List<FrameworkUnit> gcpNewUnits, int ToothIndex, Incise.FrameworkConfiguration.UnitType Type)
        {
            // For NoUnit or NotDefined the tooth simply drops out: its previous unit, if any, is
            // not carried into the new list, and its stored row was already removed by
            // DeleteFrameworkUnits in Save.
            if (Incise.FrameworkConfiguration.UnitType.NoUnit != Type &&
                Incise.FrameworkConfiguration.UnitType.NotDefined != Type)
            {
                m_gcpDefinitionControl.GetConfiguration();
                // Built before the lookup on purpose; if an unchanged existing unit is found, this
                // object is never used.
                FrameworkUnit Unit = new FrameworkUnit(m_framework.FrameworkId, ToothIndex, Type);

                // check if tooth definition has been changed
                FrameworkUnit gcpExistingUnit = null;
                // The loop condition stops at the first unit whose ToothId matches, so if the old
                // list held two units for one tooth, only the earlier one is compared and possibly
                // reused.
                for (int i = 0; (null == gcpExistingUnit) && (i < m_framework.FrameWorkUnitList.Count); i++)
                {
                    FrameworkUnit gcpUnit = m_framework.FrameWorkUnitList[i];
                    // The comparison is against the 1-based tooth id passed in by Save.
                    if (gcpUnit.ToothId == ToothIndex)
                    {
                        gcpExistingUnit = gcpUnit;
                    }
                } // loop i

                // Reuse requires both the same tooth and the same unit type. A type change on a
                // tooth, say Pontic to Coping, takes the first branch and builds a fresh unit.
                if (null == gcpExistingUnit || gcpExistingUnit.UnitType != Type)
                {
                    if (null != gcpExistingUnit)
                    {
                        // The replaced unit's stored record is deleted individually here, in
                        // addition to the bulk deletion Save performed earlier.
                        FrameworkDALC.DeleteFrameworkUnit(gcpExistingUnit);
                    }

                    // Only new units get scan units built here, and only through the per-unit
                    // CreateScanUnits; implant-bridge extras from CreateImplantBridgeScanUnits are
                    // not added on this path.
                    CreateScanUnits(Unit);
                    gcpNewUnits.Add(Unit);
                }
                else
                {
                    // The existing object goes into the new list unchanged, keeping its
                    // FrameworkUnitId, its scan units and any other state it carried.
                    gcpNewUnits.Add(gcpExistingUnit);
                }
            }
        } // AddNewUnit
        
        /// <summary>
        /// Returns true for every unit type except FrameworkConnector, NotDefined and NoUnit; for
        /// example, Pontic yields true and FrameworkConnector yields false.
        /// </summary>
        private bool IsMajorUnitType(Incise.FrameworkConfiguration.UnitType Type)
        {
            return Incise.FrameworkConfiguration.UnitType.FrameworkConnector != Type &&
            Incise.FrameworkConfiguration.UnitType.NotDefined != Type &&
            Incise.FrameworkConfiguration.UnitType.NoUnit != Type;
        }

        #endregion // Utility Functions
    } // CreateFrameworkMgr
} // namespace Incise.LabClient.API
