/*
 * Builds one shared Settings object whose decimation percentages come from an XML document
 * embedded in this assembly. FetchSettingsFromXML creates it on the first call and returns that
 * same instance afterwards, so the InciseFile passed on later calls is ignored. The private
 * constructor creates a Decimation, then LoadDecimationSettings overwrites each factor whose
 * element appears in the resource. A factor with no element keeps the starting value the new
 * Decimation gave it.
 */
using System;
using System.Xml;
using System.Xml.Linq;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.IO;

namespace DordeVio.Model
{
    public class Settings
    {
        private Decimation m_decimationSettings;

        private static Settings m_SingleTon;

        private Settings(InciseFile inciseFile)
        {
            m_decimationSettings = new Decimation();

            LoadDecimationSettings(ref inciseFile);
        }

        public Decimation DecimationSettings
        {
            get { return m_decimationSettings; }
            set { m_decimationSettings = value; }
        }
        /// <summary>
        /// If the constructor throws, for example on a malformed Percentage value, m_SingleTon
        /// stays null and the next call tries to build the settings again.
        /// </summary>
        public static Settings FetchSettingsFromXML(InciseFile inciseFile)
        {
            if (m_SingleTon == null)
            {
                m_SingleTon = new Settings(inciseFile);
            }

            return m_SingleTon;
        }

        private void LoadDecimationSettings(ref InciseFile inciseFile)
        {
            int CopingCount = 0;
            for (int i = 0; i < inciseFile.Units.Count(); i++)
            {
				if (DordeVio.Model.eUnitType.Pontic != inciseFile.Units[i].Type &&
					DordeVio.Model.eUnitType.WaxupPontic != inciseFile.Units[i].Type)
					CopingCount++;

                if(DordeVio.Model.eUnitType.WaxupCoping == inciseFile.Units[i].Type ||
                    DordeVio.Model.eUnitType.ImplantLinkAbutment == inciseFile.Units[i].Type)
                    CopingCount++;
            }

           // The name must match the embedded resource's namespace-qualified name. When no such
           // resource exists the stream is null and every factor keeps its initial value.
           System.IO.Stream xmlFile = Assembly.GetAssembly(this.GetType()).GetManifestResourceStream("DordeVio.Model.Settings.xml");
			if (xmlFile != null)
			{
				StreamReader txtReader = new StreamReader(xmlFile);
				XmlReader reader = new XmlTextReader(txtReader);
				XElement root = XElement.Load(reader);
				// XElement.Load has already read the whole document into memory, so the reader can
				// be closed before the elements are walked.
				txtReader.Close();
				// Only the first top-level Decimation element is used; any later ones are ignored.
				var decimationSettings = root.Elements().Where(row => { return (row.Name == "Decimation"); });

				if(decimationSettings.Count() > 0 && decimationSettings.First().HasElements == true)
				{

					foreach (var decimationThresHold in decimationSettings.First().Elements())
					{
						if (decimationThresHold.HasElements == true)
						{
							// Each child is matched by element name to one factor, and any name
							// not listed falls to default and is skipped. Example:
							// <Ridge><Percentage>40</Percentage></Ridge> sets RidgeDecFactor to
							// 40.
							switch (decimationThresHold.Name.ToString())
							{
								case "Preparation":
									{
										if (decimationThresHold.HasElements == true && m_decimationSettings != null)
										{
											// The "en" culture makes the number read the same
											// under any machine locale. A missing Percentage child
											// throws NullReferenceException, and non-integer text
											// such as "40.5" throws FormatException; both escape
											// the constructor.
											m_decimationSettings.PrepDecFactor = int.Parse(decimationThresHold.Element("Percentage").Value, System.Globalization.CultureInfo.CreateSpecificCulture("en"));
										}
										break;
									}
								case "Ridge":
									{
										if (decimationThresHold.HasElements == true && m_decimationSettings != null)
										{
											m_decimationSettings.RidgeDecFactor = int.Parse(decimationThresHold.Element("Percentage").Value, System.Globalization.CultureInfo.CreateSpecificCulture("en"));
										}
										break;
									}
								case "BiteIndex":
									{
										if (decimationThresHold.HasElements == true && m_decimationSettings != null)
										{
											m_decimationSettings.BiteIndxDecFactor = int.Parse(decimationThresHold.Element("Percentage").Value, System.Globalization.CultureInfo.CreateSpecificCulture("en"));
										}
										break;
									}
								case "Neighbors":
									{
										if (decimationThresHold.HasElements == true && m_decimationSettings != null)
										{
											m_decimationSettings.NbrDecFactor = int.Parse(decimationThresHold.Element("Percentage").Value, System.Globalization.CultureInfo.CreateSpecificCulture("en"));
										}
										break;
									}
								case "WaxPreparation":
									{
										if (decimationThresHold.HasElements == true && m_decimationSettings != null)
										{
											m_decimationSettings.WaxPrepDecFactor = int.Parse(decimationThresHold.Element("Percentage").Value, System.Globalization.CultureInfo.CreateSpecificCulture("en"));
										}
										break;
									}
								case "PonticTop":
									{
										if (decimationThresHold.HasElements == true && m_decimationSettings != null)
										{
											m_decimationSettings.PonticTopDecFactor = int.Parse(decimationThresHold.Element("Percentage").Value, System.Globalization.CultureInfo.CreateSpecificCulture("en"));
										}
										break;
									}
								case "FullWaxup":
									{
										if (decimationThresHold.HasElements == true && m_decimationSettings != null)
										{
											m_decimationSettings.FullWaxDecFactor = int.Parse(decimationThresHold.Element("Percentage").Value, System.Globalization.CultureInfo.CreateSpecificCulture("en"));
										}
										break;
									}
								case "RIBFramework":
									{
										if (decimationThresHold.HasElements == true && m_decimationSettings != null)
										{
											m_decimationSettings.RIBDecFactor = int.Parse(decimationThresHold.Element("Percentage").Value, System.Globalization.CultureInfo.CreateSpecificCulture("en"));
										}
										break;
									}
								default: { break; }
							}
						}
					}
				}
			}
        }
    }
}
