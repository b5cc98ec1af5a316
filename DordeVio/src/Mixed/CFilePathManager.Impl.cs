using System.IO;
using DordeVio.Model;                   // Unit, eUnitType

namespace DordeVio.Mixed
{
    partial class CFilePathManager
    {
        /// @brief Points the unit at the geometry file the design process wrote for it, if there is one
        private void SetFilePathsForUnit(Unit aUnit)
        {
            string prefix = m_CopingPrefix;
            if (aUnit.Type == eUnitType.Pontic || aUnit.Type == eUnitType.WaxupPontic || aUnit.Type == eUnitType.AnatomicalPontic)
            {
                prefix = m_PonticPrefix;
            }
            else if (aUnit.Type == eUnitType.CustomWaxAbutment || aUnit.Type == eUnitType.CustomCADAbutment)
            {
                prefix = m_CustomAbtPrefix;
            }

            string path = Path.Combine(m_InciseFile.DataDirectory, prefix + aUnit.ToothNumber + CInciseCAD.GeometryFileExtension);
            if (File.Exists(path))
            {
                aUnit.FilePath = path;
            }
        }
    }
}
