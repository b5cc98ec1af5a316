// Stand-in for the scanner controller of the native scan engine (IScannerController in Incise's
// module1.cs, which drives the scanner and reports back through the observer). The scanner
// cannot be had here: asked to scan one scan unit, this calls the observer as a scanner would,
// and the points it sends are a ring traced at each section the settings ask for.
using System;
using System.Collections.Generic;

using Incise.LabClient.API;
using Incise.LabClient.Common.Drs;

internal class ScannerController
{
	private const int SECTION_COUNT = 3;
	private const int POINTS_PER_SECTION = 4;
	private const double RING_RADIUS = 4.0;

	private IScannerControllerObserver m_observer;

	public ScannerController(IScannerControllerObserver observer)
	{
		m_observer = observer;
	}

	/// <summary>
	/// The device fitted to the scanner; its settings are the ones to scan with.
	/// </summary>
	public ScanUnitType Device
	{
		get { return ScanUnitType.ESUT_Touch; }
	}

	/// <summary>
	/// Scans the object of the given index with the device's settings (ScanType and
	/// MaxSectionSeparation are used).
	/// </summary>
	public unsafe void Scan(uint objectIndex, List<SSetting> settings)
	{
		int scanType = Convert.ToInt32(GetSetting(settings, "ScanType", "0"));
		float sectionSeparation = Convert.ToSingle(GetSetting(settings, "MaxSectionSeparation", "1"));

		m_observer.StateChanged((int)ScanStage.ScannerMoving);
		m_observer.ScanStarted(objectIndex, scanType, sectionSeparation);
		m_observer.StateChanged((int)ScanStage.PerformingScan);
		for (int section = 0; section < SECTION_COUNT; section++)
		{
			double[] points = new double[3 * POINTS_PER_SECTION];
			for (int point = 0; point < POINTS_PER_SECTION; point++)
			{
				double angle = 2 * Math.PI * point / POINTS_PER_SECTION;
				points[3 * point] = RING_RADIUS * Math.Cos(angle);
				points[3 * point + 1] = RING_RADIUS * Math.Sin(angle);
				points[3 * point + 2] = section * sectionSeparation;
			}
			fixed (double* pData = points)
			{
				m_observer.ScanDataReceived(pData, POINTS_PER_SECTION);
			}
		}
		m_observer.ScanComplete();
		m_observer.StateChanged((int)ScanStage.Idle);
		m_observer.ScansComplete();
	}

	private static string GetSetting(List<SSetting> settings, string name, string defaultValue)
	{
		SSetting setting = settings.Find(delegate(SSetting s) { return s.Name == name; });
		return (null == setting) ? defaultValue : setting.Value;
	}
}
