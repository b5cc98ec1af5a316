/*
 * Value types that XmlSerializer turns into the order document: an order holds a framework list,
 * each framework a unit list, and each unit a scan list and implant data. Fields marked
 * XmlAttribute become attributes of their parent element; the rest become child elements named
 * after the field. Each list type pairs a Count attribute with a List whose items appear directly
 * as repeated elements without a wrapper. Count is not derived from List, so the code that fills a
 * list must set it.
 */
namespace InciseSubmissionData
{
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using FrameworkType = Incise.FrameworkConfiguration.FrameworkType;

    #region Basic structs

    /// <summary>
    /// Written as one element with three integer attributes, e.g. &lt;RequiredBillet Width="0"
    /// Depth="0" Length="0" /&gt;.
    /// </summary>
    public struct XMLDimension
    {
        /// <summary>
        /// Width (measurement along the Y axis).
        /// </summary>
        [XmlAttribute]
        public int Width;

        /// <summary>
        /// Depth (measurement along the X axis).
        /// </summary>
        [XmlAttribute]
        public int Depth;

        /// <summary>
        /// Length (measurement along the Z axis).
        /// </summary>
        [XmlAttribute]
        public int Length;
    }

    public struct XMLFramework
    {
        [XmlAttribute]
        public Guid FrameworkID;

        [XmlAttribute]
        public int FrameworkNumber;

        /// <summary>
        /// FrameworkType is written as its enum member name.
        /// </summary>
        public FrameworkType Type;
        public int Priority;
        public int Colour;
        public string Material;
        public string Shade;
        public XMLDimension RequiredBillet;
        public XMLSoftwareInfo Software;
        public string ScannerSerialNumber;
        public string ControllerSoftwareVersion;
        public XMLFrameworkUnitList FrameworkUnits;
        public string Definition;
        public Boolean IsOfRecommendedStrength;
        public Boolean DesignedByIncise;
    }

    /// <summary>
    /// Items appear as repeated &lt;Framework&gt; elements directly inside the &lt;Frameworks&gt;
    /// element, after its Count attribute.
    /// </summary>
    public struct XMLFrameworkList
    {
        /// <summary>
        /// Number of entries in List (frameworks).
        /// </summary>
        [XmlAttribute]
        public int Count;

        /// <summary>
        /// List of framework structs.
        /// </summary>
        [XmlElement("Framework")]
        public List<XMLFramework> List;
    }

    public struct XMLFrameworkUnit
    {
        [XmlAttribute]
        public Guid FrameworkUnitID;

        public int ToothNumber;
        /// <summary>
        /// CopingThickness and CementSpace are filled from framework enums cast to int, so they
        /// appear as numbers.
        /// </summary>
        public int CopingThickness;
        public int CementSpace;
        public string ProcessType;
        public XMLScanList Scans;
        public XMLImplantUnitData ImplantData;
    }

    public struct XMLFrameworkUnitList
    {
        /// <summary>
        /// Number of entries in List.
        /// </summary>
        [XmlAttribute]
        public int Count;

        /// <summary>
        /// List of framework unit structs.
        /// </summary>
        [XmlElement("FrameworkUnit")]
        public List<XMLFrameworkUnit> List;
    }

    /// <summary>
    /// All zeros when the unit has no implant-pin scan unit.
    /// </summary>
    public struct XMLImplantUnitData
    {
        public float Radius;
        public float X;
        public float Y;
        public float Z;
        public float I;
        public float J;
        public float K;
    }

    /// <summary>
    /// The order writer declares this without new, so any field added here must also be assigned
    /// there.
    /// </summary>
    public struct XMLOrder
    {
        [XmlAttribute]
        public Guid OrderID;
        public string ClientID;
        public string CustomerSageID;
        public string CustomerOrderRef;
        public string DentistName;
        public string PatientName;
        public XMLFrameworkList Frameworks;
    }

    public struct XMLScan
    {
        [XmlAttribute]
        public Guid ScanID;

        [XmlAttribute]
        public string ScanType;

        /// <summary>
        /// Written as xs:dateTime text; the order writer sets DateTime.MinValue and
        /// DateTime.MaxValue here.
        /// </summary>
        public DateTime StartDate;
        public DateTime EndDate;
        public int RunCount;
        public int RunTime;
        public int Points;
        public int Recoveries;
    }

    public struct XMLScanList
    {
        /// <summary>
        /// Number of entries in List (scans).
        /// </summary>
        [XmlAttribute]
        public int Count;

        /// <summary>
        /// List of scan structs.
        /// </summary>
        [XmlElement("Scan")]
        public List<XMLScan> List;
    }

    /// <summary>
    /// All five values are attributes of one element; Build and Revision are the third and fourth
    /// parts of the entry assembly version.
    /// </summary>
    public struct XMLSoftwareInfo
    {
        [XmlAttribute]
        public string Name;

        [XmlAttribute]
        public int Major;

        [XmlAttribute]
        public int Minor;

        [XmlAttribute]
        public int Build;

        [XmlAttribute]
        public int Revision;
    }

    #endregion
}
