/*
 * Base for the Meta types: holds a file path that starts as an empty string.
 */
using System.Xml.Serialization;

namespace DordeVio.Model
{
    public class MetaObject
    {
        public string FilePath
        {
            set { m_FilePath = value; }
            get { return m_FilePath; }
        }
        private string m_FilePath = "";
    };
}
