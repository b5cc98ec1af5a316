/*
 * Drives Next and view-activation control state for the standard crown workflow. A margin-view
 * Next processes the active tooth, moves to the next incomplete prep tooth, or switches to design
 * view. A design-view Next either generates all units or returns to margin view on a tooth that
 * still needs work. Unlike the anatomical helper, it keeps no operation-in-progress flag.
 * IsMarginViewCustomised, set on design view activation, decides whether margin Next works tooth
 * by tooth.
 */
using System;
using DordeVio.Mixed;
using System.Windows.Forms;
using DordeVio.Model;

namespace DordeVio.Helper
{
    class CStandardHelper : IProcessHelper
    {
        public CStandardHelper()
        {
            Type = eHelperType.StandardHelper;
            RegisterInciseMixedEvents();
        }

        #region Protected Methods

        /// <summary>
        /// Checks in order. If all prep teeth are complete, the step goes straight to design.
        /// Otherwise, with every primary margin line loaded: the customised path processes or skips
        /// the active tooth, an incomplete implant link abutment is processed, and anything else
        /// switches to design. With a primary line missing, the next incomplete prep tooth is
        /// loaded.
        /// </summary>
        protected override void PerformNextMarginOperation()
        {
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();
            if (mixedInterface == null) throw new InciseException(eExceptionReason.eGeneralException);

            if (UnitHelper.AreAllPrepTeethComplete())
            {
                mixedInterface.ActivateDesignProcess();
            }
            else
            {
                // Precondition: an active unit exists.
                int nToothNum = m_inciseFile.ActiveUnit.ToothNumber;

                if (UnitHelper.AreAllPrimaryMarginLinesLoaded())
                {
                    if (IsMarginViewCustomised)
                    {
                        if (!m_inciseFile.ActiveUnit.Details.IsComplete)
                        {
                            UnitHelper.ProcessUnit(nToothNum);
                        }
                        else
                        {
                            LoadNextIncompleteToothInMarginView(nToothNum);

                            IsMarginViewCustomised = true;
                        }
                    }
                    else if (UnitHelper.IsImplantLinkAbutment() == true && UnitHelper.IsUnitComplete(nToothNum) == false)
                    {
                        UnitHelper.ProcessUnit(nToothNum);
                    }
                    else
                    {
                        mixedInterface.ActivateDesignProcess();
                    }
                }
                else
                {
                    LoadNextIncompleteToothInMarginView(nToothNum);
                }
            } 
        }

        /// <summary>
        /// Generates all units once margin lines are loaded; otherwise the user is sent back to
        /// margin view. For an implant link abutment, only the first unit is checked through
        /// AreAllMarginLineLoaded, so Units must be non-empty in that case. Every other case
        /// requires all primary margin lines.
        /// </summary>
        protected override void PerformNextDesignOperation()
        {
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();
            if (mixedInterface == null) throw new InciseException(eExceptionReason.eGeneralException);

            UnitHelper.AreAllTeethComplete();
            bool areAllMarginLinesLoaded = UnitHelper.IsImplantLinkAbutment() == true ? UnitHelper.AreAllMarginLineLoaded(m_inciseFile.Units[0].ToothNumber) : UnitHelper.AreAllPrimaryMarginLinesLoaded();

            if (areAllMarginLinesLoaded)
            {                
                UnitHelper.GenerateAllUnitsInDesignView();
            }            
            else
            {
                // The -1 is replaced on every branch below before it is used.
                int nToothNum = -1;

                if (m_inciseFile.SelectedUnit != null)
                {
                    // A selected prep unit that is still incomplete is revisited; otherwise the
                    // search starts after the selected tooth. Example: selecting a complete prep
                    // tooth moves margin view to the next incomplete prep tooth after it.
                    if (UnitHelper.IsPrepUnit(m_inciseFile.SelectedUnit.ToothNumber) && !UnitHelper.IsUnitComplete(m_inciseFile.SelectedUnit.ToothNumber))
                        nToothNum = m_inciseFile.SelectedUnit.ToothNumber;
                    else
                        nToothNum = mixedInterface.GetNextIncompletePrepToothNum(m_inciseFile.SelectedUnit.ToothNumber);
                }
                else
                {
                    nToothNum = mixedInterface.GetFirstIncompletePrepToothNum();
                }

                UnitHelper.ActivateMarginView(nToothNum);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Advances from nToothNum to the next incomplete prep tooth reported by the CAD interface
        /// and activates margin view there.
        /// </summary>
        private void LoadNextIncompleteToothInMarginView(int nToothNum)
        {
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();
            if (mixedInterface == null) throw new InciseException(eExceptionReason.eGeneralException);

            int nNextToothNum = mixedInterface.GetNextIncompletePrepToothNum(nToothNum);
            UnitHelper.ActivateMarginView(nNextToothNum);
        }

        /// <summary>
        /// Marks the margin view as customised for later Next clicks and disables material
        /// modification and reduction. Reject Framework is enabled only when a final framework
        /// exists. With every tooth complete, Next is disabled and Generate Framework is enabled
        /// only while no framework exists; otherwise Next is enabled. The design process interface
        /// is fetched only so that its absence throws.
        /// </summary>
        protected override void OnActivateDesignView()
        {
            IsMarginViewCustomised = true;
            InciseCAD mixedInterface = InciseCAD.InciseCADInterface();
            if (mixedInterface == null) throw new InciseException(eExceptionReason.eGeneralException);

            IDesignProcess processInterface = mixedInterface.GetDesignProcess();
            if (processInterface == null) throw new InciseException(eExceptionReason.eGeneralException);

            FireOnMaterialModificationControlProps(ControlProperty.Disable);
            FireOnReductionControlProps(ControlProperty.Disable);            

            var isFrameworkGenerated = mixedInterface.IsFinalFrameworkGenerated();

            FireOnRejectFrameworkControlProps( isFrameworkGenerated ? ControlProperty.Enable : ControlProperty.Disable );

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
        /// Moves the selected flag to the active unit and enables Next once the tooth's margin
        /// lines are ready. A tooth with wax needs both the margin line and the secondary margin
        /// line; any other tooth needs only the margin line. Example: a waxed tooth with only its
        /// margin line loaded gets Next disabled.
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
            
            if (UnitHelper.HasWax(nToothNum))
                FireOnNextControlProps((marginInterface.IsMarginLineLoaded(nToothNum) && marginInterface.IsSecondaryMarginLineLoaded(nToothNum))
                    ? ControlProperty.Enable : ControlProperty.Disable);
            else
                FireOnNextControlProps(marginInterface.IsMarginLineLoaded(nToothNum) ? ControlProperty.Enable : ControlProperty.Disable);
            
            base.OnActivateMarginView(nToothNum);
        }
        #endregion
    }
}
