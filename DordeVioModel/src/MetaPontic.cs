/*
 * Records a pontic's source file path, held in the base MetaObject, with its tooth number. The
 * parameterless constructor leaves the path empty and the tooth number 0.
 */
using System.Xml.Serialization;

namespace DordeVio.Model {
    public class MetaPontic : MetaObject {
        private int m_ToothNumber;
        public int ToothNumber { set { m_ToothNumber = value; } get { return m_ToothNumber; } }
        public MetaPontic() { }
        public MetaPontic(string filePath, int toothNumber) {
            this.FilePath = filePath;
            this.m_ToothNumber = toothNumber;
        }
    };
}
