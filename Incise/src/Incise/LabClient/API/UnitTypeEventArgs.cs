/*
 * Event arguments carrying a list of unit types, kept by reference, so changes made through
 * UnitTypes are shared with the sender.
 */
using System.Collections.Generic;

namespace Incise.LabClient.API
{
    public class UnitTypeEventArgs : System.EventArgs
    {
        private List<FrameworkConfiguration.UnitType> m_unitTypes = null;

        public UnitTypeEventArgs(List<FrameworkConfiguration.UnitType> unitTypes)
        {
            m_unitTypes = unitTypes;
        }

        public List<FrameworkConfiguration.UnitType> UnitTypes { get { return m_unitTypes; } }
    }
}
