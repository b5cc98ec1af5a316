/*
 * Drives the Next button and related controls for the anatomical CAD workflow. It decides what
 * each Next click does in margin and design view, and which controls to enable when either view is
 * activated. Each PerformNext method sets OperationInProgress before it starts work. The
 * FireOnNextControlProps override then drops Enable and Visible requests for Next until that flag
 * is cleared. The flag is cleared only in OnActivateMarginView and in the margin branches that
 * hand control straight back to the user. The view activation handlers set control state from the
 * current unit status and then call the base implementation.
 */
using System;
using System.Windows.Forms;
using DordeVio.Model;
using DordeVio.Mixed;

namespace DordeVio.Helper
{
    /// <summary>
    /// The AnatomicalHelper class
    /// Represents the CAD Anatomical workflow
    /// </summary>
    class CAnatomicalHelper : IProcessHelper
    {
        #region Constructor

        /// <summary>
        /// Constructor for CAnatomicalHelper.
        /// </summary>
        internal CAnatomicalHelper()
        {
            Type = eHelperType.AnatomicalHelper;
            RegisterInciseMixedEvents();
            // Starts with no operation in progress, so the first Enable or Visible request for
            // Next is held back only by HasLoadCompleted.
            OperationInProgress = false;
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Gate for the Next control. Enable and Visible are forwarded only when no Next operation
        /// is running and the CAD load has completed. Disable, InVisible and None always pass
        /// straight through. Example: right after PerformNextDesignOperation sets
        /// OperationInProgress, an Enable request gives isMixedCallReqd false, so isRestored is
        /// false and nothing is fired.
        /// </summary>
        internal override void FireOnNextControlProps(ControlProperty Property)
        {
            if (Property == ControlProperty.Enable || Property == ControlProperty.Visible)
            {
                // Fetched on every Enable or Visible request, even when the request will then be
                // dropped.
                InciseCAD mixedInterface = CheckAndGetInciseCAD();
                bool isMixedCallReqd = !OperationInProgress;
                // The && short-circuits, so HasLoadCompleted is queried only when no operation is
                // in progress.
                bool isRestored = isMixedCallReqd && mixedInterface.HasLoadCompleted();

                if (isMixedCallReqd && isRestored)
                {
                    base.FireOnNextControlProps(Property);
                }
            }
            else
            {
                base.FireOnNextControlProps(Property);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Performs one design-view Next step by taking the first stage that matches: finish the
        /// framework, complete an anatomical pontic, place anatomical surfaces, generate all units,
        /// then fall back to the selected or first incomplete prep tooth. Because the checks run in
        /// this order, with every tooth complete only the framework stage runs, even if other
        /// conditions would also hold.
        /// </summary>
        protected override void PerformNextDesignOperation()
        {
            // Set before any work so Enable and Visible requests for Next raised during the step
            // are suppressed; this method never clears it.
            OperationInProgress = true;
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();
            if (mixedInterface == null) throw new InciseException(eExceptionReason.eGeneralException);
            IDesignProcess processInterface = mixedInterface.GetDesignProcess();
            if (processInterface == null) throw new InciseException(eExceptionReason.eGeneralException);

            if (UnitHelper.AreAllTeethComplete())
            {
                // Disable bypasses the OperationInProgress gate in FireOnNextControlProps, so Next
                // is disabled at once.
                FireOnNextControlProps(ControlProperty.Disable);
                // The final framework is created at most once, with connector strength enabled
                // first; a repeat click after generation only disables Next.
                if (!mixedInterface.IsFinalFrameworkGenerated())
                {
                    processInterface.EnableConnectorStrength();
                    processInterface.CreateFinalFramework();
                }
            }
            else if (UnitHelper.AreAllPrepTeethComplete())
            {    
                // All prep teeth are done but not every tooth, so the remaining work is an
                // anatomical pontic that is still incomplete.
                UnitHelper.ProcessUnit(UnitHelper.GetIncompleteAnatomicalPonticToothNumber());
            }
            else if (UnitHelper.CanPlaceAnatomicalSurface())
            {
                mixedInterface.ActivateDesignProcess();
                processInterface.PlaceAllAnatomicalSurfaces();
                // Surfaces now exist, so their visibility control is enabled.
                FireOnAnatomicalSurfacesVisibilityControlProps(ControlProperty.Enable);
            }
            else if (UnitHelper.AreAllPrimaryMarginLinesLoaded())
            {    
                UnitHelper.GenerateAllUnitsInDesignView();
            }
            else if (m_inciseFile.SelectedUnit != null)
            {
                // A selected unit takes priority over the first incomplete prep tooth.
                UnitHelper.ProcessUnit(m_inciseFile.SelectedUnit.ToothNumber);
            }
            else
            {
                UnitHelper.ProcessUnit(mixedInterface.GetFirstIncompletePrepToothNum());
            }
        }

        /// <summary>
        /// Performs one margin-view Next step. Two branches clear OperationInProgress and re-raise
        /// Visible then Enable for Next, so the user regains Next without a view change. The other
        /// branches leave the flag set.
        /// </summary>
        protected override void PerformNextMarginOperation()
        {
            OperationInProgress = true;
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();
            if (mixedInterface == null) throw new InciseException(eExceptionReason.eGeneralException);
            IDesignProcess processInterface = mixedInterface.GetDesignProcess();
            if (processInterface == null) throw new InciseException(eExceptionReason.eGeneralException);
            
            if (UnitHelper.AreAllPrepTeethComplete())
            {
                // Every prep tooth is complete, so the design process is activated. Next is
                // disabled only when all teeth, including non-prep ones, are also complete.
                mixedInterface.ActivateDesignProcess();
                if (UnitHelper.AreAllTeethComplete())
                {
                    FireOnNextControlProps(ControlProperty.Disable);
                }                         
            }
            else if (UnitHelper.CanPlaceAnatomicalSurface())
            {
                mixedInterface.ActivateDesignProcess();
                processInterface.PlaceAllAnatomicalSurfaces();
                FireOnAnatomicalSurfacesVisibilityControlProps(ControlProperty.Enable);
                // Cleared before the two FireOnNextControlProps calls; otherwise the override
                // would drop both requests.
                OperationInProgress = false;
                FireOnNextControlProps(ControlProperty.Visible);
                FireOnNextControlProps(ControlProperty.Enable);
            }
            else
            {
                // Precondition: an active unit exists, because its tooth number anchors both
                // processing and the search for the next tooth.
                int nToothNum = m_inciseFile.ActiveUnit.ToothNumber;

                if (UnitHelper.AreAllPrimaryMarginLinesLoaded())
                {
                    // OnActivateDesignView sets this flag to true. Once the design view has been
                    // visited, Next therefore works through the teeth one at a time instead of
                    // switching to design.
                    if (IsMarginViewCustomised)
                    {
                        if (!m_inciseFile.ActiveUnit.Details.IsComplete)
                        {
                            UnitHelper.ProcessUnit(nToothNum);
                        }
                        else
                        {
                            // The active tooth is already complete, so the step advances to the
                            // next incomplete prep tooth after it.
                            LoadNextIncompleteToothInMarginView(nToothNum);
                            IsMarginViewCustomised = true;
                        }
                    }                                           
                    else
                    {
                        // With all primary margin lines loaded on an uncustomised margin view, the
                        // step switches to design and gives Next back to the user.
                        mixedInterface.ActivateDesignProcess();
                        OperationInProgress = false;
                        FireOnNextControlProps(ControlProperty.Visible);
                        FireOnNextControlProps(ControlProperty.Enable);
                    }
                }                
                else
                {
                    // A primary margin line is still missing, so the step moves to the next
                    // incomplete prep tooth.
                    LoadNextIncompleteToothInMarginView(nToothNum);
                }
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Sets IsMarginViewCustomised so later margin Next clicks take the per-tooth path. When
        /// every tooth is complete, Next is disabled and Generate Framework is enabled only if no
        /// final framework exists yet. Otherwise Next is requested enabled, and that request still
        /// passes through the OperationInProgress gate. Reduction is always disabled. Anatomical
        /// surface visibility is enabled only when at least one surface is placed; otherwise it
        /// gets no event here.
        /// </summary>
        protected override void OnActivateDesignView()
        {
            IsMarginViewCustomised = true;
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();
            if (mixedInterface == null) throw new InciseException(eExceptionReason.eGeneralException);

            if (UnitHelper.AreAllTeethComplete())
            {
                FireOnGenerateFrameworkControlProps(mixedInterface.IsFinalFrameworkGenerated() ? ControlProperty.Disable : ControlProperty.Enable);
                FireOnNextControlProps(ControlProperty.Disable);
            }
            else
            {
                FireOnNextControlProps(ControlProperty.Enable);
            }
            FireOnReductionControlProps(ControlProperty.Disable);            

            if (mixedInterface.IsAnyAnatomicalSurfacePlaced())
            {
                FireOnAnatomicalSurfacesVisibilityControlProps(ControlProperty.Enable);
            }
            base.OnActivateDesignView();
            
        }

        /// <summary>
        /// Clears OperationInProgress so the Next requests below are not suppressed. It then moves
        /// the IsSelected flag from the selected unit to the active one and sets the coping and
        /// Next controls from the active unit's status.
        /// </summary>
        protected override void OnActivateMarginView(int nToothNum)
        {
            OperationInProgress = false;
            Unit activeUnit = m_inciseFile.ActiveUnit;
            Unit selectedUnit = m_inciseFile.SelectedUnit;
            if (selectedUnit != null)
            {
                selectedUnit.Details.IsSelected = false;
            }
            if (activeUnit != null)
            {
                activeUnit.Details.IsSelected = true;
            }
            // Empty units and units whose coping is defined or rejected get both Next and Generate
            // Coping disabled.
            if (activeUnit.Details.Status == eUnitStatus.eEMPTY || activeUnit.Details.Status == eUnitStatus.eCOPING_DEFINED ||
                    activeUnit.Details.Status == eUnitStatus.eCOPING_REJECTED)
            {
                FireOnNextControlProps(ControlProperty.Disable);
                FireOnGenerateCopingControlProps(ControlProperty.Disable);
            }
            else
            {
                FireOnNextControlProps(ControlProperty.Enable);
                // Generate Coping depends on unit type. Standard crowns enable it in every status
                // except eMARGINLINE_LOADED. eW_PONTICS, eW_TBI and eW_M_TBI enable it only with
                // both margin lines loaded, and otherwise leave it unchanged. Other types disable
                // it.
                switch (activeUnit.Type)
                {
                    //Starndard workflow Margin view preferences
                    case eUnitType.eSTD_CROWN:
                        FireOnGenerateCopingControlProps(activeUnit.Details.Status == eUnitStatus.eMARGINLINE_LOADED ?
                        ControlProperty.Disable : ControlProperty.Enable);
                        break;
                    //Anatomical Workflow Margin view preferences
                    case eUnitType.eW_PONTICS:
                    case eUnitType.eW_TBI:
                    case eUnitType.eW_M_TBI:
                        {
                            if (activeUnit.Details.Status == eUnitStatus.ePRIMARY_SECONDARY_MARGINLINE_LOADED)
                                FireOnGenerateCopingControlProps(ControlProperty.Enable);
                        }
                        break;
                    //Default State
                    default:
                        FireOnGenerateCopingControlProps(ControlProperty.Disable);
                        break;
                }
            }
            // Reject Coping follows completion: enabled for complete units, disabled otherwise.
            FireOnRejectCopingControlProps(activeUnit.Details.IsComplete ? ControlProperty.Enable : ControlProperty.Disable);
            base.OnActivateMarginView(nToothNum);

            // After the base call, transformation and material modification are enabled once a
            // margin line is loaded or a coping is defined or rejected. For other statuses this
            // method sends these two controls no event.
            if (activeUnit.Details.Status == eUnitStatus.ePRIMARY_MARGINLINE_LOADED ||
                    activeUnit.Details.Status == eUnitStatus.ePRIMARY_SECONDARY_MARGINLINE_LOADED ||
                    activeUnit.Details.Status == eUnitStatus.eCOPING_DEFINED ||
                    activeUnit.Details.Status == eUnitStatus.eCOPING_REJECTED)

            {
                FireOnTransformationControlProps(ControlProperty.Enable);
                FireOnMaterialModificationControlProps(ControlProperty.Enable);
            }            
        }

        /// <summary>
        /// Load Next Incomplete Tooth In MarginView
        /// </summary>
        /// <param name="nToothNum"> Tooth Number</param>
        private void LoadNextIncompleteToothInMarginView(int nToothNum)
        {
            // Asks the CAD interface for the next incomplete prep tooth after nToothNum and
            // activates margin view on it. Throws eGeneralException when the interface is
            // unavailable.
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();
            if (mixedInterface == null) throw new InciseException(eExceptionReason.eGeneralException);
            int nNextToothNum = mixedInterface.GetNextIncompletePrepToothNum(nToothNum);
            UnitHelper.ActivateMarginView(nNextToothNum);
        }

        #endregion
    }
}
