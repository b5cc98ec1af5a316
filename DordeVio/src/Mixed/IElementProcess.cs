/*
 * Declares delegate types for element events, including loading, generating, rejecting or deleting
 * wax preparations, copings, custom abutments, pontics, collars, ridges and base curves, each
 * keyed by tooth number. A second group has no arguments and covers view initialisation and the
 * outer and wax-up surfaces.
 */
namespace DordeVio.Mixed
{
    using DordeVio.Model;

    public delegate void OnLoadWaxPreparation(int nToothNum);
    public delegate void OnDeleteWaxPreparation(int nToothNum);
    public delegate void OnLoadCoping(int nToothNum);
    public delegate void OnLoadCustomAbutment(int nToothNum);
    public delegate void OnGenerateAnatPontic(int nToothNum);
    public delegate void OnPlaceAllAnatSurf();
    public delegate void OnLoadPontic(int nToothNum);
    public delegate void OnGenerateCoping(int nToothNum);
    public delegate void OnGenerateCustomAbutment(int nToothNum);
    public delegate void OnGeneratePontic(int nToothNum);
    public delegate void OnRejectAnatCoreUnit(int nToothNum);
    public delegate void OnRejectCoping(int nToothNum);
    public delegate void OnRejectCustomAbutment(int nToothNum);
    public delegate void OnDeletePontic(int nToothNum);
    public delegate void OnLoadRidge(int nToothNum);
    public delegate void OnOpenCollar(int nToothNum);
    public delegate void OnCloseCollar(int nToothNum);
    public delegate void OnDefineCollar(int nToothNum);
    public delegate void OnDeleteCollar(int nToothNum);
    /// <summary>
    /// Tooth number plus whether the collar span is now active.
    /// </summary>
    public delegate void OnActiveCollarSpan(int nToothNum, bool bActive);

    /// <summary>
    /// These carry no arguments; OnLoadBaseCurve is the only delegate in this group with a tooth
    /// number.
    /// </summary>
    public delegate void OnInitializeMarginView();
    public delegate void OnIntializeDesignView();
    public delegate void OnLoadOuterSurface();
    public delegate void OnLoadWaxUpSurface();
    public delegate void OnLoadBaseCurve(int nToothNum);
}
