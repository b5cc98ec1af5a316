/*
 * Declares the operations shared by the mixed views: taking an InciseFile and checking it, setting
 * colours, visibility and standard views, nudging or resetting elements, and saving or clearing
 * the framework. InciseRIB implements it.
 */
using DordeVio.Model;                   // InciseFile, eDentalElement

namespace DordeVio.Mixed
{
    public interface IBaseMixed
    {
        void SetInciseFile(InciseFile data);
        void SetBackGroundColor(uint TopColour, uint BottomColour);
        bool IsInciseFileWellDefined();
        float CurrentFrameworkHeight();
        bool IsFinalFrameworkGenerated();
        bool SaveFramework();
        void SetVisibility(eDentalElement eElement, bool bVal);
        bool SetStandardView(ePreDefinedView eSetView);
        void ClearInciseCAD();
        void NudgeElement(eDentalElement eElement, eNudgeType eType, float fStep);
        void ResetElementPosition(eDentalElement eElement);
    }
}
