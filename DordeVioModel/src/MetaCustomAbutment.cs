/*
 * Records a custom abutment's source file path together with its tooth number, vertical offset and
 * reduction length. The parameterless constructor leaves the path empty and the numbers 0.
 */
using System.Xml.Serialization;


namespace DordeVio.Model
{
    public class MetaCustomAbutment : MetaObject
    {
        private int m_ToothNumber;
        private float m_VerticalOffset;
        private float m_ReductionLength;
        /// <summary>
        /// Starts as false, and neither constructor sets it, so only the property setter changes
        /// it.
        /// </summary>
        private bool m_IsSecMLChangedAfterReduction;
        public int ToothNumber { set { m_ToothNumber = value; } get { return m_ToothNumber; } }
        public float VertiCalOffset { get { return m_VerticalOffset; } set { m_VerticalOffset = value; } }
        public float ReductionLength { get { return m_ReductionLength; } set { m_ReductionLength = value; } }
        public bool IsSecMLChangedAfterReduction { get { return m_IsSecMLChangedAfterReduction; } set { m_IsSecMLChangedAfterReduction = value; } }
        public MetaCustomAbutment() { }
        public MetaCustomAbutment(string filePath, int toothNumber, float verticalOffset, float reductionLength)
        {
            this.FilePath = filePath;
            this.m_ToothNumber = toothNumber;
            this.m_VerticalOffset = verticalOffset;
            this.m_ReductionLength = reductionLength;
        }
        
    }
}
