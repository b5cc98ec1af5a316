using System.Reflection;
using System.Resources;

namespace Incise.LabClient.API
{
    internal class CUserFacingText
    {
        #region Enumerations

        public enum TextID
        {
            ImplantBridgeAlignError
        }

        #endregion

        private CUserFacingText()
        {
        }

        #region access methods

        /// <summary>
        /// The enum member's name is used as the resource key, so renaming a TextID member breaks
        /// its lookup unless the resource entry is renamed too.
        /// </summary>
        public static string GetText(CUserFacingText.TextID gcpID)
        {
            string cpEntryName;
            //load the resource file 
            //assumption is it's a standard resource file with the text located at the top level
            Assembly thisExe = System.Reflection.Assembly.GetExecutingAssembly();
            // A new ResourceManager is built on every call, and GetString returns null when no
            // entry matches the key.
            ResourceManager rm = new ResourceManager("InciseLabClientDesignFrameworkMgr.UserFacingText", thisExe);

            cpEntryName = gcpID.ToString();
      
            return rm.GetString(cpEntryName);
        }

        #endregion
    }
}
