/*
 * Orders units by ascending tooth number for InciseFile.OrderUnits. For example, units 14, 12 and
 * 13 sort as 12, 13, 14, and equal numbers compare as 0.
 */
using System.Collections.Generic;
using System.Xml.Serialization;


namespace DordeVio.Model
{
	public class SortUnitsByToothNumber : System.Collections.Generic.IComparer<Unit>{
		#region IComparer<Unit> Members

		public int Compare(Unit x, Unit y)
		{
			if (y.ToothNumber > x.ToothNumber)
				return -1;
			else if (x.ToothNumber > y.ToothNumber)
				return 1;
			else
				return 0;
		}

		#endregion
	}
}
