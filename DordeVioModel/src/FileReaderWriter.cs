/*
 * Reads and writes the XML files that carry a framework job in and out of the model. ReadFile
 * loads the framework output file into an InciseFile: it stores the root's template version in a
 * per-thread field, scans the surfaces to pick the RIB or the dental reader, and both readers run
 * the same Parse steps in the same order, data directory first so that later file names can be
 * combined with it and kept inside it. WriteFile writes the framework input through a temporary
 * file, WriteMetaFile and ReadMetaFile round-trip a meta data file whose child order the reader
 * depends on, and the options pair reads and partly updates an options file beside the
 * application. Every XML load goes through the same DTD-prohibiting reader settings, and numbers
 * are parsed and written with the "en" culture so the decimal separator does not follow the system
 * locale.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Linq;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using System.Security;
using System.Threading;

namespace DordeVio.Model
{
    public partial class FileReaderWriter
    {

        /// <summary>
        /// Highest meta file version this reader accepts; ReadMetaFile rejects files written with a
        /// larger number.
        /// </summary>
        private static int c_MetaFileVersion = 1;
        /// <summary>
        /// Set by ReadFile for each file and read by ParseUnitType and the framework readers; each
        /// thread has its own, so files read at once on different threads keep their versions.
        /// </summary>
        [ThreadStatic]
        private static float m_fileTemplateVersion;

        /// <summary>
        /// Maps a unit type name from the framework file to eUnitType, with several spellings
        /// sharing one value, for example "FullWaxAbutmentCoping" and "AbutmentWaxupCoping" both
        /// giving WaxupCoping; ParseUnits calls it for each unit's Type or UnitType element.
        /// </summary>
        private static eUnitType ParseUnitType(String type)
        {
            // Every named case below assigns toReturn and the default returns straight away, so
            // this starting value is never the one returned.
            eUnitType toReturn = eUnitType.Coping;
            switch (type)
            {
                // "AbutmentCoping" is read as a plain Coping, not as any abutment type.
                case "AbutmentCoping":
                case "Coping":
                    toReturn = eUnitType.Coping;
                    break;
                case "FullWaxCoping":
                case "WaxupCoping":
                case "AbutmentWaxupCoping":
                case "FullWaxAbutmentCoping":
                    toReturn = eUnitType.WaxupCoping;
                    break;
                case "Pontic":
                    toReturn = eUnitType.Pontic;
                    break;
                case "FullWaxPontic":
                case "WaxupPontic":
                    toReturn = eUnitType.WaxupPontic;
                    break;
                case "AnatomicalAbutmentCoping":
                case "AnatomicalCoping":
                    toReturn = eUnitType.AnatomicalCoping;
                    break;
                case "AnatomicalPontic":
                    toReturn = eUnitType.AnatomicalPontic;
                    break;
                // Both "Abutment" and "LinkAbutment" give ImplantLinkAbutment; no name in this
                // switch gives CustomCADAbutment or ImplantModelPin.
                case "Abutment":
                case "LinkAbutment":
                    toReturn = eUnitType.ImplantLinkAbutment;
                    break;
                case "ImplantBridgePontic":
                    toReturn = eUnitType.ImplantBridgePontic;
                    break;
                case "ImplantBridgeAbutment":
                    toReturn = eUnitType.ImplantBridgeAbutment;
                    break;
                // The same text "WaxupAbutment" means something different as a surface type:
                // ParseSurfaceType maps it to WaxupImplantLinkAbutment, while here it gives
                // CustomWaxAbutment.
                case "WaxupAbutment":
                    toReturn = eUnitType.CustomWaxAbutment;
                    break;
                case "Wing":
                    toReturn = eUnitType.Wing;
                    break;
                default:
                    // Unknown names are not rejected here; the result depends on the template
                    // version read by the last ReadFile call.
                    return ReturnDefaultUnitType();
            }
            return toReturn;
        }

        /// <summary>
        /// Chooses the unit type for a name ParseUnitType does not know, reading the thread's
        /// template version; for example with template version 2 the name "Crown" becomes
        /// ImplantModelPin, with version 1 it becomes Invalid.
        /// </summary>
        private static eUnitType ReturnDefaultUnitType()
        {
            // Both branches below overwrite this value, so Coping is never returned.
            eUnitType toReturn = eUnitType.Coping;
            // With template version exactly 1 an unknown unit type becomes Invalid; any other
            // version, including 0 when the root has no attributes, maps it to ImplantModelPin.
            if (m_fileTemplateVersion == 1)
            {
                toReturn = eUnitType.Invalid;
            }
            else
            {
                toReturn = eUnitType.ImplantModelPin;
            }

            return toReturn;           
        }

        /// <summary>
        /// Maps a surface type name to eSurfaceType; unlike ParseUnitType it has no fallback, so
        /// any name not listed, for example "Gingiva", throws. It is called by the ReadFile
        /// pre-scan, by ParseSurfaces and by the unit surface loop in ParseUnits.
        /// </summary>
        private static eSurfaceType ParseSurfaceType(String type)
        {
            eSurfaceType toReturn = eSurfaceType.Preparation;
            switch (type)
            {
                case "Preparation":
                    toReturn = eSurfaceType.Preparation;
                    break;
                case "WaxupPreparation":
                    toReturn = eSurfaceType.WaxupPreparation;
                    break;
                case "Ridge":
                    toReturn = eSurfaceType.Ridge;
                    break;
                case "WaxPontic":
                    toReturn = eSurfaceType.WaxPontic;
                    break;
                // Several file names differ from the enum names: "Adaptor" gives ImplantLink,
                // "WaxImplantBridge" gives RIBElement and "WaxBridge" gives FullWax.
                case "Adaptor":
                    toReturn = eSurfaceType.ImplantLink;
                    break;
                case "WaxupAbutment":
                    toReturn = eSurfaceType.WaxupImplantLinkAbutment;
                    break;
                case "WaxImplantBridge":
                    toReturn = eSurfaceType.RIBElement;
                    break;
                case "WaxBridge":
                    toReturn = eSurfaceType.FullWax;                    
                    break;
                default:
                    // Because ReadFile calls this during its pre-scan, an unknown surface name
                    // stops the read before either framework reader runs.
                    throw new GeneralException(eExceptionType.inciseFileIllDefined);             
            }

            return toReturn;                  
        }       
        
        /// <summary>
        /// A new settings object is built for every call and shared by LoadXmlElement and
        /// ReadMetaFile, so all files read here get the same DTD and resolver rules.
        /// </summary>
        private static XmlReaderSettings CreateSafeReaderSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            // DTDs are refused and no resolver is set, so external entities and documents are
            // never fetched while loading.
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return settings;
        }

        /// <summary>
        /// Rejects any file name that resolves outside the data directory, for example "..\\x.stl"
        /// or an absolute path on another drive; the check ignores case.
        /// </summary>
        private static String CombineWithDataDirectory(String dataDirectory, String fileName)
        {
            // The returned path is this plain join, for example "C:\\Job" and "scan\\a.stl" give
            // "C:\\Job\\scan\\a.stl"; only the check below uses the normalised form.
            String combined = dataDirectory + "\\" + fileName;
            // The trailing separator stops a sibling such as "C:\\Data2" from passing a prefix
            // check against "C:\\Data".
            String basePath = Path.GetFullPath(dataDirectory + "\\");
            // For "..\\x.stl" with directory "C:\\Job" the full path is "C:\\x.stl", which does
            // not start with "C:\\Job\\", so the call throws; "sub\\..\\a.stl" resolves to
            // "C:\\Job\\a.stl" and passes.
            if (Path.GetFullPath(combined).StartsWith(basePath, StringComparison.OrdinalIgnoreCase) == false)
            {
                throw new GeneralException(eExceptionType.inciseFileIllDefined);
            }
            // The unnormalised join is returned, so a passing name such as "sub\\..\\a.stl" keeps
            // its ".." segments in the stored path.
            return combined;
        }

        /// <summary>
        /// Loads the whole document into memory and returns its root; the reader is disposed at
        /// once, and the returned tree stays usable because XElement.Load has already read
        /// everything.
        /// </summary>
        private static XElement LoadXmlElement(String path)
        {
            using (XmlReader reader = XmlReader.Create(path, CreateSafeReaderSettings()))
            {
                return XElement.Load(reader);
            }
        }

        /// <summary>
        /// Builds the InciseFile for any file that has no implant bridge surface; the ref
        /// parameters are only passed on and never reassigned by any Parse step.
        /// </summary>
        private static InciseFile ReadDentalFrameworkFile(ref XElement dataSetXML, String path)
        {
            InciseFile returnFile = new InciseFile();
            // This type is the fallback that stays when neither the Type element nor any surface
            // sets another one.
            returnFile.FileType = eInciseFileType.DentalFrameworkFile;
            // The framework Type element is only honoured for template versions above 0; older
            // files keep the type set above or the one ParseSurfaces sets later.
            if (m_fileTemplateVersion > 0)
            {
                ParseFrameworkType(ref dataSetXML, ref returnFile);
            }
            
            // The data directory must be parsed first because the save path, surface and neighbour
            // paths are all combined with it.
            ParseDataDirectory(ref dataSetXML, ref returnFile, path);
            ParseSaveFilePath(ref dataSetXML, ref returnFile);
            ParsePrescriptionReference(ref dataSetXML, ref returnFile);
            ParseFrameworkReference(ref dataSetXML, ref returnFile);
            // ParseSurfaces can overwrite FileType from the surface types, so it runs after
            // ParseFrameworkType and its result wins.
            ParseSurfaces(ref dataSetXML, ref returnFile);
            // Units may name their own surface files, which are also combined with DataDirectory,
            // so this step too depends on ParseDataDirectory having run.
            ParseUnits(ref dataSetXML, ref returnFile);
            // Neighbour surface files go through the same directory check, so a neighbour path
            // outside the data directory fails the whole read here.
            ParseNeighbours(ref dataSetXML, ref returnFile);
            ParseManufacturingParams(ref dataSetXML, ref returnFile);                                            
            // Only the dental reader calls SetUnitStatus; the RIB reader returns without it.
            returnFile.SetUnitStatus();

            return returnFile;
        }



        /// <summary>
        /// Runs the same Parse steps as the dental reader with RIBFrameworkFile as the starting
        /// type. ReadFile chooses it only when a WaxImplantBridge surface exists, so ParseSurfaces
        /// sets RIBFrameworkFile again when it reaches that surface, even if ParseFrameworkType
        /// changed it, unless a later WaxBridge surface turns it into FullWaxFrameworkFile.
        /// </summary>
        private static InciseFile ReadRIBFrameworkFile(ref XElement dataSetXML, String path)
        {
            InciseFile returnFile = new InciseFile();
            returnFile.FileType = eInciseFileType.RIBFrameworkFile;
            if (m_fileTemplateVersion > 0)
            {
                ParseFrameworkType(ref dataSetXML, ref returnFile);
            }
            
            ParseDataDirectory(ref dataSetXML, ref returnFile, path);
            ParseSaveFilePath(ref dataSetXML, ref returnFile);
            ParsePrescriptionReference(ref dataSetXML, ref returnFile);
            ParseFrameworkReference(ref dataSetXML, ref returnFile);
            ParseSurfaces(ref dataSetXML, ref returnFile);           
            ParseUnits(ref dataSetXML, ref returnFile);
            ParseNeighbours(ref dataSetXML, ref returnFile);
            ParseManufacturingParams(ref dataSetXML, ref returnFile);            
            return returnFile;
        }

        /// <summary>
        /// Entry point for loading a framework job: checks the file name, loads the XML, records
        /// the template version for this thread, picks the reader from the surfaces and sets up the
        /// logger in the file's folder.
        /// </summary>
        public static InciseFile ReadFile(String path)
        {
            InciseFile returnFile = null;
            // Only the name part is compared, so the file may sit in any folder, for example
            // "D:\\Jobs\\17\\InciseFrameworkOutput.xml".
            String filename = Path.GetFileName(path);

            // Only the exact file name is accepted, compared case-sensitively; any other name
            // throws before the file is opened.
            if (filename.Equals("InciseFrameworkOutput.xml") == false)
            {
                throw new FileLoadException();
            }
            
            // A missing file or malformed XML throws from the load itself, before any field of the
            // result is set.
            XElement dataSetXML = LoadXmlElement(path);
            if (dataSetXML == null)
            {
                throw new FileNotFoundException();
            }

            // Stays empty when the root has no attributes, and that empty text is what the
            // result's FileTemplateVersion receives.
            String FileTemplateVersion = String.Empty;
            // Reset for every call, so a version from an earlier file read on the same thread
            // cannot leak into a file without the attribute.
            m_fileTemplateVersion = 0;
            if (dataSetXML.HasAttributes)
            {
                // Any attribute on the root makes FileTemplateVersion mandatory; a root with other
                // attributes but no FileTemplateVersion throws here.
                FileTemplateVersion = dataSetXML.Attribute(XName.Get("FileTemplateVersion")).Value;
                // The template version is parsed with the "en" culture so a comma-decimal system
                // locale cannot misread it; it is stored in a static field that every later parse
                // step reads.
                m_fileTemplateVersion = float.Parse(FileTemplateVersion, CultureInfo.CreateSpecificCulture("en"));
            }
            

            // This pre-scan only chooses the reader; the surfaces themselves are parsed again by
            // ParseSurfaces.
            IEnumerable<XElement> ele = dataSetXML.Elements().Where(row => row.Name == "Surfaces");
            // With no Surfaces element, or one with no children, the file is read as a dental
            // framework without any surface check.
            if (ele.Count() > 0 && ele.First().HasElements)
            {
                XElement type = null;
                // After the loop sType holds RIBElement if one was found, otherwise the type of
                // the last surface; for surfaces Preparation then WaxImplantBridge the RIB reader
                // is chosen, for Preparation then Ridge the dental one.
                eSurfaceType sType = eSurfaceType.Invalid;
                foreach (XElement child in ele.First().Elements())
                {
                    // First() throws if a surface has no Type child, and ParseSurfaceType throws
                    // on an unknown name, so one bad surface stops the whole read.
                    IEnumerable<XElement> typeElements = child.Elements().Where(row => row.Name == "Type");
                    type = typeElements.First();
                    sType = ParseSurfaceType(type.Value);
                    // One implant bridge surface is enough to read the file as a RIB framework, so
                    // the scan stops at the first one.
                    if (sType == eSurfaceType.RIBElement)
                    {
                        break;
                    }                       
                }

                // Whatever reader runs, ParseSurfaces parses the surfaces again and may still
                // change FileType, so this choice decides the reader and starting type only.
                if (sType == eSurfaceType.RIBElement)
                {
                    returnFile = ReadRIBFrameworkFile(ref dataSetXML, path);
                }
                else
                {
                    returnFile = ReadDentalFrameworkFile(ref dataSetXML, path);
                }              
            }
            else
            {
                returnFile = ReadDentalFrameworkFile(ref dataSetXML, path);
            }
            
            // The raw attribute text is kept, so "1.0" stays "1.0" here while the float field
            // holds 1.
            returnFile.FileTemplateVersion = FileTemplateVersion;
            // The logger is set up only after a successful read, so it is not initialised when
            // parsing throws.
            APILogger.InitializeAPILogger(returnFile.DataDirectory);
            return returnFile;
        }

        

        /// <summary>
        /// Writes the framework input file next to XMLFile, listing the data directory, framework
        /// file, strength flag and one entry per coping-like or pontic unit; XMLFile must contain a
        /// backslash, since the temporary file's folder is cut at its last one.
        /// </summary>
        public static void WriteFile(String DataDirectory, String XMLFile, String FrameworkFile, List<Unit> Units, Boolean OfRecommendedStrength)
        {
            // Starts as null so the catch can tell whether the temporary file was opened before
            // the failure.
            StreamWriter writer = null;
            try
            {
                // The content is written to a temporary file next to the target first, so a
                // failure while writing leaves the old input file in place.
                writer = new StreamWriter(XMLFile.Remove(XMLFile.LastIndexOf("\\")) + "\\InciseFrameworkInputTEMP.xml");
                // StreamWriter writes UTF-8 by default, which matches the encoding this
                // declaration states.
                writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                writer.WriteLine("<Framework>");
                // Names are escaped, so a directory name holding "<" or "&" is read back as it is.
                writer.WriteLine("   <DataDirectory>" + SecurityElement.Escape(DataDirectory) + "</DataDirectory>");
                writer.WriteLine("   <FrameworkFile>" + SecurityElement.Escape(FrameworkFile) + "</FrameworkFile>");
                // Boolean.ToString writes "True" or "False".
                writer.WriteLine("   <OfRecommendedStrength>" + OfRecommendedStrength.ToString() + "</OfRecommendedStrength>");
                writer.WriteLine("   <Units>");

                // Units are written in list order with no check for repeats, so two units with
                // tooth 14 give two Unit entries with the same file names.
                foreach (Unit unit in Units)
                {
                    // Coping-like units get a margin line and a centre file; pontics only a centre
                    // file; every other unit type is left out of the input.
                    if (unit.Type == eUnitType.Coping || unit.Type == eUnitType.WaxupCoping || unit.Type == eUnitType.AnatomicalCoping ||
                        unit.Type == eUnitType.ImplantLinkAbutment || unit.Type == eUnitType.CustomWaxAbutment)
                    {
                        writer.WriteLine("       <Unit>");
                        writer.WriteLine("           <ToothNumber>" + unit.ToothNumber.ToString() + "</ToothNumber>");
                        // File names come from the tooth number alone, for example tooth 14 gives
                        // "MarginLine_14.asd" and "Centre_14.dat"; these files are named here but
                        // not created.
                        writer.WriteLine("           <CurveFile>MarginLine_" + unit.ToothNumber.ToString() + ".asd</CurveFile>");
                        writer.WriteLine("           <CoMFile>Centre_" + unit.ToothNumber.ToString() + ".dat</CoMFile>");
                        writer.WriteLine("       </Unit>");
                    }
                    else if (unit.Type == eUnitType.Pontic || unit.Type == eUnitType.WaxupPontic || unit.Type == eUnitType.AnatomicalPontic)
                    {
                        writer.WriteLine("       <Unit>");
                        writer.WriteLine("           <ToothNumber>" + unit.ToothNumber.ToString() + "</ToothNumber>");
                        writer.WriteLine("           <CoMFile>Centre_" + unit.ToothNumber.ToString() + ".dat</CoMFile>");
                        writer.WriteLine("       </Unit>");
                    }
                }               
                
                writer.WriteLine("   </Units>");
                writer.WriteLine("</Framework>");

                // The writer must be closed before the move, because the temporary file cannot be
                // moved while this writer still holds it open.
                writer.Flush();
                writer.Close();

                // The target is deleted before the move because File.Move fails when the
                // destination exists; between these two calls no input file exists.
                File.Delete(XMLFile);
                // The temporary path is rebuilt the same way as when it was opened, so both calls
                // name the same file.
                File.Move(XMLFile.Remove(XMLFile.LastIndexOf("\\")) + "\\InciseFrameworkInputTEMP.xml", XMLFile);
            }
            catch (Exception e)
            {
                // Closing here releases the temporary file; it is not deleted, and the next call
                // overwrites it because StreamWriter opens without appending.
                if (writer != null)
                {
                    writer.Close();                    
                }
                // Rethrowing the caught variable resets the exception's stack trace to this line.
                throw e;
            }         
        }

        /// <summary>
        /// Writes the meta data file straight to filePath, with no temporary file, choosing one of
        /// three layouts from the kind of MetaFile; ReadMetaFile reads every layout back.
        /// </summary>
        public static void WriteMetaFile(String filePath, MetaFile metaFile)
        {
            StreamWriter writer = null;
            // Used for every float written below so values such as 0.25 always use a decimal
            // point, matching the "en" parsing in ReadMetaFile.
            IFormatProvider numberFormat = CultureInfo.CreateSpecificCulture("en");
            try
            {
                writer = new StreamWriter(filePath);
                writer.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                writer.WriteLine("<MetaData>");
                // The current version number is always written, so ReadMetaFile in this class
                // accepts every file this method produces.
                writer.WriteLine("<FileVersion>" + c_MetaFileVersion.ToString() + "</FileVersion>");

                // A custom abutment meta file holds only abutments and margin lines; a RIB file
                // holds only the RIB entry; anything else gets the full set of lists.
                if (metaFile.IsCustomAbutmentFile())
                {
                    writer.WriteLine("   <CustomWaxAbutments>");

                    // Child order here (tooth, file, offset, reduction, flag) is the order
                    // ReadMetaFile reads by position, so a new field must be added at the end on
                    // both sides.
                    foreach (MetaCustomAbutment unit in metaFile.CustomAbutments)
                    {
                        writer.WriteLine("       <CustomWaxAbutment>");
                        writer.WriteLine("           <ToothNumber>" + unit.ToothNumber.ToString() + "</ToothNumber>");
                        writer.WriteLine("           <File>" + SecurityElement.Escape(unit.FilePath) + "</File>");
                        writer.WriteLine("           <VerticalOffset>" + unit.VertiCalOffset.ToString(numberFormat) + "</VerticalOffset>");
                        writer.WriteLine("           <ReductionLength>" + unit.ReductionLength.ToString(numberFormat) + "</ReductionLength>");
                        // The flag is written as "True" or "False", which Boolean.Parse in
                        // ReadMetaFile accepts.
                        writer.WriteLine("           <IsSecMLChanged>" + unit.IsSecMLChangedAfterReduction + "</IsSecMLChanged>");
                        writer.WriteLine("       </CustomWaxAbutment>");
                    }

                    writer.WriteLine("   </CustomWaxAbutments>");


                    writer.WriteLine("   <MarginLines>");

                    foreach (MetaMarginLine unit in metaFile.MarginLines)
                    {
                        writer.WriteLine("       <MarginLine>");
                        writer.WriteLine("           <ToothNumber>" + unit.ToothNumber.ToString() + "</ToothNumber>");
                        writer.WriteLine("           <File>" + SecurityElement.Escape(unit.FilePath) + "</File>");

                        // When the collar info is not valid no Collar element is written, and
                        // ReadMetaFile then sets the collar to (-1, -1, 0, 0).
                        if (unit.CollarInfo.IsCollarInfoValid)
                        {
                            // Height and Width use the "en" format so ReadMetaFile can parse them
                            // back; the two indices follow as "a,b" in the element text.
                            writer.WriteLine("           <Collar Height=" + '"' + unit.CollarInfo.Height.ToString(numberFormat) + '"' +
                                                           " Width=" + '"' + unit.CollarInfo.Width.ToString(numberFormat) + '"' +
                                                           ">" +
                                                        unit.CollarInfo[0].ToString() + "," +
                                                        unit.CollarInfo[1].ToString()
                                                        + "</Collar>");
                        }

                        writer.WriteLine("       </MarginLine>");
                    }

                    writer.WriteLine("   </MarginLines>");
                }
                else if (metaFile.IsRIBFrameworkFile() == false)
                {                
                    writer.WriteLine("   <Copings>");
                    foreach (MetaCoping unit in metaFile.Copings)
                    {
                        writer.WriteLine("       <Coping>");
                        writer.WriteLine("           <ToothNumber>" + unit.ToothNumber.ToString() + "</ToothNumber>");
                        writer.WriteLine("           <File>" + SecurityElement.Escape(unit.FilePath) + "</File>");
                        writer.WriteLine("       </Coping>");
                    }
                    writer.WriteLine("   </Copings>");


                    writer.WriteLine("   <Pontics>");
                    foreach (MetaPontic unit in metaFile.Pontics)
                    {
                        writer.WriteLine("       <Pontic>");
                        writer.WriteLine("           <ToothNumber>" + unit.ToothNumber.ToString() + "</ToothNumber>");
                        writer.WriteLine("           <File>" + SecurityElement.Escape(unit.FilePath) + "</File>");
                        writer.WriteLine("       </Pontic>");
                    }
                    writer.WriteLine("   </Pontics>");


                    writer.WriteLine("   <Connectors>");
                    foreach (MetaConnector unit in metaFile.Connectors)
                    {
                        writer.WriteLine("       <Connector>");
                        // ReadMetaFile takes the first child as ToothNumberA and the second as
                        // ToothNumberB, so these two lines must stay in this order.
                        writer.WriteLine("           <ToothNumberA>" + unit.ToothNumberA.ToString() + "</ToothNumberA>");
                        writer.WriteLine("           <ToothNumberB>" + unit.ToothNumberB.ToString() + "</ToothNumberB>");
                        writer.WriteLine("           <File>" + SecurityElement.Escape(unit.FilePath) + "</File>");
                        writer.WriteLine("       </Connector>");
                    }
                    writer.WriteLine("   </Connectors>");


                    writer.WriteLine("   <MarginLines>");

                    foreach (MetaMarginLine unit in metaFile.MarginLines)
                    {
                        writer.WriteLine("       <MarginLine>");
                        writer.WriteLine("           <ToothNumber>" + unit.ToothNumber.ToString() + "</ToothNumber>");
                        writer.WriteLine("           <File>" + SecurityElement.Escape(unit.FilePath) + "</File>");

                        if (unit.CollarInfo.IsCollarInfoValid)
                        {
                            writer.WriteLine("           <Collar Height=" + '"' + unit.CollarInfo.Height.ToString(numberFormat) + '"' +
                                                           " Width=" + '"' + unit.CollarInfo.Width.ToString(numberFormat) + '"' +
                                                           ">" +
                                                        unit.CollarInfo[0].ToString() + "," +
                                                        unit.CollarInfo[1].ToString()
                                                        + "</Collar>");
                        }

                        writer.WriteLine("       </MarginLine>");
                    }

                    writer.WriteLine("   </MarginLines>");

                    // With no partition set no element is written, and ReadMetaFile leaves the
                    // field as the MetaFile constructor set it.
                    if (metaFile.PartitionSet != null)
                    {
                        writer.WriteLine("   <PartitionSet>");
                        writer.WriteLine("           <File>" + SecurityElement.Escape(metaFile.PartitionSet.FilePath) + "</File>");
                        writer.WriteLine("   </PartitionSet>");
                    }

                    // The Surfaces element is left out entirely when the list is empty, rather
                    // than written empty.
                    if (metaFile.WaxSurfaces.Count > 0)
                    {
                        writer.WriteLine("   <Surfaces>");
                        foreach (MetaSurface unit in metaFile.WaxSurfaces)
                        {
                            writer.WriteLine("       <Surface>");
                            writer.WriteLine("           <ToothNumber>" + unit.ToothNumber.ToString() + "</ToothNumber>");
                            // The File element is omitted when empty, so ReadMetaFile has to check
                            // each child's name for surfaces.
                            if (string.IsNullOrEmpty(unit.FilePath) == false)
                            {
                                writer.WriteLine("           <File>" + SecurityElement.Escape(unit.FilePath) + "</File>");
                            }
                            // Lock is written as "True" or "False", which Convert.ToBoolean in
                            // ReadMetaFile reads back.
                            writer.WriteLine("           <Lock>" + unit.Lock.ToString() + "</Lock>");
                            writer.WriteLine("       </Surface>");
                        }
                        writer.WriteLine("   </Surfaces>");
                    }
                }
                else
                {
                    // A RIB meta file holds only this one element, so ReadMetaFile returns it with
                    // all lists as the constructor left them.
                    writer.WriteLine("   <RIB>");
                    writer.WriteLine("       <File>" + SecurityElement.Escape(metaFile.RIB.FilePath) + "</File>");
                    writer.WriteLine("   </RIB>");
                }               

                writer.WriteLine("</MetaData>");                
                writer.Flush();
                // Flush and Close here release the file on success; the catch closes it only on
                // failure.
                writer.Close();
            }
            catch (Exception e)
            {
                // A file left half written by a failure is not removed; filePath keeps whatever
                // had been written before the exception.
                if (writer != null)
                {
                    writer.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// Reads every section a meta file may hold, whatever layout wrote it; a section that is
        /// absent selects no nodes, so its list or field stays as the new MetaFile was constructed.
        /// </summary>
        public static MetaFile ReadMetaFile(String filePath)
        {
            MetaFile metaFile = null;

            metaFile = new MetaFile();
            XPathDocument doc;
            using (XmlReader reader = XmlReader.Create(filePath, CreateSafeReaderSettings()))
            {
                // The whole document is built into the XPathDocument before the reader is
                // disposed, so the navigator below works on memory only.
                doc = new XPathDocument(reader);
            }
            XPathNavigator nav = doc.CreateNavigator();

            // A file without a FileVersion element is not rejected; FileVersion then keeps the
            // MetaFile default.
            XPathNodeIterator itrFileVersion = nav.Select("/MetaData/FileVersion");
            // The version is checked before any list is read, so a newer file is rejected without
            // changes to the result.
            while (itrFileVersion.MoveNext())            
            {
                // Each FileVersion element is parsed and checked, so with a value of 2 and a
                // supported version of 1 the read stops here with invalidMetaFileVersion.
                metaFile.FileVersion = int.Parse(itrFileVersion.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                if (metaFile.FileVersion > c_MetaFileVersion)
                {
                    throw new GeneralException(eExceptionType.invalidMetaFileVersion);
                }
            }

            //Parsing Custom Abutments
            XPathNodeIterator itr = nav.Select("/MetaData/CustomWaxAbutments/CustomWaxAbutment");
            while (itr.MoveNext())
            {
                // Entries with no child elements are skipped and add nothing to the list.
                if (itr.Current.HasChildren)
                {
                    // Children are read by position, not by name: the order written by
                    // WriteMetaFile (tooth, file, offset, reduction, flag) must be kept.
                    itr.Current.MoveToFirstChild();
                    
                    MetaCustomAbutment unit = new MetaCustomAbutment();

                    //ToothNumber                        
                    unit.ToothNumber = int.Parse(itr.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                    itr.Current.MoveToNext();

                    //FilePath
                    unit.FilePath = itr.Current.Value;
                    itr.Current.MoveToNext();

                    //Vertical Offset
                    unit.VertiCalOffset = float.Parse(itr.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                    itr.Current.MoveToNext();

                    //Reduction Length
                    unit.ReductionLength = float.Parse(itr.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                    itr.Current.MoveToNext();

                    //Is SecML changed after redution
                    unit.IsSecMLChangedAfterReduction = Boolean.Parse(itr.Current.Value);

                    // The navigator has to return to the parent, otherwise the next MoveNext of
                    // the iterator starts from the wrong node.
                    itr.Current.MoveToParent();

                    metaFile.CustomAbutments.Add(unit);
                }
            }

            //Parsing Copings
            itr = nav.Select("/MetaData/Copings/Coping");
            // Copings are read by position as tooth number then file, the order WriteMetaFile
            // writes them.
            while (itr.MoveNext())
            {
                if (itr.Current.HasChildren)
                {
                    itr.Current.MoveToFirstChild();
                    MetaCoping unit = new MetaCoping();

                    //ToothNumber                        
                    unit.ToothNumber = int.Parse(itr.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                    itr.Current.MoveToNext();

                    //FilePath
                    unit.FilePath = itr.Current.Value;
                    // Returning to the parent lets the next MoveNext of the iterator move to the
                    // next Coping.
                    itr.Current.MoveToParent();

                    metaFile.Copings.Add(unit);
                }
            }

            //Parsing Pontics
            itr = nav.Select("/MetaData/Pontics/Pontic");
            while (itr.MoveNext())
            {
                if (itr.Current.HasChildren)
                {
                    itr.Current.MoveToFirstChild();
                    MetaPontic unit = new MetaPontic();

                    //ToothNumber                        
                    unit.ToothNumber = int.Parse(itr.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                    itr.Current.MoveToNext();

                    //FilePath
                    unit.FilePath = itr.Current.Value;
                    itr.Current.MoveToParent();

                    metaFile.Pontics.Add(unit);
                }
            }

            //Parsing Connectors
            itr = nav.Select("/MetaData/Connectors/Connector");
            // Connectors hold three children read by position: tooth A, tooth B, file.
            while (itr.MoveNext())
            {
                if (itr.Current.HasChildren)
                {
                    itr.Current.MoveToFirstChild();
                    MetaConnector  unit = new MetaConnector();
                    
                    //ToothNumber Positon 1                        
                    unit.ToothNumberA = int.Parse(itr.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                    itr.Current.MoveToNext();

					//ToothNumber Positon 2
                    unit.ToothNumberB = int.Parse(itr.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                    itr.Current.MoveToNext();

					//Filepath
					unit.FilePath = itr.Current.Value;
					itr.Current.MoveToParent();

                    metaFile.Connectors.Add(unit);
                }
            }

            //Parsing MarginLine
            itr = nav.Select("/MetaData/MarginLines/MarginLine");
            // A margin line has tooth and file, optionally followed by a Collar element; its
            // presence is found by trying to move past the file.
            while (itr.MoveNext())
            {
                if (itr.Current.HasChildren)
                {
                    itr.Current.MoveToFirstChild();
                    MetaMarginLine unit = new MetaMarginLine();
                    
                    //ToothNumber                        
                    unit.ToothNumber = int.Parse(itr.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                    itr.Current.MoveToNext();

                    //FilePath
                    unit.FilePath = itr.Current.Value;
                    
                    //Collar Height and Width
                    bool isCollarNode = itr.Current.MoveToNext();  
                    if(isCollarNode == false)
                    {
                        // These values stand for a missing collar; the navigator is still on the
                        // File node, so it is moved back to the parent before the entry is added.
                        unit.CollarInfo = new CollarMetaData(-1, -1, 0, 0);
                        itr.Current.MoveToParent();
                        metaFile.MarginLines.Add(unit); 
                        continue;
                    }

                    // For the text "3,7" this gives the parts "3" and "7".
                    String[] nodes = itr.Current.Value.Split(',');

                    // A collar written without attributes falls back to 0.5 for both height and
                    // width.
                    float height = 0.5f, width = 0.5f;
                    if (itr.Current.HasAttributes)
                    {
                        // Once the Collar element has any attribute both must be present, since a
                        // missing attribute yields an empty string that Convert.ToSingle cannot
                        // parse.
                        height = Convert.ToSingle(itr.Current.GetAttribute("Height", itr.Current.NamespaceURI), CultureInfo.CreateSpecificCulture("en"));
                        width = Convert.ToSingle(itr.Current.GetAttribute("Width", itr.Current.NamespaceURI), CultureInfo.CreateSpecificCulture("en"));
                    }

                    // The collar text must hold two integers separated by a comma, for example
                    // "3,7"; fewer parts throw here.
                    unit.CollarInfo = new CollarMetaData(int.Parse(nodes[0], CultureInfo.CreateSpecificCulture("en")), int.Parse(nodes[1], CultureInfo.CreateSpecificCulture("en")),
                        height, width);

                    itr.Current.MoveToParent();

                    metaFile.MarginLines.Add(unit);
                }
            }

            //Parsing PartitionSet
            itr = nav.Select("/MetaData/PartitionSet");
            while (itr.MoveNext())
            {
                // Only the last PartitionSet element is kept; its Value joins the text of all its
                // children.
                metaFile.PartitionSet = new MetaPartitionSet(itr.Current.Value);
            }

            //Parsing Surfaces
            itr = nav.Select("/MetaData/Surfaces/Surface");
            // Surfaces are the one section read by child name instead of position, because
            // WriteMetaFile leaves out an empty File element.
            while (itr.MoveNext())
            {
                if (itr.Current.HasChildren)
                {
                    itr.Current.MoveToFirstChild();
                    MetaSurface unit = new MetaSurface();

                    //ToothNumber
                    if (itr.Current.Name.Equals("ToothNumber"))
                    {
                        unit.ToothNumber = int.Parse(itr.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                    }

                    itr.Current.MoveToNext();

                    //FilePath
                    if (itr.Current.Name.Equals("File"))
                    {
                        unit.FilePath = itr.Current.Value;
                    }

                    // Without a File child the children are ToothNumber then Lock: the first move
                    // lands on Lock, the File check fails, this move finds no next sibling and
                    // stays on Lock, so Lock is still read.
                    itr.Current.MoveToNext();
                    if (itr.Current.Name.Equals("Lock"))
                    {
                        // Convert.ToBoolean reads "True" or "False" as written by WriteMetaFile.
                        unit.Lock = Convert.ToBoolean(itr.Current.Value, CultureInfo.CreateSpecificCulture("en"));
                    }

                    itr.Current.MoveToParent();
                    metaFile.WaxSurfaces.Add(unit);
                }
            }

            //Parsing RIB
            itr = nav.Select("/MetaData/RIB");
            // The RIB file is the value of the element's first child, whatever that child is
            // named.
            while (itr.MoveNext())
            {
                if (itr.Current.HasChildren)
                {
                    itr.Current.MoveToFirstChild();
                    MetaRIB unit = new MetaRIB();
                    //FilePath
                    unit.FilePath = itr.Current.Value;
                    itr.Current.MoveToParent();
                    // If several RIB elements exist the last one wins.
                    metaFile.RIB = unit;
                }
            }

            // The returned object is always new; sections missing from the file leave their
            // defaults.
            return metaFile;
        }

        /// <summary>
        /// Reads settings from the options file in the application folder into a new
        /// InciseOptionsFile, keeping the loaded XML on it as well.
        /// </summary>
        public static InciseOptionsFile ReadInciseOptionsFile()
        {
            // Stays null when no options file exists, which is the value returned in that case.
            InciseOptionsFile returnFile = null;
            
            // The options file lives beside the application, not in the job's data directory.
            String inciseOpstionsFilePath = AppDomain.CurrentDomain.BaseDirectory + "InciseOptions.xml";
            try
            {
                // When no options file exists the result is null, so callers must handle null.
                if (File.Exists(inciseOpstionsFilePath))
                {
                    returnFile = new InciseOptionsFile();
                    // The loaded root is stored on the result before any value is read, so it is
                    // kept even if a later value fails.
                    returnFile.InciseOptionsXML = LoadXmlElement(inciseOpstionsFilePath);
                    // Every First() here throws when a section or value is missing, which sends
                    // the whole file to the catch below.
                    IEnumerable<XElement> ele = returnFile.InciseOptionsXML.Elements().Where(row => row.Name == "FullwaxupHighlightcolour");
                    // The three colour parts are read as integers with no range check here.
                    returnFile.RedColor = Convert.ToInt32(ele.First().Elements(XName.Get("Red")).First().Value, CultureInfo.CreateSpecificCulture("en"));
                    returnFile.GreenColor = Convert.ToInt32(ele.First().Elements(XName.Get("Green")).First().Value, CultureInfo.CreateSpecificCulture("en"));
                    returnFile.BlueColor = Convert.ToInt32(ele.First().Elements(XName.Get("Blue")).First().Value, CultureInfo.CreateSpecificCulture("en"));

                    ele = returnFile.InciseOptionsXML.Elements().Where(row => row.Name == "AutoLocalThickening");
                    returnFile.AutoLocalThickeningValue = Convert.ToBoolean(ele.First().Elements(XName.Get("Value")).First().Value, CultureInfo.CreateSpecificCulture("en"));
                    returnFile.ExtraThickness = Convert.ToSingle(ele.First().Elements(XName.Get("extra_thickness")).First().Value, CultureInfo.CreateSpecificCulture("en"));
                    returnFile.MarginIncludeDistance = Convert.ToSingle(ele.First().Elements(XName.Get("margin_include_dist")).First().Value, CultureInfo.CreateSpecificCulture("en"));
                    returnFile.SmoothDistance = Convert.ToSingle(ele.First().Elements(XName.Get("smooth_dist")).First().Value, CultureInfo.CreateSpecificCulture("en"));
                    returnFile.BaloonIncludeDistance = Convert.ToSingle(ele.First().Elements(XName.Get("balloon_include_dist")).First().Value, CultureInfo.CreateSpecificCulture("en"));

                    ele = returnFile.InciseOptionsXML.Elements().Where(row => row.Name == "DialView");
                    returnFile.IsDialViewVisible = Convert.ToBoolean(ele.First().Elements(XName.Get("Visible")).First().Value, CultureInfo.CreateSpecificCulture("en"));

                    ele = returnFile.InciseOptionsXML.Elements().Where(row => row.Name == "CutomWaxAbutmentOptions");
                    returnFile.VerticalOffsetDistance = Convert.ToSingle(ele.First().Elements(XName.Get("VerticalOffset")).First().Value, CultureInfo.CreateSpecificCulture("en"));

                    ele = returnFile.InciseOptionsXML.Elements().Where(row => row.Name == "MarginThickness");
                    returnFile.MarginThickness = Convert.ToSingle(ele.First().Elements(XName.Get("Value")).First().Value, CultureInfo.CreateSpecificCulture("en"));

                    ele = returnFile.InciseOptionsXML.Elements().Where(row => row.Name == "NumOfSubDivisionsForCollar");
                    returnFile.NumOfSubDivisionsForCollar = Convert.ToInt32(ele.First().Elements(XName.Get("Value")).First().Value, CultureInfo.CreateSpecificCulture("en"));
                   
                    // XPathSelectElement returns null for a missing path, so reading Value below
                    // throws and also lands in the catch.
                    XElement toolComPreference = returnFile.InciseOptionsXML.XPathSelectElement("./MarginToolCompensation/Value");
                    returnFile.ToolCompensationPreference = Convert.ToBoolean(toolComPreference.Value, CultureInfo.CreateSpecificCulture("en"));

                    XElement excludeDist = returnFile.InciseOptionsXML.XPathSelectElement("./MarginToolCompensation/ExclusionDist");
                    returnFile.ToolCompensationLength = Convert.ToSingle(excludeDist.Value, CultureInfo.CreateSpecificCulture("en"));

                    XElement smoothCollar = returnFile.InciseOptionsXML.XPathSelectElement("./EmergenceProfile/Value");
                    returnFile.CollarSmoothingParameters.IsActive = Convert.ToBoolean(smoothCollar.Value, CultureInfo.CreateSpecificCulture("en"));

                    XElement iters = returnFile.InciseOptionsXML.XPathSelectElement("./EmergenceProfile/NoOfIters");
                    returnFile.CollarSmoothingParameters.Iterations = Convert.ToInt32(iters.Value, CultureInfo.CreateSpecificCulture("en"));

                    XElement exp = returnFile.InciseOptionsXML.XPathSelectElement("./EmergenceProfile/NoOfExp");
                    returnFile.CollarSmoothingParameters.Expansion = Convert.ToInt32(exp.Value, CultureInfo.CreateSpecificCulture("en"));

                    XElement expDepth = returnFile.InciseOptionsXML.XPathSelectElement("./EmergenceProfile/ExpDepth");
                    returnFile.CollarSmoothingParameters.ExpansionDepth = Convert.ToInt32(expDepth.Value, CultureInfo.CreateSpecificCulture("en"));
                    
                   
                }
            }
            catch
            {
                // After a failure the object created above is returned with the values read so
                // far, and the file is renamed with a "-Corrupt" suffix, so the next call finds no
                // options file and returns null.
                APILogger.Log("An exception occurred while reading a file InciseOptions.xml.");
                File.Move(inciseOpstionsFilePath, inciseOpstionsFilePath + "-Corrupt");
            }

            return returnFile;
        }

        /// <summary>
        /// Writes back the tool compensation, auto local thickening and emergence profile settings;
        /// when no options file exists, for example after ReadInciseOptionsFile renamed it, nothing
        /// is written and nothing is created.
        /// </summary>
        public static void WriteInciseOptionsFile(InciseOptionsFile inciseOptions)
        {
            String inciseOpstionsFilePath = AppDomain.CurrentDomain.BaseDirectory + "InciseOptions.xml";
            try
            {
                if (File.Exists(inciseOpstionsFilePath))
                {
                    // Only three settings are written back, and only when their elements already
                    // exist; the rest of the file is saved unchanged.
                    XElement optionFile = LoadXmlElement(inciseOpstionsFilePath);

                    XElement toolComPreference = optionFile.XPathSelectElement("./MarginToolCompensation/Value");
                    if (toolComPreference != null)
                    {
                        // Booleans are written as "True" or "False", which Convert.ToBoolean in
                        // ReadInciseOptionsFile reads back.
                        toolComPreference.SetValue(inciseOptions.ToolCompensationPreference.ToString(CultureInfo.CreateSpecificCulture("en")));
                    }

                    XElement autoLocalThickEnable = optionFile.XPathSelectElement("./AutoLocalThickening/Value");
                    if (autoLocalThickEnable != null)
                    {
                        autoLocalThickEnable.SetValue(inciseOptions.AutoLocalThickeningValue.ToString(CultureInfo.CreateSpecificCulture("en")));
                    }

                    XElement smoothCollar = optionFile.XPathSelectElement("./EmergenceProfile/Value");
                    if (smoothCollar != null)
                    {
                        smoothCollar.SetValue(inciseOptions.CollarSmoothingParameters.IsActive.ToString(CultureInfo.CreateSpecificCulture("en")));
                    }

                    // The file is saved in place over the original, with no temporary copy.
                    optionFile.Save(inciseOpstionsFilePath);
                }
            }
            catch
            {
                // A failed write leaves the options file as it was and is the caller's to report.
                APILogger.Log("An exception occurred while writing to InciseOptions.xml.");
                // The bare throw passes the original exception on with its stack trace.
                throw;
            }
            
     
        }

        /// <summary>
        /// Sets FileType from the root's first Type element; in both readers this runs before
        /// ParseSurfaces, which may replace the result.
        /// </summary>
        private static void ParseFrameworkType(ref XElement dataSetXML, ref InciseFile returnFile)
        {
            IEnumerable<XElement> ele = dataSetXML.Elements().Where(row => row.Name == "Type");
            if (ele.Count() > 0)
            {
                // Elements were filtered by the name "Type", so this outer switch always takes the
                // "Type" branch.
                switch (ele.First().Name.ToString())
                {
                    case "Type":
                        {
                            // For example "SinglePieceAbutment" gives CustomWaxAbutmentFile, while
                            // any unlisted value gives DentalFrameworkFile, which in the RIB
                            // reader replaces the starting RIB type until ParseSurfaces sets it
                            // again.
                            switch(ele.First().Value)
                            {
                                case "SinglePieceAbutment":
                                case "CustomAbutment":
                                    returnFile.FileType = eInciseFileType.CustomWaxAbutmentFile;
                                    break;
                                case "CustomCADAbutment":
                                    returnFile.FileType = eInciseFileType.CustomCADAbutmentFile;
                                    break;
                                case "ImplantBridge":
                                    returnFile.FileType = eInciseFileType.RIBFrameworkFile;
                                    break;
                                default:
                                    returnFile.FileType = eInciseFileType.DentalFrameworkFile;
                                    break;
                            }
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Sets DataDirectory, its status and the output directory from the file's own folder and
        /// the root's first DataDirectory element; DataDirectory is never taken from the element.
        /// </summary>
        private static void ParseDataDirectory(ref XElement dataSetXML, ref InciseFile returnFile, String path)
        {
            IEnumerable<XElement> ele = dataSetXML.Elements().Where(row => row.Name == "DataDirectory");
            if (ele.Count() > 0)
            {
                // DataDirectory is always the folder of the file that was read; the element only
                // sets the status and the output directory.
                returnFile.DataDirectory = Path.GetDirectoryName(path);
                // The comparison is exact and case-sensitive: for a file in "C:\\Jobs\\A", the
                // value "C:\\Jobs\\A" is Valid, while "C:\\Jobs\\A\\" or "c:\\jobs\\a" is InValid
                // and becomes the output directory.
                if (Path.GetDirectoryName(path) == ele.First().Value)
                {
                    returnFile.DataDirectoryStatus = eDataDirectoryStatus.Valid;
                    returnFile.OutputDataDirectory = returnFile.DataDirectory;
                }
                else if (ele.First().Value == String.Empty)
                {
                    returnFile.DataDirectoryStatus = eDataDirectoryStatus.Null;
                    returnFile.OutputDataDirectory = returnFile.DataDirectory;
                }
                else
                {
                    // A differing directory in the file is kept as the output directory while
                    // reading still uses the file's own folder.
                    returnFile.DataDirectoryStatus = eDataDirectoryStatus.InValid;
                    returnFile.OutputDataDirectory = ele.First().Value;
                }
            }
            else
            {
                returnFile.DataDirectoryStatus = eDataDirectoryStatus.Null;
                // Without the element both directories are the file's folder and the status is
                // Null, the same result as an empty element.
                returnFile.OutputDataDirectory = returnFile.DataDirectory = Path.GetDirectoryName(path);
            }
        }

        /// <summary>
        /// Sets SaveFilePath from the root's first ReturnFile element, combined with DataDirectory
        /// and checked to stay inside it; without the element SaveFilePath is left unchanged.
        /// </summary>
        private static void ParseSaveFilePath(ref XElement dataSetXML, ref InciseFile returnFile)
        {
            IEnumerable<XElement> ele = dataSetXML.Elements().Where(row => row.Name == "ReturnFile");
            if (ele.Count() > 0)
            {
                returnFile.SaveFilePath = CombineWithDataDirectory(returnFile.DataDirectory, ele.First().Value);
            }
        }

        /// <summary>
        /// Stores the text of the first PrescriptionReference element as is; without one the field
        /// is left unchanged.
        /// </summary>
        private static void ParsePrescriptionReference(ref XElement dataSetXML, ref InciseFile returnFile)
        {
            IEnumerable<XElement> ele = dataSetXML.Elements().Where(row => row.Name == "PrescriptionReference");
            if (ele.Count() > 0)
            {
                returnFile.PrescriptionReference = ele.First().Value;
            }
        }

        /// <summary>
        /// Stores the text of the first FrameworkReference element as is; without one the field is
        /// left unchanged.
        /// </summary>
        private static void ParseFrameworkReference(ref XElement dataSetXML, ref InciseFile returnFile)
        {
            IEnumerable<XElement> ele = dataSetXML.Elements().Where(row => row.Name == "FrameworkReference");
            if (ele.Count() > 0)
            {
                returnFile.FrameworkReference = ele.First().Value;
            }
        }

        private static void ParseAutoLocalThickening(ref XElement dataSetXML, ref InciseFile returnFile)
        {           
        }

        /// <summary>
        /// Adds one Surface to the file for each child of the first Surfaces element, whatever that
        /// child is named, reading its type from Type or SurfaceType and its file from SurfaceFile;
        /// other children are ignored.
        /// </summary>
        private static void ParseSurfaces(ref XElement dataSetXML, ref InciseFile returnFile)
        {
            IEnumerable<XElement> ele = dataSetXML.Elements().Where(row => row.Name == "Surfaces");
            if (ele.Count() > 0 && ele.First().HasElements)
            {
                foreach (XElement child in ele.First().Elements())
                {
                    Surface surface = new Surface();
                    foreach (XElement elem in child.Elements())
                    {
                        switch (elem.Name.ToString())
                        {
                            case "Type":
                            case "SurfaceType":
                                // An unknown type name throws here, though the ReadFile pre-scan
                                // has already parsed every surface's first Type child.
                                surface.SurfaceType = ParseSurfaceType(elem.Value);
                                // A wax bridge or implant bridge surface sets FileType; any other
                                // surface keeps the type set by the Type element or an earlier
                                // surface.
                                switch (elem.Value)
                                {
                                    case "WaxBridge":
                                        returnFile.FileType = eInciseFileType.FullWaxFrameworkFile;
                                        break;
                                    case "WaxImplantBridge":
                                        returnFile.FileType = eInciseFileType.RIBFrameworkFile;
                                        break;
                                    default:
                                        break;
                                }
                                 
                                break;
                            case "SurfaceFile":
                                // Surface files are combined with DataDirectory and rejected if
                                // they resolve outside it.
                                surface.SurfaceFilePath = CombineWithDataDirectory(returnFile.DataDirectory, elem.Value);
                                break;
                        }
                    }
                    // A surface with no type or file child is still added, keeping the Surface
                    // defaults.
                    returnFile.Surfaces.Add(surface);
                }
            }
        }      

        /// <summary>
        /// Adds one Unit for each child of the first Units element, filling fields by element name;
        /// unknown names are ignored and a repeated name overwrites the earlier value.
        /// </summary>
        private static void ParseUnits(ref XElement dataSetXML, ref InciseFile returnFile)
        {
            IEnumerable<XElement> ele = dataSetXML.Elements().Where(row => row.Name == "Units");
            if (ele.Count() > 0 && ele.First().HasElements)
            {
                // Built once for the whole loop, so every number below is parsed with a decimal
                // point, for example "0.05".
                IFormatProvider numberFormat = CultureInfo.CreateSpecificCulture("en");
                foreach (XElement child in ele.First().Elements())
                {
                    Unit unit = new Unit();
                    // Type has to come before File, since CreateFilePath decides from the type.
                    foreach (XElement elem in child.Elements())
                    {
                        switch (elem.Name.ToString())
                        {
                            case "ToothNumber":
                                // int.Parse throws on text such as "14a", which ends the whole
                                // read.
                                unit.ToothNumber = int.Parse(elem.Value, numberFormat);
                                break;
                            case "Type":
                            case "UnitType":
                                unit.Type = ParseUnitType(elem.Value);
                                break;
                            case "Surfaces":
                                // Unit surfaces are parsed like the top-level ones but do not
                                // change the file's FileType.
                                foreach (XElement surfaceElem in elem.Elements())
                                {
                                    Surface surface = new Surface();
                                    foreach (XElement surfaceChild in surfaceElem.Elements())
                                    {
                                        switch (surfaceChild.Name.ToString())
                                        {
                                            case "Type":
                                            case "SurfaceType":
                                                surface.SurfaceType = ParseSurfaceType(surfaceChild.Value);
                                                break;
                                            case "SurfaceFile":
                                                surface.SurfaceFilePath = CombineWithDataDirectory(returnFile.DataDirectory, surfaceChild.Value);
                                                break;
                                        }
                                    }
                                    unit.Surfaces.Add(surface);
                                }
                                break;
                            case "CementSpacing":
                                // Convert.ToSingle with the "en" culture reads "0.05" as 0.05,
                                // while "0,05" is not read as that value.
                                unit.CementSpacing = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "ContactDistance":
                                unit.ContactDistance = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "MarginCementSpace":
                                unit.MarginCementSpace = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "WallThickness":
                                unit.WallThickness = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "BaseThickness":
                                unit.BaseThickness = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "AccessHoleDiameter":
                                unit.AccessHoleDiameter = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "PinLocationX":
                                unit.PinLocationX = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "PinLocationY":
                                unit.PinLocationY = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "PinLocationZ":
                                unit.PinLocationZ = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "PinDirectionI":
                                unit.PinDirectionI = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "PinDirectionJ":
                                unit.PinDirectionJ = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "PinDirectionK":
                                unit.PinDirectionK = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "VerticalOffset":
                                unit.VerticalOffset = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "PlatformOffset":
                                unit.PlatformOffset = Convert.ToSingle(elem.Value, numberFormat);
                                break;
                            case "File":
                                // The unit's type must already be set, so a File element before
                                // Type gives an empty path.
                                unit.FilePath = CreateFilePath(unit, elem);
                                break;
                        }
                    }
                    returnFile.Units.Add(unit);
                }
            }
        }

        /// <summary>
        /// Splits the children of the first Neighbours element into neighbours and the bite index;
        /// children with no elements of their own are skipped.
        /// </summary>
        private static void ParseNeighbours(ref XElement dataSetXML, ref InciseFile returnFile)
        {
            IEnumerable<XElement> ele = dataSetXML.Elements().Where(row => row.Name == "Neighbours");
            if (ele.Count() > 0 && ele.First().HasElements)
            {
                foreach (XElement child in ele.First().Elements())
                {
                    if (child.HasElements)
                    {
                        Neighbour neighbour = new Neighbour();
                        foreach (XElement elem in child.Elements())
                        {
                            switch (elem.Name.ToString())
                            {
                                case "ToothNumber":
                                    // Tooth numbers are parsed with the "en" culture and throw on
                                    // non-numeric text.
                                    neighbour.ToothNumber = int.Parse(elem.Value, CultureInfo.CreateSpecificCulture("en"));
                                    break;
                                case "SurfaceFile":
                                    // Neighbour surfaces get the same directory check as every
                                    // other surface file.
                                    neighbour.SurfaceFilePath = CombineWithDataDirectory(returnFile.DataDirectory, elem.Value);
                                    break;
                            }
                        }
                        // A neighbour with tooth number 0, including one with no ToothNumber
                        // element, is taken as the bite index rather than a neighbour; a later one
                        // replaces an earlier one.
                        if (neighbour.ToothNumber == 0)
                        {
                            returnFile.BiteIndex = neighbour;
                        }
                        else
                        {
                            returnFile.Neighbours.Add(neighbour);
                        }
                    }
                }
            }
        }
       
        /// <summary>
        /// Reads the tool diameter and the billet shrinkage factor from the first
        /// ManufacturingParameters element; without it both fields are left unchanged.
        /// </summary>
        private static void ParseManufacturingParams(ref XElement dataSetXML, ref InciseFile returnFile)
        {
            IEnumerable<XElement> ele = dataSetXML.Elements().Where(row => row.Name == "ManufacturingParameters");
            if (ele.Count() > 0 && ele.First().HasElements)
            {
                foreach (XElement child in ele.First().Elements())
                {
                    switch (child.Name.ToString())
                    { 
                        case "ToolDiameter":
                            // Only a direct ToolDiameter child is read; other children apart from
                            // Billet are ignored.
                            returnFile.ToolDiameter = Convert.ToSingle(child.Value, CultureInfo.CreateSpecificCulture("en"));
                            break;

                        case "Billet":
                            if (child.HasElements)
                            {
                                foreach (XElement bilChild in child.Elements())
                                {
                                    // Only the shrinkage factor is read from the billet; the other
                                    // billet values are accepted and ignored.
                                    switch (bilChild.Name.ToString())
                                    {
                                        case "Diameter":
                                            break;
                                        case "Width":
                                            break;
                                        case "Height":
                                            break;
                                        case "Depth":
                                            break;
                                        case "Material":
                                            break;
                                        case "ShrinkageFactor":
                                            // With several ShrinkageFactor elements the last one
                                            // wins.
                                            returnFile.ShrinkageFactor = Convert.ToSingle(bilChild.Value, CultureInfo.CreateSpecificCulture("en"));
                                            break;
                                    }
                                }
                            }
                            break;

                    }
                    
                }
            }
        }

        /// <summary>
        /// Builds a unit's file path from its File element; unlike surface paths, the result is not
        /// combined with the data directory or checked against it.
        /// </summary>
        private static string CreateFilePath(Unit tempUnit, XElement e)
        {
            string path = string.Empty;

            // Only abutment-like and model pin units get a file path, built as the element text
            // plus ".rbf"; all others get an empty string.
            if (tempUnit.Type == eUnitType.CustomCADAbutment || tempUnit.Type == eUnitType.CustomWaxAbutment
                || tempUnit.Type == eUnitType.ImplantModelPin || tempUnit.Type == eUnitType.ImplantBridgeAbutment)
            {
                // For example a CustomWaxAbutment unit with File text "Abut_21" gets
                // "Abut_21.rbf", while a Coping with the same text gets an empty string.
                path = e.Value + ".rbf";
            }

            return path;
        }
    }
}
