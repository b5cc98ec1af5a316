/*
 * Pairs a surface file path with its tooth number and a locked flag, which Lock reads and writes.
 * The parameterless constructor leaves the tooth at 0 and the surface unlocked.
 */
namespace DordeVio.Model
{
    public class MetaSurface : MetaObject
    {
        int m_ToothNumber;
        bool m_bIsLocked;

        public MetaSurface() {}

        public MetaSurface(string filePath, int toothNumber, bool bIsLocked)
        {
            FilePath = filePath;
            m_ToothNumber = toothNumber;
            m_bIsLocked = bIsLocked;
        }

        public int ToothNumber
        {
            get { return m_ToothNumber; }
            set { m_ToothNumber = value; }
        }

        public bool Lock
        {
            get { return m_bIsLocked; }
            set { m_bIsLocked = value; }
        }
    }
}
