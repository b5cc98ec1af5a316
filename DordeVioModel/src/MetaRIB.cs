/*
 * Records only the RIB file path; any non-null instance makes MetaFile.IsRIBFrameworkFile true.
 */
namespace DordeVio.Model
{
    public class MetaRIB : MetaObject
    {
        public MetaRIB() {}

        public MetaRIB(string filePath)
        {
            FilePath = filePath;
        }
    }
}
