/*
 * Keeps the RIB workflow's controls in step with the RIB interface. The constructor subscribes
 * three handlers to RIB events and then registers the shared CAD events. Activating the RIB view
 * hides the design and margin switches, the crown and pontic tools, and Next, while it enables
 * measurement, section, restart and implant visibility controls. Loading an element or reverting
 * enables Generate Framework.
 */
using System;
using DordeVio.Mixed;
using DordeVio.Model;

namespace DordeVio.Helper
{
    /// <summary>
    /// Class for RIB Helper
    /// </summary>
    class CRIBHelper : IProcessHelper
    {
        #region Contructor

        public CRIBHelper()
        {
            Type = eHelperType.ImplantHelper;

            // RIB events are registered first. This throws eInvalidWorkFlowSelection when no RIB
            // interface exists, so the helper can only be built inside a RIB workflow.
            RegisterEventsRequiredForRIB();
            //register common Incise CAD events.
            RegisterInciseMixedEvents();
        }

        #endregion

        #region Private Methods

        void OnActivatRIBView()
        {
            FireOnRibViewSpecificControlsProps(ControlProperty.Enable);
            FireOnSwitchToDesignViewControlProps(ControlProperty.InVisible);
            FireOnSwitchToMarginViewControlProps(ControlProperty.InVisible);
            FireOnSectionControlProps(ControlProperty.Enable);
            FireOnMeasurementControlProps(ControlProperty.Enable);
            FireOnPointToPointControlProps(ControlProperty.Enable);
            FireOnHeightMonitorControlProps(ControlProperty.Enable);
            FireOnCopingThicknessControlProps(ControlProperty.InVisible);
            FireOnMaterialModificationControlProps(ControlProperty.Disable);
            FireOnTransformationControlProps(ControlProperty.InVisible);
            FireOnPonticToolsControlProps(ControlProperty.InVisible);
            FireOnRidgeLapControlProps(ControlProperty.InVisible);
            FireOnReductionControlProps(ControlProperty.InVisible);
            FireOnRestartJobControlProps(ControlProperty.Enable);
            OnUndoRedoPerformed();
            FireOnImplantBaseVisibilityControlProps(ControlProperty.Enable);
            // The implant base and screw are both reported visible right after their visibility
            // controls are enabled.
            FireOnUnitVisibilityChanged(eDentalElement.eIMPLANT_BASE, true);
            FireOnImplantPegsVisibilityControlProps(ControlProperty.Enable);
            FireOnUnitVisibilityChanged(eDentalElement.eIMPLANT_SCREW, true);
            FireOnNextControlProps(ControlProperty.InVisible);
        }

        #endregion

        #region Event Callouts

        void RegisterEventsRequiredForRIB()
        {
            InciseRIB mixedInterface = InciseRIB.InciseRIBInterface();
            if (mixedInterface == null) throw new InciseException(eExceptionReason.eInvalidWorkFlowSelection);
            // Handler delegates for the RIB interface's three capture events, held for the life of
            // that interface.
            mixedInterface.m_CaptureActivateRibView += new OnActivateRibView(this.OnActivatRIBView);
            mixedInterface.m_CaptureLoadRibElement += new OnLoadRibElement(this.OnRibElementLoaded);
            mixedInterface.m_CaptureRevertToInitialState += new OnRevertToInitialState(this.OnRevertToInitialState);
        }

        void OnRibElementLoaded()
        {
            FireOnGenerateFrameworkControlProps(ControlProperty.Enable);
        }

        void OnRevertToInitialState()
        {
            FireOnGenerateFrameworkControlProps(ControlProperty.Enable);
            // Besides re-enabling Generate Framework, this passes the implant base visibility to
            // OnUnitVisibilityChanged directly, whereas view activation fires
            // FireOnUnitVisibilityChanged.
            OnUnitVisibilityChanged(eDentalElement.eIMPLANT_BASE, true);
        }

        #endregion
    }

}
