using System;
using System.Collections.Generic;
using System.Reflection;
using Incise.LabClient.Common;
using BribefenException = Incise.LabClient.Common.Exceptions.InciseException;
using Incise.LabClient.Data;

namespace Incise.LabClient.API
{
    /// <summary>
    /// Event data handed to FrameworkStageEntered listeners; carries the manager for the stage that
    /// has just become current.
    /// </summary>
    public class StageEnteredEventArgs : EventArgs
    {
        private FrameworkMgr m_frameworkMgr;

        public StageEnteredEventArgs(FrameworkMgr frameworkMgr)
        {
            m_frameworkMgr = frameworkMgr;
        }

        public FrameworkMgr Manager
        {
            get
            {
                return m_frameworkMgr;
            }

            set
            {
                m_frameworkMgr = value;
            }
        }
    }

    /// <summary>
    /// The organization object for the structure of the Design Stage Framework. This
    /// class contains methods for altering the current framework stage state, and forwarding
    /// events from the framework stages as necessary.
    /// </summary>
    public class DesignFrameworkMgr : IDisposable
    {
        #region Events
        public event EventHandler SavingData = null;
        public event EventHandler LoadingData = null;
        public event EventHandler ClearingData = null;
        public event EventHandler<StageEnteredEventArgs> FrameworkStageEntered = null;
        public event EventHandler ErrorOccured = null;
        #endregion

        #region Member Variables
        /// <summary>
        /// The stage manager whose LoadComplete, SaveComplete, LoadFailed and SaveFailed events are
        /// wired to this object; set only through SetCurrentFrameworkMgr so that wiring moves with
        /// it.
        /// </summary>
        private FrameworkMgr m_currentFrameworkMgr;
        /// <summary>
        /// The manager waiting to become current once an asynchronous save finishes; OnSaveComplete
        /// switches to it.
        /// </summary>
        private FrameworkMgr m_nextFrameworkMgr;
        /// <summary>
        /// At most one manager per FrameworkId is kept here; CreateMgr removes the older entry for
        /// the same framework before adding the new one.
        /// </summary>
        private List<FrameworkMgr> m_frameworkMgrs;

        /// <summary>
        /// Event handler for a load complete event being called from the active framework manager.
        /// </summary>
        private EventHandler m_loadCompleteHandler;
        /// <summary>
        /// Event handler for a save complete event being called from the active framework manager.
        /// </summary>
        private EventHandler m_saveCompleteHandler;
        /// <summary>
        /// Event handler for a load failed event being called from the active framework manager.
        /// </summary>
        private EventHandler m_loadFailedHandler;
        /// <summary>
        /// Event handler for a save failed event being called from the active framework manager.
        /// </summary>
        private EventHandler m_saveFailedHandler;
        /// <summary>
        /// Event handler for destruction complete event being called from the active framework manager.
        /// </summary>
        private EventHandler m_destructionCompleteHandler;
        #endregion

        #region Member functions
        /// <summary>
        /// Default constructor.
        /// </summary>
        public DesignFrameworkMgr( )
        {
            m_currentFrameworkMgr = null;
            m_nextFrameworkMgr    = null;
            m_frameworkMgrs       = null;
            m_loadCompleteHandler = null;
            m_saveCompleteHandler = null;
            m_loadFailedHandler   = null;
            m_saveFailedHandler   = null;
        }

        /// <summary>
        /// Destructor. Simply calls the Dispose method.
        /// </summary>
        ~DesignFrameworkMgr( )
        {
            // The finalizer goes through the public Dispose, so it disposes the child managers and
            // suppresses finalization as well.
            Dispose( );
        }

        /// <summary>
        /// Releases any used resources.
        /// </summary>
        public void Dispose( )
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Actual method used for performing the dispose process.
        /// </summary>
        /// <param name="bFromManaged"></param>
        protected virtual void Dispose( bool bFromManaged )
        {
            // Both branches dispose the child managers; the false branch also suppresses
            // finalization from inside a finally block, so it runs even if a child Dispose throws.
            if( bFromManaged == true )
            {
                DisposeFrameworkManagers( );
            }
            else
            {
                try
                {
                    DisposeFrameworkManagers( );
                }
                finally
                {
                    GC.SuppressFinalize( this );
                }
            }
        }

        private void DisposeFrameworkManagers( )
        {
            int nCount, nIndex;

            if( null != m_frameworkMgrs )
            {
                nCount = m_frameworkMgrs.Count;
                for( nIndex = 0; nIndex < nCount; nIndex++ )
                {
                    if( null != m_frameworkMgrs[nIndex] )
                    {
                        m_frameworkMgrs[nIndex].Dispose( );
                    }
                }

                // Clearing the list keeps a second Dispose call from disposing the same managers
                // again.
                m_frameworkMgrs.Clear( );
            }
        }

        /// <summary>
        /// Loads the framework manager from the storage medium if it's not already
        /// loaded.
        /// </summary>
        /// <param name="framework">The framework to load the manager for.</param>
        public void Load( Framework framework )
        {
            try
            {
                // The list is created lazily, because the constructor leaves it null.
                if( null == m_frameworkMgrs )
                {
                    m_frameworkMgrs = new List<FrameworkMgr>( );
                }

                FrameworkMgr manager = GetExistingMgr( framework );
                // A manager already cached for this FrameworkId is reused while it is at the
                // framework's stage; otherwise a new one is built from the framework's stage.
                m_nextFrameworkMgr = manager;
                if( null == manager || manager.AssociatedFramework.FrameworkDevStage != framework.FrameworkDevStage )
                {
                    m_nextFrameworkMgr = CreateMgr( framework );
                }

                //	Life is so very different for the first load.
                if( null == m_currentFrameworkMgr )
                {
                    SetCurrentFrameworkMgr( m_nextFrameworkMgr );
                    LoadCurrentFrameworkData( );
                }
                else 
                {
                    // A different framework, or the same framework at another stage, means the
                    // current stage must be saved before switching.
                    if( ( m_currentFrameworkMgr.AssociatedFramework.FrameworkId != framework.FrameworkId ) ||
                        ( m_currentFrameworkMgr.AssociatedFramework.FrameworkDevStage != framework.FrameworkDevStage ) )
                    {
                        //	Access the save logic in the current framework manager.
                        if( m_currentFrameworkMgr.Save( false ) )
                        {
                            if( null != SavingData )
                            {
                                SavingData( this, new EventArgs( ) );
                            }
                        }
                        else
                        {
                            //	Move onto the load logic after saving.
                            SetCurrentFrameworkMgr( m_nextFrameworkMgr );
                            LoadCurrentFrameworkData( );
                        }
                    }
                    else if( m_currentFrameworkMgr.AssociatedFramework.FrameworkId == framework.FrameworkId )
                    {
                        //	Just refresh the stage data.
                        if( null != FrameworkStageEntered )
                        {
                            FrameworkStageEntered( this, new StageEnteredEventArgs( m_currentFrameworkMgr ) );
                        }
                    }
                }
            }
            catch( Exception exc )
            {
                LogError( exc );
                // The exception is logged to the database and then rethrown as "throw exc", which
                // resets its stack trace to this line.
                throw exc;
            }
        }

        /// <summary>
        /// Goes to the next stage in the framework development stage only if it is available and
        /// only if the current stage doesn't need to be saved.
        /// </summary>
        public void Next( )
        {
            try
            {
                // Throws a NullReferenceException if no framework has been loaded yet.
                if( !m_currentFrameworkMgr.GetNextStageAvailability( ) )
                {
                    throw new BribefenException( );
                }

                Framework framework = m_currentFrameworkMgr.AssociatedFramework;
                Framework.FrameworkStage currentStage = framework.FrameworkDevStage;
                // The order is CREATE, SCAN, INVERTED_FW, COMPLETE; moving forward from COMPLETE
                // throws.
                switch( framework.FrameworkDevStage )
                {
                    case Framework.FrameworkStage.FRAMEWORK_STAGE_CREATE:

                        framework.FrameworkDevStage = Framework.FrameworkStage.FRAMEWORK_STAGE_SCAN;
                        break;

                    case Framework.FrameworkStage.FRAMEWORK_STAGE_SCAN:

                        framework.FrameworkDevStage = Framework.FrameworkStage.FRAMEWORK_STAGE_INVERTED_FW;
                        break;

                    case Framework.FrameworkStage.FRAMEWORK_STAGE_INVERTED_FW:

                        framework.FrameworkDevStage = Framework.FrameworkStage.FRAMEWORK_STAGE_COMPLETE;
                        break;

                    case Framework.FrameworkStage.FRAMEWORK_STAGE_COMPLETE:

                        throw new Exception( );

                    default:

                        throw new Exception( );
                }

                // As in Back, the manager for the new stage is built before the stage is written
                // to the database. The framework object is shared, so the current manager's
                // AssociatedFramework now reports the new stage too; a stage with no manager
                // leaves the framework at its stage.
                try
                {
                    m_nextFrameworkMgr = CreateMgr( framework );
                }
                catch
                {
                    framework.FrameworkDevStage = currentStage;
                    throw;
                }
                FrameworkDALC.UpdateFrameworkStage( framework );

                //	Going forward, the scan stage keeps its scans.
                m_currentFrameworkMgr.DestroyStageData( );
                // A true result means the save is still running; OnSaveComplete later disposes the
                // current manager and loads the next one.
                bool saving = m_currentFrameworkMgr.Save( false );
                if( false == saving )
                {
                    m_currentFrameworkMgr.Dispose( );
                    SetCurrentFrameworkMgr( m_nextFrameworkMgr );
                    LoadCurrentFrameworkData( );
                }
                else 
                {
                    if( null != SavingData )
                    {
                        SavingData( this, new EventArgs( ) );
                    }
                }
            }
            catch( Exception exc )
            {
                LogError( exc );
                throw exc;
            }
        }

        /// <summary>
        /// Goes back one stage in the process if it's possible. This will delete the data from
        /// the stage that you're current on.
        /// </summary>
        public void Back( )
        {
            try
            {
                // As in Next, this requires a current manager.
                if( !m_currentFrameworkMgr.GetPrevStageAvailability( ) )
                {
                    throw new BribefenException( );
                }

                Framework framework = m_currentFrameworkMgr.AssociatedFramework;
                switch( framework.FrameworkDevStage )
                {
                    case Framework.FrameworkStage.FRAMEWORK_STAGE_CREATE:

                        // CREATE is the first stage, so moving back from it is an error.
                        throw new BribefenException( );

                    case Framework.FrameworkStage.FRAMEWORK_STAGE_SCAN:

                        framework.FrameworkDevStage = Framework.FrameworkStage.FRAMEWORK_STAGE_CREATE;
                        break;

                    case Framework.FrameworkStage.FRAMEWORK_STAGE_INVERTED_FW:

                        framework.FrameworkDevStage = Framework.FrameworkStage.FRAMEWORK_STAGE_SCAN;
                        break;

                    case Framework.FrameworkStage.FRAMEWORK_STAGE_COMPLETE:
                        framework.FrameworkDevStage = Framework.FrameworkStage.FRAMEWORK_STAGE_INVERTED_FW;
                        break;

                    default:

                        throw new BribefenException( );
                }

                // The order differs from Next: here the manager is built before the database
                // update. CreateMgr can throw on an unknown stage, so in that case the database is
                // left unchanged.
                m_nextFrameworkMgr = CreateMgr( framework );
                FrameworkDALC.UpdateFrameworkStage( framework );

                //	Destroy Stage data to prevent multiple entries and dups in the database.
                m_currentFrameworkMgr.DestroyStageData( );

                // On a synchronous result the old manager is disposed here; otherwise the
                // ClearingData event is raised and OnSaveComplete disposes it later.
                bool saving = m_currentFrameworkMgr.Save( false );
                if( false == saving )
                {
                    m_currentFrameworkMgr.Dispose( );
                    SetCurrentFrameworkMgr( m_nextFrameworkMgr );
                    LoadCurrentFrameworkData( );
                }
                else if( null != ClearingData )
                {
                    ClearingData( this, new EventArgs( ) );
                }
            }
            catch( Exception exc )
            {
                LogError( exc );
                throw exc;
            }
        }

        /// <summary>
        /// Puts a framework in its edit mode.
        /// </summary>
        /// <param name="framework">The framework to edit.</param>
        public void EditFramework( Framework framework )
        {
            // With no cached manager, editing restarts the framework at CREATE and persists that
            // stage before loading it.
            FrameworkMgr mgr = GetExistingMgr( framework );
            if( null == mgr )
            {
                framework.FrameworkDevStage = Framework.FrameworkStage.FRAMEWORK_STAGE_CREATE;
                FrameworkDALC.UpdateFrameworkStage( framework );
                Load( framework );
            }
            else
            {
                if( false == Object.ReferenceEquals( m_currentFrameworkMgr, mgr ) )
                {
                    SetCurrentFrameworkMgr( mgr );
                }

                // A framework at SCAN is stepped back to CREATE for editing; a framework at any
                // other cached stage is simply re-entered.
                if( Framework.FrameworkStage.FRAMEWORK_STAGE_SCAN == mgr.AssociatedFramework.FrameworkDevStage )
                {
                    Back( );
                }
                else
                {
                    StageEnteredEventArgs eventArgs = new StageEnteredEventArgs( m_currentFrameworkMgr );
                    if( null != FrameworkStageEntered )
                    {
                        FrameworkStageEntered( this, eventArgs );
                    }
                }
            }
        }

        /// <summary>
        /// Deletes a framework from existence.
        /// </summary>
        /// <param name="framework">The framework to delete.</param>
        public void Delete( Framework framework )
        {
            try
            {
                // Current is dropped without unhooking its events, and its Dispose is left to the
                // list loop below.
                if( null != m_currentFrameworkMgr )
                {
                    if( m_currentFrameworkMgr.AssociatedFramework.FrameworkId == framework.FrameworkId )
                    {
                        m_currentFrameworkMgr = null;
                    }
                }

                FrameworkMgr mgr;
                int nIndex;
                if( null != m_frameworkMgrs )
                {
                    int nCount = m_frameworkMgrs.Count;
                    for( nIndex = 0; nIndex < nCount; nIndex++ )
                    {
                        mgr = m_frameworkMgrs[nIndex];
                        // Only the first manager matching the FrameworkId is removed; the loop
                        // stops there, so RemoveAt cannot shift the index.
                        if( mgr.AssociatedFramework.FrameworkId == framework.FrameworkId )
                        {
                            mgr.DestroyStageData( );
                            m_frameworkMgrs.RemoveAt( nIndex );
                            mgr.Dispose( );
                            break;
                        }
                    }
                }
            }
            catch( Exception exc )
            {
                LogError( exc );
                throw exc;
            }
        }

        /// <summary>
        /// Saves the current manager to the database.
        /// </summary>
        public void SaveCurrentManager( )
        {
            try
            {
                if( null != m_currentFrameworkMgr )
                {
                    // Save(true) is the only call that passes true, unlike the stage moves, which
                    // pass false; the result is ignored.
                    m_currentFrameworkMgr.Save( true );
                }
            }
            catch( Exception exc )
            {
                LogError( exc );
                throw exc;
            }
        }

        /// <summary>
        /// Closes the application; each framework manager's DestroyStageData is called, and the scan
        /// stage keeps its scans.
        /// </summary>
        public void Close( )
        {
            try
            {
                if( null != m_frameworkMgrs )
                {
                    int nCount = m_frameworkMgrs.Count;
                    for( int nIndex = 0; nIndex < nCount; nIndex++ )
                    {
                        // Stage data is destroyed for every cached manager, but the managers are
                        // neither disposed nor removed from the list.
                        m_frameworkMgrs[nIndex].DestroyStageData( );
                    }
                }
            }
            catch( Exception exc )
            {
                LogError( exc );
                throw exc;
            }
        }

        /// <summary>
        /// Creates a framework manager object given the framework.
        /// </summary>
        /// <param name="framework">The framework to create the manager for.</param>
        /// <returns>The new framework manager.</returns>
        private FrameworkMgr CreateMgr( Framework framework  )
        {
            FrameworkMgr frameworkMgr = null;

            // The INVERTED_FW and COMPLETE stages have no manager here, so they throw as an
            // unknown stage does.
            switch( framework.FrameworkDevStage )
            {
                case Framework.FrameworkStage.FRAMEWORK_STAGE_CREATE:

                    frameworkMgr = new CreateFrameworkMgr( framework );
                    break;

                case Framework.FrameworkStage.FRAMEWORK_STAGE_SCAN:

                    frameworkMgr = new ScanFrameworkMgr( framework );
                    break;

                case Framework.FrameworkStage.FRAMEWORK_STAGE_INVERTED_FW:

                    throw new BribefenException( );

                case Framework.FrameworkStage.FRAMEWORK_STAGE_COMPLETE:

                    throw new BribefenException( );

                default:

                    throw new BribefenException( );
            }

            //	Get rid of any old versions of the manager and add him to the list.
            int nCount = m_frameworkMgrs.Count;
            for( int nIndex = 0; nIndex < nCount; nIndex++ )
            {
                FrameworkMgr mgrToCheck = m_frameworkMgrs[nIndex];
                // An entry that is null would throw here.
                if( mgrToCheck.AssociatedFramework.FrameworkId == framework.FrameworkId )
                {
                    m_frameworkMgrs.RemoveAt( nIndex );
                    break;
                }
            }

            m_frameworkMgrs.Add( frameworkMgr );
            return frameworkMgr;
        }

        /// <summary>
        /// Returns the existing framework manager if one exists.
        /// </summary>
        /// <param name="framework">The framework owning the manager.</param>
        /// <returns>The framework manager if one exists, or null if there isn't one.</returns>
        private FrameworkMgr GetExistingMgr( Framework framework )
        {
            // This also creates the list lazily, so EditFramework can be called before any Load.
            if( null == m_frameworkMgrs )
            {
                m_frameworkMgrs = new List<FrameworkMgr>( );
            }

            FrameworkMgr returnVal = null;
            FrameworkMgr frameworkMgr;
            int nIndex, nCount;
            nCount = m_frameworkMgrs.Count;
            for( nIndex = 0; nIndex < nCount; nIndex++ )
            {
                frameworkMgr = m_frameworkMgrs[nIndex];
                if( frameworkMgr.AssociatedFramework.FrameworkId == framework.FrameworkId )
                {
                    returnVal = frameworkMgr;
                    break;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Sets the current framework manager. Registers the framework manager events.
        /// </summary>
        /// <param name="frameworkMgr">The new framework manager.</param>
        private void SetCurrentFrameworkMgr( FrameworkMgr frameworkMgr )
        {
            // The handler delegates are created once and reused, so each "-=" removes exactly the
            // instance that was added earlier.
            if( null == m_loadCompleteHandler )
            {
                m_loadCompleteHandler = new EventHandler( OnLoadComplete );
            }
            if( null == m_saveCompleteHandler )
            {
                m_saveCompleteHandler = new EventHandler( OnSaveComplete );
            }
            if( null == m_loadFailedHandler )
            {
                m_loadFailedHandler = new EventHandler( OnLoadFailed );
            }
            if( null == m_saveFailedHandler )
            {
                m_saveFailedHandler = new EventHandler( OnSaveFailed );
            }
            
            // Unhooking the previous manager first stops its late events from reaching this object
            // after the switch.
            if( null != m_currentFrameworkMgr )
            {
                m_currentFrameworkMgr.LoadComplete -= m_loadCompleteHandler; 
                m_currentFrameworkMgr.SaveComplete -= m_saveCompleteHandler; 
                m_currentFrameworkMgr.LoadFailed -= m_loadFailedHandler; 
                m_currentFrameworkMgr.SaveFailed -= m_saveFailedHandler; 
            }

            m_currentFrameworkMgr = frameworkMgr;

            frameworkMgr.LoadComplete += m_loadCompleteHandler;
            m_currentFrameworkMgr.SaveComplete += m_saveCompleteHandler;
            m_currentFrameworkMgr.LoadFailed += m_loadFailedHandler;
            m_currentFrameworkMgr.SaveFailed += m_saveFailedHandler;
        }

        #region framework mgr event handlers
        /// <summary>
        /// Event handler that fires once the framework manager has completed
        /// his data load.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Any event data.</param>
        private void OnLoadComplete( object sender, EventArgs e )
        {
            try
            {
                // Stage data is refreshed before listeners are told the stage was entered.
                m_currentFrameworkMgr.RefreshStageData( );
                if( null != FrameworkStageEntered )
                {
                    FrameworkStageEntered( this, new StageEnteredEventArgs( m_currentFrameworkMgr ) );
                }
            }
            catch( Exception exc )
            {
                LogError( exc );
                if( null != ErrorOccured )
                {
                    ErrorOccured( this, new EventArgs( ) );
                }
            }
        }

        /// <summary>
        /// Event handler for once a framework manager has completed his save.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Any event data.</param>
        private void OnSaveComplete( object sender, EventArgs e )
        {
            try
            {
                // The manager that just finished saving leaves the cache and is disposed, and
                // m_nextFrameworkMgr, chosen by Load, Next or Back, takes its place.
                m_frameworkMgrs.Remove( m_currentFrameworkMgr );
                m_currentFrameworkMgr.Dispose( );
                SetCurrentFrameworkMgr( m_nextFrameworkMgr );
                LoadCurrentFrameworkData( );
            }
            catch( Exception exc )
            {
                LogError( exc );
                if( null != ErrorOccured )
                {
                    ErrorOccured( this, new EventArgs( ) );
                }
            }
        }

        /// <summary>
        /// Event handler for a failure to load the information for the framework.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Any event data.</param>
        private void OnLoadFailed( object sender, EventArgs e )
        {
            try
            {
                if( null != ErrorOccured )
                {
                    ErrorOccured( this, new EventArgs( ) );
                }

                // After a failed load the manager is dropped from the cache and no manager is
                // current, so the next Load starts again along the first-load path.
                m_frameworkMgrs.Remove( m_currentFrameworkMgr );
                m_currentFrameworkMgr = null;
            }
            catch( Exception exc )
            {
                LogError( exc );
            }
        }

        /// <summary>
        /// Event handler for a failure to save the stage information for a framework.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Any event data.</param>
        private void OnSaveFailed( object sender, EventArgs e )
        {
            try
            {
                if( null != ErrorOccured )
                {
                    ErrorOccured( this, new EventArgs( ) );
                }
            }
            catch( Exception exc )
            {
                LogError( exc );
            }
        }

        /// <summary>
        /// Event handler for when an active framework destroys his current stage's data.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">Any event data.</param>
        private void OnDestructionComplete( object sender, EventArgs e )
        {
            try
            {
                //	Now we're ready to move from the last stage to the new one.
                SetCurrentFrameworkMgr( m_nextFrameworkMgr );
                LoadCurrentFrameworkData( );
            }
            catch( Exception exc )
            {
                LogError( exc );
                if( null != ErrorOccured )
                {
                    ErrorOccured( this, new EventArgs( ) );
                }
            }
        }
        #endregion

        /// <summary>
        /// This method runs the necessary actions that need to be taken after a new manager is
        /// set to the current framework stage.
        /// </summary>
        private void LoadCurrentFrameworkData( )
        {
            // A true result from Load() means the load is asynchronous, and listeners get
            // LoadingData now and a stage-entered event later from OnLoadComplete. A false result
            // means the data is ready now.
            bool loadSucceed = m_currentFrameworkMgr.Load( );
            EventArgs eventArgs;
            if( false == loadSucceed )
            {
                m_currentFrameworkMgr.RefreshStageData( );
                StageEnteredEventArgs stageArgs = new StageEnteredEventArgs( m_currentFrameworkMgr );
                if( null != FrameworkStageEntered )
                {
                    FrameworkStageEntered( this, stageArgs );
                }
            }
            else
            {
                eventArgs = new EventArgs( );
                if( null != LoadingData )
                {
                    LoadingData( this, eventArgs );
                }
            }
        }

        private void LogError( string description )
        {
            AssemblyName assemblyName = Assembly.GetExecutingAssembly( ).GetName( );
            string version = assemblyName.Version.ToString( );
            ErrorsDALC.Create( assemblyName.Name, version, description );
        }

        unsafe private void LogError( char* lpszDescription )
        {
            // Builds the text from a null-terminated character pointer, so the pointer must point
            // to a null-terminated string.
            string description = new string( lpszDescription );
            AssemblyName assemblyName = Assembly.GetExecutingAssembly( ).GetName( );
            string version = assemblyName.Version.ToString( );
            ErrorsDALC.Create( assemblyName.Name, version, description );
        }

        /// <summary>
        /// Logs any exception.
        /// </summary>
        /// <param name="exc"></param>
        private void LogError( Exception exc )
        {
            // The format is message, a blank line, then the stack trace. With an empty message
            // only the stack trace is logged.
            string description = string.Copy( exc.Message );
            // Compared by value, not by reference, because string's != operator is overloaded.
            if( string.Empty != description )
            {
                description += "\r\n\r\n";
            }
            description += exc.StackTrace;
            AssemblyName assemblyName = Assembly.GetExecutingAssembly( ).GetName( );
            // Each entry is tagged with the executing assembly's name and version.
            string version = assemblyName.Version.ToString( );
            ErrorsDALC.Create( assemblyName.Name, version, description );
        }
        #endregion
    }
}
