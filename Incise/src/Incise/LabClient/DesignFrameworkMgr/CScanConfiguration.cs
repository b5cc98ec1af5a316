/*
 * Keeps a list of scan unit entries, each a scan unit type name with its own list of name/value
 * settings, and is read from and written to XML under a "Configuration" root. Callers reach a
 * single shared instance through GetInstance, which creates it on first use through
 * InitialiseInstance. AddDefaultOverrides seeds the list with built-in entries.
 * AddScanUnitOverrides merges an incoming entry into the list by name, and AddSettingToScanUnit
 * replaces or appends its settings one at a time. Both methods write into m_gcpSettings, so that
 * list must already exist when either is called.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using Incise.LabClient.Common.Drs;


namespace Incise.LabClient.DesignFrameworkMgr
{
	[XmlRoot("Configuration")]
	public partial class CScanConfiguration
	{
		/// <summary>
		/// Shared instance that GetInstance returns. It stays null until the first call to
		/// GetInstance.
		/// </summary>
		private static CScanConfiguration	s_gcpInstance	= null;
		/// <summary>
		/// Backing list for ScanUnitTypes. Entries are matched by their Name string, and the merge
		/// helpers add to it in place.
		/// </summary>
		private List<SScanUnitType>			m_gcpSettings;

		/// <summary>
		/// Creates the instance only while the static field is null, so every later call returns
		/// the same object.
		/// </summary>
		public static CScanConfiguration GetInstance()
		{
			if (object.ReferenceEquals(null, s_gcpInstance))
			{
				InitialiseInstance();
			}

			return s_gcpInstance;
		}

		/// <summary>
		/// Because there is no XmlArray wrapper, each entry is serialised as a sibling
		/// &lt;ScanUnitType&gt; element directly under &lt;Configuration&gt;.
		/// </summary>
		[XmlElement("ScanUnitType")]
		public List<SScanUnitType> ScanUnitTypes
		{
			get
			{
				return m_gcpSettings;
			}
			set
			{
				m_gcpSettings = value;
			}
		}

		/// <summary>
		/// Appends entries to m_gcpSettings without looking for existing names, so it relies on the
		/// list having been created first. Several entries share the same SSetting objects.
		/// </summary>
		private void AddDefaultOverrides()
		{
			// A single StylusIndex "1" object is added to most entries below. Changing its Value
			// after this method runs would change it for every unit that holds it.
			SSetting	scanTypePart	= new SSetting();
			scanTypePart.Name			= "StylusIndex";
			scanTypePart.Value			= Convert.ToString(1);

			// Default Overrides
			{
				SSetting	scanType						= new SSetting();
				scanType.Name								= "ScanType";
				// The cast to Int32 stores the enum's numeric value as decimal text. The unit
				// Names below store the enum member name instead, for example "ESUT_Touch".
				scanType.Value								= Convert.ToString((Int32)SScanType.EST_ClosedLine);

				SSetting	scanType_WaveboardLoop			= new SSetting();
				scanType_WaveboardLoop.Name					= "ScanType";
				scanType_WaveboardLoop.Value				= Convert.ToString((Int32)SScanType.EST_WaveboardLoop);

				SSetting	scanType_RedWaveboardLoop		= new SSetting();
				scanType_RedWaveboardLoop.Name				= "ScanType";
				scanType_RedWaveboardLoop.Value				= Convert.ToString((Int32)SScanType.EST_RedWaveboardLoop);

				SSetting	scanType_DoubleLoop				= new SSetting();
				scanType_DoubleLoop.Name					= "ScanType";
				scanType_DoubleLoop.Value					= Convert.ToString((Int32)SScanType.EST_RedWaveboardDoubleLoop);

				SSetting	scanType_CameraScan				= new SSetting();
				scanType_CameraScan.Name					= "ScanType";
				scanType_CameraScan.Value					= Convert.ToString((Int32)SScanType.EST_CameraLines);

				SSetting	scanType_CameraPhotoScan		= new SSetting();
				scanType_CameraPhotoScan.Name				= "ScanType";
				scanType_CameraPhotoScan.Value				= Convert.ToString((Int32)SScanType.EST_CameraPhotographs);

				SSetting	maxSectionSeparationSetting		= new SSetting();
				maxSectionSeparationSetting.Name			= "MaxSectionSeparation";
				// Convert.ToString on a float uses the current culture, so this becomes "0.5" or
				// "0,5" depending on the thread's culture. Whatever parses it must use a matching
				// culture.
				maxSectionSeparationSetting.Value			= Convert.ToString(0.5f);

				SSetting	maxSectionSeparationSettingDouble	= new SSetting();
				maxSectionSeparationSettingDouble.Name			= "MaxSectionSeparation";
				maxSectionSeparationSettingDouble.Value			= Convert.ToString(0.75f);

				SSetting	chordalToleranceSetting			= new SSetting();
				chordalToleranceSetting.Name				= "ChordalTolerance";
				chordalToleranceSetting.Value				= Convert.ToString(0.08f);

				SSetting	clearanceSetting				= new SSetting();
				clearanceSetting.Name						= "Clearance3D";
				clearanceSetting.Value						= Convert.ToString(3.0f);

				{
					// The Coloriser, Laser3, VisionLaser and SonyCamera entries carry only the
					// shared StylusIndex setting.
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					gcpScanUnitTypeSettings.Name				= Convert.ToString(ScanUnitType.ESUT_Coloriser);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanTypePart);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}

				{
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					gcpScanUnitTypeSettings.Name				= Convert.ToString(ScanUnitType.ESUT_Laser3);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanTypePart);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}

				{
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					gcpScanUnitTypeSettings.Name				= Convert.ToString(ScanUnitType.ESUT_VisionLaser);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanTypePart);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}

				{
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					gcpScanUnitTypeSettings.Name			= Convert.ToString(ScanUnitType.ESUT_SonyCamera);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanTypePart);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}

				{
					// The Touch entry is the only one that gets the ClosedLine scan type. It also
					// gets separation 0.5 and chordal tolerance 0.08.
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					gcpScanUnitTypeSettings.Name				= Convert.ToString(ScanUnitType.ESUT_Touch);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanType);
					gcpScanUnitTypeSettings.Settings.Add(scanTypePart);
					gcpScanUnitTypeSettings.Settings.Add(maxSectionSeparationSetting);
					gcpScanUnitTypeSettings.Settings.Add(chordalToleranceSetting);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}

				{
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					gcpScanUnitTypeSettings.Name				= Convert.ToString(ScanUnitType.ESUT_PrecisionLaser);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanType_WaveboardLoop);
					gcpScanUnitTypeSettings.Settings.Add(scanTypePart);
					gcpScanUnitTypeSettings.Settings.Add(maxSectionSeparationSetting);
					gcpScanUnitTypeSettings.Settings.Add(chordalToleranceSetting);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}

				{
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					// This entry and the ErwinSh850 entry below list no StylusIndex setting,
					// unlike the neighbouring loop and camera-line entries.
					gcpScanUnitTypeSettings.Name				= Convert.ToString(ScanUnitType.ESUT_RedPrecisionLaser);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanType_RedWaveboardLoop);
					gcpScanUnitTypeSettings.Settings.Add(maxSectionSeparationSetting);
					gcpScanUnitTypeSettings.Settings.Add(chordalToleranceSetting);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}

				{
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					gcpScanUnitTypeSettings.Name				= Convert.ToString(ScanUnitType.ESUT_ErwinSh850);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanType_CameraScan);
					gcpScanUnitTypeSettings.Settings.Add(maxSectionSeparationSetting);
					gcpScanUnitTypeSettings.Settings.Add(chordalToleranceSetting);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}

				{
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					gcpScanUnitTypeSettings.Name				= Convert.ToString(ScanUnitType.ESUT_RedErwinSh850);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanType_CameraScan);
					gcpScanUnitTypeSettings.Settings.Add(scanTypePart);
					gcpScanUnitTypeSettings.Settings.Add(maxSectionSeparationSetting);
					gcpScanUnitTypeSettings.Settings.Add(chordalToleranceSetting);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}

				{
					// The double-loop entry uses the 0.75 separation object instead of the 0.5 one
					// shared by the other line-scanning entries.
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					gcpScanUnitTypeSettings.Name				= Convert.ToString(ScanUnitType.ESUT_PrecisionLaserDouble);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanType_DoubleLoop);
					gcpScanUnitTypeSettings.Settings.Add(scanTypePart);
					gcpScanUnitTypeSettings.Settings.Add(maxSectionSeparationSettingDouble);
					gcpScanUnitTypeSettings.Settings.Add(chordalToleranceSetting);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}

				// Entries are appended in this array order. Each of these photo units gets the
				// same three shared settings.
				ScanUnitType[]	photoScanUnitTypes	= new ScanUnitType[]
				{
					ScanUnitType.ESUT_Optical21, ScanUnitType.ESUT_Optical18, ScanUnitType.ESUT_Optical19, ScanUnitType.ESUT_Optical20,
					ScanUnitType.ESUT_Optical15, ScanUnitType.ESUT_Optical12, ScanUnitType.ESUT_Optical13, ScanUnitType.ESUT_Optical14,
					ScanUnitType.ESUT_Optical29, ScanUnitType.ESUT_Optical30, ScanUnitType.ESUT_Optical31, ScanUnitType.ESUT_Optical45,
					ScanUnitType.ESUT_Optical46, ScanUnitType.ESUT_Optical47, ScanUnitType.ESUT_Optical83, ScanUnitType.ESUT_Optical84,
					ScanUnitType.ESUT_Optical85, ScanUnitType.ESUT_Optical86, ScanUnitType.ESUT_Optical87, ScanUnitType.ESUT_Optical88,
					ScanUnitType.ESUT_Optical32, ScanUnitType.ESUT_Optical48, ScanUnitType.ESUT_Optical22, ScanUnitType.ESUT_Optical23,
					ScanUnitType.ESUT_Optical82, ScanUnitType.ESUT_Optical16, ScanUnitType.ESUT_Optical17, ScanUnitType.ESUT_Optical81,
					ScanUnitType.ESUT_Optical25, ScanUnitType.ESUT_Optical26, ScanUnitType.ESUT_Optical27, ScanUnitType.ESUT_Optical28,
					ScanUnitType.ESUT_Optical41, ScanUnitType.ESUT_Optical42, ScanUnitType.ESUT_Optical43, ScanUnitType.ESUT_Optical44,
					ScanUnitType.ESUT_Optical33, ScanUnitType.ESUT_Optical49, ScanUnitType.ESUT_Optical91, ScanUnitType.ESUT_Optical92,
					ScanUnitType.ESUT_Optical34, ScanUnitType.ESUT_Optical35, ScanUnitType.ESUT_Optical89, ScanUnitType.ESUT_Optical50,
					ScanUnitType.ESUT_Optical51, ScanUnitType.ESUT_Optical90, ScanUnitType.ESUT_Optical73, ScanUnitType.ESUT_Optical74,
					ScanUnitType.ESUT_Optical75, ScanUnitType.ESUT_Optical76, ScanUnitType.ESUT_Optical67, ScanUnitType.ESUT_Optical36,
					ScanUnitType.ESUT_Optical37, ScanUnitType.ESUT_Optical68, ScanUnitType.ESUT_Optical69, ScanUnitType.ESUT_Optical70,
					ScanUnitType.ESUT_Optical71, ScanUnitType.ESUT_Optical72, ScanUnitType.ESUT_Optical65, ScanUnitType.ESUT_Optical52,
					ScanUnitType.ESUT_Optical53, ScanUnitType.ESUT_Optical66, ScanUnitType.ESUT_Optical38, ScanUnitType.ESUT_Optical39,
					ScanUnitType.ESUT_Optical54, ScanUnitType.ESUT_Optical55, ScanUnitType.ESUT_Optical77, ScanUnitType.ESUT_Optical78,
					ScanUnitType.ESUT_Optical79, ScanUnitType.ESUT_Optical80, ScanUnitType.ESUT_Optical40, ScanUnitType.ESUT_Optical56,
					ScanUnitType.ESUT_Optical57, ScanUnitType.ESUT_Optical58, ScanUnitType.ESUT_Optical59, ScanUnitType.ESUT_Optical60,
					ScanUnitType.ESUT_Optical61, ScanUnitType.ESUT_Optical62, ScanUnitType.ESUT_Optical63, ScanUnitType.ESUT_Optical64
				};

				// Each photo unit gets CameraPhotographs as its scan type, StylusIndex 1 and
				// Clearance3D 3.0. None gets a separation or chordal tolerance setting.
				foreach (ScanUnitType photoScanUnitType in photoScanUnitTypes)
				{
					SScanUnitType	gcpScanUnitTypeSettings		= new SScanUnitType();
					gcpScanUnitTypeSettings.Name				= Convert.ToString(photoScanUnitType);
					gcpScanUnitTypeSettings.Settings			= new List<SSetting>();
					gcpScanUnitTypeSettings.Settings.Add(scanType_CameraPhotoScan);
					gcpScanUnitTypeSettings.Settings.Add(scanTypePart);
					gcpScanUnitTypeSettings.Settings.Add(clearanceSetting);
					m_gcpSettings.Add(gcpScanUnitTypeSettings);
				}
			}
		}
		
		/// <summary>
		/// Merges one incoming entry into the list. It finds or creates the entry with the same
		/// Name, then applies each incoming setting to it by name.
		/// </summary>
		private void AddScanUnitOverrides(SScanUnitType gcpScanUnitSettingsToAdd)
		{
			SScanUnitType gcpScanUnitToOverride = null;
			
			// Names are compared with string ==, which is ordinal and case-sensitive. The loop
			// stops at the first match, so if two entries share a name, only the earlier one is
			// updated.
			foreach (SScanUnitType gcpScanUnitType in m_gcpSettings)
			{
				if (gcpScanUnitSettingsToAdd.Name == gcpScanUnitType.Name)
				{
					gcpScanUnitToOverride = gcpScanUnitType;
					break;
				}
			}

			// With no match, a new empty entry with the same Name is appended. The incoming object
			// is not stored itself; only its settings are copied into the new entry.
			if (object.ReferenceEquals(null, gcpScanUnitToOverride))
			{
				gcpScanUnitToOverride		= new SScanUnitType();
				gcpScanUnitToOverride.Name	= gcpScanUnitSettingsToAdd.Name;
				gcpScanUnitToOverride.Settings = new List<SSetting>();
				m_gcpSettings.Add(gcpScanUnitToOverride);
			}

			// Settings are applied in the incoming order. If the incoming list repeats a name, the
			// later setting replaces the earlier one, because each call sees the result of the
			// previous call. A null incoming Settings list throws here.
			foreach (SSetting gcpSettingToOverride in gcpScanUnitSettingsToAdd.Settings)
			{
				AddSettingToScanUnit(gcpScanUnitToOverride, gcpSettingToOverride);
			}
		}

		/// <summary>
		/// Replace-or-append by setting name. After the call the unit holds the new setting object,
		/// and no longer holds the first setting that had the same name.
		/// </summary>
		private void AddSettingToScanUnit(SScanUnitType gcpScanUnit, SSetting gcpSettingToAdd)
		{
			SSetting gcpSettingToReplace = null;

			// Only the first setting with a matching name is found. Any further same-named
			// settings already in the unit are left in place.
			foreach (SSetting gcpScanUnitSetting in gcpScanUnit.Settings)
			{
				if (gcpSettingToAdd.Name == gcpScanUnitSetting.Name)
				{
					gcpSettingToReplace = gcpScanUnitSetting;
					break;
				}
			}

			// The old object is removed from this unit's list rather than having its Value edited.
			// That leaves a shared object, such as the defaults above, unchanged in every other
			// unit that still references it.
			if (!object.ReferenceEquals(null, gcpSettingToReplace))
			{
				gcpScanUnit.Settings.Remove(gcpSettingToReplace);
			}

			// The new setting always goes to the end. For example, a Touch unit holding ScanType,
			// StylusIndex, MaxSectionSeparation and ChordalTolerance, given MaxSectionSeparation
			// "1.0", ends up as ScanType, StylusIndex, ChordalTolerance, MaxSectionSeparation
			// "1.0".
			gcpScanUnit.Settings.Add(gcpSettingToAdd);
		}
	}
}
