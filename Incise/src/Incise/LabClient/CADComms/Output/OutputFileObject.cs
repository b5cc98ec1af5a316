using System;

using Incise.LabClient.Common;
using Incise.LabClient.BribefenDataStructureWrapper;

namespace Incise.LabClient.CADComms.Output
{
    /// <summary>
    /// The files through which a framework goes to the CAD and comes back: both sit in the
    /// framework's data directory.
    /// </summary>
    public class OutputFileObject
    {
        /// <summary>
        /// The file the CAD writes back, named in the output file it reads.
        /// </summary>
        private const string RETURN_FILE_NAME = "InciseFrameworkInput.xml";

        private String m_dataDirectory;

        public OutputFileObject(Framework framework)
        {
            m_dataDirectory = BribefenFolderStructureWrapper.GetFrameworkDir(framework.FrameworkId.ToString());
        }

        public String DataDirectory
        {
            get { return m_dataDirectory; }
        }

        public String ReturnFile
        {
            get { return RETURN_FILE_NAME; }
        }
    }
}
