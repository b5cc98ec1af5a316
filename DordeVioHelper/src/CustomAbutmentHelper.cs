namespace DordeVio.Helper
{
    /// <summary>
    /// Provides routines for better user interface during both margin and design view 
    /// during custom abutment design.
    /// </summary>
    class CustomAbutmentHelper : IProcessHelper
    {
        /// <summary>
        /// Subclasses set their own helper type and register their own events.
        /// </summary>
        public CustomAbutmentHelper()
        {
        }
    }
}
