/*
 * Event-argument classes that carry scan data to subscribers. ScanFrameworkMgr raises
 * ScanStageChanged with a ScanStageChangedEventArgs built from the scanner's state number and a
 * new empty option list. It raises ScanUnitStarted and ScanUnitCompleted with the scan unit
 * concerned, and ScanError with the text telling the user to scan again. Properties with setters
 * let a handler change the values it receives.
 */
using System;
using System.Collections.Generic;
using Incise.LabClient.Common;

namespace Incise.LabClient.API
{
    public class ScanStageChangedEventArgs : EventArgs
    {
        private ScanStage m_scanStage;
        /// <summary>
        /// The list reference is stored as passed, so changes made to it through Options are seen
        /// by every holder of the same list.
        /// </summary>
        private List<string> m_options;

        public ScanStageChangedEventArgs( ScanStage stage, List<string> options )
        {
            m_scanStage = stage;
            m_options = options;
        }

        public ScanStage NewScanStage
        {
            get
            {
                return m_scanStage;
            }

            set
            {
                m_scanStage = value;
            }
        }

        public List<string> Options
        {
            get
            {
                return m_options;
            }

            set
            {
                m_options = value;
            }
        }
    }

    public class ScanErrorEventArgs : EventArgs
    {
        /// <summary>
        /// Text for the user, such as "The scan failed. Scan again." passed by AbandonScan.
        /// </summary>
        private string m_instructions;

        public ScanErrorEventArgs( string instructions )
        {
            m_instructions = instructions;
        }

        public string Instructions
        {
            get
            {
                return m_instructions;
            }

            set
            {
                m_instructions = value;
            }
        }
    }

    public class ScanUnitEventArgs : EventArgs
    {
        private ScanUnit m_scanUnit;

        public ScanUnitEventArgs( ScanUnit scanUnit )
        {
            m_scanUnit = scanUnit;
        }

        public ScanUnit AssociatedScanUnit
        {
            get
            {
                return m_scanUnit;
            }

            set
            {
                m_scanUnit = value;
            }
        }
    }

    /// <summary>
    /// The three coordinates are fixed at construction; no property has a setter.
    /// </summary>
    public class PositionEventArgs : EventArgs
    {
        private double m_x;
        private double m_y;
        private double m_z;

        public PositionEventArgs( double x, double y, double z )
        {
            m_x = x;
            m_y = y;
            m_z = z;
        }

        public double X
        {
            get
            {
                return m_x;
            }
        }

        public double Y
        {
            get
            {
                return m_y;
            }
        }

        public double Z
        {
            get
            {
                return m_z;
            }
        }
    }

    public class GimbalMovedEventArgs : EventArgs
    {
        private bool m_GimbalMoved;

        /// <summary>
        /// Moved starts false, and its setter lets a handler change it after the event is raised.
        /// </summary>
        public GimbalMovedEventArgs( )
        {
            m_GimbalMoved = false;
        }
        public bool Moved
        {
            get
            {
                return m_GimbalMoved;
            }
            set
            {
                m_GimbalMoved = value;
            }
        }
    }

    public class UseDoubleStylusScanEventArgs : EventArgs
    {
        private bool m_UseDoubleStylusScan;
        private ScanUnit m_ScanUnit;

        /// <summary>
        /// UseDoubleStylusScan starts false and can be set by a handler, while the scan unit is
        /// fixed here, as ScanUnitInvolved has no setter.
        /// </summary>
        public UseDoubleStylusScanEventArgs( ScanUnit ScanUnitInvolved )
        {
            m_UseDoubleStylusScan = false;
            m_ScanUnit = ScanUnitInvolved;
        }
        public bool UseDoubleStylusScan
        {
            get
            {
                return m_UseDoubleStylusScan;
            }
            set
            {
                m_UseDoubleStylusScan = value;
            }
        }

        public ScanUnit ScanUnitInvolved
        {
            get
            {
                return m_ScanUnit;
            }
        }
    }
}
