/*
 * Stores a connector's file path with two tooth numbers, A and B. The parameterless constructor
 * leaves both numbers at 0 until the properties set them.
 */
namespace DordeVio.Model
{
    public class MetaConnector : MetaObject
    {
        int m_ToothNumberA;
        int m_ToothNumberB;

        public MetaConnector() {}

        public MetaConnector(string filePath, int toothNumberA, int toothNumberB)
        {
            FilePath = filePath;
            m_ToothNumberA = toothNumberA;
            m_ToothNumberB = toothNumberB;
        }

        public int ToothNumberA
        {
            get { return m_ToothNumberA; }
            set { m_ToothNumberA = value; }
        }

        public int ToothNumberB
        {
            get { return m_ToothNumberB; }
            set { m_ToothNumberB = value; }
        }
    }
}
