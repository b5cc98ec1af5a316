using Incise.FrameworkConfiguration;
using System.Collections.Generic;

namespace Incise.LabClient.Common
{
    /// <summary>
    /// Encapsulates a framework, consisting of a set of framework units and its associated properties.
    /// </summary>
    public class Framework
    {
        /// <summary>
        /// Gets or sets the framework id.
        /// </summary>
        /// <value>The framework id.</value>
        public System.Guid FrameworkId
        {
            get
            {
                return m_frameworkId;
            }
            set
            {
                m_frameworkId = value;
            }
        }

        /// <summary>
        /// Gets or sets the framework reference.
        /// </summary>
        /// <value>The framework reference.</value>
        public string FrameworkReference
        {
            get
            {
                return m_frameworkReference;
            }
            set
            {
                m_frameworkReference = value;
            }
        }

        /// <summary>
        /// Gets or sets the order id that this framework is associated with.
        /// </summary>
        /// <value>The order id.</value>
        public System.Guid OrderId
        {
            get
            {
                return m_orderId;
            }
            set
            {
                m_orderId = value;
            }
        }

        /// <summary>
        /// Gets or sets the framework unit list.
        /// </summary>
        /// <value>The framework unit list.</value>
        public List<FrameworkUnit> FrameWorkUnitList
        {
            get
            {
                return m_frameWorkUnitList;
            }
            set
            {
                m_frameWorkUnitList = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of scan units.
        /// </summary>
        /// <value>The Scan Unit list.</value>
        public List<ScanUnit> ScanUnits
        {
            get
            {
                return m_scanUnits;
            }
            set
            {
                m_scanUnits = value;
            }
        }

        /// <summary>
        /// Gets or sets the FrameworkStage
        /// </summary>
        /// <value>FrameworkStage.</value>
        public FrameworkStage FrameworkDevStage
        {
            get
            {
                return m_frameworkStage;
            }
            set
            {
                m_frameworkStage = value;
            }
        }

        /// <summary>
        /// Gets or sets the order reference of the owning order.
        /// </summary>
        /// <value>The order reference.</value>
        public string OrderReference
        {
            get
            {
                return m_orderReference;
            }
            set
            {
                m_orderReference = value;
            }
        }

        /// <summary>
        /// Gets or sets whether this framework uses the recommended thickness and strength.
        /// </summary>
        /// <value>True if it is of recommended strength.</value>
        public bool IsOfRecommendedStrength
        {
            get
            {
                return m_isOfRecommendedStrength;
            }
            set
            {
                m_isOfRecommendedStrength = value;
            }
        }

        /// <summary>
        /// Gets or sets the scanner serial.
        /// </summary>
        /// <value>The scanner serial.</value>
        public string ScannerSerial
        {
            get
            {
                return m_scannerSerial;
            }
            set
            {
                m_scannerSerial = value;
            }
        }

        /// <summary>
        /// Gets or sets the controller software version.
        /// </summary>
        /// <value>The controller software version.</value>
        public string ControllerSoftwareVersion
        {
            get
            {
                return m_controllerSoftwareVersion;
            }
            set
            {
                m_controllerSoftwareVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the material that will be used to fabricate this framework.
        /// </summary>
        /// <value>The material.</value>
        public MaterialType Material
        {
            get
            {
                return m_material;
            }
            set
            {
                m_material = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the framework.
        /// </summary>
        /// <value>The type.</value>
        public FrameworkType Type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        /// <summary>
        /// Gets or sets the thickness to use when fabricating this framework.
        /// </summary>
        /// <value>The thickness.</value>
        public Thickness Thickness
        {
            get
            {
                return m_thickness;
            }
            set
            {
                m_thickness = value;
            }
        }

        /// <summary>
        /// Gets or sets the cement space to leave around the framework units when fabricating this framework.
        /// </summary>
        /// <value>The cement space.</value>
        public CementSpace CementSpace
        {
            get
            {
                return m_cementSpace;
            }
            set
            {
                m_cementSpace = value;
            }
        }

        /// <summary>
        /// Gets or sets whether Incise designed this framework.
        /// </summary>
        /// <value>True if Incise designed it.</value>
        public bool DesignedByIncise
        {
            get
            {
                return m_designedByIncise;
            }
            set
            {
                m_designedByIncise = value;
            }
        }
        const string ToothSeparator = ", ";
        const string ToothFormat = "({0})";

        /// <summary>
        /// Sets the framework reference to the sorted list of manufacturable teeth.
        /// </summary>
        public void AssignToothNumberString()
        {
            // Collects the tooth numbers of manufacturable units only; units that are not
            // manufacturable never appear in the reference.
            List<ToothNumber> pTeeth = new List<ToothNumber>();

            // The unit list must not be null here; the field starts as an empty list, but the
            // property setter can replace it with null.
            for (int pU = 0; pU < m_frameWorkUnitList.Count; pU++)
            {
                if (m_frameWorkUnitList[pU].IsManufacturable)
                {
                    ToothNumber pToothNumber = ToothNumber.GetToothNumber(m_frameWorkUnitList[pU].ToothId);
                    pTeeth.Add(pToothNumber);
                }
            }

            // With no manufacturable units, FrameworkReference is left exactly as it was rather
            // than cleared or set to "()".
            if (pTeeth.Count > 0)
            {
                string pToothString = string.Empty;
                // Sorting relies on ToothNumber's own ordering, so the label does not depend on
                // the order in which units were added.
                pTeeth.Sort();

                // Joins the sorted IDs with ", " and no trailing separator, e.g. teeth 3, 4 and 5
                // give "3, 4, 5".
                for (int pI = 0; pI < pTeeth.Count; pI++)
                {
                    pToothString += pTeeth[pI].ID;
                    if (pI != pTeeth.Count - 1)
                    { pToothString += ToothSeparator; }
                }
                // Wraps the joined list in parentheses, e.g. "3, 4, 5" becomes "(3, 4, 5)".
                FrameworkReference = string.Format(ToothFormat, pToothString);
            }
        }

        /// <summary>
        /// Creates a new instance of a Framework in the definition stage.
        /// </summary>
        /// <param name="order">The owning order.</param>
        public Framework(Order order, string frameworkReference, FrameworkType type)
        {
            Type = type;
            // The order must not be null; only its id is kept, and the OrderReference is not
            // copied here.
            OrderId = order.OrderId;
            FrameworkReference = frameworkReference;
            // Only this constructor and the material overload set the stage explicitly; the others
            // leave it at the enum default, which is also Definition.
            m_frameworkStage = FrameworkStage.Definition;
        }

        /// <summary>
        /// Creates a framework for the given order.
        /// </summary>
        /// <param name="orderId">The owning order.</param>
        public Framework(System.Guid orderId, string frameworkReference, FrameworkType type)
        {
            // The framework id stays as the new Guid created by the field initializer.
            Type = type;
            OrderId = orderId;
            FrameworkReference = frameworkReference;
        }

        /// <summary>
        /// Creates a framework with the given id for the given order.
        /// </summary>
        /// <param name="orderId">The owning order.</param>
        public Framework(System.Guid frameworkId, System.Guid orderId, string frameworkReference, FrameworkType type)
        {
            Type = type;
            // Replaces the Guid generated by the field initializer, so a framework loaded from
            // storage keeps its stored identity.
            FrameworkId = frameworkId;
            OrderId = orderId;
            FrameworkReference = frameworkReference;
        }

        /// <summary>
        /// Creates a framework in the definition stage.
        /// </summary>
        /// <param name="frameworkReference">The framework reference</param>
        /// <param name="material">The framework material</param>
        /// <param name="orderId">The order id</param>
        public Framework(string frameworkReference, MaterialType material, System.Guid orderId, FrameworkType type)
        {
            Type = type;
            FrameworkReference = frameworkReference;
            OrderId = orderId;
            m_frameworkStage = FrameworkStage.Definition;
            Material = material;
        }

        /// <summary>
        /// Creates a framework with the given id.
        /// </summary>
        /// <param name="frameworkId">The framework id</param>
        /// <param name="frameworkReference">The framework reference</param>
        /// <param name="material">The framework material</param>
        /// <param name="orderId">The order id</param>
        public Framework(System.Guid frameworkId, string frameworkReference, MaterialType material, System.Guid orderId, FrameworkType type)
        {
            Type = type;
            FrameworkId = frameworkId;
            FrameworkReference = frameworkReference;
            OrderId = orderId;
            Material = material;
        }

        /// <summary>
        /// Copies a framework
        /// </summary>
        /// <param name="FWork">The framework to copy</param>
        public Framework(Framework FWork)
        {
            // The copy keeps the same FrameworkId and OrderId, so the copy and the source compare
            // as the same framework by id.
            Type = FWork.Type;
            FrameworkId = FWork.FrameworkId;
            FrameworkReference = FWork.FrameworkReference;
            OrderId = FWork.OrderId;
            OrderReference = FWork.OrderReference;
            FrameworkDevStage = FWork.FrameworkDevStage;
            IsOfRecommendedStrength = FWork.IsOfRecommendedStrength;
            ScannerSerial = FWork.ScannerSerial;
            ControllerSoftwareVersion = FWork.ControllerSoftwareVersion;
            Material = FWork.Material;
            DesignedByIncise = FWork.DesignedByIncise;
            CementSpace = FWork.CementSpace;
            Thickness = FWork.Thickness;

            // Scan units are copied one by one into this instance's own list, so changing a copied
            // unit does not touch the source. This relies on the field initializer having already
            // created m_scanUnits. The source's ScanUnits must not be null.
            foreach (ScanUnit scU in FWork.ScanUnits)
            {
                ScanUnit nscU = new ScanUnit(scU);
                m_scanUnits.Add(nscU);
            }

            // Starts a fresh list so the copy never shares the source's unit list.
            m_frameWorkUnitList = new List<FrameworkUnit>();

            // The count is read through the property while items are read from the
            // field; both refer to the same list.
            int n = FWork.FrameWorkUnitList.Count;
            for (int i = 0; i < n; i++)
            {
                FrameworkUnit fu = FWork.m_frameWorkUnitList[i];
                // Each unit is copied through FrameworkUnit's copy
                // constructor rather than shared by reference.
                FrameworkUnit nfu = new FrameworkUnit(fu);
                m_frameWorkUnitList.Add(nfu);
            }

        }

        /// <summary>
        /// Each new framework gets a unique id unless a constructor or setter replaces it.
        /// </summary>
        private System.Guid m_frameworkId = System.Guid.NewGuid();

        private string m_frameworkReference = string.Empty;

        private string m_orderReference = string.Empty;

        private System.Guid m_orderId = System.Guid.Empty;

        private List<FrameworkUnit> m_frameWorkUnitList = new List<FrameworkUnit>();

        private List<ScanUnit> m_scanUnits = new List<ScanUnit>();

        /// <summary>
        /// Framework stage definitions.
        /// </summary>
        public enum FrameworkStage
        {
            /// <summary>
            /// Choosing framework units
            /// </summary>
            Definition,

            /// <summary>
            /// Scanning.
            /// </summary>
            Scanning,

            /// <summary>
            /// CAD has begun.
            /// </summary>
            CAD,

            /// <summary>
            /// Started machining.
            /// </summary>
            Machining,

            /// <summary>
            /// The lab client's names for the stages above, in the same order.
            /// </summary>
            FRAMEWORK_STAGE_CREATE = Definition,
            FRAMEWORK_STAGE_SCAN = Scanning,
            FRAMEWORK_STAGE_INVERTED_FW = CAD,
            FRAMEWORK_STAGE_COMPLETE = Machining
        }

        /// <summary>
        /// With no initializer, the stage defaults to the first enum member, Definition.
        /// </summary>
        private FrameworkStage m_frameworkStage;

        private bool m_isOfRecommendedStrength;

        private string m_scannerSerial = string.Empty;

        private string m_controllerSoftwareVersion = string.Empty;

        private MaterialType m_material;

        private FrameworkType m_type;

        /// <summary>
        /// New frameworks start with these thickness and cement-space defaults unless they are set
        /// or copied later.
        /// </summary>
        private Thickness m_thickness = Thickness.mm5;

        private CementSpace m_cementSpace = CementSpace.mm4;

        private bool m_designedByIncise;
    }

}
