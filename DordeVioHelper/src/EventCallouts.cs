/*
 * Declares the delegate signatures the helpers use to raise events. The core group covers element
 * and connector selection and found temp margin files. The helper group mostly carries a
 * ControlProperty for one specific control or visibility toggle. A few helper delegates instead
 * carry tooth numbers or a boolean, or take no arguments.
 */
using DordeVio.Model;

namespace DordeVio.Helper
{
    #region Core Events

    
    public delegate void DentalElementSelected(eDentalElement dentalElement, int nToothNum);

    public delegate void DentalElementDeSelected(eDentalElement dentalElement , int nToothNum);

    /// <summary>
    /// A connector is identified by a pair of tooth numbers, A and B.
    /// </summary>
    public delegate void ConnectorSelected(int nToothNumA, int nToothNumB);

    public delegate void ConnectorDeSelected(int nToothNumA, int nToothNumB);

    /// <summary>
    /// Reports the tooth number together with whether a coping is present.
    /// </summary>
    public delegate void FoundTempMarginFile(int nToothNum, bool bIsCopingPresent);

    #endregion

    #region Helper Events

    public delegate void InitInciseCAD();

    public delegate void InitInciseRIB();

    public delegate void GenerateCopingControlProps(ControlProperty Property);

    public delegate void GenerateCustomAbutmentControlProps(ControlProperty Property);

    public delegate void GenerateFrameworkControlProps(ControlProperty Property);

    public delegate void CollarDefineControlProps(ControlProperty Property);

    public delegate void CollarToolsProps(ControlProperty Property);

    public delegate void BasePrepSelectionControlProps(ControlProperty Property);

    public delegate void MaterialModificationControlProps(ControlProperty Property);

    public delegate void DesignViewSpecificControlsProps(ControlProperty Property);
    
    public delegate void CopingsVisibilityControlProps(ControlProperty Property);

    public delegate void AnatomicalSurfacesVisibilityControlProps(ControlProperty Property);

    public delegate void NeighboursVisibilityControlProps(ControlProperty Property);

    public delegate void ConnectorsVisibilityControlProps(ControlProperty Property);

    public delegate void BasePrepVisibilityControlProps(ControlProperty Property);

    public delegate void FullWaxupVisibilityControlProps(ControlProperty Property);

    /// <summary>
    /// Pairs the requested state with the two tooth numbers that identify the connector.
    /// </summary>
    public delegate void ConnectorStatusChanged(ControlProperty Property, int nToothNumA, int nToothNumB);

    public delegate void CustomAbutmentVisibilityControlProps(ControlProperty Property);

    public delegate void HeightMonitorControlProps(ControlProperty Property);

    /// <summary>
    /// Carries a single on/off preference, while the next delegate reports an active state per
    /// tooth.
    /// </summary>
    public delegate void EmergenceProfileRadiusPreferenceChanged(bool bIsEmergenceProfileRadiusOn);

    public delegate void EmergenceProfileRadiusStateChanged(int nToothNum, bool bIsActive);

    public delegate void MeasurementControlProps(ControlProperty Property);

    public delegate void CopingThicknessControlProps(ControlProperty Property);

    /// <summary>
    /// Parameterless signals like this one and the init delegates carry no control state.
    /// </summary>
    public delegate void GenerateFinalFrameWork();

    public delegate void MarginViewSpecificControlsProps(ControlProperty Property);

    public delegate void EndProgressBar();

    public delegate void BiteIndexVisibilityControlProps(ControlProperty Property);

    public delegate void ImplantBaseVisibilityControlProps(ControlProperty Property);

    public delegate void ImplantPegsVisibilityControlProps(ControlProperty Property);

    #endregion
}
