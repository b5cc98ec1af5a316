namespace Incise.LabClient.Common
{
	/// <summary>
	/// Command key constants.
	/// </summary>
	public class CommandKeyConstants
	{
        /// <summary>
        /// Add NewOrder constant
        /// </summary>
		public const string NewOrder = "NewOrder";

        /// <summary>
        /// Add EditOrder constant
        /// </summary>
		public const string EditOrder = "EditOrder";

        /// <summary>
        /// Add DeleteOrder constant
        /// </summary>
		public const string DeleteOrder = "DeleteOrder";

        /// <summary>
        /// Add AddFramework constant
        /// </summary>
		public const string AddFramework = "AddFramework";

        /// <summary>
        /// Add EditFramework constant
        /// </summary>
		public const string EditFramework = "EditFramework";

        /// <summary>
        /// Add DeleteFramework constant
        /// </summary>
		public const string DeleteFramework = "DeleteFramework";

        /// <summary>
        /// Add CopyFramework constant
        /// </summary>
		public const string CopyFramework = "CopyFramework";

        /// <summary>
        /// Add CutFramework constant
        /// </summary>
		public const string CutFramework = "CutFramework";

        /// <summary>
        /// Add PasteFramework constant
        /// </summary>
		public const string PasteFramework = "PasteFramework";

        /// <summary>
        /// Add SubmitOrder constant
        /// </summary>
		public const string SubmitOrder = "SubmitOrder";

        /// <summary>
        /// Add SubmitSupport constant
        /// </summary>
		public const string SubmitSupport = "SubmitSupport";

        /// <summary>
        /// Add GoNext constant
        /// </summary>
		public const string GoNext = "GoNext";

        /// <summary>
        /// Add GoBack constant
        /// </summary>
		public const string GoBack = "GoBack";

        /// <summary>
        /// Add Scan constant
        /// </summary>
		public const string Scan = "Scan";

        /// <summary>
        /// Add ClearScan constant
        /// </summary>
		public const string ClearScan = "ClearScan";

        /// <summary>
        /// Add ViewDentists constant
        /// </summary>
		public const string ViewDentists = "ViewDentists";

        /// <summary>
        /// Add NewDentist constant
        /// </summary>
		public const string NewDentist = "NewDentist";

        /// <summary>
        /// Add EditDentist constant
        /// </summary>
		public const string EditDentist = "EditDentist";

        /// <summary>
        /// Add DeleteDentist constant
        /// </summary>
		public const string DeleteDentist = "DeleteDentist";

        /// <summary>
        /// Add CalibrateScanner constant
        /// </summary>
        public const string CalibrateScanner = "CalibrateScanner";

        /// <summary>
        /// Add SkipStylus constant
        /// </summary>
        public const string SkipStylus = "SkipStylus";

        /// <summary>
        /// Add Back constant
        /// </summary>
        public const string Back = "Back";

        /// <summary>
        /// Add Next constant
        /// </summary>
        public const string Next = "Next";

        /// <summary>
        /// Add Abort constant
        /// </summary>
        public const string Abort = "Abort";

        /// <summary>
        /// Add Options constant
        /// </summary>
        public const string Options = "Options";

        /// <summary>
        /// Add Exit constant
        /// </summary>
        public const string Exit = "Exit";

        /// <summary>
        /// Add Help constant
        /// </summary>
        public const string Help = "Help";

        /// <summary>
        /// Add About constant
        /// </summary>
        public const string About = "About";
	}
}
