using System.Windows.Forms;

/// <summary>
/// HelperType enum containing all type of Helper
/// </summary>
namespace DordeVio.Helper
{
    /// <summary>
    /// The explicit values let a stored or transmitted number map back to the same member, so keep
    /// them unchanged when adding members.
    /// </summary>
    public enum eHelperType
    {
        /// <summary>
        /// Zero is the default of an unset field, which therefore reads as InvalidHelper.
        /// </summary>
        InvalidHelper=0,
        StandardHelper=1,
        AnatomicalHelper = 2,
        FullWaxHelper = 3,
        ImplantHelper=4,
        CustomWaxAbutmentHelper = 5,
        CustomCADAbutmentHelper = 6 
    };
}
