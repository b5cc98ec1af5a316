/*
 * Builds, writes and reads a flat metadata record for one framework job, using XmlSerializer with
 * a root element named Data. The Order/Framework overload of WriteMetaDataToXML fills a new
 * instance and then hands it to the instance overload, which writes the file. It copies the order
 * reference, scanner serial, controller version, entry-assembly version and machine name, sets the
 * remaining text fields to empty strings and fills one Unit with fixed values. GetMetaDataFromXML
 * is the reverse path and returns whatever the file holds, with no defaults applied. The single
 * Unit value is a struct, so it is changed through a local copy that is then stored back.
 */
namespace InciseSubmissionData
{
    using System;
    using System.IO;
    using System.Xml.Serialization;

    using System.Reflection;
    using Incise.LabClient.Common;

    /// <summary>
    /// XmlRoot makes the document element &lt;Data&gt;, so a file read by GetMetaDataFromXML must
    /// use that root or deserialisation throws InvalidOperationException; each public read/write
    /// property below becomes a child element of the same name.
    /// </summary>
    [XmlRoot("Data")]
    public class FrameworkMetaData
    {
        /// <summary>
        /// Fixed value for Type, set only by the Order/Framework writer.
        /// </summary>
        private const string    XML_FRAMEWORK_TYPE = "job";
        /// <summary>
        /// Written verbatim as the JobType element, space included.
        /// </summary>
        private const string    XML_FRAMEWORK_JOB_TYPE = "Soft State";

        /// <summary>
        /// Backing fields are private, so XmlSerializer ignores them and works only through the
        /// public properties; they stay null, or 0 for m_UnitCount, until a writer or
        /// deserialisation sets them.
        /// </summary>
        private string  m_Type;
        private string  m_JobType;
        private string  m_CustomerOrderRef;
        private string  m_ScannerSerialNo;
        private string  m_SoftwareVersion;
        private string  m_ControllerSoftwareVersion;
        private string  m_PCID;
        private string  m_PriorityService;
        private string  m_MaterialColour;
        private string  m_TestParam1;
        private string  m_TestParam2;
        private string  m_TestParam3;
        private string  m_TestParam4;
        private string  m_TestParam5;
        private string  m_TestParam6;
        private string  m_TestParam7;
        private string  m_TestParam8;
        private string  m_TestParam9;
        private string  m_TestParam10;
        /// <summary>
        /// The class holds a single Unit, and the order-based writer sets this to 1 to match.
        /// </summary>
        private int     m_UnitCount;
        /// <summary>
        /// A struct, so it starts as default(Unit): numbers 0, ScanDate DateTime.MinValue, strings
        /// null.
        /// </summary>
        private Unit    m_Unit;

        /// <summary>
        /// Instantiate the metadata from the specified XML file.
        /// </summary>
        /// <param name="XMLPath">
        /// File path.
        /// </param>
        /// <returns>
        /// Metadata.
        /// </returns>
        public static FrameworkMetaData
        GetMetaDataFromXML (
            string  XMLPath )
        {
            // No default namespace is given, so the root <Data> in the file must carry no
            // namespace to match.
            XmlSerializer serializer = new XmlSerializer(typeof( FrameworkMetaData ));
            // StreamReader detects the encoding from a byte order mark, and the using block closes
            // the file even if Deserialize throws.
            using (TextReader reader = new StreamReader(XMLPath))
            {
                return (FrameworkMetaData)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Create the XML file from the specified metadata.
        /// </summary>
        /// <param name="metaData">
        /// Metadata.
        /// </param>
        /// <param name="XMLPath">
        /// File path.
        /// </param>
        public static void
        WriteMetaDataToXML (
            FrameworkMetaData   metaData,
            string              XMLPath )
        {
            // An empty default namespace plus the empty prefix mapping below stops XmlSerializer
            // from adding the xmlns:xsi and xmlns:xsd declarations it otherwise writes on the root
            // element.
            XmlSerializer serializer = new XmlSerializer(typeof( FrameworkMetaData ), "");
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(string.Empty, string.Empty);
            // StreamWriter creates the file or overwrites an existing one as UTF-8; the file is
            // complete only once the using block has flushed and closed it.
            using (TextWriter textWriter = new StreamWriter( XMLPath ))
            {
                serializer.Serialize( textWriter, metaData, ns );
            }
        }

        /// <summary>
        /// Create the XML file from the specified metadata.
        /// </summary>
        /// <param name="order">
        /// Order.
        /// </param>
        /// <param name="framework">
        /// Framework.
        /// </param>
        /// <param name="XMLPath">
        /// File path.
        /// </param>
        public static void
        WriteMetaDataToXML (
            Order       order,
            Framework   framework,
            string      XMLPath )
        {
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            AssemblyName entryAssemblyName = entryAssembly.GetName();
            Version softwareVersion = entryAssemblyName.Version;
            string strVersion = softwareVersion.ToString();

            FrameworkMetaData meta = new FrameworkMetaData();
            // Values from the order and framework are copied as they are, so a null string there
            // is left out of the output by XmlSerializer rather than written as an empty element.
            meta.Type = XML_FRAMEWORK_TYPE;
            meta.JobType = XML_FRAMEWORK_JOB_TYPE;
            meta.CustomerOrderRef = order.OrderReference;
            meta.ScannerSerialNo = framework.ScannerSerial;
            meta.SoftwareVersion = strVersion;

            meta.ControllerSoftwareVersion = framework.ControllerSoftwareVersion;

            // For Windows 7 and above, this will be the network name (not the physical 
            // NIC in case that isn't unique).
            meta.PCID = System.Environment.MachineName;

            // Unused text fields are set to empty strings rather than left null, so each still
            // appears as an empty element in the file.
            meta.PriorityService = string.Empty;
            meta.MaterialColour = string.Empty;
            meta.TestParam1 = string.Empty;
            meta.TestParam2 = string.Empty;
            meta.TestParam3 = string.Empty;
            meta.TestParam4 = string.Empty;
            meta.TestParam5 = string.Empty;
            meta.TestParam6 = string.Empty;
            meta.TestParam7 = string.Empty;
            meta.TestParam8 = string.Empty;
            meta.TestParam9 = string.Empty;
            meta.TestParam10 = string.Empty;
            meta.UnitCount = 1;

            // Unit is a struct, so this takes a copy; the changes below reach meta only through
            // the assignment back to meta.Unit, and without it the file would hold the default
            // Unit.
            Unit unit = meta.Unit;

            unit.ScannerRunCount = 0;
            unit.ScannerRunTime = 0;
            // DateTime.Today is the local date at 00:00:00, so ScanDate records the day of
            // writing, not a scan time.
            unit.ScanDate = DateTime.Today;
            unit.ScanPoints = 0;
            unit.ScanRecoveries = 0;
            unit.ScanDuration = 0;
            // Tooth number, cement space and the zero counters are fixed values, not taken from
            // the framework.
            unit.ToothNumber = 1;
            unit.MarginFit = string.Empty;
            unit.CementSpace = 1;
            // ToString writes the framework's Type enum by member name.
            unit.ProcessType = framework.Type.ToString();
            unit.TestParam1 = string.Empty;
            unit.TestParam2 = string.Empty;
            unit.TestParam3 = string.Empty;
            unit.TestParam4 = string.Empty;
            unit.TestParam5 = string.Empty;
            unit.TestParam6 = string.Empty;
            unit.TestParam7 = string.Empty;
            unit.TestParam8 = string.Empty;
            unit.TestParam9 = string.Empty;
            unit.TestParam10 = string.Empty;
            unit.DialRegionCount = 0;

            meta.Unit = unit;

            WriteMetaDataToXML(meta, XMLPath);
        }

        /// <summary>
        /// Private constructor (prevent instantiation).
        /// </summary>
        private FrameworkMetaData ()
        {}

        #region Properties

        /// <summary>
        /// Each property is a plain get/set pair over its backing field with no checks; public
        /// setters are what let XmlSerializer fill the value when reading.
        /// </summary>
        public string Type
        {
            get
            {
                return m_Type;
            }
            set
            {
                m_Type = value;
            }
        }

        public string JobType
        {
            get
            {
                return m_JobType;
            }
            set
            {
                m_JobType = value;
            }
        }

        public string CustomerOrderRef
        {
            get
            {
                return m_CustomerOrderRef;
            }
            set
            {
                m_CustomerOrderRef = value;
            }
        }

        public string ScannerSerialNo
        {
            get
            {
                return m_ScannerSerialNo;
            }
            set
            {
                m_ScannerSerialNo = value;
            }
        }

        public string SoftwareVersion
        {
            get
            {
                return m_SoftwareVersion;
            }
            set
            {
                m_SoftwareVersion = value;
            }
        }

        public string ControllerSoftwareVersion
        {
            get
            {
                return m_ControllerSoftwareVersion;
            }
            set
            {
                m_ControllerSoftwareVersion = value;
            }
        }

        public string PCID
        {
            get
            {
                return m_PCID;
            }
            set
            {
                m_PCID = value;
            }
        }

        public string PriorityService
        {
            get
            {
                return m_PriorityService;
            }
            set
            {
                m_PriorityService = value;
            }
        }

        public string MaterialColour
        {
            get
            {
                return m_MaterialColour;
            }
            set
            {
                m_MaterialColour = value;
            }
        }

        public string TestParam1
        {
            get
            {
                return m_TestParam1;
            }
            set
            {
                m_TestParam1 = value;
            }
        }

        public string TestParam2
        {
            get
            {
                return m_TestParam2;
            }
            set
            {
                m_TestParam2 = value;
            }
        }

        public string TestParam3
        {
            get
            {
                return m_TestParam3;
            }
            set
            {
                m_TestParam3 = value;
            }
        }

        public string TestParam4
        {
            get
            {
                return m_TestParam4;
            }
            set
            {
                m_TestParam4 = value;
            }
        }

        public string TestParam5
        {
            get
            {
                return m_TestParam5;
            }
            set
            {
                m_TestParam5 = value;
            }
        }

        public string TestParam6
        {
            get
            {
                return m_TestParam6;
            }
            set
            {
                m_TestParam6 = value;
            }
        }

        public string TestParam7
        {
            get
            {
                return m_TestParam7;
            }
            set
            {
                m_TestParam7 = value;
            }
        }

        public string TestParam8
        {
            get
            {
                return m_TestParam8;
            }
            set
            {
                m_TestParam8 = value;
            }
        }

        public string TestParam9
        {
            get
            {
                return m_TestParam9;
            }
            set
            {
                m_TestParam9 = value;
            }
        }

        public string TestParam10
        {
            get
            {
                return m_TestParam10;
            }
            set
            {
                m_TestParam10 = value;
            }
        }

        public int UnitCount
        {
            get
            {
                return m_UnitCount;
            }
            set
            {
                m_UnitCount = value;
            }
        }

        /// <summary>
        /// Returns a copy of the struct, so a caller must change the copy and assign it back.
        /// </summary>
        public Unit Unit
        {
            get
            {
                return m_Unit;
            }
            set
            {
                m_Unit = value;
            }
        }

        #endregion
    }
}
