using System;

namespace Incise.LabClient.Common.BusinessEntities
{
    /// <summary>
    /// Stores information about an Incise error thrown by a module.
    /// </summary>
    public class InciseError
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public InciseError()
        {
        }

        /// <summary>
        /// Parameterized constructor.
        /// </summary>
        /// <param name="errorID">Error ID</param>
        /// <param name="moduleName">Name of module that posted the error</param>
        /// <param name="moduleVersion">Version of module that posted the error</param>
        /// <param name="description">Description of error, in this case, it's usually a stack trace.</param>
        /// <param name="dateRaised">Date the error was raised.</param>
        public InciseError(Guid errorID, string moduleName, string moduleVersion, string description, DateTime dateRaised)
        {
            // Values are stored exactly as given; nothing here checks for null strings or an empty
            // Guid.
            ErrorID = errorID;
            ModuleName = moduleName;
            ModuleVersion = moduleVersion;
            Description = description;
            DateRaised = dateRaised;
        }

        #region Properties

        /// <summary>
        /// Gets or sets the error id.
        /// </summary>
        /// <value>The error id.</value>
        public Guid ErrorID
        {
            get
            {
                return m_errorID;
            }
            set
            {
                m_errorID = value;
            }
        }

        /// <summary>
        /// Gets or sets the name of the module.
        /// </summary>
        /// <value>The name of the module.</value>
        public string ModuleName
        {
            get
            {
                return m_moduleName;
            }
            set
            {
                m_moduleName = value;
            }
        }

        /// <summary>
        /// Gets or sets the module version.
        /// </summary>
        /// <value>The module version.</value>
        public string ModuleVersion
        {
            get
            {
                return m_moduleVersion;
            }
            set
            {
                m_moduleVersion = value;
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get
            {
                return m_description;
            }
            set
            {
                m_description = value;
            }
        }

        /// <summary>
        /// Gets or sets the date raised.
        /// </summary>
        /// <value>The date raised.</value>
        public DateTime DateRaised
        {
            get
            {
                return m_dateRaised;
            }
            set
            {
                m_dateRaised = value;
            }
        }
        #endregion

        /// <summary>
        /// After the default constructor, the id is Guid.Empty, the strings are null, and
        /// DateRaised is DateTime.MinValue until they are set.
        /// </summary>
        private Guid m_errorID;

        private string m_moduleName;

        private string m_moduleVersion;

        private string m_description;

        private DateTime m_dateRaised;

    }
}
