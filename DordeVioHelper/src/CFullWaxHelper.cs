/*
 * Drives the full wax-up workflow for the Next button and the related controls. Next presses move
 * from the margin view of each unfinished tooth to the design view, where a partition set is
 * generated, locked per tooth and turned into wax preps, copings and pontics. Event overrides and
 * the partition-set lock and unlock handlers subscribed in the constructor recompute which
 * controls are enabled. The OperationInProgress flag blocks Next from being re-enabled while a
 * step runs, and IsMarginViewCustomised decides how a margin-view Next press is handled.
 * m_inciseFile's unit statuses and lock flags, read through the CAD interface, are the shared
 * state behind every decision.
 */
namespace DordeVio.Helper
{
    using System;
    using DordeVio.Model;
    using DordeVio.Mixed;

    /// <summary>
    /// Process helper for the full wax-up case, plugged in through IProcessHelper and the base
    /// class's overridable Next, activation and generation hooks.
    /// </summary>
    internal class CFullWaxHelper:IProcessHelper
    {
        /// <summary>
        /// The CAD interface must already exist, because registering the lock events throws
        /// ProcessMisMatch when InciseCAD.InciseCADInterface() returns null.
        /// </summary>
        public CFullWaxHelper():base()
        {
            Type = eHelperType.FullWaxHelper;
            // Subscribes to partition-set lock and unlock events so the Next, Save and Generate
            // Framework controls follow each tooth's lock state.
            RegisterEventsRequiredForFullWax();
            RegisterInciseMixedEvents();
            // Starts idle so the first Enable request for Next is not filtered out.
            OperationInProgress = false;
        }

        /// <summary>
        /// Filters Next updates. Enable and Visible requests are dropped while an operation is in
        /// progress or before the CAD load has completed, but Disable and InVisible always pass
        /// through to the base. Callers that want Next enabled therefore clear OperationInProgress
        /// before firing Enable.
        /// </summary>
        internal override void FireOnNextControlProps(ControlProperty property)
        {
            if (property == ControlProperty.Enable || property == ControlProperty.Visible)
            {
                // Fetched even when the flag is set, so a missing CAD interface still surfaces
                // from CheckAndGetInciseCAD here.
                InciseCAD inciseCAD = CheckAndGetInciseCAD();
                if (!OperationInProgress)
                {
                    if (inciseCAD.HasLoadCompleted())
                    {
                        base.FireOnNextControlProps(property);
                    }
                }
            }
            else
            {
                base.FireOnNextControlProps(property);
            }
        }

        /// <summary>
        /// Handles Next while the margin process is active. It either jumps to design, processes
        /// the current unit, or moves to the next unit still needing work. The flag set first keeps
        /// Next from being re-enabled until a view activation clears it again.
        /// </summary>
        protected override void PerformNextMarginOperation()
        {
            OperationInProgress = true;
            InciseCAD inciseCAD = CheckAndGetInciseCAD();

            InciseFile inciseFile = inciseCAD.GetInciseFile();
            if (inciseFile == null)
                throw new InciseException(eExceptionReason.NullProcess);

            IMarginProcess iMarginProcess = CheckAndGetMarginProcess();
            // Next in margin mode is valid only while the margin process is the active one.
            if (!iMarginProcess.IsActiveProcess())
                throw new InciseException(eExceptionReason.ProcessMisMatch);

            // Once every prep tooth is complete, no margin work is left, so control goes straight
            // to the design process.
            if (UnitHelper.AreAllPrepTeethComplete())
            {
                //Activate design process
                inciseCAD.ActivateDesignProcess();
                return;
            }

            //Check if the unit has been customized, if yes, no further processing is to be done
            if (inciseFile.ActiveUnit == null)
                throw new InciseException(eExceptionReason.ProcessMisMatch);

            // Looks the unit up by tooth number so its status, not the ActiveUnit object's, drives
            // the decision.
            int toothNum = inciseFile.ActiveUnit.ToothNumber;
            Unit unit = UnitHelper.GetUnit(toothNum);


            // This class only ever sets this flag to true, in OnActivateMarginView. Once a margin
            // view has been activated through this helper, Next finishes the current unit here
            // instead of searching for another tooth.
            if (IsMarginViewCustomised)
            {
                //Margin line should have been defined at this point. If there is nothing defined, in margin view, when disabled, throw an error
                switch(unit.Details.Status)
                {
                    // Punched units and bridge dummies are handed to UnitHelper.ProcessUnit for
                    // the same tooth.
                    case eUnitStatus.ePunched:
                    case eUnitStatus.eBridgeDummy:
                        UnitHelper.ProcessUnit(toothNum);
                        break;

                    // A finished unit moves the user to design. The partition set is generated
                    // only when none exists and all primary margin lines are loaded; otherwise the
                    // existing one, if any, is selected.
                    case eUnitStatus.eWaxupDone:
                    case eUnitStatus.ePrepDone:
                        if (!inciseCAD.IsPartitionSetDefined() && UnitHelper.AreAllPrimaryMarginLinesLoaded())
                        {
                            inciseCAD.GeneratePartitionSet();
                        }
                        inciseCAD.ActivateDesignProcess();
                        IDesignProcess iDesignProcess = CheckAndGetDesignProcess();
                        iDesignProcess.SelectEntity(eDentalElement.ePartitionSet, -1);
                        break;

                    // Any other status, such as still editing, cannot advance from a customised
                    // margin view.
                    default:
                        throw new InciseException(eExceptionReason.ProcessMisMatch);
                }
                //Do not proceed with the next
                return;
            }

            //Not customised, proceed
            int nextToothNum = -1;
            // Searches circularly for the next unit still needing margin work, meaning a status of
            // None, Editing or PunchRejected. The forward pass starts at the current unit itself,
            // so an unfinished current unit is chosen first. Example with statuses [None,
            // PrepDone, PrepDone] and current index 1: indices 1 and 2 fail, and the wrap pass
            // picks index 0.
            int currentToothIndex = m_inciseFile.Units.IndexOf(unit);
            // The nextToothNum == -1 test ends the loop at the first match. The break inside the
            // switch only leaves the switch.
            for(int index=currentToothIndex; index<m_inciseFile.Units.Count && nextToothNum == -1;index++)
            {
                Unit nextUnit = m_inciseFile.Units[index];
                switch(nextUnit.Details.Status)
                {
                    case eUnitStatus.eNone:
                    case eUnitStatus.eEditing:
                    case eUnitStatus.ePunchRejected:
                        nextToothNum = nextUnit.ToothNumber;
                        break;
                    default:
                        break;
                }
            }
            // Wrap-around pass over the units before the current one, run only if the forward pass
            // found nothing.
            for(int index = 0; index < currentToothIndex && nextToothNum == -1; index++)
            {
                Unit nextUnit = m_inciseFile.Units[index];
                switch(nextUnit.Details.Status)
                {
                    case eUnitStatus.eNone:
                    case eUnitStatus.eEditing:
                    case eUnitStatus.ePunchRejected:
                        nextToothNum = nextUnit.ToothNumber;
                        break;
                    default:
                        break;
                }
            }
            // No unit needs margin work, so a partition set is generated and the design process
            // takes over with that set selected.
            if(nextToothNum == -1)
            {
                inciseCAD.GeneratePartitionSet();
                inciseCAD.ActivateDesignProcess();
                IDesignProcess iDesignProcess = CheckAndGetDesignProcess();
                iDesignProcess.SelectEntity(eDentalElement.ePartitionSet, -1);
            }
            else
            {
                // Otherwise the margin view moves to the found tooth, and OnActivateMarginView
                // then resets the controls.
                UnitHelper.ActivateMarginView(nextToothNum);
            }
        }

        /// <summary>
        /// Handles Next in the design view. Next is disabled up front and the flag set, so Enable
        /// requests are ignored until a branch clears the flag. The branches are: no partition set
        /// yet; everything locked with a wax-up defined; partitions still to execute; or too few
        /// primary margin lines, which sends the user back to margin work.
        /// </summary>
        protected override void PerformNextDesignOperation()
        {
            OperationInProgress = true;
            FireOnNextControlProps(ControlProperty.Disable);

            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
                throw new InciseException(eExceptionReason.NullProcess);
            InciseFile inciseFile = inciseCAD.GetInciseFile();
            if (inciseFile == null)
                throw new InciseException(eExceptionReason.NullProcess);
            // The margin process is fetched only to verify it exists. It is not used later in this
            // method.
            IMarginProcess iMarginProcess = inciseCAD.GetMarginProcess();
            if (iMarginProcess == null)
                throw new InciseException(eExceptionReason.NullProcess);
            IDesignProcess iDesignProcess = CheckAndGetDesignProcess();

            // A partition set needs all primary margin lines. Without them the else branch returns
            // to margin editing.
            if (UnitHelper.AreAllPrimaryMarginLinesLoaded())
            {
                //Generate partition set if not defined already
                if (!inciseCAD.IsPartitionSetDefined())
                {
                    // First pass: the new partition set is shown and made editable, and Next is
                    // re-enabled so the user can press it again after adjusting.
                    inciseCAD.GeneratePartitionSet();
                    iDesignProcess.SetPartitionSetVisibility(true);
                    iDesignProcess.EnableEditOnPartitionSet();

                    // Cleared before the Enable below, otherwise the FireOnNextControlProps
                    // override would drop it.
                    OperationInProgress = false;
                    FireOnNextControlProps(ControlProperty.Enable);
                }
                else
                {
                    // All teeth locked and at least one per-tooth wax-up present means the
                    // partitions are settled, so the final components can be generated in one go.
                    if (AreAllTeethLocked() && IsAnyPartitionWaxUpDefined())
                    {
                        //Generate all copings and pontics for teeth with partition defined
                        //Case where partition is set for all teeth and but not all copings are generated
                        //eg banded bridge
                        GenerateAllCopingsAndPontics();
                        // OperationInProgress stays true on this path. Next is also disabled
                        // explicitly, so only Generate Framework is offered.
                        iDesignProcess.EnableViewManipulation();
                        inciseCAD.SetVisibility(eDentalElement.ePartitionSet, false);
                        FireOnNextControlProps(ControlProperty.Disable);
                        FireOnGenerateFrameworkControlProps(ControlProperty.Enable);
                        iDesignProcess.Invalidate();
                    }
                    else
                    {
                        // Locks and wax-preps every prep tooth and processes ridge pontics, but
                        // does not generate copings.
                        ExecuteAllPartitions();

                        OperationInProgress = false;
                        // Generate Framework is offered only when every unit is locked and
                        // complete. Otherwise the partition set is shown and selected so the user
                        // can keep editing, with Next enabled.
                        if (AreAllTeethLocked() && UnitHelper.AreAllTeethComplete())
                        {
                            inciseCAD.SetVisibility(eDentalElement.ePartitionSet, false);
                            FireOnNextControlProps(ControlProperty.Disable);
                            FireOnGenerateFrameworkControlProps(ControlProperty.Enable);
                        }
                        else
                        {
                            inciseCAD.SetVisibility(eDentalElement.ePartitionSet, true);
                            iDesignProcess.SelectEntity(eDentalElement.ePartitionSet, -1);
                            FireOnNextControlProps(ControlProperty.Enable);
                        }
                        iDesignProcess.Invalidate();
                    }
                    
                }
            }
            else
            {
                //At this point, insufficient primary lines to define partition sets
                //Check if all prep teeth have margin lines defined, if yes, generate partition set
                //otherwise go to next incomplete tooth with margin lines
                int toothNum = -1;
                // Picks the tooth to start from: the selected unit if it is a prep unit, otherwise
                // the first incomplete prep tooth. A result of -1 means there is none.
                if (m_inciseFile.SelectedUnit != null)
                {
                    if (UnitHelper.IsPrepUnit(m_inciseFile.SelectedUnit.ToothNumber))
                    {
                        toothNum = m_inciseFile.SelectedUnit.ToothNumber;
                    }
                    else
                    {
                        toothNum = inciseCAD.GetFirstIncompletePrepToothNum();
                    }
                }
                else
                {
                    toothNum = inciseCAD.GetFirstIncompletePrepToothNum();
                }

                int nextToothNum = -1;
                int firstToothNum = toothNum;
                // Walks the incomplete prep teeth until one has a status of Editing, None or
                // PunchRejected. The walk stops on -1 or when the sequence returns to the start
                // tooth. Example: start 14, next 15, next 14, so the loop ends without a
                // candidate.
                while(toothNum != -1)
                {
                    // The unit is dereferenced directly, so every tooth number returned by the CAD
                    // interface must map to a unit.
                    Unit unit = UnitHelper.GetUnit(toothNum);
                    if (unit.Details.Status == eUnitStatus.eEditing || unit.Details.Status == eUnitStatus.eNone || unit.Details.Status == eUnitStatus.ePunchRejected)
                    {
                        nextToothNum = toothNum;
                        break;
                    }
                    else
                    {
                        toothNum = inciseCAD.GetNextIncompletePrepToothNum(toothNum);
                        if (toothNum == firstToothNum) //infinite
                            break;
                    }
                }

                if (nextToothNum != -1)
                {
                    // A prep tooth still needs margin lines, so its margin view is opened.
                    UnitHelper.ActivateMarginView(nextToothNum);
                }
                else
                {
                    // No prep tooth needs margin work, so every coping and pontic is generated and
                    // the partition set is hidden.
                    GenerateAllCopingsAndPontics();

                    iDesignProcess.EnableViewManipulation();
                    inciseCAD.SetVisibility(eDentalElement.ePartitionSet, false);
                    // Cleared here too, so that Next follows what is left to do, as when the
                    // design view is activated.
                    OperationInProgress = false;
                    FireOnNextControlProps(CanEnableNextInDesignView() ? ControlProperty.Enable : ControlProperty.Disable);
                }
            }
        }

        /// <summary>
        /// Throws ProcessMisMatch, not NullProcess, when the CAD interface is missing, which makes
        /// the constructor fail.
        /// </summary>
        private void RegisterEventsRequiredForFullWax()
        {
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
                throw new InciseException(eExceptionReason.ProcessMisMatch);

            inciseCAD.m_CapturePartitionSetLocked += OnPartitionSetLocked;
            inciseCAD.m_CapturePartitionSetUnLocked += OnPartitionSetUnLocked;
        }

        /// <summary>
        /// Sets every control for the design view. Next is fired more than once here, and the last
        /// call wins: InVisible at the end always passes the filter, while Enable needs the flag
        /// cleared and the load completed.
        /// </summary>
        protected override void OnActivateDesignView()
        {
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
                throw new InciseException(eExceptionReason.NullProcess);

            IDesignProcess iDesignProcess = inciseCAD.GetDesignProcess();
            if (iDesignProcess == null)
                throw new InciseException(eExceptionReason.NullProcess);

            FireOnFullWaxupVisibilityControlProps(ControlProperty.Enable);
            // Keeps the active unit marked as selected when switching to design.
            if (m_inciseFile.ActiveUnit != null)
                m_inciseFile.ActiveUnit.Details.IsSelected = true;
            // Cleared first so the computed Enable for Next below is not filtered out.
            OperationInProgress = false;
            FireOnNextControlProps(CanEnableNextInDesignView() ? ControlProperty.Enable : ControlProperty.Disable);

            FireOnGenerateCopingControlProps(ControlProperty.Disable);
            FireOnRejectCopingControlProps(ControlProperty.Disable);
            FireOnSectionControlProps(CanEnableSectionInDesignView() ? ControlProperty.Enable : ControlProperty.Disable);
            FireOnMaterialModificationControlProps(ControlProperty.Disable);
            FireOnTransformationControlProps(ControlProperty.Disable);
            FireOnReductionControlProps(ControlProperty.Disable);
            FireOnPartitionSetControlProps(ControlProperty.Enable);

            // Reject Framework is available only after a final framework exists, and Generate
            // Framework only before one exists.
            bool bFinalFrameWorkGenerated = inciseCAD.IsFinalFrameworkGenerated();
            FireOnRejectFrameworkControlProps(bFinalFrameWorkGenerated ? ControlProperty.Enable : ControlProperty.Disable);

            //activating design view
            base.OnActivateDesignView();
            IDesignProcess iProcess = CheckAndGetDesignProcess();
            // All teeth complete: if some unit is still unlocked, Next stays enabled with a front
            // view and an editable partition set; otherwise Next is hidden and only the framework
            // controls remain.
            if (UnitHelper.AreAllTeethComplete())
            {
                FireOnGenerateFrameworkControlProps(!bFinalFrameWorkGenerated ? ControlProperty.Enable : ControlProperty.Disable);
                if (CanEnableNextInDesignView())
                {
                    FireOnNextControlProps(ControlProperty.Enable);
                    inciseCAD.SetStandardView(ePreDefinedView.eFrontView);
                    iProcess.SetPartitionSetVisibility(true);
                    iProcess.EnableEditOnPartitionSet();
                }
                else
                {
                    FireOnNextControlProps(ControlProperty.InVisible);
                }
            }
            else
            {
                // Not complete: the partition set is hidden once any coping exists. Otherwise it
                // is shown editable if one is defined.
                if(UnitHelper.IsAnyCopingGenerated())
                {
                    iProcess.SetPartitionSetVisibility(false);
                }
                else if (inciseCAD.IsPartitionSetDefined())
                {
                    iProcess.SetPartitionSetVisibility(true);
                    iProcess.EnableEditOnPartitionSet();
                }
            }
        }

        /// <summary>
        /// Resets the controls for one tooth's margin view and marks the view customised, so later
        /// margin-view Next presses go through the customised branch of PerformNextMarginOperation.
        /// </summary>
        protected override void OnActivateMarginView(int nToothNum)
        {
            // Cleared first so the Enable requests for Next below are not filtered out.
            OperationInProgress = false;
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
                throw new InciseException(eExceptionReason.NullProcess);

            IMarginProcess iMarginProcess = inciseCAD.GetMarginProcess();
            if (iMarginProcess == null)
                throw new InciseException(eExceptionReason.NullProcess);

            FireOnFullWaxupVisibilityControlProps(ControlProperty.Disable);
            FireOnPartitionSetControlProps(ControlProperty.Disable);

            Unit activeUnit = m_inciseFile.ActiveUnit;
            Unit selectedUnit = m_inciseFile.SelectedUnit;

            // The selected unit is deselected before the active unit is selected, so when both are
            // the same unit it ends up selected.
            if (selectedUnit != null)
            {
                selectedUnit.Details.IsSelected = false;
            }
            if (activeUnit != null)
            {
                activeUnit.Details.IsSelected = true;
            }
            // Next needs a margin line for this tooth. The same check is fired again after the
            // coping controls with the same result.
            bool bIsMarginLineLoaded = iMarginProcess.IsMarginLineLoaded(nToothNum);
            FireOnNextControlProps(bIsMarginLineLoaded ? ControlProperty.Enable : ControlProperty.Disable);

            // Generate Coping is enabled only without a coping. Reject, Section and Material
            // Modification need one.
            bool bIsCopingGenerated = inciseCAD.IsCopingGenerated(nToothNum);
            FireOnGenerateCopingControlProps(!bIsCopingGenerated ? ControlProperty.Enable : ControlProperty.Disable);
            FireOnRejectCopingControlProps(bIsCopingGenerated ? ControlProperty.Enable : ControlProperty.Disable);
            FireOnSectionControlProps(bIsCopingGenerated ? ControlProperty.Enable : ControlProperty.Disable);
            FireOnMaterialModificationControlProps(bIsCopingGenerated ? ControlProperty.Enable : ControlProperty.Disable);
            FireOnTransformationControlProps(ControlProperty.Disable);
            FireOnNextControlProps(iMarginProcess.IsMarginLineLoaded(nToothNum) ? ControlProperty.Enable : ControlProperty.Disable);

            base.OnActivateMarginView(nToothNum);
            // Set after the base call, so this helper's customised branch applies to every later
            // margin-view Next press.
            IsMarginViewCustomised = true;
        }

        /// <summary>
        /// After a coping is generated, the workflow ends in Generate Framework when all teeth are
        /// complete and locked and the margin process is no longer active. Otherwise Next is
        /// requested again, subject to the override's filter.
        /// </summary>
        protected override void OnGenerateCoping(int nToothNum)
        {
            base.OnGenerateCoping(nToothNum);

            IMarginProcess iMarginProcess = CheckAndGetMarginProcess();
            if (UnitHelper.AreAllTeethComplete() && !iMarginProcess.IsActiveProcess() && AreAllTeethLocked())
            {
                OperationInProgress = false;
                FireOnNextControlProps(ControlProperty.Disable);
                FireOnGenerateFrameworkControlProps(ControlProperty.Enable);
                InciseCAD inciseCAD = CheckAndGetInciseCAD();
                inciseCAD.SetVisibility(eDentalElement.ePartitionSet, false);
            }
            else
            {
                FireOnNextControlProps(ControlProperty.Enable);
            }
        }

        /// <summary>
        /// Same completion test as for copings, without the margin-process check. Next is
        /// re-requested only when no operation is running.
        /// </summary>
        protected override void OnGeneratePontic(int nToothNum)
        {
            base.OnGeneratePontic(nToothNum);

            if (UnitHelper.AreAllTeethComplete() && AreAllTeethLocked())
            {
                OperationInProgress = false;
                FireOnNextControlProps(ControlProperty.Disable);
                FireOnGenerateFrameworkControlProps(ControlProperty.Enable);
                InciseCAD inciseCAD = CheckAndGetInciseCAD();
                inciseCAD.SetVisibility(eDentalElement.ePartitionSet, false);
            }
            else
            {
                if (!OperationInProgress)
                {
                    FireOnNextControlProps(ControlProperty.Enable);
                }
            }
        }

        /// <summary>
        /// Ties the visibility of the performed-on element to the partition set's visibility, until
        /// a final framework exists. From then on performed-on is forced hidden.
        /// </summary>
        protected override void OnUnitVisibilityChanged(eDentalElement element, bool bIsVisible)
        {
            base.OnUnitVisibilityChanged(element, bIsVisible);
            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            //special case for partition set with full wax, the visibility of partition set should be 
            //coupled with that of performed on teeth
            if (element == eDentalElement.ePartitionSet)
            {
                IDesignProcess iDesignProcess = CheckAndGetDesignProcess();
                if(inciseCAD.IsFinalFrameworkGenerated())
                {
                    //Note: We do not care till the time final framework is generated
                    inciseCAD.SetVisibility(eDentalElement.ePerformedOn, false);
                    return;
                }
                if (bIsVisible)
                {
                    // Showing the partition set also selects it, so it can be edited straight
                    // away.
                    iDesignProcess.SelectEntity(eDentalElement.ePartitionSet, -1);
                }
                inciseCAD.SetVisibility(eDentalElement.ePerformedOn, bIsVisible);
            }
        }

        /// <summary>
        /// After a tooth's partition is locked, recomputes Next, re-enables Save once loading is
        /// done, and offers Generate Framework when all teeth are complete. Nothing happens without
        /// a partition set.
        /// </summary>
        private void OnPartitionSetLocked(int toothNum)
        {
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
                throw new InciseException(eExceptionReason.NullProcess);

            if (inciseCAD.IsPartitionSetDefined())
            {
                bool bCanEnableNext = CanEnableNextInDesignView();
                if (bCanEnableNext)
                {
                    FireOnNextControlProps(ControlProperty.Enable);
                }
                else
                {
                    FireOnNextControlProps(ControlProperty.Disable);
                }

                if (inciseCAD.HasLoadCompleted())
                {
                    FireOnSaveControlProps(ControlProperty.Enable);
                }

                if (UnitHelper.AreAllTeethComplete())
                {
                    FireOnGenerateFrameworkControlProps(ControlProperty.Enable);
                }
            }

        }

        /// <summary>
        /// Unlocking mirrors locking but disables the primary margin-line controls and never
        /// enables Generate Framework.
        /// </summary>
        private void OnPartitionSetUnLocked(int toothNum)
        {
            InciseCAD inciseCAD = InciseCAD.InciseCADInterface();
            if (inciseCAD == null)
                throw new InciseException(eExceptionReason.NullProcess);

            if (inciseCAD.IsPartitionSetDefined())
            {
                bool bCanEnableNext = CanEnableNextInDesignView();
                if (bCanEnableNext)
                {
                    FireOnNextControlProps(ControlProperty.Enable);
                }
                else
                {
                    FireOnNextControlProps(ControlProperty.Disable);
                }
                FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Disable);
                if (inciseCAD.HasLoadCompleted())
                {
                    FireOnSaveControlProps(ControlProperty.Enable);
                }
            }
        }

        /// <summary>
        /// Updates the margin-line tools only while the margin process is active. The unit status
        /// event is fired in every case, and a missing unit throws NullUnit.
        /// </summary>
        protected override void OnMarginLineCreated(int nToothNum, bool bIsPrimary)
        {
            IMarginProcess iProcess = CheckAndGetMarginProcess();
            if (iProcess.IsActiveProcess())
            {
                base.EnableDisableNextClickOperation(nToothNum);
                if (bIsPrimary)
                {
                    // A primary line also enables collar definition. A secondary line enables its
                    // own controls and disables the collar.
                    FireOnPrimaryMarginLineSpecificControlProps(ControlProperty.Enable);
                }
                else
                {
                    FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Enable);
                }
                FireOnPartialNudgeDefineControlProps(ControlProperty.Enable);
                FireOnPartialNudgeToolsProps(ControlProperty.Disable);
                FireOnCollarDefineControlProps(bIsPrimary ? ControlProperty.Enable : ControlProperty.Disable);
                FireOnCollarToolsProps(ControlProperty.Disable);
                FireOnGenerateCopingControlProps(UnitHelper.CanGenerateCoping(nToothNum) ? ControlProperty.Enable : ControlProperty.Disable);
            }

            Unit unit = UnitHelper.GetUnit(nToothNum);
            if (unit == null)
                throw new InciseException(eExceptionReason.NullUnit);
            FireOnUnitStatusChanged(unit.Details.Status, ControlProperty.Enable, nToothNum);
        }

        /// <summary>
        /// When a partition set could not be defined or failed, the user is moved to design with
        /// the partition set shown and selected and Next enabled, so the step can be retried.
        /// </summary>
        protected override void OnExceptionOccured(eExceptionReason reason)
        {
            base.OnExceptionOccured(reason);

            //NON PARTITION SET THROWN UP BECAUSE OF 2 CAUSES:
            //1. PARTITION SET BECAUSE OF INSUFFICIENT PRIMARY LINES
            //2. FAILURE OF PARTITIOM SET, WITH DEBONDED STATUS. RESOLVED WITH THE LOCK UNLOCK MECHANISM NOW
            if (reason == eExceptionReason.FailedPartitionSetDefinition || reason == eExceptionReason.NonPartitionSetDefinition)
            {
                IMarginProcess iMarginProcess = CheckAndGetMarginProcess();
                InciseCAD inciseCAD = CheckAndGetInciseCAD();
                if (iMarginProcess.IsActiveProcess())
                {
                    //switch to design view
                    inciseCAD.ActivateDesignProcess();
                }
                inciseCAD.SetVisibility(eDentalElement.ePartitionSet, true);

                IDesignProcess iDesignProcess = CheckAndGetDesignProcess();
                iDesignProcess.SelectEntity(eDentalElement.ePartitionSet, -1);
                FireOnNextControlProps(ControlProperty.Enable);
            }
        }

        /// <summary>
        /// A finished framework no longer shows the performed-on element, which matches the rule in
        /// OnUnitVisibilityChanged.
        /// </summary>
        protected override void OnFinalFrameworkGenerated()
        {
            base.OnFinalFrameworkGenerated();

            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            inciseCAD.SetVisibility(eDentalElement.ePerformedOn, false);
        }

        /// <summary>
        /// Returns true when some unit still needs a design step. Before all teeth are complete,
        /// any unit not both done and locked counts, where done means PrepDone for prep units and
        /// PonticDone for the others. Afterwards, any unlocked unit counts. An empty unit list
        /// gives false.
        /// </summary>
        private bool CanEnableNextInDesignView()
        {
            bool bCanEnable = false;
            //Prep units precede ridge pontic teeth. Once all prep teeth have been done,
            //single Next would generate all ridge pontic teeth
            if (!UnitHelper.AreAllTeethComplete())
            {
                //We are not concerned about seconday margin lines right now
                foreach (Unit unit in m_inciseFile.Units)
                {
                    if (UnitHelper.IsPrepUnit(unit.ToothNumber))
                    {
                        // The loop breaks on the first true, so the result is an "any" test.
                        // Example: a locked PrepDone prep unit gives false, then an unlocked
                        // PonticDone pontic gives true.
                        bCanEnable = (unit.Details.Status != eUnitStatus.ePrepDone || !unit.Details.IsLocked) ? true : false;
                    }
                    else
                    {
                        bCanEnable = (unit.Details.Status != eUnitStatus.ePonticDone || !unit.Details.IsLocked) ? true : false;
                    }
                    if (bCanEnable)
                    {
                        break;
                    }
                }
            }
            else
            {
                //Check for teeth, that have coping, but are not fully complete
                foreach (Unit unit in m_inciseFile.Units)
                {
                    if (!unit.Details.IsLocked)
                    {
                        bCanEnable = true;
                        break;
                    }
                }
            }
            return bCanEnable;
        }

        /// <summary>
        /// Returns true when there are no units, because the loop never runs.
        /// </summary>
        private bool AreAllTeethLocked()
        {
            bool bIsEveryoneLocked = true;
            foreach (Unit unit in m_inciseFile.Units)
            {
                if(!unit.Details.IsLocked)
                {
                    bIsEveryoneLocked = false;
                    break;
                }
            }
            return bIsEveryoneLocked;
        }

        //This function will generate all copings and pontics by default. All teeth would have same wax partition
        private void GenerateAllCopingsAndPontics()
        {
            // Copings are generated for every prep tooth before any pontic, because
            // GenerateFullWaxPontic generates a pontic only once all prep teeth are PrepDone and
            // locked.
            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            foreach(Unit unit in m_inciseFile.Units)
            {
                if(inciseCAD.IsPrepCopingTooth(unit.ToothNumber))
                {
                    GenerateFullWaxCoping(unit);
                }
            }
            foreach(Unit unit in m_inciseFile.Units)
            {
                if(inciseCAD.IsRidgePonticTooth(unit.ToothNumber))
                {
                    GenerateFullWaxPontic(unit);
                }
            }
        }

        /// <summary>
        /// With a per-tooth wax-up on an unlocked tooth, the partition is unlocked and relocked
        /// before the wax prep and coping are generated. A locked tooth only gets a coping when it
        /// is not yet PrepDone. Without a wax-up, the tooth is locked if needed, then the wax prep
        /// and coping are always generated.
        /// </summary>
        private void GenerateFullWaxCoping(Unit unit)
        {
            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            if (inciseCAD.IsPartitionWaxupDefined(unit.ToothNumber))
            {
                IMarginProcess iMarginProcess = CheckAndGetMarginProcess();
                if (!unit.Details.IsLocked)
                {
                    inciseCAD.UnLockPartitionSetForTooth(unit.ToothNumber);
                    inciseCAD.LockPartitionSetForTooth(unit.ToothNumber);
                    inciseCAD.GenerateWaxPrepForFullWaxup(unit.ToothNumber);
                    iMarginProcess.GenerateCoping(unit.ToothNumber);
                }
                else
                {
                    if (unit.Details.Status != eUnitStatus.ePrepDone)
                    {
                        iMarginProcess.GenerateCoping(unit.ToothNumber);
                    }
                }
            }
            else
            {
                //Some times the was up done is getting eliminated totally and it goes on 
                //just by simple lock. Hence a check for lock has been added
                if (!unit.Details.IsLocked)
                {
                    inciseCAD.LockPartitionSetForTooth(unit.ToothNumber);
                }
                inciseCAD.GenerateWaxPrepForFullWaxup(unit.ToothNumber);
                IMarginProcess iMarginProcess = CheckAndGetMarginProcess();
                iMarginProcess.GenerateCoping(unit.ToothNumber);
            }
        }

        /// <summary>
        /// Ignores teeth that are not ridge pontics. An unlocked tooth with a wax-up, or one
        /// already PonticDone, is relocked and its pontic top rebuilt. The pontic itself is
        /// generated only when it is not done and all prep teeth are PrepDone and locked.
        /// </summary>
        private void GenerateFullWaxPontic(Unit unit)
        {
            //Generate Pontic
            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            if (inciseCAD.IsRidgePonticTooth(unit.ToothNumber))
            {
                if (inciseCAD.IsPartitionWaxupDefined(unit.ToothNumber) || unit.Details.Status == eUnitStatus.ePonticDone)
                {
                    if (!unit.Details.IsLocked)
                    {
                        inciseCAD.UnLockPartitionSetForTooth(unit.ToothNumber);
                        inciseCAD.LockPartitionSetForTooth(unit.ToothNumber);
                        inciseCAD.GeneratePonticTopForFullWaxups(unit.ToothNumber);
                    }
                    if (unit.Details.Status != eUnitStatus.ePonticDone)
                    {
                        if (AreAllPrepTeethCompleteAndLocked())
                        {
                            inciseCAD.GeneratePontic(unit.ToothNumber);
                        }
                    }
                }
                else
                {
                    // Without a wax-up, the pontic top is always regenerated, locking first if
                    // needed.
                    if (!unit.Details.IsLocked)
                    {
                        inciseCAD.LockPartitionSetForTooth(unit.ToothNumber);
                    }
                    inciseCAD.GeneratePonticTopForFullWaxups(unit.ToothNumber);
                    //Over here, with ridge design and only one prep tooth, which is first in line,
                    //the below mentioned generation does not happen. Hence the case is to be covered here too
                    if (AreAllPrepTeethCompleteAndLocked())
                    {
                        inciseCAD.GeneratePontic(unit.ToothNumber);
                    }
                }
            }
        }

        /// <summary>
        /// Applies the partition to every prep tooth as wax preps only, with no copings, then
        /// processes each ridge pontic, which may generate pontics once the preps are done and
        /// locked.
        /// </summary>
        private void ExecuteAllPartitions()
        {
            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            foreach (Unit unit in m_inciseFile.Units)
            {
                if (inciseCAD.IsPrepCopingTooth(unit.ToothNumber))
                {
                    // A PrepDone tooth is treated like one with a defined wax-up: only unlocked
                    // ones are relocked and re-prepped. Otherwise the tooth is locked if needed
                    // and always re-prepped.
                    if (inciseCAD.IsPartitionWaxupDefined(unit.ToothNumber) || unit.Details.Status == eUnitStatus.ePrepDone)
                    {
                        if (!unit.Details.IsLocked)
                        {
                            inciseCAD.UnLockPartitionSetForTooth(unit.ToothNumber);
                            inciseCAD.LockPartitionSetForTooth(unit.ToothNumber);
                            inciseCAD.GenerateWaxPrepForFullWaxup(unit.ToothNumber);
                        }
                    }
                    else
                    {
                        if (!unit.Details.IsLocked)
                        {
                            inciseCAD.LockPartitionSetForTooth(unit.ToothNumber);
                        }
                        inciseCAD.GenerateWaxPrepForFullWaxup(unit.ToothNumber);
                    }
                }
            }
            foreach (Unit unit in m_inciseFile.Units)
            {
                if (inciseCAD.IsRidgePonticTooth(unit.ToothNumber))
                {
                    GenerateFullWaxPontic(unit);
                }
            }
        }

        /// <summary>
        /// True as soon as one unit has a per-tooth wax-up. An empty unit list gives false.
        /// </summary>
        private bool IsAnyPartitionWaxUpDefined()
        {
            bool bWaxUpDefined = false;

            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            foreach(Unit unit in m_inciseFile.Units)
            {
                if(inciseCAD.IsPartitionWaxupDefined(unit.ToothNumber))
                {
                    bWaxUpDefined = true;
                    break;
                }
            }
            return bWaxUpDefined;
        }

        /// <summary>
        /// True only when every prep coping tooth is PrepDone and locked, including when there are
        /// no prep teeth. The loop stops at the first failing tooth.
        /// </summary>
        private bool AreAllPrepTeethCompleteAndLocked()
        {
            bool bAreAllComplete = true;
            InciseCAD inciseCAD = CheckAndGetInciseCAD();
            foreach (Unit unit in m_inciseFile.Units)
            {
                if (inciseCAD.IsPrepCopingTooth(unit.ToothNumber))
                {
                    bAreAllComplete = (unit.Details.Status == eUnitStatus.ePrepDone && unit.Details.IsLocked) ? true : false;
                    if (!bAreAllComplete)
                    {
                        break;
                    }
                }
            }
            return bAreAllComplete;
        }
    }
}
