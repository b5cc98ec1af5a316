using System;
using System.Configuration;
using System.IO;

namespace Incise.LabClient.BribefenDataStructureWrapper
{
    /// <summary>
    /// Paths of the lab client's data. Each framework has a directory of its own, named by its id,
    /// under the data directory; its scans and surfaces are kept in folders of their own there, so
    /// the framework directory itself holds only the files of the CAD stage.
    /// </summary>
    public static class BribefenFolderStructureWrapper
    {
        /// <summary>
        /// The program's setting that names the data directory.
        /// </summary>
        private const string DATA_DIRECTORY_SETTING = "InciseDataDirectory";
        private const string DEFAULT_DATA_FOLDER = "Incise";
        private const string SCANS_FOLDER = "Scans";
        private const string SURFACES_FOLDER = "Surfaces";
        private const string SCAN_FILE_EXTENSION = ".asc";
        private const string SURFACE_FILE_EXTENSION = ".stl";

        /// <summary>
        /// The directory named by the InciseDataDirectory setting, or, without one, a folder under
        /// the user's local application data.
        /// </summary>
        public static String DataDirectory
        {
            get
            {
                String dataDirectory = ConfigurationManager.AppSettings[DATA_DIRECTORY_SETTING];
                if (String.IsNullOrEmpty(dataDirectory))
                {
                    dataDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), DEFAULT_DATA_FOLDER);
                }
                return dataDirectory;
            }
        }

        public static String GetFrameworkDir(String frameworkId)
        {
            return Path.Combine(DataDirectory, frameworkId);
        }

        /// <summary>
        /// The scan of one scan unit: the prefix names the kind of scan, the tooth number the tooth.
        /// </summary>
        public static String GetScanFilePath(String frameworkId, int toothNumber, String prefix)
        {
            return Path.Combine(Path.Combine(GetFrameworkDir(frameworkId), SCANS_FOLDER), prefix + "_" + toothNumber + SCAN_FILE_EXTENSION);
        }

        /// <summary>
        /// The surface built from the scan of the same prefix and tooth number.
        /// </summary>
        public static String GetSurafceFilePath(String frameworkId, int toothNumber, String prefix)
        {
            return Path.Combine(Path.Combine(GetFrameworkDir(frameworkId), SURFACES_FOLDER), prefix + "_" + toothNumber + SURFACE_FILE_EXTENSION);
        }
    }
}
