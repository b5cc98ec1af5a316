/*
 * Turns an Order into a nested order document and reads or writes it with XmlSerializer under a
 * root element named ROOT. The Guid/Order overload fills an XMLOrder struct with the order's
 * fields, the client ID, an account ID read from the local machine registry, and one XMLFramework
 * per framework. Frameworks are numbered from 1, and each one's material and shade come from its
 * material enum. Only manufacturable units are kept, each with implant data from its first
 * implant-pin scan unit and one scan entry of empty values. The finished struct goes into Order
 * and is passed to the other overload, which writes the file; GetMetaDataFromXML reads one back.
 */
namespace InciseSubmissionData
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Microsoft.Win32;
    using System.Reflection;
    using Incise.LabClient.Common;

    using FrameworkType = Incise.FrameworkConfiguration.FrameworkType;
    using MaterialType = Incise.FrameworkConfiguration.MaterialType;

    /// <summary>
    /// The document element is &lt;ROOT&gt; and the only serialised member is the Order property,
    /// so the file holds one &lt;Order&gt; element with the nested structs beneath it.
    /// </summary>
    [XmlRoot("ROOT")]
    public class OrderMetaData
    {
        /// <summary>
        /// The registry key & value where the Sage ID is stored.
        /// </summary>
        private const string SAGE_ID_REG_KEY = @"HKEY_LOCAL_MACHINE\Software\Meltazo\Incise";
        /// <summary>
        /// Value name read from the key above; Registry.GetValue takes the full key path starting
        /// with the hive name, as that constant gives it.
        /// </summary>
        private const string SAGE_ID_REG_VALUE = "SageID";

        //
        // XML string values for the material name and shade
        //

        public const string MATERIAL_ZIRCONIA = "Zirconia";
        /// <summary>
        /// Material names written to the Material element; being public, they let other code
        /// compare against the same strings.
        /// </summary>
        public const string MATERIAL_COCR = "CobaltChrome";
        public const string MATERIAL_TITANIUM = "Titanium";
        public const string MATERIAL_TITANIUM_FOR_PORC = "TitaniumForPorcelain";
        public const string MATERIAL_TITANIUM_FOR_ACRYLIC = "TitaniumForAcrylic";
        /// <summary>
        /// Composite format for zirconia shades; the shade count fills {0}, so ZirconiaShadeCount3
        /// gives "LL3".
        /// </summary>
        private const string SHADE_LL_FORMAT = "LL{0}";
        /// <summary>
        /// Shade written for every material other than zirconia.
        /// </summary>
        private const string SHADE_NA = "NotApplicable";

        /// <summary>
        /// The order.
        /// </summary>
        private XMLOrder m_Order;

        /// <summary>
        /// Instantiate the Order metadata from the specified XML file.
        /// </summary>
        /// <param name="XMLPath">
        /// File path.
        /// </param>
        /// <returns>
        /// Order metadata.
        /// </returns>
        public static OrderMetaData
        GetMetaDataFromXML (
            string  XMLPath )
        {
            // The root must be <ROOT> with no namespace for deserialisation to succeed.
            XmlSerializer serializer = new XmlSerializer(typeof( OrderMetaData ));
            using (TextReader reader = new StreamReader(XMLPath))
            {
                return (OrderMetaData)serializer.Deserialize(reader);
            }
        }

        /// <summary>
        /// Create the XML file from the specified Order metadata.
        /// </summary>
        /// <param name="metaData">
        /// Metadata.
        /// </param>
        /// <param name="XMLPath">
        /// File path.
        /// </param>
        public static void
        WriteMetaDataToXML (
            OrderMetaData   metaData,
            string          XMLPath )
        {
            // An empty default namespace and prefix mapping keep the xsi/xsd declarations off the
            // root element.
            XmlSerializer serializer = new XmlSerializer(typeof( OrderMetaData ), "");
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            ns.Add(string.Empty, string.Empty);
            // The file is created or overwritten only here, after the whole struct is built, so a
            // throw while building leaves any existing file at XMLPath untouched.
            using (TextWriter textWriter = new StreamWriter( XMLPath ))
            {
                serializer.Serialize( textWriter, metaData, ns );
            }
        }

        /// <summary>
        /// Create the XML file from the specified Order metadata.
        /// </summary>
        /// <param name="clientID">
        /// Lab Client ID.
        /// </param>
        /// <param name="order">
        /// Order.
        /// </param>
        /// <param name="XMLPath">
        /// File path.
        /// </param>
        public static void
        WriteMetaDataToXML (
            Guid        clientID,
            Order       order,
            string      XMLPath )
        {
            // The entry assembly's name and version, not this library's, are stamped into every
            // framework's Software element.
            Assembly entryAssembly = Assembly.GetEntryAssembly();
            AssemblyName entryAssemblyName = entryAssembly.GetName();
            Version softwareVersion = entryAssemblyName.Version;
            OrderMetaData metaData = new OrderMetaData();
            // Declared without new, so C# requires every XMLOrder field to be assigned before it
            // is copied into metaData.Order; a field added to XMLOrder must be set here or the
            // build fails.
            XMLOrder orderStruct;


            orderStruct.OrderID = order.OrderId;
            // Guid.ToString() uses the D format: 32 lowercase hex digits in hyphenated groups.
            orderStruct.ClientID = clientID.ToString();

            //
            // Get the Sage account ID.
            //
            orderStruct.CustomerSageID = GetSageID();

            orderStruct.CustomerOrderRef = order.OrderReference;
            orderStruct.DentistName = order.DentistName;
            orderStruct.PatientName = order.PatientName;

            //
            // Frameworks
            //
            orderStruct.Frameworks = new XMLFrameworkList();
            orderStruct.Frameworks.List = new List<XMLFramework>();
            int fwCount = order.Frameworks.Count;
            // Taken from the source list; each framework is either added below or the method
            // throws, so in a written file it always equals the number of Framework elements.
            orderStruct.Frameworks.Count = fwCount;
            for ( int fwIndex = 0;
                  fwIndex < fwCount;
                  ++fwIndex )
            {
                // new zeroes every field, so the nested RequiredBillet and Software structs can be
                // filled field by field without being assigned first.
                XMLFramework fwStruct = new XMLFramework();
                Framework fwOrigin = order.Frameworks[fwIndex];
                int unitCount = fwOrigin.FrameWorkUnitList.Count;
                int mUnitCount = 0;

                fwStruct.FrameworkID = fwOrigin.FrameworkId;
                // 1-based position in the order, e.g. the third framework (fwIndex 2) gets
                // FrameworkNumber 3.
                fwStruct.FrameworkNumber = fwIndex + 1;

                // Written by enum member name, unlike the numeric casts used for unit fields
                // below.
                fwStruct.Type = fwOrigin.Type;
                // Priority, colour and billet size are not taken from the framework and are always
                // written as 0.
                fwStruct.Priority = 0;
                fwStruct.Colour = 0;
                fwStruct.RequiredBillet.Width   = 0;
                fwStruct.RequiredBillet.Depth   = 0;
                fwStruct.RequiredBillet.Length  = 0;



                //
                // Software info
                //
                fwStruct.Software.Name      = entryAssemblyName.Name;
                fwStruct.Software.Major     = softwareVersion.Major;
                fwStruct.Software.Minor     = softwareVersion.Minor;
                fwStruct.Software.Build     = softwareVersion.Build;
                fwStruct.Software.Revision  = softwareVersion.Revision;

                fwStruct.Definition = fwOrigin.FrameworkReference;
                fwStruct.IsOfRecommendedStrength = fwOrigin.IsOfRecommendedStrength;
                fwStruct.DesignedByIncise = fwOrigin.DesignedByIncise;
                fwStruct.ScannerSerialNumber = fwOrigin.ScannerSerial;
                fwStruct.ControllerSoftwareVersion = fwOrigin.ControllerSoftwareVersion;
                // Maps the material enum to a material name and shade; the six zirconia values
                // differ only in the shade number.
                switch (fwOrigin.Material)
                {
                    //
                    // Zirconia
                    //

                    case MaterialType.ZirconiaShadeCount0:
                        fwStruct.Material = MATERIAL_ZIRCONIA;
                        fwStruct.Shade = string.Format(SHADE_LL_FORMAT, 0);
                        break;
                    case MaterialType.ZirconiaShadeCount1:
                        fwStruct.Material = MATERIAL_ZIRCONIA;
                        fwStruct.Shade = string.Format(SHADE_LL_FORMAT, 1);
                        break;
                    case MaterialType.ZirconiaShadeCount2:
                        fwStruct.Material = MATERIAL_ZIRCONIA;
                        fwStruct.Shade = string.Format(SHADE_LL_FORMAT, 2);
                        break;
                    case MaterialType.ZirconiaShadeCount3:
                        fwStruct.Material = MATERIAL_ZIRCONIA;
                        fwStruct.Shade = string.Format(SHADE_LL_FORMAT, 3);
                        break;
                    case MaterialType.ZirconiaShadeCount4:
                        fwStruct.Material = MATERIAL_ZIRCONIA;
                        fwStruct.Shade = string.Format(SHADE_LL_FORMAT, 4);
                        break;
                    case MaterialType.ZirconiaShadeCount5:
                        fwStruct.Material = MATERIAL_ZIRCONIA;
                        fwStruct.Shade = string.Format(SHADE_LL_FORMAT, 5);
                        break;

                    //
                    // CobaltChrome
                    //

                    case MaterialType.CobaltChrome:
                        fwStruct.Material = MATERIAL_COCR;
                        fwStruct.Shade = SHADE_NA;
                        break;

                    //
                    // Titanium
                    //

                    case MaterialType.Titanium:
                        fwStruct.Material = MATERIAL_TITANIUM;
                        fwStruct.Shade = SHADE_NA;
                        break;
                    case MaterialType.TitaniumForPorcelain:
                        fwStruct.Material = MATERIAL_TITANIUM_FOR_PORC;
                        fwStruct.Shade = SHADE_NA;
                        break;
                    case MaterialType.TitaniumForAcrylic:
                        fwStruct.Material = MATERIAL_TITANIUM_FOR_ACRYLIC;
                        fwStruct.Shade = SHADE_NA;
                        break;

                    //
                    // Unknown material
                    //

                    default:
                        // Any other material aborts the whole conversion, and since the file is
                        // written only at the end, nothing is written for this order.
                        throw new Exception("Invalid material type.");
                }
                fwStruct.FrameworkUnits = new XMLFrameworkUnitList();
                fwStruct.FrameworkUnits.List = new List<XMLFrameworkUnit>();

                // unitCount counts all units, while mUnitCount counts only the manufacturable ones
                // that are kept.
                for (int unitIndex = 0;
                    unitIndex < unitCount;
                    ++unitIndex)
                {
                    FrameworkUnit unitOrigin = fwOrigin.FrameWorkUnitList[unitIndex];
                    // Units that are not manufacturable are left out entirely and not counted,
                    // e.g. three units with one not manufacturable give two FrameworkUnit elements
                    // and Count 2.
                    if (unitOrigin.IsManufacturable)
                    {
                        ++mUnitCount;
                        XMLFrameworkUnit unitStruct = new XMLFrameworkUnit();

                        unitStruct.FrameworkUnitID = unitOrigin.FrameworkUnitId;
                        unitStruct.ToothNumber = unitOrigin.ToothId;
                        // The casts write the enum values as numbers, e.g. Thickness.Thick as 2.
                        // Thickness and cement space come from the framework, so every unit of one
                        // framework gets the same values.
                        unitStruct.CopingThickness = (int)fwOrigin.Thickness;
                        unitStruct.CementSpace = (int)fwOrigin.CementSpace;
                        unitStruct.ProcessType = unitOrigin.UnitType.ToString();

                        // Only the first implant-pin scan unit is used, hence the break; with
                        // none, ImplantData keeps the zeros from new XMLFrameworkUnit().
                        foreach (ScanUnit scanUnitOrigin in unitOrigin.ScanUnits)
                        {
                            if (scanUnitOrigin.IsImplantPin)
                            {
                                unitStruct.ImplantData.Radius   = scanUnitOrigin.Radius;
                                unitStruct.ImplantData.X        = scanUnitOrigin.CentreX;
                                unitStruct.ImplantData.Y        = scanUnitOrigin.CentreY;
                                unitStruct.ImplantData.Z        = scanUnitOrigin.CentreZ;
                                unitStruct.ImplantData.I        = scanUnitOrigin.AxisI;
                                unitStruct.ImplantData.J        = scanUnitOrigin.AxisJ;
                                unitStruct.ImplantData.K        = scanUnitOrigin.AxisK;
                                break;
                            }
                        }

                        // Each kept unit gets exactly one scan entry, so Count is fixed at 1.
                        unitStruct.Scans = new XMLScanList();
                        unitStruct.Scans.List = new List<XMLScan>();
                        unitStruct.Scans.Count = 1;

                        {
                            // Declared without new, so all eight XMLScan fields must be assigned
                            // before the Add below or the code does not compile.
                            XMLScan scanStruct;

                            // The scan has an empty Guid and type, the widest possible date range
                            // and zero counters.
                            scanStruct.ScanID       = System.Guid.Empty;
                            scanStruct.ScanType     = string.Empty;
                            scanStruct.StartDate    = System.DateTime.MinValue;
                            scanStruct.EndDate      = System.DateTime.MaxValue;
                            scanStruct.RunCount     = 0;
                            scanStruct.RunTime      = 0;
                            scanStruct.Points       = 0;
                            scanStruct.Recoveries   = 0;
                            // XMLScan and XMLFrameworkUnit are structs, so Add stores copies; each
                            // must be complete before it is added, since later changes to the
                            // locals would not reach the lists.
                            unitStruct.Scans.List.Add(scanStruct);

                            fwStruct.FrameworkUnits.List.Add(unitStruct);
                        }
                    }
                }

                // Set after the unit loop but before the Add below, because fwStruct is copied
                // into the list; setting Count afterwards would leave the stored copy at 0.
                fwStruct.FrameworkUnits.Count = mUnitCount;

                orderStruct.Frameworks.List.Add(fwStruct);
            }

            // Copies the struct, but its List members are references, so the frameworks, units and
            // scans already added are carried along.
            metaData.Order = orderStruct;

            WriteMetaDataToXML(metaData, XMLPath);
        }

        /// <summary>
        /// Private constructor (prevent instantiation).
        /// </summary>
        private OrderMetaData ()
        {}

        /// <summary>
        /// Get the Sage account ID. Should have been written by the registration 
        /// file creator. This should be in HLKM ... WOW6432Node\Meltazo\Incise,
        /// hopefully.
        /// </summary>
        /// <returns>
        /// The ID.
        /// </returns>
        private static string GetSageID ()
        {
            // Registry.GetValue returns null when the key does not exist and the default "" when
            // the key exists without the value; either way the result is an empty string, and any
            // other value is converted with ToString.
            object regValue = Registry.GetValue(
                                        SAGE_ID_REG_KEY,
                                        SAGE_ID_REG_VALUE,
                                        "" );

            return regValue == null ? string.Empty : regValue.ToString();
        }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        public XMLOrder Order
        {
            get
            {
                return m_Order;
            }
            set
            {
                m_Order = value;
            }
        }

    }
}
