/*
 * Per-unit flags and status that InciseFile's event handlers update. All flags start false, and
 * Status starts at its enum default.
 */
namespace DordeVio.Model
{
	public class UnitDetails
	{
		public bool IsActive { get; set; }
		public bool IsLocked { get; set; }
		public bool IsComplete { get; set; }
		public bool IsModified { get; set; }
		public bool IsSelected { get; set; }
		public bool IsVisible { get; set; }

		public eUnitStatus Status { get; set; }
	}
}
