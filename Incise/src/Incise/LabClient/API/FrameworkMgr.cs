using System;
using System.Diagnostics;
using System.Reflection;

using Incise.LabClient.Common;
using Incise.LabClient.CADComms;
using Incise.LabClient.CADComms.Output;
using Incise.LabClient.Data;
using Incise.LabClient.BribefenDataStructureWrapper;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Incise.LabClient.API
{
    //Base Class for Framework Managers
    //Emits events when data is loaded to/from the database
    public class StageAvailabilityEventArgs : EventArgs
    {
        bool m_nextAvailable;
        bool m_backAvailable;

        public StageAvailabilityEventArgs(bool nextAvailable, bool backAvailable)
        {
            m_nextAvailable = nextAvailable;
            m_backAvailable = backAvailable;
        }

        public bool NextAvailable
        {
            get { return m_nextAvailable; }
        }
        public bool BackAvailable
        {
            get { return m_backAvailable; }
        }
    }

    public abstract partial class FrameworkMgr : Control
    {
        #region Events
        /// <summary>
        /// Event that is triggered when the data for a stage is retrieved
        /// </summary>
        public event EventHandler LoadComplete;

        /// <summary>
        /// Event that is triggered when the data for a stage is saved
        /// </summary>
        public event EventHandler SaveComplete;

        /// <summary>
        /// Event triggered when an operation is canceled or fails to
        /// save/load.
        /// </summary>
        public event EventHandler LoadFailed;

        /// <summary>
        /// Event triggered when an operation is canceled or fails to
        /// save/load.
        /// </summary>
        public event EventHandler SaveFailed;

        /// <summary>
        /// Event that is triggered when the data for a stage is destroyed.
        /// </summary>
        public event EventHandler DestructionComplete;

        /// <summary>
        /// Event that indicates whether the previous or next stages can be
        /// accessed.
        /// </summary>
        public event EventHandler<StageAvailabilityEventArgs> StageAvailabilityChanged;
        #endregion




        #region Members
        //Framework associated with this manager
        protected Framework m_framework;
        #endregion




        #region Constructor/Destructor
        /// <summary>
        /// Takes the one framework this manager loads, saves and destroys data for, and keeps it
        /// for the manager's lifetime.
        /// </summary>
        protected FrameworkMgr(Framework framework)
        {
            //Create a window handle so that threads can invoke
            bool completed = false;
            try
            {
                // Creating the handle here lets worker threads marshal calls back to this control
                // through Invoke or BeginInvoke. If handle creation throws, the finally block
                // disposes the half-built control so it does not leak.
                this.CreateHandle();
                m_framework = framework;
                completed = true;
            }
            finally
            {
                if (!completed)
                    base.Dispose(true);
            }
        }
        #endregion




        #region Properties
        public Framework AssociatedFramework
        {
            get { return m_framework; }
        }

        /// <summary>
        /// The folder is keyed by the framework id, so every manager of one framework shares the
        /// same directory.
        /// </summary>
        public String GetFrameworkDataPath()
        {
            return BribefenFolderStructureWrapper.GetFrameworkDir(m_framework.FrameworkId.ToString());
        }
        #endregion




        #region Abstract Tools
        /// <summary>
        /// This function loads/generates data from a previously saved file.
        /// </summary>
        /// <returns>True if the load was successful. False if the load failed.</returns>
        abstract public bool Load();

        /// <summary>
        /// This function saves model data to a file to be retrieved later.
        /// </summary>
        /// <param name="ForceSynchSave">If true the save occurs in this thread even if saving asynchronously is preferred.</param>
        /// <returns>True if the save was successful. False if the saved failed.</returns>
        abstract public bool Save(bool ForceSynchSave);

        /// <summary>
        /// This function destroys all image/mac data
        /// </summary>
        /// <returns>true/false indicating success/failure.</returns>
        abstract public bool DestroyStageData();

        /// <summary>
        /// This function refreshes all image/mac data
        /// </summary>
        abstract public void RefreshStageData();

        /// <summary>
        /// This function returns whether the previous stage is available.
        /// </summary>
        /// <returns>true/false indicating success/failure.</returns>
        abstract public bool GetPrevStageAvailability();

        /// <summary>
        /// This function returns whether the next stage is available.
        /// </summary>
        /// <returns>true/false indicating success/failure.</returns>
        abstract public bool GetNextStageAvailability();
        #endregion




        #region Common Functions

        /// <summary>
        /// This function raises an event that indicates the success of a data load operation
        /// </summary>
        /// <returns>Nothing</returns>
        protected void RaiseLoadComplete()
        {
            EventHandler handler;
            // Copying the delegate into a local first means a listener unsubscribing on another
            // thread between the null check and the call cannot cause a null reference.
            if ((handler = LoadComplete) != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// This function raises an event that indicates the success of a data save operation
        /// </summary>
        /// <returns>Nothing</returns>
        protected void RaiseSaveComplete()
        {
            EventHandler handler;
            if ((handler = SaveComplete) != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// This function raises an event that indicates the failure of a data load operation
        /// </summary>
        /// <returns>Nothing</returns>
        protected void RaiseLoadFailed()
        {
            EventHandler handler;
            if ((handler = LoadFailed) != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// This function raises an event that indicates the failure of a data save operation
        /// </summary>
        /// <returns>Nothing</returns>
        protected void RaiseSaveFailed()
        {
            EventHandler handler;
            if ((handler = SaveFailed) != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// This function raises an event that indicates the success of a destruction stage 
        /// </summary>
        /// <returns>Nothing</returns>
        protected void RaiseDestructionComplete()
        {
            EventHandler handler;
            if ((handler = DestructionComplete) != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// This function raises an event that indicates whether the previous and next stages are available
        /// </summary>
        /// <returns>Nothing</returns>
        protected void RaiseStageAvailabilityChanged(bool backIsAvailable, bool nextIsAvailable)
        {
            EventHandler<StageAvailabilityEventArgs> handler;
            if ((handler = StageAvailabilityChanged) != null)
                handler(this, new StageAvailabilityEventArgs(nextIsAvailable, backIsAvailable));
        }

        /// <summary>
        /// This function returns the complete scan unit path.
        /// </summary>
        /// <param name="scanUnit">Scan unit</param>
        /// <returns>File name for the scan</returns>
        protected String GetScanFileName(ScanUnit scanUnit)
        {
            int toothNumber = 0;
            String prefix = GetScanUnitPrefix(scanUnit);

            // A scan unit with no tooth number uses index 0 in the file path. A real tooth index
            // of 0 would produce the same path.
            if (null != scanUnit.ToothNumber)
                toothNumber = scanUnit.ToothNumber.Index;

            return BribefenFolderStructureWrapper.GetScanFilePath(m_framework.FrameworkId.ToString(), toothNumber, prefix);
        }

        /// <summary>
        /// This function returns the complete surface file path.
        /// </summary>
        /// <param name="scanUnit">Scan unit</param>
        /// <returns>File name for the surface</returns>
        protected String GetSurfaceFileName(ScanUnit scanUnit)
        {
            int toothNumber = 0;
            String prefix = GetScanUnitPrefix(scanUnit);

            // Same rule as the scan path: a null tooth number maps to index 0.
            if (null != scanUnit.ToothNumber)
                toothNumber = scanUnit.ToothNumber.Index;

            return BribefenFolderStructureWrapper.GetSurafceFilePath(m_framework.FrameworkId.ToString(), toothNumber, prefix);
        }

        /// <summary>
        /// Remove the input XML file from the output directory
        /// </summary>
        protected void DeleteInputFile()
        {
            OutputFileObject zOutput = new OutputFileObject(m_framework);
            String filePath = System.IO.Path.Combine(zOutput.DataDirectory, zOutput.ReturnFile);
            // The existence check keeps a missing return file from counting as an error; if it is
            // absent there is nothing to remove.
            if (File.Exists(filePath))
                File.Delete(filePath);
        }

        /// <summary>
        /// Remove the framework files from the output directory.
        /// </summary>
        protected void DeleteFrameworkFiles()
        {
            OutputFileObject zOutput = new OutputFileObject(m_framework);

            // Deleting a directory that does not exist would throw, so the delete only runs when
            // the data directory is present.
            if (Directory.Exists(zOutput.DataDirectory))
            {
                // The VisualBasic delete removes the whole directory tree permanently, without the
                // recycle bin. Only error dialogs are shown, so a failure can pop UI on the
                // calling thread.
                Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(zOutput.DataDirectory,
                     Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.DeletePermanently);
            }
        }

        #region Error Reporting

        //Logs an error to the Errors table with the given description and the calling applications
        // name and version
        protected void LogError(String description)
        {
            // The log entry records the name and version of the assembly holding this code, not
            // the entry assembly.
            AssemblyName appInfo = Assembly.GetExecutingAssembly().GetName();
            String strVersion = appInfo.Version.ToString();
            ErrorsDALC.Create(appInfo.Name, strVersion, description);
        }

        /// <summary>
        /// Unsafe overload for callers that hold a null-terminated character buffer. The string
        /// constructor reads up to the first null character, so the pointer must point at a
        /// terminated buffer.
        /// </summary>
        protected unsafe void LogError(char *lpszDescription)
        {
            LogError(new string(lpszDescription));
        }

        protected void LogError(Exception e)
        {
            // The message and stack trace are joined by a blank line only when the message is not
            // empty, so an empty message never yields a leading gap.
            string errorString = string.Copy(e.Message);
            if (string.Empty != errorString)
                errorString += "\r\n\r\n";
            errorString += e.StackTrace;

            LogError(errorString);
        }

        #endregion
        #endregion

        /// <summary>
        /// Both branches pass the disposing flag through unchanged, so the outcome is the same as
        /// calling the base directly. The marshal attribute fixes the flag as a one-byte value.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.I1)] bool disposing)
        {
            if (disposing)
            {
                base.Dispose(true);
            }
            else
            {
                base.Dispose(disposing);
            }
        }
    }
}
