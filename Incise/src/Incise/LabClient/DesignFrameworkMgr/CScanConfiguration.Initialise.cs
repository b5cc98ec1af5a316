using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace Incise.LabClient.DesignFrameworkMgr
{
	public partial class CScanConfiguration
	{
		/// <summary>
		/// The overrides file beside the program's assemblies. It has this class's own shape: a
		/// Configuration root holding ScanUnitType elements, each with the Setting elements that
		/// replace or add to that device's defaults.
		/// </summary>
		private const string	OVERRIDES_FILE_NAME	= "ScanConfiguration.xml";

		/// <summary>
		/// Builds the shared configuration from the defaults of every device, then merges the
		/// overrides file over them when there is one.
		/// </summary>
		private static void InitialiseInstance()
		{
			CScanConfiguration	gcpConfiguration	= new CScanConfiguration();
			gcpConfiguration.m_gcpSettings			= new List<SScanUnitType>();
			gcpConfiguration.AddDefaultOverrides();

			string	cpOverridesPath	= Path.Combine(Path.GetDirectoryName(typeof(CScanConfiguration).Assembly.Location), OVERRIDES_FILE_NAME);
			if (File.Exists(cpOverridesPath))
			{
				CScanConfiguration	gcpOverrides;
				XmlSerializer		gcpSerializer	= new XmlSerializer(typeof(CScanConfiguration));
				using (FileStream gcpStream = File.OpenRead(cpOverridesPath))
				{
					gcpOverrides = (CScanConfiguration)gcpSerializer.Deserialize(gcpStream);
				}

				foreach (SScanUnitType gcpScanUnitType in gcpOverrides.ScanUnitTypes)
				{
					gcpConfiguration.AddScanUnitOverrides(gcpScanUnitType);
				}
			}

			s_gcpInstance = gcpConfiguration;
		}
	}
}
