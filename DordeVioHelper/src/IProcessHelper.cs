/*
 * Connects the CAD and RIB engine interfaces to the host's tool panel. ProcessDordeVio parses the
 * job XML into the shared static m_inciseFile, the constructor hands that file to one engine and
 * creates UnitHelper, and RegisterInciseMixedEvents subscribes the private handlers to engine
 * callbacks. The host subscribes to the public events and must set ParentControl before calling
 * LoadMixedInterface, which builds the views and hooks resizing. Each engine callback then reaches
 * a handler that reads unit status and the active margin, design or rib process, and raises FireOn
 * methods that set each affected tool to Visible, Enable, Disable or InVisible.
 */
using System;
using System.Windows.Forms;
using DordeVio.Model;
using DordeVio.Mixed;


namespace DordeVio.Helper
{
   

   

    /// <summary>
    /// Base for every job workflow. ProcessDordeVio picks one subclass from the job's file
    /// type, keeps a single instance per app domain in a static field, and hands it out through
    /// GetProcessHelper. The helper turns 3D engine callbacks into UI events that show, hide,
    /// enable or disable tools. Subclasses set Type, and most handlers branch on it, so
    /// ImplantHelper and CustomWaxAbutmentHelper get different control sets from the same callback.
    /// </summary>
    public abstract class IProcessHelper
    {
        /// <summary>
        /// Stores the member varaible for the help class
        /// </summary>
        private static IProcessHelper m_processHelper = null;

        /// <summary>
        /// Static and shared by all helpers. ProcessDordeVio must assign it before any subclass
        /// is constructed, because the base constructor reads FileType from it. It stays set after
        /// ReleaseHelper and after a failed construction.
        /// </summary>
        internal static InciseFile m_inciseFile;

        // Programmer defined events

        public event InitInciseCAD InitInciseCAD;
        public event InitInciseRIB InitInciseRIB;

        /// <summary>
        /// Each event in this group drives one visibility toggle. The matching FireOn method sends
        /// ControlProperty.Visible before any Enable or Disable, so a subscriber is called twice
        /// for those two values and once for Visible or InVisible.
        /// </summary>
        public event BasePrepVisibilityControlProps BasePrepVisibilityControlProps;
        public event WaxPrepVisibilityControlProps WaxPrepVisibilityControlProps;
        public event CopingsVisibilityControlProps CopingsVisibilityControlProps;
        public event PonticsVisibilityControlProps PonticsVisibilityControlProps;
        public event OuterSurfacesVisibilityControlProps OuterSurfacesVisibilityControlProps;
        public event ConnectorsVisibilityControlProps ConnectorsVisibilityControlProps;
        public event AnatomicalSurfacesVisibilityControlProps AnatomicalSurfacesVisibilityControlProps;
        public event RidgesVisibilityControlProps RidgesVisibilityControlProps;
        public event NeighboursVisibilityControlProps NeighboursVisibilityControlProps;
        public event BiteIndexVisibilityControlProps BiteIndexVisibilityControlProps;
        public event FullWaxupVisibilityControlProps FullWaxupVisibilityControlProps;
        public event ImplantBaseVisibilityControlProps ImplantBaseVisibilityControlProps;
        public event ImplantPegsVisibilityControlProps ImplantPegsVisibilityControlProps;
        public event CustomAbutmentVisibilityControlProps CustomAbutmentVisibilityControlProps;

        /// <summary>
        /// View-switch and general tool buttons. Like the toggles, their FireOn methods send
        /// Visible before Enable or Disable. FireOnNextControlProps is virtual, so a subclass can
        /// change how the Next button is driven.
        /// </summary>
        public event SwitchToMarginViewControlProps SwitchToMarginViewControlProps;
        public event SwitchToDesignViewControlProps SwitchToDesignViewControlProps;
        public event NextControlProps NextControlProps;
        public event SectionControlProps SectionControlProps;
        public event UndoControlProps UndoControlProps;
        public event RedoControlProps RedoControlProps;
        public event SaveControlProps SaveControlProps;
        public event MeasurementControlProps MeasurementControlProps;
        public event PointToPointControlProps PointToPointControlProps;
        public event CopingThicknessControlProps CopingThicknessControlProps;
        public event HeightMonitorControlProps HeightMonitorControlProps;

        /// <summary>
        /// Selection events carry the element kind and tooth number rather than a ControlProperty,
        /// and they are raised once, with no Visible step. The handlers raise them after they have
        /// set the tool states, so a subscriber sees the tools already adjusted.
        /// </summary>
        public event DentalElementSelected DentalElementSelected;
        public event ConnectorSelected ConnectorSelected;
        public event DentalElementDeSelected DentalElementDeSelected;
        public event ConnectorDeSelected ConnectorDeSelected;
        public event TransformationControlProps TransformationControlProps;
        public event MaterialModificationControlProps MaterialModificationControlProps;
        public event ReductionControlProps ReductionControlProps;
        public event RidgeLapControlProps RidgeLapControlProps;
        public event PonticToolsControlProps PonticToolsControlProps;
        public event PartitionSetControlProps PartitionSetControlProps;

        public event GenerateFrameworkControlProps GenerateFrameworkControlProps;
        public event RejectFrameworkControlProps RejectFrameworkControlProps;
        public event RestartJobControlProps RestartJobControlProps;

        public event BasePrepSelectionControlProps BasePrepSelectionControlProps;
        public event WaxPrepSelectionControlProps WaxPrepSelectionControlProps;
        public event PrimaryMarginLineSpecificControlProps PrimaryMarginLineSpecificControlProps;
        public event SecondaryMarginLineSpecificControlProps SecondaryMarginLineSpecificControlProps;
        public event PartialNudgeDefineControlProps PartialNudgeDefineControlProps;
        public event PartialNudgeToolsProps PartialNudgeToolsProps;
        public event CollarDefineControlProps CollarDefineControlProps;
        public event CollarToolsProps CollarToolsProps;
        public event WaxUpTransparencyControlProps WaxUpTransparencyControlProps;
        public event GenerateCopingControlProps GenerateCopingControlProps;
        public event RejectCopingControlProps RejectCopingControlProps;

        public event GenerateCustomAbutmentControlProps GenerateCustomAbutmentControlProps;
        public event RejectCustomAbutmentControlProps RejectCustomAbutmentControlProps;

        /// <summary>
        /// Status events carry a tooth number, or two for a connector. Their FireOn methods also
        /// send the Visible-then-Enable or Visible-then-Disable pair.
        /// </summary>
        public event UnitStatusChanged UnitStatusChanged;
        public event ConnectorStatusChanged ConnectorStatusChanged;

        public event MarginViewSpecificControlsProps MarginViewSpecificControlsProps;
        public event DesignViewSpecificControlsProps DesignViewSpecificControlsProps;
        public event RibViewSpecificControlsProps RibViewSpecificControlsProps;
       
        /// <summary>
        /// The notification events below are raised once per call, with their arguments passed
        /// through unchanged. None of them gets a Visible pre-call.
        /// </summary>
        public event UnitVisibilityChanged UnitVisibilityChanged;
        public event StartProgressBar StartProgressBar;
        public event EndProgressBar EndProgressBar;
        public event GenerateFinalFrameWork GenerateFinalFrameWork;
        public event RejectFinalFrameWork RejectFinalFrameWork;
        public event PartialNudgePointSelected PartialNudgePointSelected;
        public event FoundTempMarginFile FoundTempMarginFile;

        /// <summary>
        /// Tool compensation and emergence profile radius events come in pairs. The state events
        /// carry a tooth number and a per-tooth flag, and the preference events carry a single
        /// flag. RegisterInciseMixedEvents wires the CAD engine callbacks straight to their FireOn
        /// methods.
        /// </summary>
        public event ToolCompensationStateChanged ToolCompensationStateChanged;
        public event ToolCompensationPreferenceChanged ToolCompensationPreferenceChanged;

        public event EmergenceProfileRadiusPreferenceChanged EmergenceProfileRadiusPreferenceChanged;
        public event EmergenceProfileRadiusStateChanged EmergenceProfileRadiusStateChanged;

        /// <summary>
        /// Represents the type of the helper implemented
        /// </summary>
        public eHelperType Type
        {
            // The base constructor never assigns this, so it keeps the enum's default until the
            // subclass constructor body runs. The constructor picks CAD or RIB from
            // m_inciseFile.FileType, but many later CAD-or-RIB decisions in this class test Type
            // == ImplantHelper instead.
            get;
            protected set;
        }

        /// <summary>
        /// Holds the instance to the unit helper implemented
        /// </summary>
        internal CUnitHelper UnitHelper
        {
            // Created once in the constructor, after the engine has been given the file. Because
            // the setter is private, only the base class assigns it. Handlers use it for per-tooth
            // queries such as IsWaxPrep, HasWax, GetUnit and AreAllTeethComplete.
            get;
            private set;
        }

        internal bool IsMarginViewCustomised
        {
            get;
            set;
        }

        public PictureBox ParentControl
        {
            // Host picture box for the 3D views. It has to be assigned before LoadMixedInterface,
            // which subscribes to its Resize event and passes it to InitializeView. The view
            // initialization handlers also pass it, and Refresh3DView does nothing while it is
            // null.
            get;
            set;
        }

        protected bool OperationInProgress
        {
            // Busy flag for subclasses. This class only ever clears it: OnGenerateCoping clears it
            // when the margin process is active, and OnExceptionOccured clears it when an engine
            // reports an exception.
            get;
            set;
        }

        /// <summary>
        /// Binds the shared file to one engine before anything else. If the matching engine
        /// interface is null, it throws LIC_NOT_LOADED before UnitHelper exists. The new expression
        /// in ProcessDordeVio then never completes, and m_processHelper stays null.
        /// </summary>
        protected IProcessHelper()
        {
            // Reads the static field, so it relies on m_inciseFile having been filled first. If
            // the field is still null, this line throws a NullReferenceException.
            if (m_inciseFile.FileType == eInciseFileType.RIB) // All the rib type classes
            {
                InciseRIB inciseRIB = InciseRIB.InciseRIBInterface();

                if (inciseRIB == null)
                {
                    throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
                }
                // The engine is handed the object held in m_inciseFile; the CAD branch below does
                // the same with InciseCAD.
                inciseRIB.SetInciseFile(m_inciseFile);
            }
            else
            {
                InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

                if (inciseCAD == null)
                {
                    throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
                }
                inciseCAD.SetInciseFile(m_inciseFile);
            }

            // Created last, so a helper whose engine check failed never gets a unit helper.
            // Passing this gives CUnitHelper the concrete subclass instance.
            UnitHelper = new CUnitHelper(this);
            IsMarginViewCustomised = true;
        }

        /// <summary>
        /// Creates the helper only while none exists. A second call, even with another path, is
        /// ignored and the file is not read, until ReleaseHelper clears the reference. ReadFile
        /// runs before the switch, so if parsing throws, m_inciseFile keeps its earlier value and
        /// no helper is created.
        /// </summary>
        public static void ProcessDordeVio(string strXMLPath)
        {
            // It will be ensured that only one object of IProcessHelper
            // type will be created in the current APP domain
            if (m_processHelper == null)
            {
                // Read the xml file into incise file representation
                m_inciseFile = FileReaderWriter.ReadFile(strXMLPath);
                // The file type alone picks the subclass; for example, a CUSTOM_ABUTMENT file
                // yields CustomWaxAbutmentHelper. That subclass runs the base constructor above,
                // which branches on the same FileType to choose the engine.
                switch (m_inciseFile.FileType)
                {
                    case eInciseFileType.STANDARD:
                        m_processHelper = new CStandardHelper();
                        break;
                    case eInciseFileType.ANATOMICAL:
                        m_processHelper = new CAnatomicalHelper();
                        break;
                    case eInciseFileType.FULL_WAX_DENTURE:
                        m_processHelper = new CFullWaxHelper();
                        break;
                    case eInciseFileType.RIB:
                        m_processHelper = new CRIBHelper();
                        break;
                    case eInciseFileType.CUSTOM_ABUTMENT:
                        m_processHelper = new CustomWaxAbutmentHelper();
                        break;
                    // Prosthetic jobs are refused with their own reason, and any unlisted file
                    // type with LIC_NOT_LOADED. In both cases no helper is created, so
                    // GetProcessHelper keeps returning null and the next ProcessDordeVio call
                    // reads the file again.
                    case eInciseFileType.PROSTHETIC_JOB:
                        throw new InciseException(eExceptionReason.LIC_PROS_JOB_PROCESSING);
                    default:
                        throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
                }
            }
        }

        /// <summary>
        /// Returns null before ProcessDordeVio has succeeded and after ReleaseHelper. Between those
        /// points every caller gets the same instance.
        /// </summary>
        public static IProcessHelper GetProcessHelper()
        {
            return m_processHelper;
        }

        /// <summary>
        /// Clears only the static reference. The handlers that RegisterInciseMixedEvents attached
        /// to the engines, and the Resize handler on ParentControl, stay attached to the old
        /// instance.
        /// </summary>
        public static void ReleaseHelper()
        {
            m_processHelper = null;
        }

        /// <summary>
        /// Called once the host has subscribed and set ParentControl. It initializes the engine
        /// views and raises InitInciseRIB or InitInciseCAD, disables save, undo and redo, hooks
        /// resizing, and finally shows the visibility toggles the job's units need. Each call adds
        /// another Resize handler, so calling it twice runs the handler twice on every resize.
        /// </summary>
        public void LoadMixedInterface()
        {
            // ImplantHelper is the only type that uses the RIB engine here; every other Type
            // initializes both CAD views.
            if (Type == eHelperType.ImplantHelper)
            {
                FireOnInitInciseRIB();
            }
            else
            {
                FireOnInitInciseCAD();
            }

            // Disable the undo/redo at the very begining
            FireOnSaveControlProps(ControlProperty.Disable);
            FireOnUndoControlProps(ControlProperty.Disable);
            FireOnRedoControlProps(ControlProperty.Disable);

            // Subscribed after the views have been initialized above, so the first resize finds
            // them ready. The handler itself ignores resizes while no process is active.
            ParentControl.Resize += new EventHandler(ParentControl_Resize);

            // Runs last, so the toggle events it raises come after the initial save, undo and redo
            // states.
            ShowRequiredVisibilityControls();
        }

        /// <summary>
        /// Maps the engine state to one eISTProcess value. ImplantHelper returns RIB without asking
        /// any engine. Otherwise the design process wins when both processes report active, and
        /// None comes back when neither does. Proctor is never produced by this method.
        /// </summary>
        public eISTProcess GetActiveProcess()
        {
            eISTProcess process = eISTProcess.None;

            if (Type == eHelperType.ImplantHelper)
            {
                process = eISTProcess.RIB;
            }
            else
            {
                // Reports NOT_INITIALISED, whereas the CheckAndGet helpers report LIC_NOT_LOADED
                // for a missing engine.
                InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
                if (inciseCAD == null)
                {
                    throw new InciseException(eExceptionReason.NOT_INITIALISED);
                }
                // Each process is fetched and tested for null separately, so an engine that has
                // only one of them still gives an answer.
                IDesignProcess designProcess = inciseCAD.GetDesignProcess();
                IMarginProcess marginProcess = inciseCAD.GetMarginProcess();

                // Find the active process
                if (designProcess != null && designProcess.IsActiveProcess())
                {
                    process = eISTProcess.Design;
                }
                else if (marginProcess != null && marginProcess.IsActiveProcess())
                {
                    process = eISTProcess.Margin;
                }
            }

            return process;
        }

        /// <summary>
        /// Selects the specified connector
        /// </summary>
        /// <param name="PrevToothNum">Tooth number before the connector</param>
        /// <param name="NextToothNum">Tooth number after the connector</param>
        public void SelectConnector(int PrevToothNum, int NextToothNum)
        {
            // Connector selection lives in the design process. The method therefore fetches the
            // CAD engine and its design process before asking which process is active, and throws
            // LIC_NOT_LOADED when the CAD engine is missing.
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }
            IDesignProcess designProcess = inciseCAD.GetDesignProcess();


            eISTProcess process = GetActiveProcess();

            switch (process)
            {
                // From the margin view, the design process is activated first and then given the
                // selection. Invalidate repaints it.
                case eISTProcess.Margin:
                    inciseCAD.ActivateDesignProcess();
                    designProcess.SelectConnector(PrevToothNum, NextToothNum);

                    designProcess.Invalidate();
                    break;

                case eISTProcess.Design:
                    designProcess.SelectConnector(PrevToothNum, NextToothNum);

                    designProcess.Invalidate();
                    break;

                // In any other state the request is dropped silently, for instance when no process
                // is active or the helper is an implant helper.
                case eISTProcess.None:
                case eISTProcess.RIB:
                case eISTProcess.Proctor:
                default:
                    break;
            }
        }

        /// <summary>
        /// Selects then given dental element in the corresponding process
        /// </summary>
        /// <param name="DentalElement"></param>
        /// <param name="ToothNumber"></param>
        public void SelectEntity(eDentalElement DentalElement, int ToothNumber)
        {
            // Routes the selection to whichever process is active; with no active process the
            // request is dropped.
            eISTProcess process = GetActiveProcess();

            switch (process)
            {
                case eISTProcess.None:
                    break;

                case eISTProcess.Margin:
                    InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
                    IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
                    // In the margin view, a non-pontic element switches the margin process to that
                    // tooth and repaints, and the element value is not passed on. A pontic instead
                    // activates the design process, where the element is selected.
                    if (DentalElement != eDentalElement.PONTIC)
                    {
                        inciseCAD.ActivateMarginProcess(ToothNumber);

                        marginProcess.Invalidate();
                    }
                    else
                    {
                        inciseCAD.ActivateDesignProcess();
                        IDesignProcess designProcess = inciseCAD.GetDesignProcess();
                        designProcess.SelectEntity(DentalElement, ToothNumber);
                    }

                    break;

                case eISTProcess.Design:
                    InciseCAD inciseCAD2 = InciseCAD.InciseCADInterface();
                    IDesignProcess designProcess2 = inciseCAD2.GetDesignProcess();
                    designProcess2.SelectEntity(DentalElement, ToothNumber);

                    designProcess2.Invalidate();
                    break;

                // The RIB branch ignores both DentalElement and ToothNumber and always selects
                // VALIDATION_MACRO in the rib process. The engine and the rib process are both
                // checked, and either being null throws LIC_NOT_LOADED.
                case eISTProcess.RIB:
                    // Activate the rib process if not activated
                    InciseRIB inciseRIB = InciseRIB.InciseRIBInterface();
                    if (inciseRIB == null)
                    {
                        throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
                    }
                    IRibProcess ribProcess = inciseRIB.GetRibProcess();
                    if (ribProcess == null)
                    {
                        throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
                    }

                    ribProcess.SelectEntity(eDentalElement.VALIDATION_MACRO);
                    break;

                case eISTProcess.Proctor:
                default:
                    break;
            }
        }

        public virtual void PerformNextOperation()
        {
            // Unlike GetActiveProcess, this does not test Type and always goes through the CAD
            // engine. It calls the design hook when the design process is active, otherwise the
            // margin hook when the margin process is active. It repaints the host in every case,
            // even when neither hook ran.
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();

            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }
            IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
            IDesignProcess designProcess = inciseCAD.GetDesignProcess();

            // Perform the operation of the active process
            if (designProcess != null && designProcess.IsActiveProcess())
            {
                PerformNextDesignOperation();
            }
            else if (marginProcess != null && marginProcess.IsActiveProcess())
            {
                PerformNextMarginOperation();
            }

            Refresh3DView();
        }

        /// <summary>
        /// Called by the CAD engine when the design view becomes active. Non-implant helpers swap
        /// the view panels, disable both switch buttons and refresh undo and redo from the now
        /// active process. The remaining steps run for every Type.
        /// </summary>
        protected virtual void OnActivateDesignView()
        {
            if (Type != eHelperType.ImplantHelper)
            {
                FireOnDesignViewSpecificControlsProps(ControlProperty.Visible);
                FireOnMarginViewSpecificControlsProps(ControlProperty.InVisible);
                FireOnSwitchToMarginViewControlProps(ControlProperty.Disable);
                FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);

                OnUndoRedoPerformed();
            }

            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }
            IDesignProcess designProcess = inciseCAD.GetDesignProcess();
            if (designProcess == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            // Repeats the switch-to-design Disable. For implant helpers, which skip the block
            // above, this is the only place it is set.
            FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);

            FireOnMeasurementControlProps(ControlProperty.Enable);
            FireOnPointToPointControlProps(ControlProperty.Enable);
            FireOnHeightMonitorControlProps(ControlProperty.Enable);
            // Section is enabled in the design view once a final framework exists or a prep coping
            // tooth is complete, as CanEnableSectionInDesignView decides.
            FireOnSectionControlProps(CanEnableSectionInDesignView()? ControlProperty.Enable : ControlProperty.Disable);

            // Material modification and reduction are only ever enabled here, never disabled. With
            // no selected unit, or an incomplete one, they keep whatever state an earlier handler
            // gave them.
            if (m_inciseFile.SelectedUnit != null && m_inciseFile.SelectedUnit.Details.IsComplete)
            {
                FireOnMaterialModificationControlProps(ControlProperty.Enable);
                FireOnReductionControlProps(ControlProperty.Enable);
            }

            // Closes the progress bar that FireOnStartProgressBar opened.
            FireOnEndProgressBar();
        }

        protected virtual void OnActivateMarginView(int nToothNum)
        {
            // For non-implant helpers it hides the design panels, enables switching back to
            // design, and rebuilds the margin tools for this tooth through
            // InvalidateMarginControls.
            if (Type != eHelperType.ImplantHelper)
            {
                FireOnDesignViewSpecificControlsProps(ControlProperty.InVisible);
                FireOnSwitchToMarginViewControlProps(ControlProperty.Disable);
                FireOnSwitchToDesignViewControlProps(ControlProperty.Enable);

                InvalidateMarginControls(nToothNum);

                OnUndoRedoPerformed();

                // The framework button is hidden rather than disabled, so it gets no Visible
                // pre-call.
                FireOnGenerateFrameworkControlProps(ControlProperty.InVisible);

                InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
                if (inciseCAD == null)
                {
                    throw new InciseException(eExceptionReason.NOT_INITIALISED);
                }
                IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
                if (marginProcess == null)
                {
                    throw new InciseException(eExceptionReason.NOT_INITIALISED);
                }

                // Custom abutment helpers skip the collar, tool compensation and emergence profile
                // updates here and keep the margin tools that InvalidateMarginControls set.
                if (Type != eHelperType.CustomWaxAbutmentHelper)
                {
                    // Collar definition is offered when the tooth is a wax prep, has wax, or is
                    // not complete, and in every case only if its primary margin line is loaded.
                    // For a complete tooth with neither wax flag the first part is false, so the
                    // button is disabled. GetUnit is only evaluated when both wax checks are
                    // false.
                    bool EnableCollar = (UnitHelper.IsWaxPrep(nToothNum) || UnitHelper.HasWax(nToothNum) || (!UnitHelper.GetUnit(nToothNum).Details.IsComplete)) && marginProcess.IsMarginLineLoaded(nToothNum);

                    FireOnCollarDefineControlProps(EnableCollar ? ControlProperty.Enable : ControlProperty.Disable);
                    FireOnCollarToolsProps(ControlProperty.Disable);

                    // The per-tooth tool compensation and emergence profile states are republished
                    // only while m_inciseFile.ActiveUnit is unfinished, although the states are
                    // read for nToothNum.
                    if (m_inciseFile.ActiveUnit != null && !m_inciseFile.ActiveUnit.Details.IsComplete)
                    {
                        FireOnToolCompensationStateChanged(nToothNum, inciseCAD.IsToolCompensationOn(nToothNum));
                        FireOnEmergenceProfileRadiusStateChanged(nToothNum, marginProcess.IsEmergenceProfileRadiusActive(nToothNum));
                    }
                }

            }

            // The measurement tools are enabled for every helper type in the margin view, as they
            // are in the design view.
            FireOnMeasurementControlProps(ControlProperty.Enable);
            FireOnPointToPointControlProps(ControlProperty.Enable);
            FireOnHeightMonitorControlProps(ControlProperty.Enable);

            // The base prep of this tooth is also selected in the design process, for every Type.
            IDesignProcess designProcess = CheckAndGetDesignProcess();
            designProcess.SelectEntity(eDentalElement.BASE_PREP, nToothNum);

            // The margin panels are shown only after that selection, and the progress bar is
            // closed last.
            FireOnMarginViewSpecificControlsProps(ControlProperty.Visible);

            FireOnEndProgressBar();
        }

        protected virtual void PerformNextDesignOperation()
        {

        }

        protected virtual void PerformNextMarginOperation()
        {

        }

        /// <summary>
        /// After a connector is removed, the toggle stays enabled only if some neighbouring pair in
        /// the unit list is still complete, which IsConnectorPresent checks. The connector between
        /// the two teeth is then reported as disabled.
        /// </summary>
        private void OnDeleteConnector(int toothANum, int toothBNum)
        {
            FireOnConnectorsVisibilityControlProps(IsConnectorPresent() ? ControlProperty.Enable : ControlProperty.Disable);
            FireConnectorStatusChanged(ControlProperty.Disable, toothANum, toothBNum);
        }

        /// <summary>
        /// A loaded connector always enables the toggle, marks the connector between the two teeth
        /// as enabled, and reports connectors visible.
        /// </summary>
        private void OnLoadConnector(int toothANum, int toothBNum)
        {
            FireOnConnectorsVisibilityControlProps(ControlProperty.Enable);
            FireConnectorStatusChanged(ControlProperty.Enable, toothANum, toothBNum);
            FireOnUnitVisibilityChanged(eDentalElement.CONNECTOR, true);
        }

        /// <summary>
        /// Bite index and reference teeth enable their toggle but report the element with false.
        /// The prep, ridge, pontic and connector load handlers pass true.
        /// </summary>
        private void OnLoadBiteIndex()
        {
            FireOnBiteIndexVisibilityControlProps(ControlProperty.Enable);
            FireOnUnitVisibilityChanged(eDentalElement.BITE_INDEX, false);
        }

        private void OnLoadRefTooth(int nToothNumber)
        {
            FireOnNeighboursVisibilityControlProps(ControlProperty.Enable);
            FireOnUnitVisibilityChanged(eDentalElement.NEIGHBOURING_TEETH, false);
        }

        /// <summary>
        /// The tooth is announced with BASE_PREP status whatever status the unit holds;
        /// OnLoadMarginLine later sends the unit's own status.
        /// </summary>
        private void OnLoadBasePreperation(int nToothNumber)
        {
            // Make the toggle visible
            FireOnBasePrepVisibilityControlProps(ControlProperty.Enable);

            // Change the selection to base prep unit
            FireOnUnitStatusChanged(eUnitStatus.BASE_PREP, ControlProperty.Enable, nToothNumber);

            FireOnUnitVisibilityChanged(eDentalElement.BASE_PREP, true);
        }

        /// <summary>
        /// A ridge is reported with RIDGE status and Disable, while the other unit load handlers
        /// pass Enable.
        /// </summary>
        private void OnLoadRidge(int nToothNumber)
        {
            FireOnRidgesVisibilityControlProps(ControlProperty.Enable);
            FireOnUnitStatusChanged(eUnitStatus.RIDGE, ControlProperty.Disable, nToothNumber);

            FireOnUnitVisibilityChanged(eDentalElement.RIDGE, true);
        }

        /// <summary>
        /// Anatomical units get no wax prep toggle, but their WAX_PREP status and visibility are
        /// still announced.
        /// </summary>
        private void OnLoadWaxPreparation(int nToothNumber)
        {
            if (!UnitHelper.IsAnatomicalUnit(nToothNumber))
            {
                FireOnWaxPrepVisibilityControlProps(ControlProperty.Enable);
            }
            FireOnUnitStatusChanged(eUnitStatus.WAX_PREP, ControlProperty.Enable, nToothNumber);

            FireOnUnitVisibilityChanged(eDentalElement.WAX_PREP, true);
        }

        /// <summary>
        /// RIB-side counterpart of OnLoadRefTooth: it enables the neighbours toggle and reports no
        /// visibility change.
        /// </summary>
        private void OnRefToothLoaded(int toothNum)
        {
            FireOnNeighboursVisibilityControlProps(ControlProperty.Enable);
        }

        /// <summary>
        /// A loaded pontic is reported as ANATOMICAL_FINAL for its tooth, the same status
        /// OnGeneratePontic sends.
        /// </summary>
        private void OnLoadPontic(int toothNum)
        {
            FireOnPonticsVisibilityControlProps(ControlProperty.Enable);
            FireOnUnitStatusChanged(eUnitStatus.ANATOMICAL_FINAL, ControlProperty.Enable, toothNum);

            FireOnUnitVisibilityChanged(eDentalElement.PONTIC, true);
        }

        private void OnLoadMarginLine(int nToothNumber)
        {
            // Uses the status stored on the unit rather than a fixed value, so the event carries
            // whatever status the file records for this tooth.
            Unit unit = UnitHelper.GetUnit(nToothNumber);
            FireOnUnitStatusChanged(unit.Details.Status, ControlProperty.Enable, nToothNumber);
        }

        private void OnLoadWaxUpSurface()
        {
            FireOnUnitVisibilityChanged(eDentalElement.WAXUP, true);
        }

        /// <summary>
        /// This is used to respond to selection of a surface
        /// </summary>
        /// <param name="nToothNum">Tooth number corresponding to the surface selected</param>
        /// <param name="surfaceType">Surface type of the element selected</param>
        private void OnSurfaceSelected(int nToothNum, eSurfaceType surfaceType)
        {
            // Implant helpers only enable material modification for a custom abutment surface and
            // report the mapped element, which for CUSTOM_ABUTMENT is VALIDATION_MACRO. None of
            // the CAD checks below apply to them.
            if (Type == eHelperType.ImplantHelper)
            {
                if (surfaceType == eSurfaceType.CUSTOM_ABUTMENT)
                {
                    FireOnMaterialModificationControlProps(ControlProperty.Enable);
                }
                FireOnDentalElementSelected(GetDentalElementType(surfaceType), nToothNum);
                return;
            }

            // The engine is checked before the unit lookup here, the reverse of the order in
            // OnUnitSelected.
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            // Query for the corresponding unit
            Unit unit = m_inciseFile.Units.Find(u => u.ToothNumber == nToothNum);

            // The first unit with a matching tooth number is used. Wax-up and bite index surfaces
            // may have no unit, so a null unit is accepted for them; for any other surface a
            // missing unit throws LIC_NOT_LOADED.
            if (unit == null && surfaceType != eSurfaceType.OUTER_SURFACE_WAXUP && surfaceType != eSurfaceType.BITE_INDEX)
            {
                // Shouldn't happen
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }

            // If the service process is already loaded we do not allow
            // the interaction with the units
            if (inciseCAD.IsFinalFrameworkGenerated())
            {
                // Once a final framework exists, every surface click becomes a selection of the
                // service process, and no DentalElementSelected event is raised.
                IDesignProcess designProcess = CheckAndGetDesignProcess();
                designProcess.DeselectEntity();
                designProcess.SelectEntity(eDentalElement.SERVICE_PROCESS, -1);
                return;
            }

            // Surface types outside the cases below, such as CUSTOM_ABUTMENT on a CAD helper,
            // change no controls here but still reach the full wax-up check after the switch.
            switch (surfaceType)
            {
                case eSurfaceType.MARGIN_LINE:
                case eSurfaceType.SECOND_PART:
                case eSurfaceType.CORE:
                case eSurfaceType.SECONDARY_MARGIN_LINE:
                    // A tooth number of -1 is rejected for margin and core surfaces with
                    // NOT_INITIALISED.
                    if (nToothNum == -1)
                    {
                        throw new InciseException(eExceptionReason.NOT_INITIALISED);
                    }
                    // For a COMPLETE unit, the surface selection is replaced by selecting the
                    // whole prosthetic unit in the design process.
                    if (unit.Details.Status == eUnitStatus.COMPLETE)
                    {
                        IDesignProcess designProcess = CheckAndGetDesignProcess();
                        designProcess.DeselectEntity();
                        designProcess.SelectEntity(eDentalElement.PROSTHETIC_UNIT, nToothNum);
                    }
                    else if (Type == eHelperType.CustomWaxAbutmentHelper)
                    {
                        // For custom abutments, a complete unit is selected as CUSTOM_ABUTMENT in
                        // the design process. The four editing tools are disabled whatever the
                        // unit state.
                        if (unit.Details.IsComplete)
                        {
                            IDesignProcess designProcess = CheckAndGetDesignProcess();
                            designProcess.SelectEntity(eDentalElement.CUSTOM_ABUTMENT, nToothNum);
                        }
                        FireOnTransformationControlProps(ControlProperty.Disable);
                        FireOnMaterialModificationControlProps(ControlProperty.Disable);
                        FireOnReductionControlProps(ControlProperty.Disable);
                        FireOnCopingThicknessControlProps(ControlProperty.Disable);
                    }
                    else
                    {
                        // Transformation follows the surface: a SECOND_PART selection enables it,
                        // and a MARGIN_LINE, CORE or SECONDARY_MARGIN_LINE selection disables it.
                        // The other four tools follow completion, so an incomplete unit gets all
                        // four disabled.
                        FireOnTransformationControlProps(surfaceType == eSurfaceType.SECOND_PART ? ControlProperty.Enable : ControlProperty.Disable);
                        FireOnMaterialModificationControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
                        FireOnReductionControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
                        FireOnSectionControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
                        FireOnCopingThicknessControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
                    }

                    // In the design view the switch buttons are set so the margin view can be
                    // reached for this tooth; in the margin view they are left alone.
                    if (GetActiveProcess() == eISTProcess.Design)
                    {
                        FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);
                        FireOnSwitchToMarginViewControlProps(ControlProperty.Enable);
                    }

                    // This event is raised for every margin or core surface, including the
                    // COMPLETE and custom abutment paths above.
                    FireOnDentalElementSelected(GetDentalElementType(surfaceType), nToothNum);
                    break;

                case eSurfaceType.INNER_SURFACE_PONTIC:
                case eSurfaceType.OUTER_SURFACE_PONTIC:
                    if (nToothNum == -1)
                    {
                        throw new InciseException(eExceptionReason.NOT_INITIALISED);
                    }
                    // An ANATOMICAL_FINAL pontic is selected as a whole PONTIC and raises no
                    // selection event here. In the other case the event is raised after the tools
                    // are set.
                    if (unit.Details.Status == eUnitStatus.ANATOMICAL_FINAL)
                    {
                        IDesignProcess designProcess = CheckAndGetDesignProcess();
                        designProcess.DeselectEntity();
                        designProcess.SelectEntity(eDentalElement.PONTIC, nToothNum);
                    }
                    else
                    {
                        // The inner surface maps to RIDGE and disables transformation and material
                        // modification, while the outer surface enables both. Every other tool and
                        // both switch buttons are disabled for either surface.
                        FireOnTransformationControlProps(surfaceType == eSurfaceType.INNER_SURFACE_PONTIC ? ControlProperty.Disable : ControlProperty.Enable);
                        FireOnMaterialModificationControlProps(surfaceType == eSurfaceType.INNER_SURFACE_PONTIC ? ControlProperty.Disable : ControlProperty.Enable);
                        FireOnPonticToolsControlProps(ControlProperty.Disable);
                        FireOnReductionControlProps(ControlProperty.Disable);
                        FireOnSectionControlProps(ControlProperty.Disable);
                        FireOnCopingThicknessControlProps(ControlProperty.Disable);
                        FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);
                        FireOnSwitchToMarginViewControlProps(ControlProperty.Disable);

                        FireOnDentalElementSelected(GetDentalElementType(surfaceType), nToothNum);
                    }

                    break;

                // The wax-up selection event is raised first; then the partition set is made
                // visible in the design process.
                case eSurfaceType.OUTER_SURFACE_WAXUP:
                    FireOnDentalElementSelected(GetDentalElementType(surfaceType), nToothNum);
                    if (!inciseCAD.IsFinalFrameworkGenerated())
                    {
                        IDesignProcess designProcess = CheckAndGetDesignProcess();
                        designProcess.SetPartitionSetVisibility(true);
                    }

                    break;

                case eSurfaceType.BITE_INDEX:
                    FireOnDentalElementSelected(GetDentalElementType(surfaceType), nToothNum);
                    break;
            }

            // Check if FullWaxup is generated, enable disable partition sets based on the active unit
            if (m_inciseFile.HasFullWaxup())
            {
                // With a full wax-up, selecting a margin line or an inner pontic surface enables
                // partition sets. Other surfaces leave them as they were.
                if (surfaceType.Equals(eSurfaceType.MARGIN_LINE) || surfaceType.Equals(eSurfaceType.INNER_SURFACE_PONTIC))
                {
                    FireOnPartitionSetControlProps(ControlProperty.Enable);
                }
            }
        }

        /// <summary>
        /// This is used to respond to selection of a Unit
        /// </summary>
        /// <param name="nToothNum">Tooth number corresponding to the unit selected</param>
        /// <param name="unitType">Unit type of the element selected</param>
        private void OnUnitSelected(int nToothNum, eUnitType unitType)
        {
            // Implant helpers report every unit selection as VALIDATION_MACRO and skip the checks
            // below.
            if (Type == eHelperType.ImplantHelper)
            {
                FireOnDentalElementSelected(eDentalElement.VALIDATION_MACRO, nToothNum);
                return;
            }

            // All the units that will exist for a Standard incise are loaded to memory beforehand
            // so if it is null it means the unit type to which the shape is selected doesn't exist
            Unit unit = m_inciseFile.Units.Find(u => u.ToothNumber == nToothNum);
            // PROSTHETIC_UNIT selections may arrive without a unit for the tooth. They are let
            // through, and their case below never reads unit.
            if (unit == null && unitType != eUnitType.PROSTHETIC_UNIT)
            {
                // Shouldn't happen
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }

            // Checked only after the unit lookup, so a missing unit for a non-prosthetic type is
            // reported before the engine is checked.
            InciseCAD inciseCAD = CheckAndGetInciseCAD();

            // If the service process is already loaded we do not allow
            // the interaction with the units
            if (inciseCAD.IsFinalFrameworkGenerated() && unitType != eUnitType.PROSTHETIC_UNIT)
            {
                // After a final framework, only PROSTHETIC_UNIT selections continue; everything
                // else is redirected to the service process without an event.
                IDesignProcess designProcess = CheckAndGetDesignProcess();
                designProcess.DeselectEntity();
                designProcess.SelectEntity(eDentalElement.SERVICE_PROCESS, -1);
                return;
            }

            switch (unitType)
            {
                case eUnitType.PREP:
                case eUnitType.PREP_CANTILEVER_PONTIC:
                case eUnitType.IMPLANT_CORONNA:
                case eUnitType.CORE_UNIT:
                    // Transformation is decided from the stored unit's Type rather than the
                    // unitType argument: an IMPLANT_CORONNA unit enables it, and the other prep
                    // kinds disable it. The remaining tools follow unit completion.
                    FireOnTransformationControlProps(unit.Type == eUnitType.IMPLANT_CORONNA ? ControlProperty.Enable : ControlProperty.Disable);
                    FireOnMaterialModificationControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
                    FireOnReductionControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
                    FireOnSectionControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
                    FireOnCopingThicknessControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
                    FireOnReductionControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);

                    if (GetActiveProcess() == eISTProcess.Design)
                    {
                        FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);
                        FireOnSwitchToMarginViewControlProps(ControlProperty.Enable);
                    }

                    // Every prep kind, including IMPLANT_CORONNA and CORE_UNIT, is reported to
                    // subscribers as PROSTHETIC_UNIT.
                    FireOnDentalElementSelected(eDentalElement.PROSTHETIC_UNIT, nToothNum);
                    break;

                case eUnitType.PONTIC:
                case eUnitType.CONTOURED_PONTIC:
                case eUnitType.ANATOMICAL_PONTIC:
                    // Pontic units get every editing tool enabled except coping thickness, and
                    // both view switches are disabled.
                    FireOnTransformationControlProps(ControlProperty.Enable);
                    FireOnMaterialModificationControlProps(ControlProperty.Enable);
                    FireOnPonticToolsControlProps(ControlProperty.Enable); // To decide contour / full anatomy
                    FireOnReductionControlProps(ControlProperty.Enable);
                    FireOnSectionControlProps(ControlProperty.Enable);
                    FireOnRidgeLapControlProps(ControlProperty.Enable);
                    FireOnCopingThicknessControlProps(ControlProperty.Disable);
                    FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);
                    FireOnSwitchToMarginViewControlProps(ControlProperty.Disable);

                    FireOnDentalElementSelected(eDentalElement.PONTIC, nToothNum);
                    break;

                case eUnitType.PROSTHETIC_UNIT:
                    // A prosthetic unit only enables material modification and raises no selection
                    // event.
                    FireOnMaterialModificationControlProps(ControlProperty.Enable);
                    break;

                case eUnitType.CUSTOM_ABUTMENT_UNIT:
                    FireOnDentalElementSelected(eDentalElement.CUSTOM_ABUTMENT, nToothNum);
                    FireOnMaterialModificationControlProps(ControlProperty.Enable);
                    FireOnSectionControlProps(ControlProperty.Enable);
                    // Custom abutment reduction is enabled only once its secondary margin line is
                    // loaded. The margin process is fetched here, and a null one throws
                    // NOT_INITIALISED.
                    IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
                    if (marginProcess == null)
                    {
                        throw new InciseException(eExceptionReason.NOT_INITIALISED);
                    }
                    FireOnReductionControlProps((marginProcess.IsSecondaryMarginLineLoaded(nToothNum) == true) ? ControlProperty.Enable : ControlProperty.Disable);

                    if (GetActiveProcess() == eISTProcess.Design)
                    {
                        FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);
                        FireOnSwitchToMarginViewControlProps(ControlProperty.Enable);
                    }
                    break;

                default:
                    break;
            }

            // Check if FullWaxup is generated, enable disable partition sets based on the active unit
            if (m_inciseFile.HasFullWaxup())
            {
                // With a full wax-up, contoured pontics and cantilever pontic preps enable
                // partition sets; other unit types leave them unchanged.
                if (unitType.Equals(eUnitType.CONTOURED_PONTIC) || unitType.Equals(eUnitType.PREP_CANTILEVER_PONTIC))
                {
                    FireOnPartitionSetControlProps(ControlProperty.Enable);
                }
            }
        }

        /// <summary>
        /// Returns the dental element type corresponding to a surface type
        /// </summary>
        /// <param name="surfaceType">surfacetype corresponding to the dental element type</param>
        /// <returns></returns>
        private eDentalElement GetDentalElementType(eSurfaceType surfaceType)
        {
            // Unmapped surface types return NONE. Some surfaces share a result: CORE and
            // SECONDARY_MARGIN_LINE both give CORE, and the custom abutment surface gives
            // VALIDATION_MACRO, the element the RIB paths select.
            eDentalElement dentalElement = eDentalElement.NONE;

            switch (surfaceType)
            {
                case eSurfaceType.MARGIN_LINE:
                    dentalElement = eDentalElement.BASE_PREP;
                    break;

                case eSurfaceType.SECOND_PART:
                    dentalElement = eDentalElement.WAX_PREP;
                    break;

                case eSurfaceType.INNER_SURFACE_PONTIC:
                    dentalElement = eDentalElement.RIDGE;
                    break;

                case eSurfaceType.OUTER_SURFACE_PONTIC:
                    dentalElement = eDentalElement.ONLAY_SURFACES;
                    break;

                case eSurfaceType.CORE:
                case eSurfaceType.SECONDARY_MARGIN_LINE:
                    dentalElement = eDentalElement.CORE;
                    break;

                case eSurfaceType.CUSTOM_ABUTMENT:
                    dentalElement = eDentalElement.VALIDATION_MACRO;
                    break;

                case eSurfaceType.OUTER_SURFACE_WAXUP:
                    dentalElement = eDentalElement.WAXUP;
                    break;

                case eSurfaceType.BITE_INDEX:
                    dentalElement = eDentalElement.BITE_INDEX;
                    break;

                default:
                    break;
            }

            return dentalElement;
        }

        private void OnSurfaceDeSelected(int nToothNum, eSurfaceType surfaceType)
        {
            // Implant helpers only disable material modification. CAD helpers reset every editing
            // tool and both view switches.
            if (Type == eHelperType.ImplantHelper)
            {
                FireOnMaterialModificationControlProps(ControlProperty.Disable);
            }
            else
            {
                FireOnTransformationControlProps(ControlProperty.Disable);
                FireOnMaterialModificationControlProps(ControlProperty.Disable);
                FireOnPonticToolsControlProps(ControlProperty.Disable);
                FireOnReductionControlProps(ControlProperty.Disable);
                FireOnCopingThicknessControlProps(ControlProperty.Disable);
                FireOnRidgeLapControlProps(ControlProperty.Disable);
                FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);
                FireOnSwitchToMarginViewControlProps(ControlProperty.Disable);

                // Check if partition set is enabled make it dimm
                InciseCAD inciseCAD = CheckAndGetInciseCAD();
                // A defined partition set is hidden in the design process when the surface loses
                // selection; selecting the wax-up surface is what makes it visible.
                if (inciseCAD.IsPartitionSetDefined())
                {
                    IDesignProcess designProcess = CheckAndGetDesignProcess();
                    designProcess.SetPartitionSetVisibility(false);
                }
            }

            // Raised for every helper type, with the element mapped as on selection, so a
            // subscriber can pair selection and deselection by element and tooth.
            FireOnDentalElementDeSelected(GetDentalElementType(surfaceType), nToothNum);
        }

        private void OnUnitDeSelected(int nToothNum, eUnitType unitType)
        {
            // Implant helpers return before any tool reset or event.
            if (Type == eHelperType.ImplantHelper)
            {
                return;
            }

            FireOnTransformationControlProps(ControlProperty.Disable);
            FireOnMaterialModificationControlProps(ControlProperty.Disable);
            FireOnPonticToolsControlProps(ControlProperty.Disable);
            FireOnReductionControlProps(ControlProperty.Disable);
            FireOnCopingThicknessControlProps(ControlProperty.Disable);
            FireOnRidgeLapControlProps(ControlProperty.Disable);
            FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);
            FireOnSwitchToMarginViewControlProps(ControlProperty.Disable);

            // Tools are reset for every unit type, but only the listed types raise a deselection
            // event; PROSTHETIC_UNIT, for example, raises none. CORE_UNIT maps to CORE here,
            // whereas selection reports it as PROSTHETIC_UNIT.
            switch (unitType)
            {
                case eUnitType.PREP:
                case eUnitType.PREP_CANTILEVER_PONTIC:
                case eUnitType.IMPLANT_CORONNA:
                FireOnDentalElementDeSelected(eDentalElement.PROSTHETIC_UNIT, nToothNum);
                    break;

                case eUnitType.PONTIC:
                case eUnitType.CONTOURED_PONTIC:
                case eUnitType.ANATOMICAL_PONTIC:
                FireOnDentalElementDeSelected(eDentalElement.PONTIC, nToothNum);
                    break;

                case eUnitType.CORE_UNIT:
                FireOnDentalElementDeSelected(eDentalElement.CORE, nToothNum);
                    break;

                case eUnitType.CUSTOM_ABUTMENT_UNIT:
                FireOnDentalElementDeSelected(eDentalElement.CUSTOM_ABUTMENT, nToothNum);
                    break;
            }
        }

        private void OnConnectorSelected(int toothANum, int toothBNum)
        {
            // On connector selection, section and transformation are enabled and the unit tools
            // are disabled. The connector event is then raised with both tooth numbers. Type is
            // not tested.
            FireOnMaterialModificationControlProps(ControlProperty.Disable);
            FireOnMaterialModificationControlProps(ControlProperty.Disable);
            FireOnPonticToolsControlProps(ControlProperty.Disable);
            FireOnReductionControlProps(ControlProperty.Disable);
            FireOnSectionControlProps(ControlProperty.Enable);
            FireOnCopingThicknessControlProps(ControlProperty.Disable);
            FireOnRidgeLapControlProps(ControlProperty.Disable);
            FireOnTransformationControlProps(ControlProperty.Enable);

            FireOnConnectorSelected(toothANum, toothBNum);
        }

        private void OnConnectorDeselected(int toothANum, int toothBNum)
        {
            // Deselection disables the same tools but leaves section as it was.
            FireOnMaterialModificationControlProps(ControlProperty.Disable);
            FireOnMaterialModificationControlProps(ControlProperty.Disable);
            FireOnPonticToolsControlProps(ControlProperty.Disable);
            FireOnReductionControlProps(ControlProperty.Disable);
            FireOnCopingThicknessControlProps(ControlProperty.Disable);
            FireOnRidgeLapControlProps(ControlProperty.Disable);
            FireOnTransformationControlProps(ControlProperty.Disable);

            FireOnConnectorDeSelected(toothANum, toothBNum);
        }

        protected virtual void OnMarginLineCreated(int nToothNum, bool bIsPrimary)
        {
            // Implant helpers throw LIC_NOT_LOADED here.
            if (Type == eHelperType.ImplantHelper)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }

            // The Next button is updated from the unit's status before the margin-specific tools.
            EnableDisableNextClickOperation(nToothNum);
            FireOnPartialNudgeDefineControlProps(ControlProperty.Enable);

            if (bIsPrimary)
            {
                FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Enable);
            }
            else
            {
                // A secondary line affects its tools only for wax prep teeth, where they are
                // enabled when the tooth has wax. For other teeth the secondary tools keep their
                // state.
                if (UnitHelper.IsWaxPrep(nToothNum))
                {
                    FireOnSecondaryMarginLineSpecificControlProps(UnitHelper.HasWax(nToothNum) ? ControlProperty.Enable : ControlProperty.Disable);
                }
            }

            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
            if (marginProcess == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            // Collar definition is enabled while the primary margin line is the active sketching
            // unit and disabled while a secondary part is being sketched.
            FireOnCollarDefineControlProps(marginProcess.GetActiveSketchingUnit() == eSurfaceType.MARGIN_LINE ? ControlProperty.Enable : ControlProperty.Disable);
            FireOnGenerateCopingControlProps(UnitHelper.CanGenerateCoping(nToothNum) ? ControlProperty.Enable : ControlProperty.Disable);

            Unit unit = UnitHelper.GetUnit(nToothNum);
            // The status event is sent last, with the unit's current status and Enable;
            // OnMarginLineDeleted sends the same status with Disable.
            FireOnUnitStatusChanged(unit.Details.Status, ControlProperty.Enable, nToothNum);
        }

        private void OnMarginLineDeleted(int nToothNum, bool bIsPrimary)
        {
            if (Type == eHelperType.ImplantHelper)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }

            // Next is recalculated from the unit status. Then every margin editing tool and
            // generate coping are disabled, whichever line remains.
            EnableDisableNextClickOperation(nToothNum);
            if (bIsPrimary)
            {
                FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Disable);
            }
            else
            {
                FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Disable);
            }
            FireOnPartialNudgeDefineControlProps(ControlProperty.Disable);
            FireOnPartialNudgeToolsProps(ControlProperty.Disable);
            FireOnCollarDefineControlProps(ControlProperty.Disable);
            FireOnCollarToolsProps(ControlProperty.Disable);
            FireOnGenerateCopingControlProps(ControlProperty.Disable);

            Unit unit = UnitHelper.GetUnit(nToothNum);
            FireOnUnitStatusChanged(unit.Details.Status, ControlProperty.Disable, nToothNum);
        }

        private void OnTogglePartialSpan(int nToothNum, bool activate)
        {
            // Partial nudge definition and its tools are kept opposite. While a partial span is
            // active the tools are enabled and defining a new span is disabled, and the reverse
            // holds when it is inactive.
            if (activate == true)
            {
                FireOnPartialNudgeToolsProps(ControlProperty.Enable);
                FireOnPartialNudgeDefineControlProps(ControlProperty.Disable);
            }
            else
            {
                FireOnPartialNudgeDefineControlProps(ControlProperty.Enable);
                FireOnPartialNudgeToolsProps(ControlProperty.Disable);
            }
        }

        private void OnAcceptPartialNudgePoint(int nToothNum)
        {
            FireOnCollarToolsProps(ControlProperty.Disable);
            FireOnPartialNudgeDefineControlProps(ControlProperty.Disable);
            FireOnPartialNudgeToolsProps(ControlProperty.Enable);
            FireOnPartialNudgePointSelected();
            // Accepting a nudge point disables the collar tools, keeps the nudge tools active and
            // announces the point. Collar definition is offered again only when the tooth has no
            // wax.
            FireOnCollarDefineControlProps(UnitHelper.HasWax(nToothNum) ? ControlProperty.Disable : ControlProperty.Enable);
        }

        private void OnToggleCollarSpan(int nToothNum, bool activate)
        {
            // The activate argument is not used. Whether a collar is already defined on the tooth
            // decides between offering collar definition and the collar tools.
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD.IsCollarDefined(nToothNum))
            {
                FireOnCollarDefineControlProps(ControlProperty.Disable);
                FireOnCollarToolsProps(ControlProperty.Enable);
            }
            else
            {
                FireOnCollarDefineControlProps(ControlProperty.Enable);
                FireOnCollarToolsProps(ControlProperty.Disable);
            }
        }

        private void OnCollarDefined(int nToothNum)
        {
            // After a collar is defined, the collar tools replace the define button and partial
            // nudging returns to its define state.
            FireOnCollarDefineControlProps(ControlProperty.Disable);
            FireOnPartialNudgeToolsProps(ControlProperty.Disable);
            FireOnPartialNudgeDefineControlProps(ControlProperty.Enable);
            FireOnCollarToolsProps(ControlProperty.Enable);
        }

        private void OnDeleteCollar(int nToothNum)
        {
            // Reverses OnCollarDefined for the two collar buttons only.
            FireOnCollarDefineControlProps(ControlProperty.Enable);
            FireOnCollarToolsProps(ControlProperty.Disable);
        }

        protected virtual void OnGeneratePontic(int nToothNum)
        {
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            // The framework buttons mirror each other. With a framework, reject is enabled and
            // generate disabled. Without one, reject is disabled, and generate is enabled only
            // once all teeth are complete, which also disables Next.
            bool generated = inciseCAD.IsFinalFrameworkGenerated();

            FireOnRejectFrameworkControlProps(generated ? ControlProperty.Enable : ControlProperty.Disable);

            if (UnitHelper.AreAllTeethComplete())
            {
                FireOnGenerateFrameworkControlProps(generated ? ControlProperty.Disable : ControlProperty.Enable);
                FireOnNextControlProps(ControlProperty.Disable);
            }

            FireOnPonticsVisibilityControlProps(ControlProperty.Enable);
            FireOnUnitStatusChanged(eUnitStatus.ANATOMICAL_FINAL, ControlProperty.Enable, nToothNum);
            FireOnUnitVisibilityChanged(eDentalElement.PONTIC, true);

            // This runs after the status and visibility events. When all teeth are complete, it
            // leaves Next disabled and Generate Framework enabled unless a framework exists.
            if (UnitHelper.AreAllTeethComplete())
            {
                FireOnNextControlProps(ControlProperty.Disable);
                FireOnGenerateFrameworkControlProps(generated ? ControlProperty.Disable : ControlProperty.Enable);
            }
        }

        private void OnDeletePontic(int nToothNum)
        {
            // The status event is sent with Enable only while the unit is still ANATOMICAL_FINAL,
            // otherwise with Disable. A tooth without a unit sends nothing.
            Unit unit = UnitHelper.GetUnit(nToothNum);
            if (unit != null)
            {
                ControlProperty Property = (unit.Details.Status == eUnitStatus.ANATOMICAL_FINAL) ? ControlProperty.Enable : ControlProperty.Disable;
                FireOnUnitStatusChanged(unit.Details.Status, Property, nToothNum);
            }
        }

        private void OnGenerateAnatPontic(int nToothNum)
        {
            // Anatomical pontics share the pontic handling, including any subclass override of
            // OnGeneratePontic, because the call is virtual.
            OnGeneratePontic(nToothNum);
        }

        protected void OnLoadOuterSurface()
        {
            // Load all the outer surfaces
            FireOnOuterSurfacesVisibilityControlProps(ControlProperty.Enable);
            // Protected so that subclasses can call it as well as the CAD outer-surface callback.
            FireOnUnitVisibilityChanged(eDentalElement.OUTER_SURFACE, true);
        }

        protected virtual void OnGenerateCoping(int nToothNum)
        {
            // Also subscribed to the CAD LoadCoping callback, so it runs both when a coping is
            // generated and when one is loaded. Implant helpers throw NOT_INITIALISED here.
            if (Type == eHelperType.ImplantHelper)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            // A generated coping locks the sketching tools: wax prep selection, both margin line
            // tool sets and partial nudging are disabled, and reject coping is enabled.
            FireOnWaxPrepSelectionControlProps(ControlProperty.Disable);
            FireOnRejectCopingControlProps(ControlProperty.Enable);

            FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Disable);
            FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Disable);
            FireOnPartialNudgeDefineControlProps(ControlProperty.Disable);
            FireOnPartialNudgeToolsProps(ControlProperty.Disable);

            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
            if (marginProcess == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }
            // Uses the same collar rule as OnActivateMarginView: a wax prep, wax, or an unfinished
            // unit, together with a loaded primary margin line.
            bool EnableCollar = (UnitHelper.IsWaxPrep(nToothNum) || UnitHelper.HasWax(nToothNum) || (!UnitHelper.GetUnit(nToothNum).Details.IsComplete)) && marginProcess.IsMarginLineLoaded(nToothNum);
            FireOnCollarDefineControlProps(EnableCollar ? ControlProperty.Enable : ControlProperty.Disable);
            FireOnCollarToolsProps(ControlProperty.Disable);

            FireOnGenerateCopingControlProps(ControlProperty.Disable);
            FireOnCopingsVisibilityControlProps(ControlProperty.Enable);
            // The tooth is reported COMPLETE with the prosthetic unit visible, and coping
            // thickness and section become available.
            FireOnUnitStatusChanged(eUnitStatus.COMPLETE, ControlProperty.Enable, nToothNum);
            FireOnUnitVisibilityChanged(eDentalElement.PROSTHETIC_UNIT, true);
            FireOnCopingThicknessControlProps(ControlProperty.Enable);

            FireOnSectionControlProps(ControlProperty.Enable);

            // Framework generation is offered only outside the margin view, once every tooth is
            // complete, and Next is disabled there. In the margin view, the next block instead
            // enables Next and material modification and clears OperationInProgress.
            if (UnitHelper.AreAllTeethComplete() && !marginProcess.IsActiveProcess())
            {
                FireOnNextControlProps(ControlProperty.Disable);
                FireOnGenerateFrameworkControlProps(ControlProperty.Enable);
            }

            if (marginProcess.IsActiveProcess())
            {
                FireOnMaterialModificationControlProps(ControlProperty.Enable);

                OperationInProgress = false;
                FireOnNextControlProps(ControlProperty.Enable);
            }
        }

        private void OnCopingRejected(int nToothNum)
        {
            // Implant helpers throw LIC_NOT_LOADED before any engine lookup.
            if (Type == eHelperType.ImplantHelper)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }

            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
            if (marginProcess == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            // Generate and reject are swapped before the status check, so these two events have
            // already been sent when a status below throws.
            FireOnGenerateCopingControlProps(ControlProperty.Enable);
            FireOnRejectCopingControlProps(ControlProperty.Disable);

            Unit unit = UnitHelper.GetUnit(nToothNum);
            // Only the two margin line statuses are accepted when a coping is rejected; every
            // other status, listed or not, throws LIC_NOT_LOADED. For WAX_PREP_MARGIN_LINE, the
            // tools of whichever line is being sketched are enabled again.
            switch (unit.Details.Status)
            {
                case eUnitStatus.MARGIN_LINE:
                    FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Enable);
                    break;
                case eUnitStatus.WAX_PREP_MARGIN_LINE:
                    if (marginProcess.GetActiveSketchingUnit() == eSurfaceType.MARGIN_LINE)
                    {
                        FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Enable);
                    }
                    else
                    {
                        FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Enable);
                    }

                    break;
                case eUnitStatus.BASE_PREP:
                case eUnitStatus.WAX_PREP:
                case eUnitStatus.BITE_INDEX:
                case eUnitStatus.COMPLETE:
                case eUnitStatus.WAX_PONTIC:
                case eUnitStatus.ANATOMICAL_FINAL:
                default:
                    throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }

            // The remaining events restore the sketching state. Wax prep selection follows HasWax,
            // base prep selection is enabled, and the collar buttons return only while the primary
            // line is being sketched.
            FireOnPartialNudgeDefineControlProps(ControlProperty.Enable);
            FireOnWaxPrepSelectionControlProps(UnitHelper.HasWax(nToothNum) ? ControlProperty.Enable : ControlProperty.Disable);
            FireOnBasePrepSelectionControlProps(ControlProperty.Enable);
            if (marginProcess.GetActiveSketchingUnit() == eSurfaceType.MARGIN_LINE)
            {
                FireOnCollarDefineControlProps(ControlProperty.Enable);
                FireOnCollarToolsProps(inciseCAD.IsCollarDefined(nToothNum) ? ControlProperty.Enable : ControlProperty.Disable);
            }
            // These toggles are recomputed rather than set: outer surfaces from the engine, and
            // copings and connectors from completed units. Removing the last complete prep coping
            // therefore disables the copings toggle.
            FireOnOuterSurfacesVisibilityControlProps(inciseCAD.IsAnyOuterSurfacePresent() ? ControlProperty.Enable : ControlProperty.Disable);
            FireOnCopingsVisibilityControlProps(IsCopingPresent() ? ControlProperty.Enable : ControlProperty.Disable);
            FireOnConnectorsVisibilityControlProps(IsConnectorPresent() ? ControlProperty.Enable : ControlProperty.Disable);
            // The status is sent again with Disable, and then thickness and section are turned
            // off. Tool compensation and emergence profile states are republished last.
            FireOnUnitStatusChanged(unit.Details.Status, ControlProperty.Disable, nToothNum);
            FireOnCopingThicknessControlProps(ControlProperty.Disable);
            FireOnSectionControlProps(ControlProperty.Disable);

            // Activate the width control withe saved value
            FireOnToolCompensationStateChanged(nToothNum, inciseCAD.IsToolCompensationOn(nToothNum));

            // Activate the emergence profile radius
            FireOnEmergenceProfileRadiusStateChanged(nToothNum, marginProcess.IsEmergenceProfileRadiusActive(nToothNum));
        }

        private void OnTempMarginFileFound(int nToothNum, bool bIsCopingPresent)
        {
            FireOnFoundTempMarginFile(nToothNum, bIsCopingPresent);
        }

        private void OnSketchingUnitChanged(int nToothNum, eSurfaceType eSurfType)
        {
            // The engine and margin process are checked before the implant test, so a missing
            // engine is reported as NOT_INITIALISED even for implant helpers.
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
            if (marginProcess == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            if (Type == eHelperType.ImplantHelper)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }

            // SECOND_PART and SECONDARY_MARGIN_LINE select the secondary line, and every other
            // surface type is handled as the primary line. Complete units are skipped in both
            // branches, so no control changes for them.
            if (eSurfType == eSurfaceType.SECOND_PART || eSurfType == eSurfaceType.SECONDARY_MARGIN_LINE)
            {
                if (UnitHelper.IsUnitComplete(nToothNum) == false)
                {
                    if (marginProcess.IsSecondaryMarginLineLoaded(nToothNum))
                    {
                        FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Enable);
                        // CheckAndRestorePartNudgeSpan restores a saved partial nudge and reports
                        // whether one is on. True enables the nudge tools and disables defining;
                        // false does the reverse.
                        bool bIsPartNudgeOn = marginProcess.CheckAndRestorePartNudgeSpan();
                        FireOnPartialNudgeDefineControlProps(bIsPartNudgeOn == true ? ControlProperty.Disable : ControlProperty.Enable);
                        FireOnPartialNudgeToolsProps(bIsPartNudgeOn == true ? ControlProperty.Enable : ControlProperty.Disable);
                    }
                    else
                    {
                        FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Disable);
                        FireOnPartialNudgeDefineControlProps(ControlProperty.Disable);
                        FireOnPartialNudgeToolsProps(ControlProperty.Disable);
                    }

                    // While the secondary line is being sketched, collars are off and wax-up
                    // transparency is available. The primary branch below disables transparency.
                    FireOnCollarDefineControlProps(ControlProperty.Disable);
                    FireOnCollarToolsProps(ControlProperty.Disable);
                    FireOnWaxUpTransparencyControlProps(ControlProperty.Enable);
                }
            }
            else
            {
                if (UnitHelper.IsUnitComplete(nToothNum) == false)
                {
                    if (marginProcess.IsMarginLineLoaded(nToothNum))
                    {
                        // Custom abutment helpers get every primary line tool disabled even when a
                        // margin line is loaded. Other helpers restore the partial nudge and
                        // collar state from the engine.
                        if (Type != eHelperType.CustomWaxAbutmentHelper)
                        {
                            FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Enable);
                            bool bIsPartNudgeOn = marginProcess.CheckAndRestorePartNudgeSpan();
                            FireOnPartialNudgeDefineControlProps(bIsPartNudgeOn == true ? ControlProperty.Disable : ControlProperty.Enable);
                            FireOnPartialNudgeToolsProps(bIsPartNudgeOn == true ? ControlProperty.Enable : ControlProperty.Disable);

                            // A defined collar enables its tools and disables defining; an
                            // undefined one does the reverse.
                            bool bIsCollarDefined = inciseCAD.IsCollarDefined(nToothNum);
                            FireOnCollarDefineControlProps(bIsCollarDefined ? ControlProperty.Disable : ControlProperty.Enable);
                            FireOnCollarToolsProps(bIsCollarDefined ? ControlProperty.Enable : ControlProperty.Disable);

                        }
                        else
                        {
                            FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Disable);
                            FireOnPartialNudgeDefineControlProps(ControlProperty.Disable);
                            FireOnPartialNudgeToolsProps(ControlProperty.Disable);
                            FireOnCollarDefineControlProps(ControlProperty.Disable);
                            FireOnCollarToolsProps(ControlProperty.Disable);
                        }
                    }
                    else
                    {
                        FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Disable);
                        FireOnPartialNudgeDefineControlProps(ControlProperty.Disable);
                        FireOnPartialNudgeToolsProps(ControlProperty.Disable);
                        FireOnCollarDefineControlProps(ControlProperty.Disable);
                        FireOnCollarToolsProps(ControlProperty.Disable);
                    }

                    FireOnWaxUpTransparencyControlProps(ControlProperty.Disable);
                }
            }
        }

        private void OnChange()
        {
            // Any engine change enables Save, and OnSaveFramework disables it again after a save.
            FireOnSaveControlProps(ControlProperty.Enable);
        }

        private void OnSaveFramework()
        {
            FireOnSaveControlProps(ControlProperty.Disable);
        }

        protected virtual void OnFinalFrameworkGenerated()
        {
            // Implant helpers only lose material modification before the shared steps. CAD helpers
            // enable it, and they also hide elements in the engine as well as disabling their
            // toggles.
            if (Type == eHelperType.ImplantHelper)
            {
                FireOnMaterialModificationControlProps(ControlProperty.Disable);
            }
            else
            {
                FireOnMaterialModificationControlProps(ControlProperty.Enable);
                FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);
                FireOnSwitchToMarginViewControlProps(ControlProperty.Disable);
                FireOnTransformationControlProps(ControlProperty.Disable);
                FireOnCopingsVisibilityControlProps(ControlProperty.Disable);
                FireOnPonticsVisibilityControlProps(ControlProperty.Disable);
                FireOnConnectorsVisibilityControlProps(ControlProperty.Disable);
                FireOnCopingThicknessControlProps(ControlProperty.Disable);

                InciseCAD inciseCAD = CheckAndGetInciseCAD();
                // Custom abutment jobs hide the abutment. Other jobs hide the prosthetic units
                // and, when there is more than one unit, the pontics and connectors. A single-unit
                // job keeps its pontic and connector visibility untouched.
                if (Type == eHelperType.CustomWaxAbutmentHelper)
                {
                    inciseCAD.SetVisibility(eDentalElement.CUSTOM_ABUTMENT, false);
                    FireOnCustomAbutmentVisibilityControlProps(ControlProperty.Disable);
                }
                else
                {
                    inciseCAD.SetVisibility(eDentalElement.PROSTHETIC_UNIT, false);
                    FireOnCopingsVisibilityControlProps(ControlProperty.Disable);

                    if (m_inciseFile.Units.Count > 1)
                    {
                        inciseCAD.SetVisibility(eDentalElement.PONTIC, false);
                        inciseCAD.SetVisibility(eDentalElement.CONNECTOR, false);

                        FireOnPonticsVisibilityControlProps(ControlProperty.Disable);
                        FireOnConnectorsVisibilityControlProps(ControlProperty.Disable);
                    }
                }
                // Outer surfaces are hidden for every CAD helper.
                inciseCAD.SetVisibility(eDentalElement.OUTER_SURFACE, false);
                FireOnOuterSurfacesVisibilityControlProps(ControlProperty.Disable);
            }

            FireOnGenerateFrameworkControlProps(ControlProperty.Disable);
            FireOnRejectFrameworkControlProps(ControlProperty.Enable);
            FireOnPonticToolsControlProps(ControlProperty.Disable);
            FireOnRidgeLapControlProps(ControlProperty.Disable);
            FireOnReductionControlProps(ControlProperty.Disable);

            // The framework event is raised after the buttons are updated and before the service
            // process is selected, so subscribers see the final button states.
            FireOnGenerateFinalFrameWork();

            // The service process is selected in the rib process for implant helpers and in the
            // design process otherwise. Transformation is disabled last for both.
            if (Type == eHelperType.ImplantHelper)
            {
                InciseRIB inciseRIB = CheckAndGetInciseRIB();
                IRibProcess ribProcess = inciseRIB.GetRibProcess();
                ribProcess.SelectEntity(eDentalElement.SERVICE_PROCESS);
            }
            else
            {
                IDesignProcess designProcess = CheckAndGetDesignProcess();
                designProcess.SelectEntity(eDentalElement.SERVICE_PROCESS, -1);
            }

            FireOnTransformationControlProps(ControlProperty.Disable);
        }

        private void OnFinalFrameworkRejected()
        {
            // Rejecting restores what OnFinalFrameworkGenerated hid, with the same
            // more-than-one-unit rule for pontics and connectors. Outer surfaces come back only if
            // the engine reports any.
            if (Type == eHelperType.ImplantHelper)
            {
                FireOnMaterialModificationControlProps(ControlProperty.Enable);
            }
            else
            {
                InciseCAD inciseCAD = CheckAndGetInciseCAD();

                if (Type == eHelperType.CustomWaxAbutmentHelper)
                {
                    inciseCAD.SetVisibility(eDentalElement.CUSTOM_ABUTMENT, true);
                    FireOnCustomAbutmentVisibilityControlProps(ControlProperty.Enable);
                }
                else
                {
                    inciseCAD.SetVisibility(eDentalElement.PROSTHETIC_UNIT, true);
                    FireOnCopingsVisibilityControlProps(ControlProperty.Enable);

                    if (m_inciseFile.Units.Count > 1)
                    {
                        inciseCAD.SetVisibility(eDentalElement.PONTIC, true);
                        inciseCAD.SetVisibility(eDentalElement.CONNECTOR, true);

                        FireOnPonticsVisibilityControlProps(ControlProperty.Enable);
                        FireOnConnectorsVisibilityControlProps(ControlProperty.Enable);
                    }
                }
                if (inciseCAD.IsAnyOuterSurfacePresent())
                {
                    inciseCAD.SetVisibility(eDentalElement.OUTER_SURFACE, true);
                    FireOnOuterSurfacesVisibilityControlProps(ControlProperty.Enable);
                }
            }

            // Afterwards the margin view can be reached again and the framework can be generated
            // again.
            FireOnSwitchToDesignViewControlProps(ControlProperty.Disable);
            FireOnSwitchToMarginViewControlProps(ControlProperty.Enable);
            FireOnRejectFrameworkControlProps(ControlProperty.Disable);
            FireOnGenerateFrameworkControlProps(ControlProperty.Enable);

            FireOnRejectFinalFrameWork();
        }

        private void OnInitializeMarginView()
        {
            // The view is initialized only on the first callback, but the background colors are
            // applied on every call.
            IMarginProcess marginProcess = CheckAndGetMarginProcess();
            if (marginProcess.IsViewInitialised() == false)
            {
                marginProcess.InitializeView(ParentControl);
            }

            // Every view setup in this class passes this same pair of values, so the margin,
            // design and rib views share one background.
            uint beginningColor = 0xA7D2FF; //logic automatically converts to BGR
            uint endingColor = 0xFFFFFF; //logic automatically converts to BGR

            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            inciseCAD.SetBackGroundColor(beginningColor, endingColor);
        }

        private void OnIntializeDesignView()
        {
            IDesignProcess designProcess = CheckAndGetDesignProcess();
            if (designProcess.IsViewInitialised() == false)
            {
                designProcess.InitializeView(ParentControl);
            }

            uint beginningColor = 0xA7D2FF; //logic automatically converts to BGR
            uint endingColor = 0xFFFFFF;

            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            inciseCAD.SetBackGroundColor(beginningColor, endingColor);
        }

        private void OnInitializeRibView()
        {
            // RIB counterpart of the margin and design initializers; it sets the background on the
            // RIB engine instead of the CAD one.
            IRibProcess ribProcess = CheckAndGetRIBProcess();
            if (ribProcess.IsViewInitialised() == false)
            {
                ribProcess.InitializeView(ParentControl);
            }

            uint beginningColor = 0xA7D2FF; //logic automatically converts to BGR
            uint endingColor = 0xFFFFFF;

            InciseRIB inciseRIB = CheckAndGetInciseRIB();
            inciseRIB.SetBackGroundColor(beginningColor, endingColor);
        }

        private void OnRejectAnatCoreUnit(int nToothNum)
        {
            // Only an unfinished prep tooth gets its tool compensation and emergence profile
            // states republished; other teeth are ignored.
            if (UnitHelper.IsPrepUnit(nToothNum) && !UnitHelper.IsUnitComplete(nToothNum))
            {
                InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
                if (inciseCAD == null)
                {
                    throw new InciseException(eExceptionReason.NOT_INITIALISED);
                }
                // Activate the width if it was finalized before
                FireOnToolCompensationStateChanged(nToothNum, inciseCAD.IsToolCompensationOn(nToothNum));
                IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
                if (marginProcess == null)
                {
                    throw new InciseException(eExceptionReason.NOT_INITIALISED);
                }
                // Activate the emergence profile
                FireOnEmergenceProfileRadiusStateChanged(nToothNum, marginProcess.IsEmergenceProfileRadiusActive(nToothNum));
            }
        }

        private void OnPlaceAllAnatSurf()
        {
            // Onlay surfaces and WAX_PONTIC status are announced only when the job has an
            // anatomical pontic. Inner surfaces are reported visible in every case.
            if (UnitHelper.HasAnatomicalPontic())
            {
                FireOnUnitVisibilityChanged(eDentalElement.ONLAY_SURFACES, true);

                for (int i = 0; i < m_inciseFile.Units.Count; i++)
                {
                    // A unit gets the status event only if UnitHelper treats it as a pontic and
                    // its type is ANATOMICAL_PONTIC.
                    if (UnitHelper.IsPonticUnit(m_inciseFile.Units[i].ToothNumber) && m_inciseFile.Units[i].Type == eUnitType.ANATOMICAL_PONTIC)
                    {
                        FireOnUnitStatusChanged(eUnitStatus.WAX_PONTIC, ControlProperty.Enable, m_inciseFile.Units[i].ToothNumber);
                    }
                }
            }
            FireOnUnitVisibilityChanged(eDentalElement.INNER_SURFACE, true);
        }

        private void OnRevertToInitialState()
        {
            // Sets reject disabled and generate enabled without checking tooth completeness,
            // unlike OnGeneratePontic.
            FireOnRejectFrameworkControlProps(ControlProperty.Disable);
            FireOnGenerateFrameworkControlProps(ControlProperty.Enable);
        }

        protected virtual void EnableDisableNextClickOperation(int nToothNum)
        {
            // Next depends on the unit's status. BASE_PREP, WAX_PREP and BITE_INDEX disable it,
            // and WAX_PREP_MARGIN_LINE enables it. MARGIN_LINE or CORE_MARGIN_LINE enable it
            // unless UnitHelper reports an implant link abutment. Any other status, such as
            // COMPLETE, leaves Next unchanged, and implant helpers skip the check entirely.
            if (Type != eHelperType.ImplantHelper)
            {
                Unit unit = m_inciseFile.Units.Find(u => u.ToothNumber == nToothNum);
                if (unit == null)
                {
                    // A tooth with no unit throws LIC_NO_UNIT, the only use of that reason in this
                    // class.
                    throw new InciseException(eExceptionReason.LIC_NO_UNIT);
                }

                switch (unit.Details.Status)
                {
                    case eUnitStatus.BASE_PREP:
                    case eUnitStatus.WAX_PREP:
                    case eUnitStatus.BITE_INDEX:
                        FireOnNextControlProps(ControlProperty.Disable);
                        break;
                    case eUnitStatus.WAX_PREP_MARGIN_LINE:
                        FireOnNextControlProps(ControlProperty.Enable);
                        break;
                    case eUnitStatus.MARGIN_LINE:
                    case eUnitStatus.CORE_MARGIN_LINE:
                        if (!UnitHelper.IsImplantLinkAbutment())
                        {
                            FireOnNextControlProps(ControlProperty.Enable);
                        }
                        else
                        {
                            FireOnNextControlProps(ControlProperty.Disable);
                        }
                        break;
                    default:
                        break;
                }
            }
        }

        protected void InvalidateMarginControls(int nToothNum)
        {
            // Rebuilds the margin view tools for one tooth from the engine state and the unit's
            // completion, in a fixed order: wax prep toggles, sketching, line tools, coping
            // buttons, and finally section.
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
            if (marginProcess == null)
            {
                throw new InciseException(eExceptionReason.NOT_INITIALISED);
            }

            Unit unit = UnitHelper.GetUnit(nToothNum);
            bool bIsAnyMarginLineLoaded = false;

            // For wax prep change the margin line options
            if (UnitHelper.IsWaxPrep(nToothNum))
            {
                // For wax prep teeth, one value drives base and wax prep selection, the wax prep
                // toggle and transparency; it is enabled when the tooth has wax or is complete. An
                // unfinished wax prep tooth without wax gets all four disabled.
                ControlProperty Property = (UnitHelper.HasWax(nToothNum) || UnitHelper.IsUnitComplete(nToothNum)) ? ControlProperty.Enable : ControlProperty.Disable;
                FireOnBasePrepSelectionControlProps(Property);

                if (!UnitHelper.IsAnatomicalUnit(nToothNum))
                {
                    FireOnWaxPrepVisibilityControlProps(Property);
                }

                FireOnWaxPrepSelectionControlProps(Property);
                FireOnWaxUpTransparencyControlProps(Property);
            }

            // True when either margin line is loaded. It gates the primary line tools, partial
            // nudge definition and collar definition below.
            bIsAnyMarginLineLoaded = (marginProcess.IsMarginLineLoaded(nToothNum) || marginProcess.IsSecondaryMarginLineLoaded(nToothNum));

            if (unit.Details.IsComplete == false)
            {
                // Enable the range for sketching
                marginProcess.EnableSketchingOnTooth(true);

                // Custom abutments only adjust the line tool for the part being sketched. The
                // secondary tools follow whether the secondary line is loaded, and the primary
                // tools are disabled.
                if (Type == eHelperType.CustomWaxAbutmentHelper)
                {
                    if (marginProcess.GetActiveSketchingUnit() == eSurfaceType.SECOND_PART)
                    {
                        // Sketching secondary margin line, if secondary margin line is loaded only then enable to give multiple spans
                        FireOnSecondaryMarginLineSpecificControlProps(marginProcess.IsSecondaryMarginLineLoaded(nToothNum) ? ControlProperty.Enable : ControlProperty.Disable);
                    }
                    else
                    {
                        FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Disable);
                    }
                }
                else
                {
                    FireOnPrimaryMarginLineSpecificControlProps(bIsAnyMarginLineLoaded ? ControlProperty.Enable : ControlProperty.Disable);
                    // Restore any partial nudges that would have been done and enable the controls
                    bool bIsPartNudgeOn = marginProcess.CheckAndRestorePartNudgeSpan();
                    // The engine's partial nudge mode follows the restored span, and point
                    // selection is switched off while a nudge is active.
                    marginProcess.EnablePartialNudgeOnTooth(bIsPartNudgeOn);
                    if (bIsPartNudgeOn == true)
                    {
                        marginProcess.EnablePointSelection(false);
                    }
                    FireOnPartialNudgeToolsProps(bIsPartNudgeOn == true ? ControlProperty.Enable : ControlProperty.Disable);
                    // Defining a new partial nudge needs a loaded margin line and no active nudge.
                    // A loaded line with an active nudge therefore enables the nudge tools and
                    // disables defining.
                    FireOnPartialNudgeDefineControlProps((bIsPartNudgeOn == false && bIsAnyMarginLineLoaded == true) ? ControlProperty.Enable : ControlProperty.Disable);
                    FireOnCollarToolsProps(ControlProperty.Disable);
                    FireOnCollarDefineControlProps(bIsAnyMarginLineLoaded ? ControlProperty.Enable : ControlProperty.Disable);
                }

                // Enable coping generation based on the margin lines
                if (UnitHelper.IsWaxPrep(nToothNum))
                {
                    // A wax prep tooth with wax can generate a coping only when both the primary
                    // and secondary lines are loaded, and without wax it cannot. A non-wax-prep
                    // tooth needs only its primary line.
                    if (UnitHelper.HasWax(nToothNum))
                    {
                        ControlProperty Property = (marginProcess.IsMarginLineLoaded(nToothNum) && marginProcess.IsSecondaryMarginLineLoaded(nToothNum)) ? ControlProperty.Enable : ControlProperty.Disable;

                        FireOnGenerateCopingControlProps(Property);
                    }
                    else
                    {
                        FireOnGenerateCopingControlProps(ControlProperty.Disable);
                    }
                }
                else
                {
                    FireOnGenerateCopingControlProps(marginProcess.IsMarginLineLoaded(nToothNum) ? ControlProperty.Enable : ControlProperty.Disable);
                }

                // Reject coping is disabled for every unfinished unit.
                FireOnRejectCopingControlProps(ControlProperty.Disable);
            }
            else
            {
                // In complete state the primary or secondary margin line line span is not enabled doesn't matter global or the actual span
                FireOnRejectCopingControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
                // In this branch the unit is complete, so the two ternaries resolve to reject
                // enabled and generate disabled, and every sketching tool is turned off.
                FireOnGenerateCopingControlProps(unit.Details.IsComplete ? ControlProperty.Disable : ControlProperty.Enable);

                FireOnPartialNudgeDefineControlProps(ControlProperty.Disable);
                FireOnPartialNudgeToolsProps(ControlProperty.Disable);

                FireOnCollarDefineControlProps(ControlProperty.Disable);
                FireOnCollarToolsProps(ControlProperty.Disable);

                FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Disable);
                FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Disable);
            }

            // Section is available only for a complete unit, in both branches.
            FireOnSectionControlProps(unit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
        }

        protected void OnUndoRedoPerformed()
        {
            // Undo and redo follow the active process's own stacks. With no active process, both
            // buttons keep their previous state.
            IBaseProcess currentProcess = GetCurrentProcess();
            if (currentProcess != null)
            {
                FireOnRedoControlProps(currentProcess.CanPerformRedo() ? ControlProperty.Enable : ControlProperty.Disable);
                FireOnUndoControlProps(currentProcess.CanPerformUndo() ? ControlProperty.Enable : ControlProperty.Disable);
            }
        }

        protected IBaseProcess GetCurrentProcess()
        {
            // Implant helpers always get the rib process. CAD helpers get the design or margin
            // process from GetActiveProcess, and null when neither is active.
            IBaseProcess CurrProcess = null;

            if (Type == eHelperType.ImplantHelper)
            {
                InciseRIB inciseRIB = InciseRIB.InciseRIBInterface();
                if (inciseRIB == null)
                {
                    throw new InciseException(eExceptionReason.NOT_INITIALISED);
                }

                CurrProcess = inciseRIB.GetRibProcess();
            }
            else
            {
                InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
                if (inciseCAD == null)
                {
                    throw new InciseException(eExceptionReason.NOT_INITIALISED);
                }

                eISTProcess activeProcess = GetActiveProcess();
                switch (activeProcess)
                {
                    case eISTProcess.None:
                        // do nothing
                        break;
                    case eISTProcess.Design:
                        // Design process is the active process
                        CurrProcess = inciseCAD.GetDesignProcess();
                        break;
                    case eISTProcess.Margin:
                        // Margin process is the active process
                        CurrProcess = inciseCAD.GetMarginProcess();
                        break;
                    case eISTProcess.RIB:
                        // do nothing
                        break;
                    default:
                        break;
                }
            }

            return CurrProcess;
        }

        protected void RegisterInciseMixedEvents()
        {
            // Subscribes this instance's handlers to the engine that Type selects. It is not
            // called from this class, so a subclass must call it for any handler above to run.
            // Each call adds the handlers again with +=, so calling it twice doubles every
            // callback.
            if (Type == eHelperType.ImplantHelper)
            {
                InciseRIB inciseRIB = InciseRIB.InciseRIBInterface();
                if (inciseRIB == null)
                {
                    throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
                }

                inciseRIB.m_CaptureInitializeRibView += new OnIntializeRibView(OnInitializeRibView);
                inciseRIB.m_CaptureLoadBiteIndex += new OnLoadBiteIndex(OnLoadBiteIndex);
                inciseRIB.m_CaptureLoadRefTooth += new OnLoadRefTooth(OnRefToothLoaded);
                inciseRIB.m_CaptureSelectSurface += new OnSelectSurface(OnSurfaceSelected);
                inciseRIB.m_CaptureDeselectSurface += new OnDeselectSurface(OnSurfaceDeSelected);
                // Undo and redo stack changes share one handler, which rereads both stacks.
                inciseRIB.m_CaptureChangeUndoStack += new OnChangeUndoStack(OnUndoRedoPerformed);
                inciseRIB.m_CaptureChangeRedoStack += new OnChangeRedoStack(OnUndoRedoPerformed);
                inciseRIB.m_CaptureRevertToInitialState += new OnRevertToInitialState(OnRevertToInitialState);
                inciseRIB.m_CaptureGenerateFinalFramework += new OnGenerateFinalFramework(OnFinalFrameworkGenerated);
                inciseRIB.m_CaptureRejectFinalFramework += new OnRejectFinalFramework(OnFinalFrameworkRejected);
                // RIB visibility changes go straight to FireOnUnitVisibilityChanged, while the CAD
                // engine goes through the virtual OnUnitVisibilityChanged. Only CAD visibility
                // changes can therefore be intercepted by a subclass.
                inciseRIB.m_CaptureVisibilityChanged += new OnVisibilityChanged(FireOnUnitVisibilityChanged);
                inciseRIB.m_CaptureOperationStarted += new OnStartOperation(FireOnStartProgressBar);
                inciseRIB.m_CaptureOperationEnded += new OnEndOperation(FireOnEndProgressBar);
                inciseRIB.m_CaptureExceptionOccurred += new OnException(OnExceptionOccured);
                inciseRIB.m_CaptureChange += new OnChange(OnChange);
                inciseRIB.m_CaptureSaveFramework += new OnSaveFramework(OnSaveFramework);
                inciseRIB.m_CaptureRefreshRequired += new OnRefreshRequired(Refresh3DView);
            }
            else
            {
                InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
                if (inciseCAD == null)
                {
                    throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
                }
                // The margin process must already exist, because three of its own callbacks are
                // subscribed below alongside the engine's.
                IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
                if (marginProcess == null)
                {
                    throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
                }

                inciseCAD.m_CaptureInitializeDesignView += new OnIntializeDesignView(OnIntializeDesignView);
                inciseCAD.m_CaptureInitializeMarginView += new OnInitializeMarginView(OnInitializeMarginView);
                inciseCAD.m_CaptureActivateDesignView += new OnActivateDesignView(OnActivateDesignView);
                inciseCAD.m_CaptureActivateMarginView += new OnActivateMarginView(OnActivateMarginView);
                inciseCAD.m_CaptureLoadPontic += new OnLoadPontic(OnLoadPontic);
                inciseCAD.m_CaptureLoadConnector += new OnLoadConnector(OnLoadConnector);
                inciseCAD.m_CaptureDeleteConnector += new OnDeleteConnector(OnDeleteConnector);
                inciseCAD.m_CaptureLoadBiteIndex += new OnLoadBiteIndex(OnLoadBiteIndex);
                inciseCAD.m_CaptureLoadBasePreparation += new OnLoadBasePreparation(OnLoadBasePreperation);
                inciseCAD.m_CaptureLoadRidge += new OnLoadRidge(OnLoadRidge);
                inciseCAD.m_CaptureLoadWaxPreparation += new OnLoadWaxPreparation(OnLoadWaxPreparation);
                inciseCAD.m_CaptureLoadRefTooth += new OnLoadRefTooth(OnLoadRefTooth);
                inciseCAD.m_CaptureLoadMarginLine += new OnLoadMarginLine(OnLoadMarginLine);
                inciseCAD.m_CaptureLoadWaxUpSurface += new OnLoadWaxUpSurface(OnLoadWaxUpSurface);
                inciseCAD.m_CaptureSelectSurface += new OnSelectSurface(OnSurfaceSelected);
                inciseCAD.m_CaptureDeselectSurface += new OnDeselectSurface(OnSurfaceDeSelected);
                inciseCAD.m_CaptureSelectUnit += new OnSelectUnit(OnUnitSelected);
                inciseCAD.m_CaptureDeselectUnit += new OnDeselectUnit(OnUnitDeSelected);
                inciseCAD.m_CaptureSelectConnector += new OnSelectConnector(OnConnectorSelected);
                inciseCAD.m_CaptureDeselectConnector += new OnDeselectConnector(OnConnectorDeselected);
                inciseCAD.m_CaptureChangeUndoStack += new OnChangeUndoStack(OnUndoRedoPerformed);
                inciseCAD.m_CaptureChangeRedoStack += new OnChangeRedoStack(OnUndoRedoPerformed);
                inciseCAD.m_CaptureDeleteMarginLine += new OnDeleteMarginLine(OnMarginLineDeleted);
                inciseCAD.m_CaptureCreateMarginLine += new OnCreateMarginLine(OnMarginLineCreated);
                inciseCAD.m_CaptureActivePartialSpan += new OnActivePartialSpan(OnTogglePartialSpan);
                inciseCAD.m_CaptureAcceptPartialNudgePoint += new OnAcceptPartialNudgePoint(OnAcceptPartialNudgePoint);
                inciseCAD.m_CaptureActiveCollarSpan += new OnActiveCollarSpan(OnToggleCollarSpan);
                inciseCAD.m_CaptureDefineCollar += new OnDefineCollar(OnCollarDefined);
                inciseCAD.m_CaptureDeleteCollar += new OnDeleteCollar(OnDeleteCollar);
                inciseCAD.m_CaptureGenerateAnatPontic += new OnGenerateAnatPontic(OnGenerateAnatPontic);
                inciseCAD.m_CaptureRejectAnatCoreUnit += new OnRejectAnatCoreUnit(OnRejectAnatCoreUnit);
                inciseCAD.m_CapturePlaceAllAnatSurf += new OnPlaceAllAnatSurf(OnPlaceAllAnatSurf);
                inciseCAD.m_CaptureGeneratePontic += new OnGeneratePontic(OnGeneratePontic);
                inciseCAD.m_CaptureDeletePontic += new OnDeletePontic(OnDeletePontic);
                inciseCAD.m_CaptureGenerateCoping += new OnGenerateCoping(OnGenerateCoping);
                // Loading a saved coping reuses the generate handler, so loaded and freshly
                // generated copings leave the same control state.
                inciseCAD.m_CaptureLoadCoping += new OnLoadCoping(OnGenerateCoping);
                // Coping rejection, temporary margin files and sketching unit changes come from
                // the margin process itself rather than from the engine.
                marginProcess.m_CaptureRejectCoping += new OnRejectCoping(OnCopingRejected);
                marginProcess.m_CaptureFoundTempMargin += new OnFoundTempMarginFile(OnTempMarginFileFound);
                inciseCAD.m_CaptureGenerateFinalFramework += new OnGenerateFinalFramework(OnFinalFrameworkGenerated);
                inciseCAD.m_CaptureRejectFinalFramework += new OnRejectFinalFramework(OnFinalFrameworkRejected);
                marginProcess.m_CaptureSketchingUnitChanged += new OnSketchingUnitChanged(OnSketchingUnitChanged);
                inciseCAD.m_CaptureChange += new OnChange(OnChange);
                inciseCAD.m_CaptureSaveFramework += new OnSaveFramework(OnSaveFramework);
                inciseCAD.m_CaptureVisibilityChanged += new OnVisibilityChanged(OnUnitVisibilityChanged);
                inciseCAD.m_CaptureLoadOuterSurface += new OnLoadOuterSurface(OnLoadOuterSurface);
                inciseCAD.m_CaptureOperationStarted += new OnStartOperation(FireOnStartProgressBar);
                inciseCAD.m_CaptureOperationEnded += new OnEndOperation(FireOnEndProgressBar);
                inciseCAD.m_CaptureExceptionOccurred += new OnException(OnExceptionOccured);
                inciseCAD.m_CaptureRefreshRequired += new OnRefreshRequired(Refresh3DView);
                // The preference and state callbacks for tool compensation and emergence profile
                // radius bypass any handler logic and are forwarded unchanged.
                inciseCAD.m_CaptureToolCompensationPreference += new OnToolCompensationPreferenceChanged(FireOnToolCompensationPreferenceChanged);
                inciseCAD.m_CaptureToolCompensationState += new OnToolCompensationStateChanged(FireOnToolCompensationStateChanged);
                inciseCAD.m_CaptureEmergenceProfRadStateStateChanged += new OnEmergenceProfRadStateStateChanged(FireOnEmergenceProfileRadiusStateChanged);
                inciseCAD.m_CaptureEmergenceProfRadPreferenceChanged += new OnEmergenceProfRadPreferenceChanged(FireOnEmergenceProfRadPreferenceChanged);
            }
        }

        protected InciseRIB CheckAndGetInciseRIB()
        {
            // The CheckAndGet helpers throw LIC_NOT_LOADED when the engine or process is missing,
            // while many inline checks in this class throw NOT_INITIALISED for the same condition.
            InciseRIB inciseRIB = InciseRIB.InciseRIBInterface();
            if (inciseRIB == null)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }

            return inciseRIB;
        }

        protected InciseCAD CheckAndGetInciseCAD()
        {
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }
            return inciseCAD;
        }

        protected IMarginProcess CheckAndGetMarginProcess()
        {
            // Because this goes through CheckAndGetInciseCAD, a missing engine and a missing
            // margin process both produce LIC_NOT_LOADED.
            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            IMarginProcess marginProcess = inciseCAD.GetMarginProcess();
            if (marginProcess == null)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }
            return marginProcess;
        }

        protected IDesignProcess CheckAndGetDesignProcess()
        {
            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            IDesignProcess designProcess = inciseCAD.GetDesignProcess();
            if (designProcess == null)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }
            return designProcess;
        }

        protected IRibProcess CheckAndGetRIBProcess()
        {
            InciseRIB inciseRIB = InciseRIB.InciseRIBInterface();
            if (inciseRIB == null)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }
            IRibProcess ribProcess = inciseRIB.GetRibProcess();
            if (ribProcess == null)
            {
                throw new InciseException(eExceptionReason.LIC_NOT_LOADED);
            }

            return ribProcess;
        }

        protected bool CanEnableSectionInDesignView()
        {
            // Returns true as soon as a final framework exists. Otherwise it scans the units and
            // stops at the first one that the engine reports as a prep coping tooth and that is
            // complete. With no framework and every prep coping tooth still incomplete, the result
            // is false.
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            bool bCanEnableSection = inciseCAD.IsFinalFrameworkGenerated();
            if (!bCanEnableSection)
            {
                for (int i = 0; i < m_inciseFile.Units.Count; i++)
                {
                    if (inciseCAD.IsPrepCopingTooth(m_inciseFile.Units[i].ToothNumber) && m_inciseFile.Units[i].Details.IsComplete)
                    {
                        bCanEnableSection = true;
                        break;
                    }
                }
            }
            return bCanEnableSection;
        }

        private bool IsCopingPresent()
        {
            // Returns true at the first complete unit that UnitHelper treats as a prep unit; an
            // empty unit list gives false.
            bool coping = false;
            foreach (Unit PrepCoping in m_inciseFile.Units)
            {
                if (PrepCoping.Details.IsComplete && UnitHelper.IsPrepUnit(PrepCoping.ToothNumber))
                {
                    coping = true;
                    break;
                }
            }

            return coping;
        }

        private bool IsConnectorPresent()
        {
            // Pairs are neighbours in the Units list, not by tooth number. With units 11 complete,
            // 12 incomplete and 13 complete, no pair has both complete, so the result is false.
            // With fewer than two units the loop never runs and the result is false.
            bool connector = false;
            for (int i = 0; i < m_inciseFile.Units.Count - 1; i++)
            {
                Unit firstTooth = m_inciseFile.Units[i];
                Unit secondTooth = m_inciseFile.Units[i + 1];
                if (firstTooth.Details.IsComplete && secondTooth.Details.IsComplete)
                {
                    connector = true;
                    break;
                }
            }

            return connector;
        }

        internal void FireOnInitInciseCAD()
        {
            // Fetches all three CAD objects first, so a missing one throws before any view is
            // touched. Both views are initialized unconditionally here, unlike
            // OnInitializeMarginView and OnIntializeDesignView, which check IsViewInitialised
            // first.
            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            IDesignProcess designProcess = CheckAndGetDesignProcess();
            IMarginProcess marginProcess = CheckAndGetMarginProcess();

            designProcess.InitializeView(ParentControl);
            marginProcess.InitializeView(ParentControl);

            uint beginningColor = 0xA7D2FF; //logic automatically converts to BGR
            uint endingColor = 0xFFFFFF;

            inciseCAD.SetBackGroundColor(beginningColor, endingColor);

            // The host event is raised only after the views exist and the background is set.
            if (InitInciseCAD != null)
            {
                InitInciseCAD();
            }
        }

        internal void FireOnInitInciseRIB()
        {
            // RIB counterpart of FireOnInitInciseCAD: it initializes the single rib view with the
            // same background values.
            InciseRIB inciseRIB = CheckAndGetInciseRIB();

            IRibProcess ribProcess = CheckAndGetRIBProcess();

            ribProcess.InitializeView(ParentControl);

            uint beginningColor = 0xA7D2FF; //logic automatically converts to BGR
            uint endingColor = 0xFFFFFF;

            inciseRIB.SetBackGroundColor(beginningColor, endingColor);

            if (InitInciseRIB != null)
            {
                InitInciseRIB();
            }
        }

        internal void FireOnBasePrepVisibilityControlProps(ControlProperty Property)
        {
            // This is the pattern shared by the control-property Fire methods. Nothing is raised
            // without subscribers. Enable and Disable are preceded by a Visible call, so the
            // subscriber runs twice, while Visible and InVisible are passed once.
            if (BasePrepVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    BasePrepVisibilityControlProps(ControlProperty.Visible);
                }
                BasePrepVisibilityControlProps(Property);
            }
        }

        internal void FireOnWaxPrepVisibilityControlProps(ControlProperty Property)
        {
            if (WaxPrepVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    WaxPrepVisibilityControlProps(ControlProperty.Visible);
                }
                WaxPrepVisibilityControlProps(Property);
            }
        }

        internal void FireOnCopingsVisibilityControlProps(ControlProperty Property)
        {
            if (CopingsVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    CopingsVisibilityControlProps(ControlProperty.Visible);
                }
                CopingsVisibilityControlProps(Property);
            }
        }

        internal void FireOnPonticsVisibilityControlProps(ControlProperty Property)
        {
            if (PonticsVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    PonticsVisibilityControlProps(ControlProperty.Visible);
                }
                PonticsVisibilityControlProps(Property);
            }
        }

        internal void FireOnOuterSurfacesVisibilityControlProps(ControlProperty Property)
        {
            if (OuterSurfacesVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    OuterSurfacesVisibilityControlProps(ControlProperty.Visible);
                }
                OuterSurfacesVisibilityControlProps(Property);
            }
        }

        internal void FireOnConnectorsVisibilityControlProps(ControlProperty Property)
        {
            if (ConnectorsVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    ConnectorsVisibilityControlProps(ControlProperty.Visible);
                }
                ConnectorsVisibilityControlProps(Property);
            }
        }

        internal void FireOnAnatomicalSurfacesVisibilityControlProps(ControlProperty Property)
        {
            if (AnatomicalSurfacesVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    AnatomicalSurfacesVisibilityControlProps(ControlProperty.Visible);
                }
                AnatomicalSurfacesVisibilityControlProps(Property);
            }
        }

        internal void FireOnRidgesVisibilityControlProps(ControlProperty Property)
        {
            if (RidgesVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    RidgesVisibilityControlProps(ControlProperty.Visible);
                }
                RidgesVisibilityControlProps(Property);
            }
        }

        internal void FireOnNeighboursVisibilityControlProps(ControlProperty Property)
        {
            if (NeighboursVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    NeighboursVisibilityControlProps(ControlProperty.Visible);
                }
                NeighboursVisibilityControlProps(Property);
            }
        }

        internal void FireOnBiteIndexVisibilityControlProps(ControlProperty Property)
        {
            if (BiteIndexVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    BiteIndexVisibilityControlProps(ControlProperty.Visible);
                }
                BiteIndexVisibilityControlProps(Property);
            }
        }

        internal void FireOnFullWaxupVisibilityControlProps(ControlProperty Property)
        {
            if (FullWaxupVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    FullWaxupVisibilityControlProps(ControlProperty.Visible);
                }
                FullWaxupVisibilityControlProps(Property);
            }
        }

        /// <summary>
        /// Virtual, so a subclass can change how Next is driven; every Next update in this class
        /// goes through this call.
        /// </summary>
        internal virtual void FireOnNextControlProps(ControlProperty Property)
        {
            if (NextControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    NextControlProps(ControlProperty.Visible);
                }
                NextControlProps(Property);
            }
        }

        internal void FireOnUndoControlProps(ControlProperty Property)
        {
            if (UndoControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    UndoControlProps(ControlProperty.Visible);
                }
                UndoControlProps(Property);
            }
        }

        internal void FireOnRedoControlProps(ControlProperty Property)
        {
            if (RedoControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    RedoControlProps(ControlProperty.Visible);
                }
                RedoControlProps(Property);
            }
        }

        internal void FireOnSaveControlProps(ControlProperty Property)
        {
            if (SaveControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    SaveControlProps(ControlProperty.Visible);
                }
                SaveControlProps(Property);
            }
        }

        internal void FireOnSectionControlProps(ControlProperty Property)
        {
            if (SectionControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    SectionControlProps(ControlProperty.Visible);
                }
                SectionControlProps(Property);
            }
        }

        internal void FireOnMeasurementControlProps(ControlProperty Property)
        {
            if (MeasurementControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    MeasurementControlProps(ControlProperty.Visible);
                }
                MeasurementControlProps(Property);
            }
        }

        internal void FireOnPointToPointControlProps(ControlProperty Property)
        {
            if (PointToPointControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    PointToPointControlProps(ControlProperty.Visible);
                }
                PointToPointControlProps(Property);
            }
        }

        internal void FireOnCopingThicknessControlProps(ControlProperty Property)
        {
            if (CopingThicknessControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    CopingThicknessControlProps(ControlProperty.Visible);
                }
                CopingThicknessControlProps(Property);
            }
        }

        internal void FireOnHeightMonitorControlProps(ControlProperty Property)
        {
            if (HeightMonitorControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    HeightMonitorControlProps(ControlProperty.Visible);
                }
                HeightMonitorControlProps(Property);
            }
        }

        internal void FireOnDentalElementSelected(eDentalElement dentalElement, int nToothNum)
        {
            // The element and tooth are passed as received, with no Visible pre-call.
            if (DentalElementSelected != null)
            {
                DentalElementSelected(dentalElement, nToothNum);
            }
        }

        internal void FireOnDentalElementDeSelected(eDentalElement dentalElement, int nToothNum)
        {
            if (DentalElementDeSelected != null)
            {
                DentalElementDeSelected(dentalElement, nToothNum);
            }
        }

        internal void FireOnConnectorSelected(int nToothNumA, int nToothNumB)
        {
            if (ConnectorSelected != null)
            {
                ConnectorSelected(nToothNumA, nToothNumB);
            }
        }

        internal void FireOnConnectorDeSelected(int nToothNumA, int nToothNumB)
        {
            if (ConnectorDeSelected != null)
            {
                ConnectorDeSelected(nToothNumA, nToothNumB);
            }
        }

        internal void FireOnUnitStatusChanged(eUnitStatus unitStatus, ControlProperty Property, int nToothNum)
        {
            // Status changes also get the Visible pre-call, with the same status and tooth number
            // in both calls.
            if (UnitStatusChanged != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    UnitStatusChanged(unitStatus, ControlProperty.Visible, nToothNum);
                }
                UnitStatusChanged(unitStatus, Property, nToothNum);
            }
        }

        internal void FireConnectorStatusChanged(ControlProperty Property, int nToothNumA, int nToothNumB)
        {
            if (ConnectorStatusChanged != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    ConnectorStatusChanged(ControlProperty.Visible, nToothNumA, nToothNumB);
                }
                ConnectorStatusChanged(Property, nToothNumA, nToothNumB);
            }
        }

        protected virtual void OnUnitVisibilityChanged(eDentalElement element, bool bIsVisible)
        {
            // CAD visibility callbacks arrive here. The base only forwards them, and a subclass
            // can override this to filter them or add to them.
            FireOnUnitVisibilityChanged(element, bIsVisible);
        }

        internal void FireOnUnitVisibilityChanged(eDentalElement element, bool bIsVisible)
        {
            if (UnitVisibilityChanged != null)
            {
                UnitVisibilityChanged(element, bIsVisible);
            }
        }

        internal void FireOnDesignViewSpecificControlsProps(ControlProperty Property)
        {
            if (DesignViewSpecificControlsProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    DesignViewSpecificControlsProps(ControlProperty.Visible);
                }
                DesignViewSpecificControlsProps(Property);
            }
        }

        internal void FireOnSwitchToDesignViewControlProps(ControlProperty Property)
        {
            if (SwitchToDesignViewControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    SwitchToDesignViewControlProps(ControlProperty.Visible);
                }
                SwitchToDesignViewControlProps(Property);
            }
        }

        internal void FireOnPartitionSetControlProps(ControlProperty Property)
        {
            if (PartitionSetControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    PartitionSetControlProps(ControlProperty.Visible);
                }
                PartitionSetControlProps(Property);
            }
        }

        internal void FireOnRidgeLapControlProps(ControlProperty Property)
        {
            if (RidgeLapControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    RidgeLapControlProps(ControlProperty.Visible);
                }
                RidgeLapControlProps(Property);
            }
        }

        internal void FireOnGenerateFrameworkControlProps(ControlProperty Property)
        {
            if (GenerateFrameworkControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    GenerateFrameworkControlProps(ControlProperty.Visible);
                }
                GenerateFrameworkControlProps(Property);
            }
        }

        internal void FireOnRejectFrameworkControlProps(ControlProperty Property)
        {
            if (RejectFrameworkControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    RejectFrameworkControlProps(ControlProperty.Visible);
                }
                RejectFrameworkControlProps(Property);
            }
        }

        internal void FireOnTransformationControlProps(ControlProperty Property)
        {
            if (TransformationControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    TransformationControlProps(ControlProperty.Visible);
                }
                TransformationControlProps(Property);
            }
        }

        internal void FireOnMaterialModificationControlProps(ControlProperty Property)
        {
            if (MaterialModificationControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    MaterialModificationControlProps(ControlProperty.Visible);
                }
                MaterialModificationControlProps(Property);
            }
        }

        internal void FireOnReductionControlProps(ControlProperty Property)
        {
            if (ReductionControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    ReductionControlProps(ControlProperty.Visible);
                }
                ReductionControlProps(Property);
            }
        }

        internal void FireOnPonticToolsControlProps(ControlProperty Property)
        {
            if (PonticToolsControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    PonticToolsControlProps(ControlProperty.Visible);
                }
                PonticToolsControlProps(Property);
            }
        }

        internal void FireOnGenerateFinalFrameWork()
        {
            if (GenerateFinalFrameWork != null)
            {
                GenerateFinalFrameWork();
            }
        }

        internal void FireOnRejectFinalFrameWork()
        {
            if (RejectFinalFrameWork != null)
            {
                RejectFinalFrameWork();
            }
        }

        internal void FireOnFoundTempMarginFile(int nToothNum, bool bIsCopingPresent)
        {
            if (FoundTempMarginFile != null)
            {
                FoundTempMarginFile(nToothNum, bIsCopingPresent);
            }
        }

        internal void FireOnMarginViewSpecificControlsProps(ControlProperty Property)
        {
            if (MarginViewSpecificControlsProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    MarginViewSpecificControlsProps(ControlProperty.Visible);
                }
                MarginViewSpecificControlsProps(Property);
            }
        }

        internal void FireOnSwitchToMarginViewControlProps(ControlProperty Property)
        {
            if (SwitchToMarginViewControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    SwitchToMarginViewControlProps(ControlProperty.Visible);
                }
                SwitchToMarginViewControlProps(Property);
            }
        }

        internal void FireOnPrimaryMarginLineSpecificControlProps(ControlProperty Property)
        {
            if (PrimaryMarginLineSpecificControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    PrimaryMarginLineSpecificControlProps(ControlProperty.Visible);
                }
                PrimaryMarginLineSpecificControlProps(Property);
            }
        }

        internal void FireOnSecondaryMarginLineSpecificControlProps(ControlProperty Property)
        {
            if (SecondaryMarginLineSpecificControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    SecondaryMarginLineSpecificControlProps(ControlProperty.Visible);
                }
                SecondaryMarginLineSpecificControlProps(Property);
            }
        }

        internal void FireOnPartialNudgeDefineControlProps(ControlProperty Property)
        {
            if (PartialNudgeDefineControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    PartialNudgeDefineControlProps(ControlProperty.Visible);
                }
                PartialNudgeDefineControlProps(Property);
            }
        }

        internal void FireOnPartialNudgePointSelected()
        {
            if (PartialNudgePointSelected != null)
            {
                PartialNudgePointSelected();
            }
        }

        internal void FireOnPartialNudgeToolsProps(ControlProperty Property)
        {
            if (PartialNudgeToolsProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    PartialNudgeToolsProps(ControlProperty.Visible);
                }
                PartialNudgeToolsProps(Property);
            }
        }

        internal void FireOnCollarDefineControlProps(ControlProperty Property)
        {
            if (CollarDefineControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    CollarDefineControlProps(ControlProperty.Visible);
                }
                CollarDefineControlProps(Property);
            }
        }

        internal void FireOnCollarToolsProps(ControlProperty Property)
        {
            if (CollarToolsProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    CollarToolsProps(ControlProperty.Visible);
                }
                CollarToolsProps(Property);
            }
        }

        internal void FireOnGenerateCopingControlProps(ControlProperty Property)
        {
            if (GenerateCopingControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    GenerateCopingControlProps(ControlProperty.Visible);
                }
                GenerateCopingControlProps(Property);
            }
        }

        internal void FireOnRejectCopingControlProps(ControlProperty Property)
        {
            if (RejectCopingControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    RejectCopingControlProps(ControlProperty.Visible);
                }
                RejectCopingControlProps(Property);
            }
        }

        internal void FireOnGenerateCustomAbutmentControlProps(ControlProperty Property)
        {
            if (GenerateCustomAbutmentControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    GenerateCustomAbutmentControlProps(ControlProperty.Visible);
                }
                GenerateCustomAbutmentControlProps(Property);
            }
        }

        internal void FireOnRejectCustomAbutmentControlProps(ControlProperty Property)
        {
            if (RejectCustomAbutmentControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    RejectCustomAbutmentControlProps(ControlProperty.Visible);
                }
                RejectCustomAbutmentControlProps(Property);
            }
        }

        internal void FireOnWaxUpTransparencyControlProps(ControlProperty Property)
        {
            if (WaxUpTransparencyControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    WaxUpTransparencyControlProps(ControlProperty.Visible);
                }
                WaxUpTransparencyControlProps(Property);
            }
        }

        internal void FireOnBasePrepSelectionControlProps(ControlProperty Property)
        {
            if (BasePrepSelectionControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    BasePrepSelectionControlProps(ControlProperty.Visible);
                }
                BasePrepSelectionControlProps(Property);
            }
        }

        internal void FireOnWaxPrepSelectionControlProps(ControlProperty Property)
        {
            if (WaxPrepSelectionControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    WaxPrepSelectionControlProps(ControlProperty.Visible);
                }
                WaxPrepSelectionControlProps(Property);
            }
        }

        internal void FireOnCustomAbutmentVisibilityControlProps(ControlProperty Property)
        {
            if (CustomAbutmentVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    CustomAbutmentVisibilityControlProps(ControlProperty.Visible);
                }
                CustomAbutmentVisibilityControlProps(Property);
            }
        }

        internal void FireOnStartProgressBar(eOperationInProgress Operation)
        {
            // Wired to both engines' operation-started callbacks. The matching end event comes
            // from their operation-ended callbacks and from the two view activation handlers.
            if (StartProgressBar != null)
            {
                StartProgressBar(Operation);
            }
        }

        internal void FireOnEndProgressBar()
        {
            if (EndProgressBar != null)
            {
                EndProgressBar();
            }
        }

        internal void FireOnToolCompensationStateChanged(int nToothNum, bool bIsToolCompensationOn)
        {
            if (ToolCompensationStateChanged != null)
            {
                ToolCompensationStateChanged(nToothNum, bIsToolCompensationOn);
            }
        }

        internal void FireOnToolCompensationPreferenceChanged(bool bIsToolCompensationOn)
        {
            if (ToolCompensationPreferenceChanged != null)
            {
                ToolCompensationPreferenceChanged(bIsToolCompensationOn);
            }
        }

        internal void FireOnEmergenceProfileRadiusStateChanged(int nToothNum, bool bIsActive)
        {
            if (EmergenceProfileRadiusStateChanged != null)
            {
                EmergenceProfileRadiusStateChanged(nToothNum, bIsActive);
            }
        }

        internal void FireOnEmergenceProfRadPreferenceChanged(bool bIsEmergenceProfRadOn)
        {
            if (EmergenceProfileRadiusPreferenceChanged != null)
            {
                EmergenceProfileRadiusPreferenceChanged(bIsEmergenceProfRadOn);
            }
        }

        protected virtual void OnExceptionOccured(eExceptionReason reason)
        {
            // The base ignores the reason and only clears OperationInProgress; the progress bar
            // and controls keep their state.
            OperationInProgress = false;
        }

        internal void FireOnRestartJobControlProps(ControlProperty Property)
        {
            if (RestartJobControlProps != null)
            {
                // Unlike the other control-property Fire methods, only Enable gets the Visible
                // pre-call; Disable is sent on its own.
                if (Property == ControlProperty.Enable)
                {
                    RestartJobControlProps(ControlProperty.Visible);
                }
                RestartJobControlProps(Property);
            }
        }

        internal void FireOnImplantBaseVisibilityControlProps(ControlProperty Property)
        {
            if (ImplantBaseVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    ImplantBaseVisibilityControlProps(ControlProperty.Visible);
                }
                ImplantBaseVisibilityControlProps(Property);
            }
        }

        internal void FireOnImplantPegsVisibilityControlProps(ControlProperty Property)
        {
            if (ImplantPegsVisibilityControlProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    ImplantPegsVisibilityControlProps(ControlProperty.Visible);
                }
                ImplantPegsVisibilityControlProps(Property);
            }
        }

        internal void FireOnRibViewSpecificControlsProps(ControlProperty Property)
        {
            if (RibViewSpecificControlsProps != null)
            {
                if (Property == ControlProperty.Enable || Property == ControlProperty.Disable)
                {
                    RibViewSpecificControlsProps(ControlProperty.Visible);
                }
                RibViewSpecificControlsProps(Property);
            }
        }

        private void ParentControl_Resize(object sender, EventArgs e)
        {
            //After resizing the form control,call to windowsizechanged event of opengl control which
            //inturn calls refreshview to repaint the 3d view
            eISTProcess activeProcess = GetActiveProcess();
            // With no active process yet there is no view to resize.
            if (activeProcess == eISTProcess.None)
            {
                return;
            }

            // Each process resizes to the host's current width and height. Proctor and the None
            // case inside the switch do nothing.
            switch (activeProcess)
            {
                case eISTProcess.None:
                    break;
                case eISTProcess.Design:
                    IDesignProcess designProcess = CheckAndGetDesignProcess();
                    designProcess.Resize(ParentControl.Width, ParentControl.Height);
                    break;
                case eISTProcess.Margin:
                    IMarginProcess marginProcess = CheckAndGetMarginProcess();
                    marginProcess.Resize(ParentControl.Width, ParentControl.Height);
                    break;
                case eISTProcess.RIB:
                    IRibProcess ribProcess = CheckAndGetRIBProcess();
                    ribProcess.Resize(ParentControl.Width, ParentControl.Height);
                    break;
                case eISTProcess.Proctor:
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// based on the unit type and surface type available in incise file, this function will control all vierbility controlers accordings
        /// </summary>
        protected void ShowRequiredVisibilityControls()
        {
            // Walks every unit and shows the toggles its type needs in a disabled state: each
            // Disable is preceded by Visible, so the control becomes visible but inactive. The
            // load handlers enable these toggles later. Units of the same type repeat the same
            // events, which leaves the same final state.
            for (int nIndex = 0; nIndex < m_inciseFile.Units.Count; nIndex++)
            {
                switch (m_inciseFile.Units[nIndex].Type)
                {
                    case eUnitType.PREP:
                        FireOnBasePrepVisibilityControlProps(ControlProperty.Disable);
                        FireOnCopingsVisibilityControlProps(ControlProperty.Disable);
                        break;

                    case eUnitType.IMPLANT_CORONNA:
                        // IMPLANT_CORONNA adds the anatomical surfaces toggle to the prep toggles,
                        // while PREP_CANTILEVER_PONTIC and CORE_UNIT add the wax prep toggle
                        // instead.
                        FireOnBasePrepVisibilityControlProps(ControlProperty.Disable);
                        FireOnCopingsVisibilityControlProps(ControlProperty.Disable);
                        FireOnAnatomicalSurfacesVisibilityControlProps(ControlProperty.Disable);
                        break;

                    case eUnitType.PREP_CANTILEVER_PONTIC:
                    case eUnitType.CORE_UNIT:
                        FireOnBasePrepVisibilityControlProps(ControlProperty.Disable);
                        FireOnCopingsVisibilityControlProps(ControlProperty.Disable);
                        FireOnWaxPrepVisibilityControlProps(ControlProperty.Disable);
                        break;

                    case eUnitType.PONTIC:
                    case eUnitType.CONTOURED_PONTIC:
                        FireOnPonticsVisibilityControlProps(ControlProperty.Disable);
                        FireOnRidgesVisibilityControlProps(ControlProperty.Disable);
                        break;

                    case eUnitType.ANATOMICAL_PONTIC:
                        FireOnPonticsVisibilityControlProps(ControlProperty.Disable);
                        FireOnRidgesVisibilityControlProps(ControlProperty.Disable);
                        FireOnAnatomicalSurfacesVisibilityControlProps(ControlProperty.Disable);
                        break;

                    case eUnitType.IMPLANT_UNIT:
                        FireOnImplantBaseVisibilityControlProps(ControlProperty.Disable);
                        FireOnImplantPegsVisibilityControlProps(ControlProperty.Disable);
                        break;

                    case eUnitType.CUSTOM_ABUTMENT_UNIT:
                        FireOnBasePrepVisibilityControlProps(ControlProperty.Disable);
                        FireOnCustomAbutmentVisibilityControlProps(ControlProperty.Disable);
                        FireOnWaxPrepVisibilityControlProps(ControlProperty.Disable);
                        break;

                    // Prosthetic and global prosthetic units show no toggle.
                    case eUnitType.PROSTHETIC_UNIT:
                        break;
                    case eUnitType.GLOBAL_PROSTHETIC_UNIT:
                        break;
                    default:
                        break;
                }
            }

            // Outer surfaces get a toggle for every CAD helper, regardless of unit types.
            if (Type != eHelperType.ImplantHelper)
            {
                FireOnOuterSurfacesVisibilityControlProps(ControlProperty.Disable);
            }
        }

        private void Refresh3DView()
        {
            // With no host control the call does nothing. When called from a thread other than the
            // one that owns the picture box, the call is marshalled with Invoke, which blocks
            // until the owning thread has run it. On the owning thread the control is refreshed
            // directly.
            if (ParentControl != null)
            {
                if (ParentControl.InvokeRequired)
                {
                    // Explicitly convert the method name to a functional pointer
                    // It is anoying but there is no way to go around it
                    ParentControl.Invoke(new MethodInvoker(this.Refresh3DView));
                    return;
                }
                ParentControl.Refresh();
            }
        }
    }
}
