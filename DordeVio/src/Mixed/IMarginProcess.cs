/*
 * Declares margin-stage delegate types, each keyed by tooth number; some add a coping-exists or
 * primary-line flag.
 */
namespace DordeVio.Mixed
{
    using DordeVio.Model;

    public delegate void OnLoadBasePreparation(int nToothNum);
    public delegate void OnLoadMarginLine(int nToothNum);
    public delegate void OnFoundTempMarginFile(int nToothNum, bool bCopingExists);
    public delegate void OnCreateMarginLine(int nToothNum, bool bIsPrimary);
    public delegate void OnDeleteMarginLine(int nToothNum, bool bIsPrimary);
}
