/*
 * Holds the in-memory records a lab client works with: framework units that group scan units per
 * tooth, a shared table of tooth numbers, dentist details, and CAD units with their display and
 * library rules. A FrameworkUnit owns a list of ScanUnit objects, and each ScanUnit refers back to
 * it by framework unit id and carries a ToothNumber reference. ToothNumber keeps process-wide
 * static state: a 32-slot lookup table filled through SetToothNumber, which must run before
 * GetToothNumber, and a numbering style that decides what every instance's ID returns. CADUnit
 * derives its permission flags from its type once, at construction, and the Visibility setter then
 * obeys them. ScanUnit sorts its type into implant pins or bridge pins through explicit case
 * lists.
 */
using System;
using System.Collections.Generic;

namespace Incise.LabClient.Common
{
    /// <summary>
    /// Abstraction of a UI FrameworkUnit
    /// </summary>    
    public class FrameworkUnit
    {

        /// <summary>
        /// Private data members
        /// </summary> 
        private Guid m_frameworkUnitId = Guid.NewGuid();
        /// <summary>
        /// Id of the framework this unit belongs to. Every constructor sets it, and nothing in this
        /// class checks it.
        /// </summary>
        private Guid m_frameworkId;
        /// <summary>
        /// Every constructor overwrites this -1, so a constructed unit holds -1 only when a caller
        /// passes -1 as the tooth id.
        /// </summary>
        private int m_toothID = -1;

        /// <summary>
        /// This value alone decides IsManufacturable: a Cusp unit reports false and every other
        /// type reports true.
        /// </summary>
        private Incise.FrameworkConfiguration.UnitType m_unitType;

        /// <summary>
        /// Each constructor replaces this null with its own list, so a newly built unit always has
        /// a list; only the ScanUnits setter can put null back.
        /// </summary>
        private List<ScanUnit> m_scanUnits = null;

        /// <summary>
        /// Constructor only setting the tooth position - handy for UI
        /// in creating blank representation in dental arch
        /// </summary>
        /// <param name="frameworkId"></param>
        /// <param name="toothId"></param>
        /// <param name="unitType"></param>
        public FrameworkUnit(
            Guid frameworkId,
            int toothId,
            Incise.FrameworkConfiguration.UnitType unitType)
        {
            // This constructor leaves m_frameworkUnitId at the Guid.NewGuid() value from its field
            // initializer, so each unit built here gets a fresh id, which callers read through
            // FrameworkUnitId if they need to store it.
            m_scanUnits = new List<ScanUnit>();
            m_frameworkId = frameworkId;
            m_toothID = toothId;
            m_unitType = unitType;          
        }

        /// <summary>
        /// Constructor with a specified frameworkUnitId - handy for 
        /// db record retrieval
        /// </summary>
        /// <param name="frameworkUnitId"></param>
        /// <param name="frameworkId"></param>
        /// <param name="toothId"></param>
        /// <param name="unitType"></param>
        public FrameworkUnit(
            Guid frameworkUnitId,
            Guid frameworkId,
            int toothId,
            Incise.FrameworkConfiguration.UnitType unitType)
        {
            m_scanUnits = new List<ScanUnit>();
            // Overwrites the generated Guid from the initializer with the supplied id, so a unit
            // rebuilt from stored data keeps the identity it was stored under.
            m_frameworkUnitId = frameworkUnitId;
            m_frameworkId = frameworkId;
            m_toothID = toothId;
            m_unitType = unitType;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="fUnit"></param>
        public FrameworkUnit(FrameworkUnit fUnit)
        {
            // The copy gets a list of its own, so adding or removing scan units on one object
            // leaves the other object's collection unchanged.
            m_scanUnits = new List<ScanUnit>();

            ScanUnit sUnit;
            // Reads the source through its ScanUnits property. If that list was set to null, the
            // foreach throws NullReferenceException before the id fields are copied. An empty
            // source list leaves the copy with an empty list.
            foreach (ScanUnit svUnit in fUnit.ScanUnits)
            {
                // Each scan unit is cloned with the ScanUnit copy constructor, so changing a stage
                // or axis value on the copy leaves the source untouched. The ToothNumber inside
                // each clone is still the same object as in the source.
                sUnit = new ScanUnit(svUnit);
                m_scanUnits.Add(sUnit);
            }
            // The copy takes the source's FrameworkUnitId in place of the Guid from its own
            // initializer, so the original and the copy share one identity, and code that matches
            // units by id treats them as the same unit.
            m_frameworkUnitId = fUnit.FrameworkUnitId;
            m_frameworkId = fUnit.FrameworkId;
            m_toothID = fUnit.ToothId;
            m_unitType = fUnit.UnitType;
        }

        /// <summary>
        /// Gets or sets the frameworkUnitId
        /// </summary>
        public Guid FrameworkUnitId
        {
            get { return m_frameworkUnitId; }
            set { m_frameworkUnitId = value; }
        }

        /// <summary>
        /// Gets or sets the frameworkId
        /// </summary>
        public Guid FrameworkId
        {
            get { return m_frameworkId; }
            set { m_frameworkId = value; }
        }

        /// <summary>
        /// Gets or sets the toothID
        /// </summary>
        public int ToothId
        {
            get { return m_toothID; }
            set { m_toothID = value; }
        }

        /// <summary>
        /// Gets or sets the unitType
        /// </summary>
        public Incise.FrameworkConfiguration.UnitType UnitType
        {
            get { return m_unitType; }
            set { m_unitType = value; }
        }

        /// <summary>
        /// Gets or sets the scanUnits
        /// </summary>
        public List<ScanUnit> ScanUnits
        {
            get { return m_scanUnits; }
            // Stores the caller's list reference as it is, so later changes to that list show up
            // in this unit. A null stored here makes the copy constructor throw.
            set { m_scanUnits = value; }
        }

        /// <summary>
        /// Gets whether this is a manufacturbable unit or not
        /// </summary>
        public bool IsManufacturable
        {
            // Negated equality test. UnitType.Cusp yields false, and any other value yields true,
            // including an integer cast to the enum that is outside its defined members.
            get { return !(Incise.FrameworkConfiguration.UnitType.Cusp == m_unitType); }
        }
    }

    /// <summary>
    /// Database ToothNumber abstractions Class
    /// (mirrors database ToothNumbers Table)
    /// </summary>
    public class ToothNumber : IComparable
    {
        /// <summary>
        /// Enumerations
        /// </summary>
        public enum NumberingType
        {
            /// <summary>
            /// Selects which of the three stored strings ToothNumber.ID returns. The choice is held
            /// in one static field, not in each instance.
            /// </summary>
            Universal,
            FDI,
            Palmer
        }

        /// <summary>
        /// Valid tooth indexes run from 1 to 32 inclusive. The lookup array is sized to
        /// MAX_TOOTH_NUM and its slots are reached with toothIndex - 1, which stays correct only
        /// while MIN_TOOTH_NUM is 1.
        /// </summary>
        public static readonly int MAX_TOOTH_NUM = 32;
        public static readonly int MIN_TOOTH_NUM = 1;

        /// <summary>
        /// Scope is whole application to allow association between
        /// UI plate and database tooth_index
        /// </summary>
        private static ToothNumber[] s_toothNumbers = null;
        /// <summary>
        /// Static, so one call to SetNumberingType changes the ID of every ToothNumber at once.
        /// Until such a call, ID returns the Palmer string.
        /// </summary>
        private static ToothNumber.NumberingType s_numberingType = NumberingType.Palmer;

        /// <summary>
        /// Private data members
        /// </summary>
        private int m_toothIndex;
        /// <summary>
        /// The three labels for the same tooth, one per numbering system. They are kept exactly as
        /// the constructor received them, including null.
        /// </summary>
        private string m_universal;
        private string m_fdi;    
        private string m_palmer;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="palmer"></param>
        public ToothNumber(int toothIndex, string universal, string fdi, string palmer)
        {
            // Stores the values without any range or null check. The index given here is what
            // CompareTo and Index use, and it need not match the slot a later SetToothNumber call
            // puts the object in.
            m_toothIndex = toothIndex;
            m_universal = universal;
            m_fdi = fdi;
            m_palmer = palmer;
        }

        /// <summary>
        /// Comparison method, comparing database ToothPlacement
        /// to determin order
        /// </summary>
        /// <param name="that"></param>
        /// <returns>int</returns>
        public int CompareTo(object that)
        {
            // The direct cast throws InvalidCastException when the argument is of another type. A
            // null argument passes the cast and then throws NullReferenceException when other's
            // index is read below.
            ToothNumber other = (ToothNumber)that;
            int cmp = 0;
            // Orders purely by tooth index. Comparing index 3 with index 12 gives -1, 12 with 3
            // gives 1, and two objects with index 7 give 0 whatever their strings, so sorting a
            // list of them puts them in index order.
            if(m_toothIndex < other.m_toothIndex)
            {
                cmp = -1;
            }
            else if(m_toothIndex > other.m_toothIndex)
            {
                cmp = 1;
            }
            return cmp;
        }

        /// <summary>
        /// Gets the tooth number (based upon currently selected numbering style)
        /// </summary>
        public string ID
        {
            get
            {
                // Each defined style overwrites this initial value, so when the string stored for
                // the chosen system is null, the property returns null.
                string toothNumber = string.Empty;

                // Reads the static style on every access, so the same instance can return
                // different strings before and after a SetNumberingType call.
                switch(s_numberingType)
                {
                    case NumberingType.Universal:
                        toothNumber = m_universal;
                        break;
                    
                    case NumberingType.FDI:
                        toothNumber = m_fdi;
                        break;
                    
                    case NumberingType.Palmer:
                        toothNumber = m_palmer;
                        break;
                    
                    default:
                        // Reached only when s_numberingType holds an integer outside the three
                        // named values. SetNumberingType accepts such a cast value without
                        // checking it.
                        throw new Exception();
                }
                return toothNumber;
            }
        }

        /// <summary>
        /// Gets the tooth index
        /// </summary>
        public int Index
        {
            // The value CompareTo orders by. It has no setter, so it stays fixed after
            // construction.
            get { return m_toothIndex; }
        }

        /// <summary>
        /// Saves the tooth number information
        /// </summary>
        /// <param name="toothIndex"></param>
        /// <param name="toothNumber"></param>
        public static void SetToothNumber(int toothIndex, ToothNumber toothNumber)
        {
            // The bounds are checked before the array is touched, so an index of 0 or 33 throws a
            // plain Exception and leaves the table unchanged, or still uncreated if this was the
            // first call.
            if (toothIndex < MIN_TOOTH_NUM)
            {
                throw new Exception();
            }
            if (toothIndex > MAX_TOOTH_NUM)
            {
                throw new Exception();
            }

            // The table is created on the first valid call, with MAX_TOOTH_NUM slots that all
            // start as null.
            if (Object.ReferenceEquals(null, s_toothNumbers))
            {
                s_toothNumbers = new ToothNumber[MAX_TOOTH_NUM];
            }
            // Maps the 1-based index to a 0-based slot: index 1 goes to slot 0 and index 32 to
            // slot 31. Setting the same index twice replaces the earlier entry, and passing null
            // clears the slot.
            s_toothNumbers[toothIndex - 1] = toothNumber;
        }

        /// <summary>
        /// Retrieves tooth number information
        /// </summary>
        /// <param name="toothIndex"></param>
        /// <returns></returns>
        public static ToothNumber GetToothNumber(int toothIndex)
        {
            // Uses the same 1 to 32 bounds as SetToothNumber and checks them first, so an
            // out-of-range index throws even when the table exists.
            if (toothIndex < MIN_TOOTH_NUM)
            {
                throw new Exception();
            }
            if (toothIndex > MAX_TOOTH_NUM)
            {
                throw new Exception();
            }
            // Throws until at least one SetToothNumber call has succeeded, so the table must be
            // loaded before any lookup.
            if (Object.ReferenceEquals(null, s_toothNumbers))
            {
                throw new Exception();
            }

            // Once the table exists, an index whose slot was never set returns null instead of
            // throwing, so callers still have to check the result.
            return s_toothNumbers[toothIndex - 1];
        }

        /// <summary>
        /// Updates the numbering type
        /// </summary>
        /// <param name="numberingType"></param>
        public static void SetNumberingType(NumberingType numberingType)
        {
            // Takes effect at once for all instances, including ones created earlier, because ID
            // reads this field on every access. The value is not validated.
            s_numberingType = numberingType;
        }
    }

    /// <summary>
    /// Abstraction of a UI Dentist
    /// </summary>
    public class Dentist
    {
        /// <summary>
        /// Private data members
        /// </summary>
        private Guid m_dentistId = Guid.NewGuid();
        /// <summary>
        /// The string fields start as empty strings, so a Dentist built with the parameterless
        /// constructor returns empty text, not null, from every string property.
        /// </summary>
        private string m_name = string.Empty;
        private string m_surgeryName = string.Empty;
        private string m_address1 = string.Empty;
        private string m_address2 = string.Empty;
        private string m_city = string.Empty;
        private string m_country = string.Empty;
        private string m_postcode = string.Empty;
        private string m_email = string.Empty;
        private string m_phone = string.Empty;
        /// <summary>
        /// These defaults apply only to the parameterless constructor, because both constructors
        /// that take arguments overwrite them.
        /// </summary>
        private Incise.FrameworkConfiguration.Thickness m_thicknes = Incise.FrameworkConfiguration.Thickness.VeryLight;
        private Incise.FrameworkConfiguration.CementSpace m_cementSpace = Incise.FrameworkConfiguration.CementSpace.VeryTight;

        /// <summary>
        /// Constructor to create a new Dentist
        /// </summary>
        public Dentist()
        {          
        }

        /// <summary>
        /// Constructor to create a new Dentist
        /// </summary>
        /// <param name="name"></param>
        /// <param name="surgeryName"></param>
        /// <param name="address1"></param>
        /// <param name="email"></param>
        public Dentist(
            string name,
            string surgeryName,
            string address1,
            string address2,
            string city,
            string country,
            string postcode,
            string email,
            string phone,
            Incise.FrameworkConfiguration.Thickness preferredThickness,
            Incise.FrameworkConfiguration.CementSpace preferredCementSpace)
        {
            // Assigns through the public properties, which store values unchanged, so a null
            // argument replaces the empty-string default with null. DentistId keeps the Guid
            // generated by the field initializer.
            Name = name;
            SurgeryName = surgeryName;
            Address1 = address1;
            Address2 = address2;
            City = city;
            Country = country;
            Postcode = postcode;
            Email = email;
            Phone = phone;
            PreferredThickness = preferredThickness;
            PreferredCementSpace = preferredCementSpace;
        }

        /// <summary>
        /// Constructor to create a new Dentist with known id
        /// </summary>
        /// <param name="name"></param>
        /// <param name="surgeryName"></param>
        /// <param name="address1"></param>
        /// <param name="email"></param>
        public Dentist(
            Guid dentistId,
            string name,
            string surgeryName,
            string address1,
            string address2,
            string city,
            string country,
            string postcode,
            string email,
            string phone,
            Incise.FrameworkConfiguration.Thickness preferredThickness,
            Incise.FrameworkConfiguration.CementSpace preferredCementSpace)
        {
            // Replaces the generated Guid with the supplied id, then sets the remaining fields in
            // the same order as the other constructor.
            DentistId = dentistId;
            Name = name;
            SurgeryName = surgeryName;
            Address1 = address1;
            Address2 = address2;
            City = city;
            Country = country;
            Postcode = postcode;
            Email = email;
            Phone = phone;
            PreferredThickness = preferredThickness;
            PreferredCementSpace = preferredCementSpace;
        }

        /// <summary>
        /// Gets or sets the dentistId
        /// </summary>
        public Guid DentistId
        {
            get { return m_dentistId; }
            set { m_dentistId = value; }
        }

        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name
        {
            // Like every Dentist property, the getter and setter pass the field straight through,
            // with no trimming, validation or change notification.
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Gets or sets the surgeryName
        /// </summary>
        public string SurgeryName
        {
            get { return m_surgeryName; }
            set { m_surgeryName = value; }
        }

        /// <summary>
        /// Gets or sets the address 1
        /// </summary>
        public string Address1
        {
            get { return m_address1; }
            set { m_address1 = value; }
        }

        /// <summary>
        /// Gets or sets the address 2
        /// </summary>
        public string Address2
        {
            get { return m_address2; }
            set { m_address2 = value; }
        }

        /// <summary>
        /// Gets or sets the city
        /// </summary>
        public string City
        {
            get { return m_city; }
            set { m_city = value; }
        }

        /// <summary>
        /// Gets or sets the countrys
        /// </summary>
        public string Country
        {
            get { return m_country; }
            set { m_country = value; }
        }

        /// <summary>
        /// Gets or sets the postcode
        /// </summary>
        public string Postcode
        {
            get { return m_postcode; }
            set { m_postcode = value; }  
        }

        /// <summary>
        /// Gets or sets the email
        /// </summary>
        public string Email
        {
            get { return m_email; }
            set { m_email = value; }
        }

        /// <summary>
        /// Gets or sets the phone
        /// </summary>
        public string Phone
        {
            get { return m_phone; }
            set { m_phone = value; }
        }

        /// <summary>
        /// Gets or sets the preferredThickness
        /// </summary>
        public Incise.FrameworkConfiguration.Thickness PreferredThickness
        {
            // Backs PreferredThickness. The constructors reach this field only through that
            // property.
            get { return m_thicknes; }
            set { m_thicknes = value; }
        }

        /// <summary>
        /// Gets or sets the preferredCementSpace
        /// </summary>
        public Incise.FrameworkConfiguration.CementSpace PreferredCementSpace
        {
            get { return m_cementSpace; }
            set { m_cementSpace = value; }
        }
    }

    /// <summary>
    /// Abstraction of a CADUnit
    /// </summary>
    public class CADUnit
    {
        /// <summary>
        /// Enumerations
        /// </summary>
        public enum CADUnitType
        {
            /// <summary>
            /// Each member gets fixed visibility and library permissions in InitialiseBasedOnType.
            /// The first six members have the same names and positions as the first six of
            /// ScanUnitType, so their numbers 0 to 5 coincide, although the two enums remain
            /// separate types.
            /// </summary>
            Preparation,
            Ridge,
            Reference,
            BiteIndex,
            WaxPontic,
            PreparationWaxup,
            Coping,
            Pontic,
            Connector
        }

        /// <summary>
        /// Visible is the first member and so the enum's default value. The constructors still set
        /// it explicitly.
        /// </summary>
        public enum CADUnitVisibility
        {
            Visible,
            Transparent,
            Invisible
        }

        /// <summary>
        /// Private data members
        /// </summary>
        private Guid m_CADUnitID;
        /// <summary>
        /// The three permission flags below have no setters. They are set once, either from the
        /// type by InitialiseBasedOnType or copied as they are by the copy constructor.
        /// </summary>
        private Guid m_frameworkUnitId;
        private int m_toothIndex;
        private CADUnitType m_CADUnitType;
        /// <summary>
        /// After construction this changes only through the Visibility setter, which respects
        /// m_VisibilityCanBeModified.
        /// </summary>
        private CADUnitVisibility m_Visibility;
        private bool m_VisibilityCanBeModified;
        private bool m_CanBeReplacedFromLibrary;
        private bool m_CanBeAddedToLibrary;

        /// <summary>
        /// Creates a new CADUnit insatnce with a new CadUnitId
        /// </summary>
        /// <param name="frameworkUnitId"></param>
        /// <param name="toothIndex"></param>
        /// <param name="CADUnitType"></param>
        public CADUnit(
            Guid frameworkUnitId,        
            int toothIndex,
            CADUnitType CADUnitType)
        {
            // Each call creates a new id, so two CADUnits built from identical arguments remain
            // distinct objects with distinct ids.
            m_CADUnitID = Guid.NewGuid();
            m_toothIndex = toothIndex;
            m_frameworkUnitId = frameworkUnitId;
            m_CADUnitType = CADUnitType;
            // Written to the field, not through the property. At this point all flags are still
            // false, so the setter would drop the assignment.
            m_Visibility = CADUnitVisibility.Visible;
            // Sets the three permission flags from the type. Until this call returns, all three
            // are false.
            InitialiseBasedOnType(CADUnitType);
        }

        /// <summary>
        /// Creates a new CADUnit instance using the CadUnitId passed,
        /// presumably retrieved from database.
        /// </summary>
        /// <param name="frameworkUnitId"></param>
        /// <param name="toothIndex"></param>
        /// <param name="CADUnitType"></param>
        /// <param name="CADUnitId"></param>
        public CADUnit(
            Guid frameworkUnitId,
            int toothIndex,
            CADUnitType CADUnitType,
            Guid CADUnitId)
        {
            // Same as the other constructor except that the caller supplies the id, so a unit
            // reloaded with its stored id keeps its identity.
            m_CADUnitID = CADUnitId;
            m_frameworkUnitId = frameworkUnitId;
            m_toothIndex = toothIndex;
            m_CADUnitType = CADUnitType;
            m_Visibility = CADUnitVisibility.Visible;
            InitialiseBasedOnType(CADUnitType);
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="cUnit"></param>
        public CADUnit(CADUnit cUnit)
        {
            // Copies every field directly and does not call InitialiseBasedOnType, so the copy
            // carries exactly the source's flags and its current visibility.
            m_CADUnitID = cUnit.CADUnitID;
            m_frameworkUnitId = cUnit.FrameworkUnitID;
            m_toothIndex = cUnit.ToothIndex;
            m_CADUnitType = cUnit.UnitType;
            // Assigned to the field, skipping the Visibility setter, so the copy holds the
            // source's current value without the setter's permission check.
            m_Visibility = cUnit.Visibility;
            m_CanBeAddedToLibrary = cUnit.CanBeAddedToLibrary;
            m_CanBeReplacedFromLibrary = cUnit.CanBeReplacedFromLibrary;
            m_VisibilityCanBeModified = cUnit.VisibilityCanBeModified;
        }

        /// <summary>
        /// Initialises the CADUnit based upon the type of unit it is
        /// </summary>
        /// <param name="Type"></param>
        private void InitialiseBasedOnType(CADUnitType Type)
        {
            // Outcome by type. Preparation, PreparationWaxup, Reference, Ridge and BiteIndex may
            // change visibility but have no library actions. Pontic and WaxPontic may be added to
            // and replaced from the library but keep a fixed visibility. Connector may only be
            // replaced from the library. Coping gets all three flags false.
            switch (Type)
            {
                // Each case sets all three flags explicitly, so the result never depends on
                // earlier values of the fields.
                case CADUnitType.BiteIndex:
                    m_VisibilityCanBeModified = true;
                    m_CanBeAddedToLibrary = false;
                    m_CanBeReplacedFromLibrary = false;
                    break;

                case CADUnitType.Connector:
                    m_VisibilityCanBeModified = false;
                    m_CanBeAddedToLibrary = false;
                    m_CanBeReplacedFromLibrary = true;
                    break;

                case CADUnitType.Coping:
                    m_VisibilityCanBeModified = false;
                    m_CanBeAddedToLibrary = false;
                    m_CanBeReplacedFromLibrary = false;
                    break;

                case CADUnitType.Pontic:
                    m_VisibilityCanBeModified = false;
                    m_CanBeAddedToLibrary = true;
                    m_CanBeReplacedFromLibrary = true;
                    break;

                case CADUnitType.Preparation:
                    m_VisibilityCanBeModified = true;
                    m_CanBeAddedToLibrary = false;
                    m_CanBeReplacedFromLibrary = false;
                    break;

                case CADUnitType.PreparationWaxup:
                    m_VisibilityCanBeModified = true;
                    m_CanBeAddedToLibrary = false;
                    m_CanBeReplacedFromLibrary = false;
                    break;

                case CADUnitType.Reference:
                    m_VisibilityCanBeModified = true;
                    m_CanBeAddedToLibrary = false;
                    m_CanBeReplacedFromLibrary = false;
                    break;

                case CADUnitType.Ridge:
                    m_VisibilityCanBeModified = true;
                    m_CanBeAddedToLibrary = false;
                    m_CanBeReplacedFromLibrary = false;
                    break;

                case CADUnitType.WaxPontic:
                    m_VisibilityCanBeModified = false;
                    m_CanBeAddedToLibrary = true;
                    m_CanBeReplacedFromLibrary = true;
                    break;

                // All nine named types have their own case, so only an integer cast to CADUnitType
                // outside them lands here, which leaves every flag false.
                default:
                    break;
            }
        }

        /// <summary>
        /// Gets the cadUnitId
        /// </summary>
        public Guid CADUnitID
        {
            // This property and the three below have no setters, so a CADUnit's id, tooth index,
            // framework unit id and type cannot change after construction.
            get { return m_CADUnitID; }
        }

        /// <summary>
        /// Gets the toothIndex
        /// </summary>
        public int ToothIndex
        {
            get { return m_toothIndex; }
        }

        /// <summary>
        /// Gets the unitId
        /// </summary>
        public Guid FrameworkUnitID
        {
            get { return m_frameworkUnitId; }
        }

        /// <summary>
        /// Gets the CADUnitType
        /// </summary>
        public CADUnitType UnitType
        {
            get { return m_CADUnitType; }
        }

        /// <summary>
        /// Gets or sets the visibility
        /// In the UI, this is drawn with transparency or not
        /// </summary>
        public CADUnitVisibility Visibility
        {
            get { return m_Visibility; }
            // Silently ignores the assignment when the type forbids visibility changes. For
            // example, a Coping set to Invisible stays Visible and no error is raised.
            set
            {
                if (m_VisibilityCanBeModified)
                {
                    m_Visibility = value;
                }
            }
        }

        /// <summary>
        /// Gets whether the visibility can be modified in the UI
        /// </summary>
        public bool VisibilityCanBeModified
        {
            // Lets callers test in advance whether the Visibility setter will apply a change or
            // quietly ignore it.
            get { return m_VisibilityCanBeModified; }
        }

        /// <summary>
        /// Gets whether the unit can be replaced from the library
        /// </summary>
        public bool CanBeReplacedFromLibrary
        {
            get { return m_CanBeReplacedFromLibrary; }
        }

        /// <summary>
        /// Gets whether the unit can be added ot the library
        /// </summary>
        public bool CanBeAddedToLibrary
        {
            get { return m_CanBeAddedToLibrary; }
        }
    }

    /// <summary>
    /// Abstraction of a ScanUnit
    /// </summary>
    public class ScanUnit
    {
        /// <summary>
        /// Enumerations
        /// </summary>
        public enum ScanUnitType
        {
            /// <summary>
            /// Members take implicit values from their position, so Preparation is 0 and Ridge is
            /// 1. Inserting, removing or reordering a member shifts the number of every later
            /// member wherever these values are stored or compared as integers.
            /// </summary>
            Preparation,
            Ridge,
            Reference,
            BiteIndex,
            WaxPontic,
            PreparationWaxup,
            Abutment,
            AbutmentWaxup,
            Link,
            LinkAbutment,
            WaxBridge,
            WaxImplantBridge,
            NobelReplaceNPImplantPin,
            NobelReplaceRPImplantPin,
            NobelReplaceWPImplantPin,
            NobelReplace60ImplantPin, 
            NobelActiveInternal35NPImplantPin, 
            NobelActiveInternal43RPImplantPin, 
            NobelReplaceNPBridgePin,
            NobelReplaceRPBridgePin,
            NobelReplaceWPBridgePin,
            NobelReplace60BridgePin, 
            NobelActiveInternal35NPBridgePin, 
            NobelActiveInternal43RPBridgePin,    
            WaxBridgeInitial,
            /// <summary>
            /// The Unused members still hold positions and so keep later values stable.
            /// IsImplantPin counts Unused7 to Unused10 and Unused15 to Unused20 as implant pins,
            /// and IsBridgePin counts Unused1 to Unused6 and Unused11 to Unused14 as bridge pins.
            /// </summary>
            Unused15, 
            Unused16,
            Unused17, 
            Unused18, 
            NobelBranemarkNPImplantPin, 
            NobelBranemarkRPImplantPin, 
            NobelBranemarkWPImplantPin, 
            Unused19, 
            SynOcta48RNAbutmentImplantPin, 
            StraumannBoneLevel33NCImplantPin, 
            StraumannBoneLevel41RCImplantPin, 
            Biomet3IExternalHex41ImplantPin, 
            Biomet3IExternalHex50ImplantPin, 
            Astra20DegUniAbutment3540ImplantPin, 
            Astra20DegUniAbutment4550ImplantPin, 
            Unused20,   
            Unused1, 
            Unused2, 
            Unused3, 
            Unused4, 
            NobelBranemarkNPBridgePin, 
            NobelBranemarkRPBridgePin,
            NobelBranemarkWPBridgePin, 
            Unused5,
            SynOcta48RNAbutmentBridgePin,
            StraumannBoneLevel33NCBridgePin,
            StraumannBoneLevel41RCBridgePin,
            Biomet3IExternalHex41BridgePin,
            Biomet3IExternalHex50BridgePin,
            Astra20DegUniAbutment3540BridgePin,
            Astra20DegUniAbutment4550BridgePin,
            Unused6, 
            Unused7, 
            Unused8, 
            Unused9, 
            Unused10,    
            Unused11, 
            Unused12, 
            Unused13, 
            Unused14,   
            /// <summary>
            /// The members from here on keep their values only because they come after all the
            /// earlier ones, so further members keep their numbers stable only when appended at the
            /// end.
            /// </summary>
            Biomet3IExternalHex34BridgePin,  //NEW TYPES BELOW        
            Biomet3IExternalHex60BridgePin,
            Biomet3IExternalHex34ImplantPin,
            Biomet3IExternalHex60ImplantPin,
            Biomet3ICertain34BridgePin,
            Biomet3ICertain41BridgePin,
            Biomet3ICertain50BridgePin,
            Biomet3ICertain60BridgePin,
            Biomet3ICertain34ImplantPin,
            Biomet3ICertain41ImplantPin,
            Biomet3ICertain50ImplantPin,
            Biomet3ICertain60ImplantPin,
            Astra45DegUniAbutment3540ImplantPin,
            Astra45DegUniAbutment4550ImplantPin,
            Astra45DegUniAbutment3540BridgePin,
            Astra45DegUniAbutment4550BridgePin,
            NobelActiveInternal50RPImplantPin, 
            NobelActiveInternal50RPBridgePin,
            NobelBranemarkNPAbut35ImplantPin,
            NobelBranemarkRPAbut48ImplantPin, 
            NobelBranemarkWPAbut60ImplantPin,
            NobelBranemarkNPAbut35BridgePin,
            NobelBranemarkRPAbut48BridgePin,     
            NobelBranemarkWPAbut60BridgePin,
            StraumannBoneLevel48RCImplantPin,
            StraumannBoneLevel48RCBridgePin,
            SynOcta65WNAbutmentImplantPin,
            SynOcta65WNAbutmentBridgePin,
            /// <summary>
            /// Members from Full up to CanineLabial3QuartersCutback appear in neither case list, so
            /// both IsImplantPin and IsBridgePin return false for them.
            /// </summary>
            Full,
            OpOcclusalAntagonist,
            LabialSurface,
            LabialSurfaceAntagonist,
            FrameworkConnector,
            Cutback,
            CutbackAntagonist,
            MesialOpLabialSurface,
            MesialOpOcclusalAntagonist,
            RetainerPIC,
            RetainerPICM,
            RetainerPICMD,
            RetainerD,
            RetainerMD,
            RetainerML,
            Pic1stPontic,
            Pic2ndPontic,
            PreMolarPontic,
            MolarPontic,
            Pic1stCutback,
            Pic2ndCutback,
            PreMolarCutback,
            MolarCutback,
            Pic1st3Quarters,
            Pic2nd3Quarters,
            PreMolar3Quarters,
            Molar3Quarters,
            Pic1stComplete,
            Pic2ndComplete,
            PreMolarComplete,
            MolarComplete,
            Pic1stLabial3Quarters,
            Pic2ndLabial3Quarters,
            PreMolarLabial3Quarters,
            MolarLabial3Quarters,
            PreMolarPinRetainer,
            MolarPinRetainer,
            Pic1stLabial3QuartersCutback,
            Pic2ndLabial3QuartersCutback,
            PreMolarLabial3QuartersCutback,
            MolarLabial3QuartersCutback,
            Pic1stPinRetainer,
            Pic2ndPinRetainer,
            CaninePontic,
            Canine3Quarters,
            CanineComplete,
            CanineCutback,
            CanineLabial3Quarters,
            CanineLabial3QuartersCutback,
            /// <summary>
            /// Every member from CutbackPIC to the end of the enum is listed in IsBridgePin and
            /// reports true there.
            /// </summary>
            CutbackPIC,
            CutbackPICM,
            CutbackPICMD,
            CutbackD,
            CutbackMD,
            CutbackML,
            PicPonticPIC1,
            PicPonticPIC2,
            PreMolarPonticPM,
            MolarPonticPM,
            CutbackPIC1_Pin,
            CutbackPIC2_Pin,
            PreMolarPonticPM_Pin,
            MolarPonticPM_Pin,
            PicPonticPIC1BL,
            PicPonticPIC2BL,
            PreMolarBL,
            MolarBL,
            PicPonticPIC1F,
            PicPonticPIC2F,
            PreMolarF,
            MolarF,
            PicPonticPIC1L,
            PicPonticPIC2L,
            PreMolarPonticPM_BL,
            MolarPonticPM_BL,
            PreMolarPin,
            MolarPin,
            CutbackPIC1_BL,
            CutbackPIC2_BL,
            PreMolarPonticPM_BLPin,
            MolarPonticPM_BLPin,
            CutbackPIC1_PinRetainer,
            CutbackPIC2_PinRetainer,
            CaninePonticPin,
            CanineBL,
            CanineF,
            CanineCutback_Pin,
            CaninePontic_BL,
            CaninePontic_BLPin
        }

        /// <summary>
        /// The UnitScanStage setter accepts any value in any order, so nothing in this code
        /// enforces a sequence between stages.
        /// </summary>
        public enum ScanStage
        {
            ReadyForScan,
            Scanning,
            RescanRequired,
            SavingData,
            CreatingSurface,
            Complete,
            WaitingForAlignment,
            AligningData
        }

        /// <summary>
        /// Identity and classification fields. Both ids can be reassigned through setters, but the
        /// tooth number and the type are fixed at construction.
        /// </summary>
        private Guid m_scanUnitID;
        private Guid m_frameworkUnitId;
        private ScanUnitType m_scanUnitType;
        private ScanStage m_scanStage;
        private ToothNumber m_toothNumber;
        /// <summary>
        /// The axis, centre and radius values start at 0, because only the copy constructor and the
        /// setters assign them.
        /// </summary>
        private float m_axisI;
        private float m_axisJ;
        private float m_axisK;
        private float m_centreX;
        private float m_centreY;
        private float m_centreZ;
        private float m_radius;

        /// <summary>
        /// Creates a new ScanUnit instance with a new scanUnitId
        /// </summary>
        /// <param name="frameworkUnitId"></param>
        /// <param name="toothNumber"></param>
        /// <param name="scanUnitType"></param>
        public ScanUnit(
            Guid frameworkUnitId,
            ToothNumber toothNumber,
            ScanUnitType scanUnitType)
        {
            // Each call generates a new id, so a unit built here is distinct from every unit
            // loaded with a stored id.
            m_scanUnitID = Guid.NewGuid();
            m_toothNumber = toothNumber;
            m_frameworkUnitId = frameworkUnitId;
            m_scanUnitType = scanUnitType;
            // New units always start at ReadyForScan. Only the five-argument constructor accepts
            // another starting stage.
            m_scanStage = ScanStage.ReadyForScan;
        }

        /// <summary>
        /// Creates a new SacnUnit instance using the scanUnitId
        /// that has been passed
        /// </summary>
        /// <param name="frameworkUnitId"></param>
        /// <param name="toothNumber"></param>
        /// <param name="scanUnitType"></param>
        /// <param name="scanUnitId"></param>
        public ScanUnit(
            Guid frameworkUnitId,
            ToothNumber toothNumber,
            ScanUnitType scanUnitType,
            Guid scanUnitId)
        {
            // Takes the stored id but still resets the stage to ReadyForScan, so a caller that
            // needs a saved stage must set it afterwards or use the five-argument constructor.
            m_scanUnitID = scanUnitId;
            m_frameworkUnitId = frameworkUnitId;
            m_toothNumber = toothNumber;
            m_scanUnitType = scanUnitType;
            m_scanStage = ScanStage.ReadyForScan;
        }

        /// <summary>
        /// Creates a new SacnUnit instance using the scanUnitId
        /// that has been passed
        /// </summary>
        /// <param name="frameworkUnitId"></param>
        /// <param name="toothNumber"></param>
        /// <param name="scanUnitType"></param>
        /// <param name="scanUnitId"></param>
        public ScanUnit(
            Guid frameworkUnitId,
            ToothNumber toothNumber,
            ScanUnitType scanUnitType,
            Guid scanUnitId,
            ScanStage scanStage)
        {
            // The only constructor that takes a stage, so a unit restored with a stored stage
            // keeps it. Its geometry still starts at 0.
            m_scanUnitID = scanUnitId;
            m_frameworkUnitId = frameworkUnitId;
            m_toothNumber = toothNumber;
            m_scanUnitType = scanUnitType;
            m_scanStage = scanStage;
        }

        /// <summary>
        /// Creates a copy of the ScanUnit
        /// </summary>
        /// <param name="sUnit"></param>
        public ScanUnit(ScanUnit sUnit)
        {
            // Copies all twelve fields, including the geometry, so the copy keeps the same
            // ScanUnitID and matches the source by id.
            m_scanUnitID = sUnit.ScanUnitID;
            m_frameworkUnitId = sUnit.FrameworkUnitID;
            // Copies the reference, so the source and the copy share one ToothNumber object.
            m_toothNumber = sUnit.ToothNumber;
            m_scanUnitType = sUnit.UnitType;
            m_scanStage = sUnit.UnitScanStage;
            m_axisI = sUnit.AxisI;
            m_axisJ = sUnit.AxisJ;
            m_axisK = sUnit.AxisK;
            m_centreX = sUnit.CentreX;
            m_centreY = sUnit.CentreY;
            m_centreZ = sUnit.CentreZ;
            m_radius = sUnit.Radius;
        }

        /// <summary>
        /// Gets the scanUnitId
        /// </summary>
        public Guid ScanUnitID
        {
            get { return m_scanUnitID; }
            // The id is writable as well, so a caller can replace the id of an existing unit after
            // construction.
            set { m_scanUnitID = value; }
        }

        /// <summary>
        /// Gets the toothNumber
        /// </summary>
        public ToothNumber ToothNumber
        {
            // Read-only, so the tooth of a scan unit can only be chosen when it is constructed.
            get { return m_toothNumber; }
        }

        /// <summary>
        /// Gets the unitId
        /// </summary>
        public Guid FrameworkUnitID
        {
            get { return m_frameworkUnitId; }
            // Writable, so a copied scan unit can be attached to another framework unit by
            // changing this id.
            set { m_frameworkUnitId = value; }
        }

        /// <summary>
        /// Gets the ScanUnitType
        /// </summary>
        public ScanUnitType UnitType
        {
            get { return m_scanUnitType; }
        }

        /// <summary>
        /// Gets or sets the ScanStage
        /// </summary>
        public ScanStage UnitScanStage
        {
            get { return m_scanStage; }
            // Any stage can be assigned at any time. The setter makes no transition checks.
            set { m_scanStage = value; }
        }

        /// <summary>
        /// Gets or sets the Axis I
        /// </summary>
        public float AxisI
        {
            get { return m_axisI; }
            set { m_axisI = value; }
        }

        /// <summary>
        /// Gets or sets the Axis J
        /// </summary>
        public float AxisJ
        {
            get { return m_axisJ; }
            set { m_axisJ = value; }
        }

        /// <summary>
        /// Gets or sets the Axis K
        /// </summary>
        public float AxisK
        {
            get { return m_axisK; }
            set { m_axisK = value; }
        }

        /// <summary>
        /// Gets or sets the Centre X
        /// </summary>
        public float CentreX
        {
            get { return m_centreX; }
            set { m_centreX = value; }
        }

        /// <summary>
        /// Gets or sets the Centre Y
        /// </summary>
        public float CentreY
        {
            get { return m_centreY; }
            set { m_centreY = value; }
        }

        /// <summary>
        /// Gets or sets the Centre Z
        /// </summary>
        public float CentreZ
        {
            get { return m_centreZ; }
            set { m_centreZ = value; }
        }

        /// <summary>
        /// Gets or sets the Radius
        /// </summary>
        public float Radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        /// <summary>
        /// Tests whether the scan unit is an implant - an implant is 
        /// a special case scenario. 
        /// </summary>
        public bool IsImplantPin
        {
            get
            {
                // Starts false. Only the first case group below changes it, and any type not
                // listed in either group falls through the switch and returns false.
                Boolean IsImplant = false;
                switch (m_scanUnitType)
                {
                    //NEW TYPES, needed to identify scan units that are implants
                    case ScanUnitType.NobelReplaceNPImplantPin:
                    case ScanUnitType.NobelReplaceRPImplantPin:
                    case ScanUnitType.NobelReplaceWPImplantPin:
                    case ScanUnitType.NobelReplace60ImplantPin:
                    case ScanUnitType.NobelActiveInternal35NPImplantPin:
                    case ScanUnitType.NobelActiveInternal43RPImplantPin:                  
                    // These Unused members sit in the implant group, so a unit with one of these
                    // types reports true here.
                    case ScanUnitType.Unused15:
                    case ScanUnitType.Unused16:
                    case ScanUnitType.Unused17:
                    case ScanUnitType.Unused18:
                    case ScanUnitType.NobelBranemarkNPImplantPin:
                    case ScanUnitType.NobelBranemarkRPImplantPin:
                    case ScanUnitType.NobelBranemarkWPImplantPin:
                    case ScanUnitType.Unused19:
                    case ScanUnitType.SynOcta48RNAbutmentImplantPin:
                    case ScanUnitType.StraumannBoneLevel33NCImplantPin:
                    case ScanUnitType.StraumannBoneLevel41RCImplantPin:
                    case ScanUnitType.Biomet3IExternalHex41ImplantPin:
                    case ScanUnitType.Biomet3IExternalHex50ImplantPin:
                    case ScanUnitType.Astra20DegUniAbutment3540ImplantPin:
                    case ScanUnitType.Astra20DegUniAbutment4550ImplantPin:
                    case ScanUnitType.Unused20:
                    case ScanUnitType.Unused7:
                    case ScanUnitType.Unused8:
                    case ScanUnitType.Unused9:
                    case ScanUnitType.Unused10:
                    case ScanUnitType.Biomet3IExternalHex34ImplantPin:      //NEW TYPES BELOW
                    case ScanUnitType.Biomet3IExternalHex60ImplantPin:
                    case ScanUnitType.Biomet3ICertain34ImplantPin:
                    case ScanUnitType.Biomet3ICertain41ImplantPin:
                    case ScanUnitType.Biomet3ICertain50ImplantPin:
                    case ScanUnitType.Biomet3ICertain60ImplantPin:
                    case ScanUnitType.Astra45DegUniAbutment3540ImplantPin:
                    case ScanUnitType.Astra45DegUniAbutment4550ImplantPin:
                    case ScanUnitType.NobelActiveInternal50RPImplantPin:
                    case ScanUnitType.NobelBranemarkNPAbut35ImplantPin:
                    case ScanUnitType.NobelBranemarkRPAbut48ImplantPin:
                    case ScanUnitType.NobelBranemarkWPAbut60ImplantPin:
                    case ScanUnitType.StraumannBoneLevel48RCImplantPin:
                    case ScanUnitType.SynOcta65WNAbutmentImplantPin:        //END NEW TYPES
                        // Every case label stacked above shares this one body, so adding a new
                        // implant type only needs one more label in this group.
                        IsImplant = true;
                        break;

                    // This group sets nothing and breaks, so its types return false exactly like
                    // unlisted ones. Together with IsBridgePin's list, this means no type is true
                    // in both properties.
                    case ScanUnitType.NobelReplaceNPBridgePin:
                    case ScanUnitType.NobelReplaceRPBridgePin:
                    case ScanUnitType.NobelReplaceWPBridgePin:
                    case ScanUnitType.NobelReplace60BridgePin:
                    case ScanUnitType.NobelActiveInternal35NPBridgePin:
                    case ScanUnitType.NobelActiveInternal43RPBridgePin:
                    case ScanUnitType.WaxBridgeInitial:
                    case ScanUnitType.Unused1:
                    case ScanUnitType.Unused2:
                    case ScanUnitType.Unused3:
                    case ScanUnitType.Unused4:                  
                    case ScanUnitType.NobelBranemarkNPBridgePin:
                    case ScanUnitType.NobelBranemarkRPBridgePin:
                    case ScanUnitType.NobelBranemarkWPBridgePin:
                    case ScanUnitType.Unused5:
                    case ScanUnitType.SynOcta48RNAbutmentBridgePin:
                    case ScanUnitType.StraumannBoneLevel33NCBridgePin:
                    case ScanUnitType.StraumannBoneLevel41RCBridgePin:
                    case ScanUnitType.Biomet3IExternalHex41BridgePin:
                    case ScanUnitType.Biomet3IExternalHex50BridgePin:
                    case ScanUnitType.Astra20DegUniAbutment3540BridgePin:
                    case ScanUnitType.Astra20DegUniAbutment4550BridgePin:
                    case ScanUnitType.Unused6:
                    case ScanUnitType.Unused11:
                    case ScanUnitType.Unused12:
                    case ScanUnitType.Unused13:
                    case ScanUnitType.Unused14:
                    case ScanUnitType.Biomet3IExternalHex34BridgePin:       //NEW TYPES BELOW
                    case ScanUnitType.Biomet3IExternalHex60BridgePin:
                    case ScanUnitType.Biomet3ICertain34BridgePin:
                    case ScanUnitType.Biomet3ICertain41BridgePin:
                    case ScanUnitType.Biomet3ICertain50BridgePin:
                    case ScanUnitType.Biomet3ICertain60BridgePin:
                    case ScanUnitType.Astra45DegUniAbutment3540BridgePin:
                    case ScanUnitType.Astra45DegUniAbutment4550BridgePin:
                    case ScanUnitType.NobelActiveInternal50RPBridgePin:
                    case ScanUnitType.StraumannBoneLevel48RCBridgePin:
                    case ScanUnitType.NobelBranemarkNPAbut35BridgePin:
                    case ScanUnitType.NobelBranemarkRPAbut48BridgePin:
                    case ScanUnitType.NobelBranemarkWPAbut60BridgePin:     
                    case ScanUnitType.SynOcta65WNAbutmentBridgePin:         //END NEW TYPES
                        break;
                }
                // For any type in the first group this is true. All other values of the enum give
                // false.
                return IsImplant;
            }
        }

        /// <summary>
        /// Tests whether the scan unit is an bridge pin
        /// </summary>
        public bool IsBridgePin
        {
            get
            {
                // Starts false. Only listed types set it true, so a newly added enum member
                // reports false here until a case label for it is added.
                Boolean IsBridge = false;

                switch (m_scanUnitType)
                {
                    // The named BridgePin members, together with Unused1 to Unused6 and Unused11
                    // to Unused14, form the first part of this list.
                    case ScanUnitType.NobelReplaceNPBridgePin:
                    case ScanUnitType.NobelReplaceRPBridgePin:
                    case ScanUnitType.NobelReplaceWPBridgePin:
                    case ScanUnitType.NobelReplace60BridgePin:
                    case ScanUnitType.NobelActiveInternal35NPBridgePin:
                    case ScanUnitType.NobelActiveInternal43RPBridgePin:
                    case ScanUnitType.Unused1:
                    case ScanUnitType.Unused2:
                    case ScanUnitType.Unused3:
                    case ScanUnitType.Unused4:
                    case ScanUnitType.NobelBranemarkNPBridgePin:
                    case ScanUnitType.NobelBranemarkRPBridgePin:
                    case ScanUnitType.NobelBranemarkWPBridgePin:
                    case ScanUnitType.Unused5:
                    case ScanUnitType.SynOcta48RNAbutmentBridgePin:
                    case ScanUnitType.StraumannBoneLevel33NCBridgePin:
                    case ScanUnitType.StraumannBoneLevel41RCBridgePin:
                    case ScanUnitType.Biomet3IExternalHex41BridgePin:
                    case ScanUnitType.Biomet3IExternalHex50BridgePin:
                    case ScanUnitType.Astra20DegUniAbutment3540BridgePin:
                    case ScanUnitType.Astra20DegUniAbutment4550BridgePin:
                    case ScanUnitType.Unused6:
                    case ScanUnitType.Unused11:
                    case ScanUnitType.Unused12:
                    case ScanUnitType.Unused13:
                    case ScanUnitType.Unused14:
                    case ScanUnitType.Biomet3IExternalHex34BridgePin:       //NEW TYPES BELOW
                    case ScanUnitType.Biomet3IExternalHex60BridgePin:
                    case ScanUnitType.Biomet3ICertain34BridgePin:
                    case ScanUnitType.Biomet3ICertain41BridgePin:
                    case ScanUnitType.Biomet3ICertain50BridgePin:
                    case ScanUnitType.Biomet3ICertain60BridgePin:
                    case ScanUnitType.Astra45DegUniAbutment3540BridgePin:
                    case ScanUnitType.Astra45DegUniAbutment4550BridgePin:
                    case ScanUnitType.NobelActiveInternal50RPBridgePin:  
                    case ScanUnitType.NobelBranemarkNPAbut35BridgePin:
                    case ScanUnitType.NobelBranemarkRPAbut48BridgePin:
                    case ScanUnitType.NobelBranemarkWPAbut60BridgePin:
                    case ScanUnitType.StraumannBoneLevel48RCBridgePin:
                    case ScanUnitType.SynOcta65WNAbutmentBridgePin:         //END NEW TYPES
                    // The implant bridge pin scans the define stage adds beside a unit's own scan.
                    case ScanUnitType.CutbackPIC:
                    case ScanUnitType.CutbackPICM:
                    case ScanUnitType.CutbackPICMD:
                    case ScanUnitType.CutbackD:
                    case ScanUnitType.CutbackMD:
                    case ScanUnitType.CutbackML:
                    case ScanUnitType.PicPonticPIC1:
                    case ScanUnitType.PicPonticPIC2:
                    case ScanUnitType.PreMolarPonticPM:
                    case ScanUnitType.MolarPonticPM:
                    case ScanUnitType.CutbackPIC1_Pin:
                    case ScanUnitType.CutbackPIC2_Pin:
                    case ScanUnitType.PreMolarPonticPM_Pin:
                    case ScanUnitType.MolarPonticPM_Pin:
                    case ScanUnitType.PicPonticPIC1BL:
                    case ScanUnitType.PicPonticPIC2BL:
                    case ScanUnitType.PreMolarBL:
                    case ScanUnitType.MolarBL:
                    case ScanUnitType.PicPonticPIC1F:
                    case ScanUnitType.PicPonticPIC2F:
                    case ScanUnitType.PreMolarF:
                    case ScanUnitType.MolarF:
                    case ScanUnitType.PicPonticPIC1L:
                    case ScanUnitType.PicPonticPIC2L:
                    case ScanUnitType.PreMolarPonticPM_BL:
                    case ScanUnitType.MolarPonticPM_BL:
                    case ScanUnitType.PreMolarPin:
                    case ScanUnitType.MolarPin:
                    case ScanUnitType.CutbackPIC1_BL:
                    case ScanUnitType.CutbackPIC2_BL:
                    case ScanUnitType.PreMolarPonticPM_BLPin:
                    case ScanUnitType.MolarPonticPM_BLPin:
                    case ScanUnitType.CutbackPIC1_PinRetainer:
                    case ScanUnitType.CutbackPIC2_PinRetainer:
                    case ScanUnitType.CaninePonticPin:
                    case ScanUnitType.CanineBL:
                    case ScanUnitType.CanineF:
                    case ScanUnitType.CanineCutback_Pin:
                    case ScanUnitType.CaninePontic_BL:
                    case ScanUnitType.CaninePontic_BLPin:
                        // Every label in this list, the pin types and the forty variants from
                        // CutbackPIC to CaninePontic_BLPin alike, shares this one body.
                        IsBridge = true;
                        break;
                }

                // True only for the listed types. Every other type, including all implant pin
                // types, returns false.
                return IsBridge;
            }
        }
    }
}
