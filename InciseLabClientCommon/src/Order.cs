using System;
using System.Collections.Generic;

namespace Incise.LabClient.Common
{
    /// <summary>
    /// Order status constants.
    /// </summary>
    public enum OrderStatus
    {
        /// <summary>
        /// Not yet submitted
        /// </summary>
        Unsubmitted,

        /// <summary>
        /// Submitted
        /// </summary>
        Submitted,
    }

    /// <summary>
    /// Defines destination constants.
    /// </summary>
    public enum OrderDestination
    {
        /// <summary>
        /// Central manufacturing
        /// </summary>
        CentralManufacturing,

        /// <summary>
        /// Local manufacturing
        /// </summary>
        LocalManufacturing,
    }

    /// <summary>
    /// Encapsulates an order, which consists of a patient, dentist, fit date, and one or more frameworks.
    /// </summary>
    public class Order
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public Order()
        {
        }

        /// <summary>
        /// Copies an order.
        /// </summary>
        /// <param name="that">The order to copy.</param>
        public Order(Order that)
        {
            // The copy keeps the same OrderId, so the copy and the source stay the same order by
            // id.
            this.DateSubmitted = that.DateSubmitted;
            this.DentistId = that.DentistId;
            this.DentistName = that.DentistName;
            this.OrderId = that.OrderId;
            this.OrderReference = that.OrderReference;
            this.PatientFitDate = that.PatientFitDate;
            this.PatientName = that.PatientName;
            this.TrackingNumber = that.TrackingNumber;
            this.DateCreated = that.DateCreated;

            // Each framework is deep-copied through Framework's copy constructor. AddFramework
            // then stamps it with this order's reference, which was already copied above.
            foreach (Framework fr in that.Frameworks)
            {
                this.AddFramework(new Framework(fr));
            }
        }

        /// <summary>
        /// Creates a new instance of an Order.
        /// </summary>
        /// <param name="orderReference">The order reference.</param>
        /// <param name="dentist">A dentist object.</param>
        /// <param name="patientName">The patient name.</param>
        /// <param name="patientFitDate">The fit date.</param>
        public Order(string orderReference, Dentist dentist, string patientName, DateTime patientFitDate)
        {
            OrderReference = orderReference;
            // The dentist must not be null; only its id and name are kept, not the object.
            DentistId = dentist.DentistId;
            DentistName = dentist.Name;
            PatientName = patientName;
            PatientFitDate = patientFitDate;
        }


        /// <summary>
        /// Creates a new instance of an order.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        /// <param name="orderReference">The order reference.</param>
        /// <param name="patientName">The patient name.</param>
        /// <param name="dateCreated">The date created.</param>
        /// <param name="patientFitDate">The patient fit date.</param>
        /// <param name="dateSubmitted">The date submitted.</param>
        /// <param name="trackingNumber">The tracking number.</param>
        public Order(Guid orderId, string orderReference, String patientName, DateTime dateCreated, DateTime patientFitDate, DateTime dateSubmitted, string trackingNumber)
        {
            // These overloads overwrite the Guid from the field initializer with the stored id.
            OrderId = orderId;
            OrderReference = orderReference;
            PatientName = patientName;
            DateCreated = dateCreated;
            PatientFitDate = patientFitDate;
            DateSubmitted = dateSubmitted;
            TrackingNumber = trackingNumber;
        }

        /// <summary>
        /// Creates a new instance of an order.
        /// </summary>
        /// <param name="orderId">The order id.</param>
        /// <param name="orderReference">The order reference.</param>
        /// <param name="dentistId">The dentist id.</param>
        /// <param name="dentistName">The dentist name.</param>
        /// <param name="patientName">The patient name.</param>
        /// <param name="dateCreated">The date created.</param>
        /// <param name="patientFitDate">The patient fit date.</param>
        /// <param name="dateSubmitted">The date submitted.</param>
        /// <param name="trackingNumber">The tracking number.</param>
        public Order(Guid orderId, string orderReference, Guid dentistId, string dentistName, String patientName, DateTime dateCreated, DateTime patientFitDate, DateTime dateSubmitted, string trackingNumber)
        {
            OrderId = orderId;
            OrderReference = orderReference;
			DentistId = dentistId;
            DentistName = dentistName;
            PatientName = patientName;
            DateCreated = dateCreated;
            PatientFitDate = patientFitDate;
            DateSubmitted = dateSubmitted;
            TrackingNumber = trackingNumber;
        }
        /// <summary>
        /// Adds a framework to the order.
        /// </summary>
        /// <param name="framework">The framework.</param>
        public void AddFramework(Framework framework)
        {
            // Overwrites the framework's OrderReference with this order's reference, so the
            // reference must be set before frameworks are added. Changing OrderReference later
            // does not update frameworks already added.
            framework.OrderReference = this.OrderReference;
            m_frameworks.Add(framework);
        }

        #region Properties

        /// <summary>
        /// Gets or sets the order's id.
        /// </summary>
        /// <value>The id.</value>
        public Guid OrderId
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
        /// Gets or sets the id of the order's dentist.
        /// </summary>
        /// <value>The dentist id.</value>
        public Guid DentistId
        {
            get
            {
                return m_dentistId;
            }
            set
            {
                m_dentistId = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the order's dentist.
        /// </summary>
        /// <value>The dentist.</value>
        public string DentistName
        {
            get
            {
                return m_dentistName;
            }
            set
            {
                m_dentistName = value;
            }
        }

        /// <summary>
        /// Gets or sets the order reference.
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
        /// Gets or sets the order's patient.
        /// </summary>
        /// <value>The patient.</value>
        public string PatientName
        {
            get
            {
                return m_patient;
            }
            set
            {
                m_patient = value;
            }
        }

        /// <summary>
        /// Gets or sets the date created.
        /// </summary>
        /// <value>The date created.</value>
        public DateTime DateCreated
        {
            get
            {
                return m_dateCreated;
            }
            set
            {
                m_dateCreated = value;
            }
        }

        /// <summary>
        /// Gets or sets the order's fit date.
        /// </summary>
        /// <value>The fit date.</value>
        public DateTime PatientFitDate
        {
            get
            {
                return m_patientFitDate;
            }
            set
            {
                m_patientFitDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the date the order was submitted.
        /// </summary>
        /// <value>The date submitted.</value>
        public DateTime DateSubmitted
        {
            get
            {
                return m_dateSubmitted;
            }
            set
            {
                m_dateSubmitted = value;
            }
        }

        /// <summary>
        /// Gets or sets the order's delivery tracking number.
        /// </summary>
        /// <value>The tracking number.</value>
        public string TrackingNumber
        {
            get
            {
                return m_trackingNumber;
            }
            set
            {
                m_trackingNumber = value;
            }
        }

        /// <summary>
        /// Gets or sets the list of frameworks.
        /// </summary>
        /// <value>The frameworks.</value>
        public List<Framework> Frameworks
        {
            get
            {
                return m_frameworks;
            }
            set
            {
                m_frameworks = value;
            }
        }

        /// <summary>
        /// Gets whether this order contains any overlapping frameworks.
        /// </summary>
        /// <value>
        /// True if it contains overlapping frameworks.
        /// </value>
        public bool ContainsOverlappingFrameworks
        {
            get
            {
                // There is one slot per tooth. ToothId is used as a 1-based index, so it must lie
                // in 1..32; any other value throws IndexOutOfRangeException.
                bool[] toothArray = new bool[ToothNumber.MAX_TOOTH_NUM];

                foreach (Framework fw in m_frameworks)
                {
                    foreach (FrameworkUnit fu in fw.FrameWorkUnitList)
                    {
                        // Only manufacturable units count, so a non-manufacturable unit may share
                        // a tooth with another framework without being reported.
                        if (fu.IsManufacturable)
                        {
                            // Returns true as soon as a tooth is seen a second time. This covers
                            // two frameworks sharing a tooth, and also a single framework listing
                            // the same tooth twice.
                            if (toothArray[fu.ToothId - 1])
                                return true;
                            toothArray[fu.ToothId - 1] = true;
                        }
                    }
                }

                // An order with no frameworks, or with no manufacturable units, reports no
                // overlap.
                return false;
            }
        }
        #endregion
        /// <summary>
        /// A new order gets a fresh id. Its created and fit dates default to the time of
        /// construction.
        /// </summary>
        private Guid m_orderId = System.Guid.NewGuid();

        private string m_orderReference = string.Empty;

        private Guid m_dentistId = Guid.Empty;
		
        private string m_dentistName = string.Empty;

        private string m_patient = string.Empty;

        private DateTime m_patientFitDate = DateTime.Now;

        /// <summary>
        /// DateTime.MinValue means the order has not been submitted yet.
        /// </summary>
        private DateTime m_dateSubmitted = DateTime.MinValue;

        private DateTime m_dateCreated = DateTime.Now;

        private string m_trackingNumber = string.Empty;

        private List<Framework> m_frameworks = new List<Framework>();
    }

}
