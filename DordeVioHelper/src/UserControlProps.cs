/*
 * Declares the callback signatures that helpers and forms use to pass control state for editing
 * operations, view modes, rejections and visibility toggles. Most take a single ControlProperty,
 * while the others carry a tooth number, a dental element, a status, an operation or a flag
 * instead. All return void, so when several handlers are combined into one multicast delegate,
 * raising it runs each of them in turn and no result comes back. The file holds no state and sets
 * no required order of calls.
 */
using DordeVio.Model;
using System.Windows.Forms;

namespace DordeVio.Helper
{
    #region delegate for WaxUpTransparency

    /// <summary>
    /// Many delegates here share the signature void(ControlProperty), but each is its own type. A
    /// method fits any of them, yet an instance of one cannot be assigned to a variable of another
    /// without wrapping it, for example new TransformationControlProps(waxUp.Invoke).
    /// </summary>
    public delegate void WaxUpTransparencyControlProps(ControlProperty Property);

    #endregion
    #region delegate for Transformation

    public delegate void TransformationControlProps(ControlProperty Property);

    #endregion 
    #region delegate for PartitionSet

    public delegate void PartitionSetControlProps(ControlProperty Property);

    #endregion
    #region delegate for Undo

    public delegate void UndoControlProps(ControlProperty Property);

    #endregion    
    #region delegate for Redo

    public delegate void RedoControlProps(ControlProperty Property);

    #endregion    
    #region delegate for Restart Job

    public delegate void RestartJobControlProps(ControlProperty Property);

    #endregion

    #region delegate for NextTo event

    public delegate void NextControlProps(ControlProperty Property);

    #endregion

    #region delegate for save details event

    public delegate void SaveControlProps(ControlProperty Property);

    #endregion 

    #region delegate for tooth selection event

    public delegate void WaxPrepSelectionControlProps(ControlProperty Property);

    #endregion 

    #region delegate for margin operations

    public delegate void SectionControlProps(ControlProperty Property);

    #endregion

    #region delegate for Design View mode event

    public delegate void SwitchToDesignViewControlProps(ControlProperty Property);

    #endregion



    #region delegate for Design margin mode event

    public delegate void SwitchToMarginViewControlProps(ControlProperty Property);

    #endregion

    #region delegate for Reduction operation 

    public delegate void ReductionControlProps(ControlProperty Property);

    #endregion

    #region delegate for Rib View specific controls

    public delegate void RibViewSpecificControlsProps(ControlProperty Property);

    #endregion

    #region delegate for partial nudge mode 

    /// <summary>
    /// Takes no arguments, so a handler learns only that a point was picked and gets no point data
    /// from the call, unlike the define callback next to it, which receives a ControlProperty.
    /// </summary>
    public delegate void PartialNudgePointSelected();
    public delegate void PartialNudgeDefineControlProps(ControlProperty Property);

    #endregion

    #region delegate for main margin line specific

    public delegate void PrimaryMarginLineSpecificControlProps(ControlProperty Property);

    #endregion
    
    #region delegate for secondary margin line specific

    public delegate void SecondaryMarginLineSpecificControlProps(ControlProperty Property);

    #endregion

    #region delegate for ridge lap (for smooth design tool)

    public delegate void RidgeLapControlProps(ControlProperty Property);

    #endregion
    
    #region delegate for point to point (for STL add and remove tool)

    public delegate void PointToPointControlProps(ControlProperty Property);

    #endregion

    #region delegate for ponitc operations

    public delegate void PonticToolsControlProps(ControlProperty Property);

    #endregion

    #region delegate for partial nudge tool

    public delegate void PartialNudgeToolsProps(ControlProperty Property);

    #endregion

    #region delegate for full framework rejection

    public delegate void RejectFrameworkControlProps(ControlProperty Property);

    #endregion

    #region delegate for final framework rejection

    /// <summary>
    /// Parameterless, unlike the full framework rejection callback above, so its handlers receive
    /// no ControlProperty.
    /// </summary>
    public delegate void RejectFinalFrameWork();

    #endregion

    #region delegate for partial coping rejection

    public delegate void RejectCopingControlProps(ControlProperty Property);

    #endregion

    #region delegate for custom abutment rejection

    public delegate void RejectCustomAbutmentControlProps(ControlProperty Property);

    #endregion
 
    #region delegates to show/hide tooth and ponitics

    /// <summary>
    /// Passes the element that changed together with its new visibility, so one handler can serve
    /// every element, while the four delegates below each cover one kind.
    /// </summary>
    public delegate void UnitVisibilityChanged(eDentalElement element, bool bIsVisible);
    public delegate void RidgesVisibilityControlProps(ControlProperty Property);
    public delegate void PonticsVisibilityControlProps(ControlProperty Property);
    public delegate void OuterSurfacesVisibilityControlProps(ControlProperty Property);
    public delegate void WaxPrepVisibilityControlProps(ControlProperty Property);

    #endregion

    #region delegate for progress bar 

    public delegate void StartProgressBar(eOperationInProgress Operation);
    
    #endregion

    #region delegate for unit statuc change

    /// <summary>
    /// Handlers receive the new status, the control state and the tooth number in that order, so a
    /// single delegate covers status changes for any tooth.
    /// </summary>
    public delegate void UnitStatusChanged(eUnitStatus unitStatus, ControlProperty Property, int nToothNum);    

    #endregion

    #region delegates for tool compensation

    /// <summary>
    /// Carries the tooth number as well as the flag. The next delegate carries only the flag, so
    /// its handlers cannot tell which tooth a change concerns.
    /// </summary>
    public delegate void ToolCompensationStateChanged(int nToothNum, bool bIsToolCompensationOn);
    public delegate void ToolCompensationPreferenceChanged(bool bIsToolCompensationOn);
    #endregion
}
