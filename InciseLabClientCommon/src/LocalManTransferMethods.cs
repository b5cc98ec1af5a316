namespace Incise.LabClient.Common
{
    /// <summary>
    /// Contains file transfer methods for local manufacturing.
    /// </summary>
    public class LocalManTransferMethods
    {
        /// <summary>
        /// FileCopy method
        /// </summary>
        public const int FileCopy = 0;

        /// <summary>
        /// FTP method
        /// </summary>
        public const int FTP = 1;
    }
}
