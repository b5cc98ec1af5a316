/*
 * Builds the CAD designer's window around an IProcessHelper. The constructor opens the case and
 * obtains the helper. It then wraps each button or check box in a Gate and subscribes the gate to
 * the helper's matching ControlProps event, and logs the helper's status events in a list. Only
 * after that does it load the mixed interface and activate a process, so any events those raise
 * find their controls. Click handlers resolve their target when clicked, through IsRib, Cad, Rib,
 * ActiveProcess and Tooth, so they follow the current job type, active process and unit. Every
 * user action runs through Run, which lists a failure instead of letting it escape.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DordeVio.Helper;
using DordeVio.Mixed;
using DordeVio.Model;

namespace DordeVio
{
    /// <summary>
    /// The CAD designer's window: the 3D view the helper draws into, one button or check box for
    /// each control the helper's events gate, and the helper's status events in a list.
    /// </summary>
    public class DesignerForm : Form
    {
        /// <summary>
        /// Helper for the opened case, set once in the constructor after the case is opened.
        /// </summary>
        private readonly IProcessHelper m_helper;
        private readonly PictureBox m_view = new PictureBox { Dock = DockStyle.Fill };
        private readonly ListBox m_status = new ListBox { Dock = DockStyle.Bottom, Height = 160 };
        /// <summary>
        /// Scrolls vertically because every tool control stacks top-down with no wrapping.
        /// </summary>
        private readonly FlowLayoutPanel m_tools = new FlowLayoutPanel { Dock = DockStyle.Left, Width = 220, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
        /// <summary>
        /// Visibility check boxes keyed by element; AddToggle(element, text) fills it and the
        /// UnitVisibilityChanged handler reads it.
        /// </summary>
        private readonly Dictionary<eDentalElement, CheckBox> m_toggles = new Dictionary<eDentalElement, CheckBox>();

        /// <summary>
        /// Opens the case through the helper that its file type calls for and starts the process
        /// the facade suggests.
        /// </summary>
        public DesignerForm(string strXMLPath)
        {
            Text = "DordeVio CAD - " + strXMLPath;
            Size = new Size(1024, 768);
            // The last control added is docked first: the tools take the full height.
            Controls.Add(m_view);
            Controls.Add(m_status);
            Controls.Add(m_tools);

            // The helper is fetched only after this static call has opened the path.
            IProcessHelper.ProcessDordeVio(strXMLPath);
            m_helper = IProcessHelper.GetProcessHelper();
            // The PictureBox becomes the helper's parent control.
            m_helper.ParentControl = m_view;

            // Each such line creates a control, has Gate hide it, and subscribes the gate to the
            // matching helper event. The lambda inside only runs on click, so Cad, ActiveProcess
            // and Tooth are resolved then, not now.
            m_helper.NextControlProps += Gate(AddButton(m_tools, "Next", () => m_helper.PerformNextOperation())).Invoke;
            m_helper.SaveControlProps += Gate(AddButton(m_tools, "Save", () => Mixed.SaveFramework())).Invoke;
            m_helper.UndoControlProps += Gate(AddButton(m_tools, "Undo", () => ActiveProcess().PerformUndo())).Invoke;
            m_helper.RedoControlProps += Gate(AddButton(m_tools, "Redo", () => ActiveProcess().PerformRedo())).Invoke;
            m_helper.SwitchToMarginViewControlProps += Gate(AddButton(m_tools, "Margin view", () => Cad.ActivateMarginProcess(Tooth()))).Invoke;
            m_helper.SwitchToDesignViewControlProps += Gate(AddButton(m_tools, "Design view", () => Cad.ActivateDesignProcess())).Invoke;
            m_helper.GenerateCopingControlProps += Gate(AddButton(m_tools, "Generate coping", () => Cad.GetMarginProcess().GenerateCoping(Tooth()))).Invoke;
            m_helper.RejectCopingControlProps += Gate(AddButton(m_tools, "Reject coping", () => Cad.GetMarginProcess().RejectCoping(Tooth()))).Invoke;
            // Generation goes to the RIB process for implant jobs and to the CAD design process
            // otherwise; rejection below chooses the same way.
            m_helper.GenerateFrameworkControlProps += Gate(AddButton(m_tools, "Generate framework", () => { if (IsRib) Rib.GetRibProcess().CreateFinalFramework(); else Cad.GetDesignProcess().CreateFinalFramework(); })).Invoke;
            m_helper.RejectFrameworkControlProps += Gate(AddButton(m_tools, "Reject framework", () => { if (IsRib) Rib.GetRibProcess().RevertFinalFramework(); else Cad.GetDesignProcess().RevertFinalFramework(); })).Invoke;
            m_helper.GenerateCustomAbutmentControlProps += Gate(AddButton(m_tools, "Generate custom abutment", () => Cad.GenerateCustomWaxAbutment(Tooth()))).Invoke;
            m_helper.RejectCustomAbutmentControlProps += Gate(AddButton(m_tools, "Reject custom abutment", () => Cad.RejectCustomWaxAbutment(Tooth()))).Invoke;
            m_helper.SectionControlProps += Gate(AddButton(m_tools, "Section", () => ActiveProcess().EnableClippingPlane())).Invoke;
            // A checked box shows the grid in the foreground and an unchecked box hides it, on
            // whichever process is active.
            m_helper.MeasurementControlProps += Gate(AddToggle(m_tools, "Measurement grid", false, b => ActiveProcess().SetMeasurementGrid(b ? eGridState.eVisibleAtForeground : eGridState.eHidden))).Invoke;
            // The null-conditional casts call only the interfaces the active process implements.
            // The coping thickness button below does not try the RIB process.
            m_helper.PointToPointControlProps += Gate(AddButton(m_tools, "Point to point", () => { IBaseProcess p = ActiveProcess(); (p as IMarginProcess)?.EnablePoint2PointMeasure(); (p as IDesignProcess)?.EnablePoint2PointMeasure(); (p as IRibProcess)?.EnablePoint2PointMeasure(); })).Invoke;
            m_helper.CopingThicknessControlProps += Gate(AddButton(m_tools, "Coping thickness", () => { IBaseProcess p = ActiveProcess(); (p as IMarginProcess)?.EnableCopingShellMeasure(); (p as IDesignProcess)?.EnableCopingShellMeasure(); })).Invoke;
            // The height is only logged, not shown in a control.
            m_helper.HeightMonitorControlProps += Gate(AddButton(m_tools, "Framework height", () => Log("Framework height: " + Mixed.CurrentFrameworkHeight()))).Invoke;

            // Each panel is gated as a whole by its view-specific event, and its buttons are gated
            // separately; WinForms hides children of a hidden panel, so a button appears only when
            // both the panel and the button are visible.
            FlowLayoutPanel margin = AddPanel(), design = AddPanel(), rib = AddPanel();
            m_helper.MarginViewSpecificControlsProps += Gate(margin).Invoke;
            m_helper.BasePrepSelectionControlProps += Gate(AddButton(margin, "Sketch on base prep", () => Cad.GetMarginProcess().SetActiveSketchingUnit(eSurfaceType.Preparation))).Invoke;
            m_helper.WaxPrepSelectionControlProps += Gate(AddButton(margin, "Sketch on wax prep", () => Cad.GetMarginProcess().SetActiveSketchingUnit(eSurfaceType.WaxupPreparation))).Invoke;
            m_helper.PrimaryMarginLineSpecificControlProps += Gate(AddButton(margin, "Clear margin line", () => Cad.GetMarginProcess().CleanMarginLineInfo(Tooth()))).Invoke;
            m_helper.SecondaryMarginLineSpecificControlProps += Gate(AddButton(margin, "Clear secondary margin line", () => Cad.GetMarginProcess().CleanSecondaryMarginLineInfo(Tooth()))).Invoke;
            m_helper.PartialNudgeDefineControlProps += Gate(AddButton(margin, "Partial nudge", () => Cad.GetMarginProcess().EnablePartialNudgeOnTooth(true))).Invoke;
            m_helper.PartialNudgeToolsProps += Gate(AddButton(margin, "Nudge margin up", () => Cad.GetMarginProcess().NudgeMargin(true))).Invoke;
            m_helper.CollarDefineControlProps += Gate(AddButton(margin, "Collar", () => Cad.GetMarginProcess().EnableCollarOnTooth(true))).Invoke;
            m_helper.CollarToolsProps += Gate(AddButton(margin, "Close collar", () => Cad.GetMarginProcess().CloseCollar(Tooth()))).Invoke;
            m_helper.WaxUpTransparencyControlProps += Gate(AddToggle(margin, "Wax-up transparent", false, b => Cad.GetMarginProcess().SetWaxUpTransparency(b))).Invoke;

            m_helper.DesignViewSpecificControlsProps += Gate(design).Invoke;
            m_helper.TransformationControlProps += Gate(AddButton(design, "Transform", () => Cad.GetDesignProcess().EnableTransformationMode())).Invoke;
            // IsRib is read here to pick the panel; the click reads it again to pick the process.
            m_helper.MaterialModificationControlProps += Gate(AddButton(IsRib ? rib : design, "Modify material", () => { if (IsRib) Rib.GetRibProcess().EnableMaterialModification(); else Cad.GetDesignProcess().EnableMaterialModification(); })).Invoke;
            // Passes the fixed factor 0.9 to OffsetUnit for the current tooth.
            m_helper.ReductionControlProps += Gate(AddButton(design, "Reduce unit", () => Cad.OffsetUnit(Tooth(), 0.9f))).Invoke;
            // Ridge-laps the current tooth with a fixed signed distance of 0.1.
            m_helper.RidgeLapControlProps += Gate(AddButton(design, "Ridge lap", () => Cad.GetDesignProcess().RidgeLapPontic(Tooth(), 0.1f))).Invoke;
            m_helper.PonticToolsControlProps += Gate(AddButton(design, "Anatomical pontic", () => Cad.GetDesignProcess().GenerateAnatomicalPontic(Tooth()))).Invoke;
            m_helper.PartitionSetControlProps += Gate(AddButton(design, "Edit partition set", () => Cad.GetDesignProcess().EnableEditOnPartitionSet())).Invoke;

            // These three preference toggles have no gate of their own, so they show whenever the
            // margin panel does; their initial checks are read from Cad at construction.
            CheckBox toolCompensation = AddToggle(margin, "Tool compensation", Cad.IsToolCompensationPreferenceOn(), b => Cad.SetToolCompensationPreference(b));
            AddToggle(margin, "Margin edge thickening", Cad.IsMarginLineEdgeThickeningOn(), b => Cad.SetMarginLineEdgeThickening(b));
            CheckBox emergenceProfileRadius = AddToggle(margin, "Emergence profile radius", Cad.IsEmergenceProfileRadiusPreferenceOn(), b => Cad.SetEmergenceProfileRadiusPreference(b));
            // Helper preference events keep two of the toggles in step; edge thickening has no
            // such event here.
            m_helper.ToolCompensationPreferenceChanged += b => toolCompensation.Checked = b;
            m_helper.EmergenceProfileRadiusPreferenceChanged += b => emergenceProfileRadius.Checked = b;

            m_helper.RibViewSpecificControlsProps += Gate(rib).Invoke;
            // Restart only targets the RIB process and sits in the RIB panel.
            m_helper.RestartJobControlProps += Gate(AddButton(rib, "Restart job", () => Rib.GetRibProcess().RevertToInitialState())).Invoke;

            // Visibility toggles go straight into the tools panel, start checked, and are recorded
            // in m_toggles by element.
            m_helper.BasePrepVisibilityControlProps += Gate(AddToggle(eDentalElement.Preparation, "Base preps")).Invoke;
            m_helper.WaxPrepVisibilityControlProps += Gate(AddToggle(eDentalElement.WaxPreparation, "Wax preps")).Invoke;
            m_helper.CopingsVisibilityControlProps += Gate(AddToggle(eDentalElement.Coping, "Copings")).Invoke;
            m_helper.PonticsVisibilityControlProps += Gate(AddToggle(eDentalElement.Pontic, "Pontics")).Invoke;
            m_helper.OuterSurfacesVisibilityControlProps += Gate(AddToggle(eDentalElement.OuterSurface, "Outer surfaces")).Invoke;
            m_helper.ConnectorsVisibilityControlProps += Gate(AddToggle(eDentalElement.Connector, "Connectors")).Invoke;
            m_helper.AnatomicalSurfacesVisibilityControlProps += Gate(AddToggle(eDentalElement.AnatomicalPrepSurface, "Anatomical surfaces")).Invoke;
            m_helper.RidgesVisibilityControlProps += Gate(AddToggle(eDentalElement.Ridge, "Ridges")).Invoke;
            m_helper.NeighboursVisibilityControlProps += Gate(AddToggle(eDentalElement.ReferenceTooth, "Neighbours")).Invoke;
            m_helper.BiteIndexVisibilityControlProps += Gate(AddToggle(eDentalElement.BiteIndex, "Bite index")).Invoke;
            m_helper.FullWaxupVisibilityControlProps += Gate(AddToggle(eDentalElement.FullWaxup, "Full wax-up")).Invoke;
            m_helper.ImplantBaseVisibilityControlProps += Gate(AddToggle(eDentalElement.Implant, "Implant base")).Invoke;
            m_helper.ImplantPegsVisibilityControlProps += Gate(AddToggle(eDentalElement.ImplantPegs, "Implant pegs")).Invoke;
            m_helper.CustomAbutmentVisibilityControlProps += Gate(AddToggle(eDentalElement.CustomWaxAbutment, "Custom abutment")).Invoke;
            // Elements without a toggle are ignored; setting Checked here does not raise Click, so
            // it does not call SetVisibility back.
            m_helper.UnitVisibilityChanged += (element, bIsVisible) => { if (m_toggles.ContainsKey(element)) m_toggles[element].Checked = bIsVisible; };

            // Progress and selection events are only written to the status list.
            m_helper.StartProgressBar += operation => Log("Started: " + operation);
            m_helper.EndProgressBar += () => Log("Ended");
            m_helper.UnitStatusChanged += (unitStatus, Property, nToothNum) => Log("Tooth " + nToothNum + ": " + unitStatus + " " + Property);
            m_helper.ConnectorStatusChanged += (Property, nToothNumA, nToothNumB) => Log("Connector " + nToothNumA + "-" + nToothNumB + ": " + Property);
            m_helper.DentalElementSelected += (dentalElement, nToothNum) => Log("Selected " + dentalElement + " " + nToothNum);
            m_helper.DentalElementDeSelected += (dentalElement, nToothNum) => Log("Deselected " + dentalElement + " " + nToothNum);
            m_helper.ConnectorSelected += (nToothNumA, nToothNumB) => Log("Selected connector " + nToothNumA + "-" + nToothNumB);
            m_helper.ConnectorDeSelected += (nToothNumA, nToothNumB) => Log("Deselected connector " + nToothNumA + "-" + nToothNumB);
            m_helper.GenerateFinalFrameWork += () => Log("Framework generated");
            m_helper.RejectFinalFrameWork += () => Log("Framework rejected");

            // Reads CaseFile's units, so it must come after the case has been opened.
            AddSelections();
            m_helper.LoadMixedInterface();

            if (IsRib)
            {
                Rib.ActivateRibProcess();
            }
            else
            {
                // Starts at -1; SuggestProcess can overwrite it by ref, and it is only used if the
                // suggestion is the margin process.
                int nToothNum = -1;
                if (Cad.SuggestProcess(ref nToothNum) == eISTProcess.eSTATE_MARGIN_PROCESS)
                    Cad.ActivateMarginProcess(nToothNum);
                else
                    Cad.ActivateDesignProcess();
            }
        }

        /// <summary>
        /// An implant helper type switches every facade choice below to RIB.
        /// </summary>
        private bool IsRib { get { return m_helper.Type == eHelperType.ImplantHelper; } }

        /// <summary>
        /// Asks the facade for its interface on every use rather than caching it.
        /// </summary>
        private InciseCAD Cad { get { return InciseCAD.InciseCADInterface(); } }

        /// <summary>
        /// The RIB facade for implant jobs, null for every other job.
        /// </summary>
        private InciseRIB Rib { get { return IsRib ? InciseRIB.InciseRIBInterface() : null; } }

        /// <summary>
        /// Shared interface for saving, visibility and framework height, taken from whichever
        /// facade fits the job.
        /// </summary>
        private IBaseMixed Mixed { get { return IsRib ? (IBaseMixed)Rib : Cad; } }

        private InciseFile CaseFile { get { return IsRib ? Rib.GetInciseFile() : Cad.GetInciseFile(); } }

        private IBaseProcess ActiveProcess()
        {
            // Design and margin map to the CAD facade; any other value maps to the RIB process.
            switch (m_helper.GetActiveProcess())
            {
                case eISTProcess.eSTATE_DESIGN_PROCESS: return Cad.GetDesignProcess();
                case eISTProcess.eSTATE_MARGIN_PROCESS: return Cad.GetMarginProcess();
                default: return Rib.GetRibProcess();
            }
        }

        /// <summary>
        /// The tooth the tools work on: the active unit in margin view, else the selected one.
        /// </summary>
        private int Tooth()
        {
            InciseFile inciseFile = CaseFile;
            // Example: with no active unit and tooth 14 selected, 14 is returned; with neither
            // set, -1 goes to the tool as it is.
            Unit unit = inciseFile.ActiveUnit ?? inciseFile.SelectedUnit;
            return unit != null ? unit.ToothNumber : -1;
        }

        /// <summary>
        /// A list of the case's units and of the connectors between neighbouring units, in place
        /// of picking in the 3D view: a unit is selected by the element it shows, the implant
        /// bridge, its preparation (the helper takes a complete one as its coping) or its pontic.
        /// </summary>
        private void AddSelections()
        {
            ListBox list = new ListBox { Width = 190, Height = 120 };
            List<Action> selections = new List<Action>();
            // Sorted tooth numbers: units 21, 11, 12 become 11, 12, 21, giving connector items
            // 11-12 and 12-21 for consecutive teeth.
            List<int> teeth = CaseFile.Units.ConvertAll(u => u.ToothNumber);
            teeth.Sort();
            foreach (int nToothNum in teeth)
            {
                list.Items.Add("Tooth " + nToothNum);
                // The element is chosen at click time: VALIDATION_MACRO for implant jobs,
                // BASE_PREP for prep-coping teeth, PONTIC otherwise.
                selections.Add(() => m_helper.SelectEntity(IsRib ? eDentalElement.VALIDATION_MACRO
                    : Cad.IsPrepCopingTooth(nToothNum) ? eDentalElement.BASE_PREP : eDentalElement.PONTIC, nToothNum));
            }
            // Starts at 1, so n teeth give n-1 connector items and a single tooth gives none.
            for (int i = 1; i < teeth.Count; i++)
            {
                // Copied into locals so each lambda captures its own pair rather than the changing
                // loop counter.
                int nToothNumA = teeth[i - 1], nToothNumB = teeth[i];
                list.Items.Add("Connector " + nToothNumA + "-" + nToothNumB);
                selections.Add(() => m_helper.SelectConnector(nToothNumA, nToothNumB));
            }
            // Item and action indexes match because both are added in the same order; -1, meaning
            // no selection, is skipped. Picking the already selected item raises no event, so it
            // does not reselect.
            list.SelectedIndexChanged += (sender, e) => { if (list.SelectedIndex != -1) Run(selections[list.SelectedIndex]); };
            m_tools.Controls.Add(list);
        }

        /// <summary>
        /// Applies the helper's requested state to one control; every control starts hidden until
        /// the helper shows it.
        /// </summary>
        private static Action<ControlProperty> Gate(Control control)
        {
            // Every gated control stays hidden until the helper sends Visible.
            control.Visible = false;
            return Property =>
            {
                // Enable and Disable only set Enabled, Visible and InVisible only set Visible; any
                // other value changes nothing.
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                    control.Enabled = Property == ControlProperty.Enable;
                else if (Property == ControlProperty.Visible || Property == ControlProperty.InVisible)
                    control.Visible = Property == ControlProperty.Visible;
            };
        }

        private FlowLayoutPanel AddPanel()
        {
            // AutoSize lets the panel grow to fit its stacked controls.
            FlowLayoutPanel panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true };
            m_tools.Controls.Add(panel);
            return panel;
        }

        private Button AddButton(Control parent, string text, Action click)
        {
            Button button = new Button { Text = text, Width = 190 };
            // Goes through Run, so a failing action is logged rather than thrown out of the click.
            button.Click += (sender, e) => Run(click);
            parent.Controls.Add(button);
            return button;
        }

        private CheckBox AddToggle(Control parent, string text, bool bChecked, Action<bool> toggled)
        {
            CheckBox checkBox = new CheckBox { Text = text, Width = 190, Checked = bChecked };
            // Uses Click rather than CheckedChanged: the box has already flipped Checked when
            // Click fires, so toggled gets the new state, and programmatic Checked changes from
            // helper events do not call back.
            checkBox.Click += (sender, e) => Run(() => toggled(checkBox.Checked));
            parent.Controls.Add(checkBox);
            return checkBox;
        }

        /// <summary>
        /// A visibility toggle: shows or hides the element and follows the helper's visibility
        /// events for it.
        /// </summary>
        private CheckBox AddToggle(eDentalElement element, string text)
        {
            // Starts checked; the indexer replaces any earlier toggle stored for the same element.
            return m_toggles[element] = AddToggle(m_tools, text, true, b => Mixed.SetVisibility(element, b));
        }

        /// <summary>
        /// Runs a user action; a failure is listed rather than ending the program.
        /// </summary>
        private void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                // An InciseException is logged by its reason; any other exception by its message.
                Log("Failed: " + (e is InciseException ? ((InciseException)e).GetReason().ToString() : e.Message));
            }
        }

        private void Log(string text)
        {
            // Add returns the new item's index, and setting TopIndex to it scrolls the list to the
            // newest entry.
            m_status.TopIndex = m_status.Items.Add(text);
        }
    }
}
