/*
 * Drives the custom wax abutment workflow, which accepts exactly one unit: both Next operations
 * throw eInvalidWorkFlowSelection when the file holds more than one. Margin Next processes the
 * single tooth or moves to design. Design Next auto-generates a secondary margin line if it is
 * missing, then generates the wax abutment. The constructor hooks generate, reject and load events
 * from the CAD interface. These handlers and the margin-view and margin-line handlers keep the
 * Generate/Reject Custom Abutment, partial nudge, secondary margin line and Next controls in line
 * with the unit status.
 */
using System;
using DordeVio.Mixed;
using DordeVio.Model;

namespace DordeVio.Helper
{
    /// <summary>
    /// Provides routines for better user interface during both margin and design view 
    /// during custom wax design.
    /// </summary>
    class CustomWaxAbutmentHelper : CustomAbutmentHelper
    {
        public CustomWaxAbutmentHelper()
        {
            // Registers the abutment-specific events before the shared ones.
            Type = eHelperType.CustomWaxAbutmentHelper;
            RegisterEventsRequiredForCustomWaxAbutment();
            RegisterInciseMixedEvents();
        }

        /// <summary>
        /// A complete unit goes to design, and a customised margin view processes the active tooth.
        /// Otherwise the view switches to design only once all primary margin lines are loaded; if
        /// none of these holds, nothing happens.
        /// </summary>
        protected override void PerformNextMarginOperation()
        {
            if (m_inciseFile.Units.Count > 1)
                throw new InciseException(eExceptionReason.eInvalidWorkFlowSelection);
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();

            // Precondition: an active unit exists.
            if ((mixedInterface == null) || (m_inciseFile.ActiveUnit == null))
                throw new InciseException(eExceptionReason.eGeneralException);
            
            if (m_inciseFile.ActiveUnit.Details.IsComplete)
            {
                mixedInterface.ActivateDesignProcess();
            }
            else if ( IsMarginViewCustomised )
            {
                UnitHelper.ProcessUnit(m_inciseFile.ActiveUnit.ToothNumber);
            }
            else if (UnitHelper.AreAllPrimaryMarginLinesLoaded())
            {
                mixedInterface.ActivateDesignProcess();
            }
        }

        protected override void PerformNextDesignOperation()
        {
            if (m_inciseFile.Units.Count > 1)
                throw new InciseException(eExceptionReason.eInvalidWorkFlowSelection);
            // The count check allows at most one unit, so Units[0] is taken as the only one.
            var unit = m_inciseFile.Units[0];
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();

            if (mixedInterface == null || unit == null)
                throw new InciseException(eExceptionReason.eGeneralException);

            if (!unit.Details.IsComplete)
            {
                if (UnitHelper.AreAllPrimaryMarginLinesLoaded())
                {
                    IMarginProcess marginInterface = mixedInterface.GetMarginProcess();

                    if (!marginInterface.IsSecondaryMarginLineLoaded(unit.ToothNumber))
                        mixedInterface.AutoGenerateCustAbutmentSecML(unit.ToothNumber);

                    mixedInterface.GenerateCustomWaxAbutment(unit.ToothNumber);
                }
                else
                {
                    UnitHelper.ActivateMarginView(unit.ToothNumber);
                }
            }
        }

      
        /// <summary>
        /// Marks the margin view as customised and disables material modification and reduction.
        /// Reject Framework is enabled only when a final framework exists. When every tooth is
        /// complete, Next is disabled and Generate Framework is enabled only while no framework
        /// exists; otherwise Next is enabled.
        /// </summary>
        protected override void OnActivateDesignView()
        {
            IsMarginViewCustomised = true;
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();
            if (mixedInterface == null) throw new InciseException(eExceptionReason.eGeneralException);

            IDesignProcess desginInterface = mixedInterface.GetDesignProcess();
            if (desginInterface == null) throw new InciseException(eExceptionReason.eGeneralException);

            FireOnMaterialModificationControlProps(ControlProperty.Disable);
            FireOnReductionControlProps(ControlProperty.Disable);

            var isFrameworkGenerated = mixedInterface.IsFinalFrameworkGenerated();

            FireOnRejectFrameworkControlProps(isFrameworkGenerated ? ControlProperty.Enable : ControlProperty.Disable);

            if (UnitHelper.AreAllTeethComplete())
            {
                FireOnGenerateFrameworkControlProps(isFrameworkGenerated ? ControlProperty.Disable : ControlProperty.Enable);
                FireOnNextControlProps(ControlProperty.Disable);
            }
            else
            {
                FireOnNextControlProps(ControlProperty.Enable);
            }

            base.OnActivateDesignView();
        }

        /// <summary>
        /// Selects the active unit, switches sketching to the secondary margin line and disables
        /// the collar and base-prep tools. A complete tooth gets Generate disabled and Reject
        /// enabled, and Next is always enabled. After the base call, secondary-line controls are
        /// enabled and partial nudge state is set.
        /// </summary>
        protected override void OnActivateMarginView(int nToothNum)
        {
            InciseCAD oInterface = InciseCAD.InciseCADInterface();
            if (oInterface == null)
                throw new InciseException(eExceptionReason.eGeneralException);

            InciseFile inciseFile = oInterface.GetInciseFile();
            if (inciseFile == null)
                throw new InciseException(eExceptionReason.eGeneralException);

            Unit activeUnit = inciseFile.ActiveUnit;
            Unit selectedUnit = inciseFile.SelectedUnit;

            if (selectedUnit != null)
            {
                selectedUnit.Details.IsSelected = false;
            }

            if (activeUnit != null)
            {
                activeUnit.Details.IsSelected = true;
            }

            IMarginProcess marginInterface = oInterface.GetMarginProcess();
            // Set before the base call; the nudge logic at the end runs only if the sketching unit
            // is still the secondary margin line afterwards.
            marginInterface.SetActiveSketchingUnit(eSurfaceType.eSecondaryMarginLine);

            FireOnCollarDefineControlProps(ControlProperty.Disable);
            FireOnCollarToolsProps(ControlProperty.Disable);

            if (UnitHelper.IsUnitComplete(nToothNum))
            {
                FireOnGenerateCustomAbutmentControlProps(ControlProperty.Disable);
                FireOnRejectCustomAbutmentControlProps(ControlProperty.Enable);
            }
            FireOnNextControlProps(ControlProperty.Enable);
            
            base.OnActivateMarginView(nToothNum);

            FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Enable);
            FireOnBasePrepSelectionControlProps(ControlProperty.Disable);

            if (marginInterface.GetActiveSketchingUnit() == eSurfaceType.eSecondaryMarginLine)
            {
                bool isSecMLLoaded = marginInterface.IsSecondaryMarginLineLoaded(nToothNum);
                // When a partial nudge span is restored, point selection is turned off and the
                // nudge tools are enabled. Define Partial Nudge is enabled only when no span was
                // restored and the secondary line is loaded. Example: secondary line loaded with
                // no span restored gives nudge tools disabled and define enabled.
                bool isNudgRest = marginInterface.CheckAndRestorePartNudgeSpan();
                marginInterface.EnablePartialNudgeOnTooth(isNudgRest);
                
                if ( isNudgRest )
                    marginInterface.EnablePointSelection(false);
                
                FireOnPartialNudgeToolsProps( isNudgRest ? 
                    ControlProperty.Enable : ControlProperty.Disable);
                FireOnPartialNudgeDefineControlProps( ( !isNudgRest && isSecMLLoaded ) ? 
                    ControlProperty.Enable : ControlProperty.Disable );
            }
        }

        /// <summary>
        /// Register custom wax abutment specific events.
        /// </summary>
        void RegisterEventsRequiredForCustomWaxAbutment ()
        {
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();
            mixedInterface.m_CaptureGenerateCustomAbutment += new OnGenerateCustomAbutment(this.OnGenerateCustomAbutment);
            mixedInterface.m_CaptureRejectCustomAbutment += new OnRejectCustomAbutment(this.OnRejectCustomAbutment);
            // The load event is routed to OnGenerateCustomAbutment, so loading an existing
            // abutment sets the same control state as generating one.
            mixedInterface.m_CaptureLoadCustomAbutment += new OnLoadCustomAbutment(this.OnGenerateCustomAbutment);
        }

        /// <summary>
        /// Marks the unit eCUSTOM_CUT_DEFINED and shows the custom abutment and castable waxup.
        /// Outside the margin process, a case with every tooth complete gets Next disabled and
        /// Generate Framework enabled. Inside the margin process, Reject and Generate swap states,
        /// Next and material modification are enabled, and the partial nudge state is restored.
        /// </summary>
        void OnGenerateCustomAbutment(int nToothNum)
        {
            InciseCAD oInterface = InciseCAD.InciseCADInterface();
            if (oInterface == null)
                throw new InciseException(eExceptionReason.eGeneralException);

            IMarginProcess marginInterface = oInterface.GetMarginProcess();
            if (marginInterface == null)
                throw new InciseException(eExceptionReason.eGeneralException);

            FireOnUnitStatusChanged(eUnitStatus.eCUSTOM_CUT_DEFINED, ControlProperty.Enable, nToothNum);

            if (UnitHelper.AreAllTeethComplete() && !marginInterface.IsActiveProcess())
            {
                FireOnNextControlProps(ControlProperty.Disable);
                FireOnGenerateFrameworkControlProps(ControlProperty.Enable);
            }
            FireOnCustomAbutmentVisibilityControlProps(ControlProperty.Enable);
            FireOnUnitVisibilityChanged(eDentalElement.eCASTABLE_WAXUP, true);

            if (marginInterface.IsActiveProcess())
            {
                FireOnMaterialModificationControlProps(ControlProperty.Enable);
                FireOnNextControlProps(ControlProperty.Enable);
                FireOnRejectCustomAbutmentControlProps(ControlProperty.Enable);
                FireOnGenerateCustomAbutmentControlProps(ControlProperty.Disable);
                FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Enable);

                bool isNudgRest = marginInterface.CheckAndRestorePartNudgeSpan();
                marginInterface.EnablePartialNudgeOnTooth(isNudgRest);

                if (isNudgRest)
                    marginInterface.EnablePointSelection(false);

                FireOnPartialNudgeToolsProps(isNudgRest ? 
                    ControlProperty.Enable : ControlProperty.Disable);
                // Unlike margin view activation, Define Partial Nudge here depends only on whether
                // a span was restored, not on the secondary line.
                FireOnPartialNudgeDefineControlProps(isNudgRest ? 
                    ControlProperty.Disable : ControlProperty.Enable);
                
                FireOnCollarDefineControlProps(ControlProperty.Disable);
                FireOnCollarToolsProps(ControlProperty.Disable);
                FireOnBasePrepSelectionControlProps(ControlProperty.Disable);
            }
        }

        /// <summary>
        /// Returns the controls to their pre-generation state: Generate enabled, Reject disabled,
        /// abutment visibility disabled. The unit status falls back according to whether the
        /// secondary margin line exists.
        /// </summary>
        void OnRejectCustomAbutment(int nToothNum)
        {
            InciseCAD oInterface = InciseCAD.InciseCADInterface();
            if (oInterface == null)
                throw new InciseException(eExceptionReason.eGeneralException);

            IMarginProcess marginInterface = oInterface.GetMarginProcess();
            if (marginInterface == null)
                throw new InciseException(eExceptionReason.eGeneralException);

            FireOnGenerateCustomAbutmentControlProps(ControlProperty.Enable);
            FireOnRejectCustomAbutmentControlProps(ControlProperty.Disable);

            if (marginInterface.GetActiveSketchingUnit() == eSurfaceType.eSecondaryMarginLine)
            {
                FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Enable);
                FireOnPartialNudgeDefineControlProps(ControlProperty.Enable);
            }

            FireOnWaxPrepSelectionControlProps(ControlProperty.Enable);
            FireOnBasePrepSelectionControlProps(ControlProperty.Disable);
            FireOnCustomAbutmentVisibilityControlProps(ControlProperty.Disable);

            // This initial value is always overwritten by one of the two branches below.
            eUnitStatus status = eUnitStatus.eCUSTOM_CUT_DEFINED;

            if (marginInterface.IsSecondaryMarginLineLoaded(nToothNum))
            {
                status = eUnitStatus.ePRIMARY_SECONDARY_MARGINLINE_LOADED;
            } 
            else
            {
                status = eUnitStatus.ePRIMARY_MARGINLINE_LOADED;
                // With only the primary line loaded, Next is disabled as well.
                FireOnNextControlProps(ControlProperty.Disable);
            }
            
            FireOnUnitStatusChanged(status, ControlProperty.Disable , nToothNum);
            FireOnCopingThicknessControlProps(ControlProperty.Disable);
            FireOnSectionControlProps(ControlProperty.Disable);
        }

        /// <summary>
        /// Next click enabling is re-evaluated only outside the design process. A new secondary
        /// line enables its tools and Define Partial Nudge and disables the nudge tools. Generate
        /// Custom Abutment is enabled only when both lines are loaded and the unit is not yet
        /// complete. An unknown tooth throws eInvalidUnit.
        /// </summary>
        protected override void OnMarginLineCreated(int nToothNum, bool bIsPrimary)
        {
            if (GetActiveProcess() != eISTProcess.ePROCESS_DESIGN)
                EnableDisableNextClickOperation(nToothNum);

            if (!bIsPrimary)
            {
                FireOnSecondaryMarginLineSpecificControlProps(ControlProperty.Enable);
                FireOnPartialNudgeDefineControlProps(ControlProperty.Enable);
                FireOnPartialNudgeToolsProps(ControlProperty.Disable);
            }

            Unit unit = UnitHelper.GetUnit(nToothNum);
            if (unit == null)
                throw new InciseException(eExceptionReason.eInvalidUnit);

            FireOnUnitStatusChanged(unit.Details.Status, ControlProperty.Enable, nToothNum);

            var isCustAbutEnable = unit.Details.Status == eUnitStatus.ePRIMARY_SECONDARY_MARGINLINE_LOADED &&
                !unit.Details.IsComplete;

            FireOnGenerateCustomAbutmentControlProps(isCustAbutEnable ? 
                ControlProperty.Enable : ControlProperty.Disable);
        }
    }
}
