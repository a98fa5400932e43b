/*
 * Hosts portal client objects that are created from a downloaded client assembly. They are kept in
 * portalClientList, one entry per client type, and this code routes visibility, environment,
 * case-status and order messages to them. Construction first installs any pending update from
 * update-prefixed subfolders and picks a registry base path. Unless a debugger is attached, it
 * then starts a date-time client on a background task, and a continuation removes that client from
 * the list. Initialize creates or reuses the client for the requested mode through
 * getOrCreatePortalClient. If the result signals failure, it drops the loaded assembly, deletes
 * the downloaded file and retries once with update checks off.
 */
using SiCommonPortalInterface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Diagnostics;

namespace SiCommonPortalController
{
    public partial class SiCPortalController : SiIPortalController
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="SiCPortalController"/> class.
        /// </summary>
        /// <param name="productInfo">The product info.</param>
        public SiCPortalController(SiCPortalControlData.SiSPortalComProductInfo productInfo)
        {
            // Subscribed before the try, so the logout handler stays attached even when the rest
            // of construction fails.
            SiCPortalLogin.SiCPortalLoginManager.Instance.LogoutExecuted += onLogoutExecuted;
            try
            {
                // The client folder sits next to the executing assembly. startDateTimeClient uses
                // the same folder as the download folder, so the update installed here is what
                // gets loaded.
                string destFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), portalClientAssemblyFolder);
                // Runs before startDateTimeClient, so any update is in place before this
                // controller first loads the client assembly from that folder.
                checkForClientUpdate(destFileName);
                // The first settings path is tried first. If its WebServiceURL value under the
                // client folder key is empty or missing (the default is ""), the second path is
                // used. initializePortalClientAssembly and getOrCreatePortalClient may overwrite
                // basePath later.
                SiCPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/Cerec Connect/Settings/";
                string sProductPath = SiCPortalRegistryHelper.GetConfigString(SiCPortalRegistryHelper.SiERegistryScope.System, portalClientAssemblyFolder, "WebServiceURL", "");
                if (string.IsNullOrEmpty(sProductPath))
                    SiCPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/InLab/Settings/";
                // With a debugger attached no date-time client is started, so the list stays empty
                // until Initialize is called.
                bool isAttached = Debugger.IsAttached;
                if (!isAttached)
                {
                    SiCPortalLogger.Instance.Debug("PortalClient will be loaded");
                    startDateTimeClient(productInfo);
                }
            }
            catch (Exception ex)
            {
                // Failures in the update, registry or start steps are only logged, so the
                // constructor does not throw for them.
                SiCPortalLogger.Instance.Warn("Initialization failed", ex);
            }
        }

        private void startDateTimeClient(SiCommonPortalInterface.SiCPortalControlData.SiSPortalComProductInfo productInfo)
        { 
            try
            {
                // Builds control data only for this background client. It uses DateTime mode,
                // takes product and version from the host, and sets the download folder to the one
                // checked for updates in the constructor.
                SiCPortalControlData controlData = new SiCPortalControlData();
                controlData.m_infoConfigGui = new SiCPortalControlData.SiSPortalGuiConfigurationInfo();
                // getOrCreatePortalClient maps this mode to a client type.
                // removeDateTimeClientFromClientList later finds the entry by the date-time client
                // type.
                controlData.m_infoConfigGui.m_ePortalClientModus = SiCPortalControlData.SiEPortalClientModus.DateTime;
                controlData.m_infoProduct.m_sProduct = productInfo.m_sProduct;
                controlData.m_infoProduct.m_sVersion = productInfo.m_sVersion;
                controlData.m_infoConfigGui.m_sDownloadFolderAssembly = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), portalClientAssemblyFolder);
                SiCPortalEnvironmentData envData = new SiCPortalEnvironmentData();
                
                // Reuses an existing entry of the mapped type, or loads the assembly and adds a
                // new entry to portalClientList.
                SiCPortalClientData clientData = getOrCreatePortalClient(controlData);

                // The service call runs on a pool task. The continuation runs however that task
                // ends and is queued on the synchronization context current here, so the list is
                // changed on that context. Without a current context,
                // FromCurrentSynchronizationContext throws InvalidOperationException, which the
                // catch below logs after the task has already started.
                Task.Factory.StartNew(() => callDateTimeService(clientData.PortalClient, controlData, envData))
                    .ContinueWith((_) => { removeDateTimeClientFromClientList(); }, TaskScheduler.FromCurrentSynchronizationContext());
                
            }
            catch (Exception ex)
            {
                SiCPortalLogger.Instance.Warn("Could not load PortalClient at startup", ex);
            }
        }

        private void callDateTimeService(SiIPortalInterface portalClient, SiCPortalControlData controlData, SiCPortalEnvironmentData environmentData)
        {
            try
            {
                // Guid.Empty and a null GUI container: this client gets no GUI element.
                portalClient.Initialize(controlData, environmentData, Guid.Empty, null);

                SiCPortalDateTimeData dateTimeData = new SiCPortalDateTimeData();
                // Subscribed after Initialize and before StartAsync, so a message raised during
                // start is caught. The handler replaces the local data with the client's data and
                // stamps it with the client id from the control data. The message kind is ignored.
                portalClient.SetDateTime += new Action<SiEPortalDateTimeMessage, SiCPortalDateTimeData>((message, data) =>
                {
                    dateTimeData = data;
                    dateTimeData.portalClientID = controlData.m_sPortalClientId;
                    SiCPortalLogger.Instance.Info(string.Format("DateTime service client started at {0} (UTC)", dateTimeData.dateTimeUTC));
                });
                // The task started in startDateTimeClient waits only for this call to return, and
                // then its continuation removes the entry.
                portalClient.StartAsync(null, null, null);
            }
            catch(Exception ex)
            {
                SiCPortalLogger.Instance.Warn("Calling DateTime service failed", ex);
            }
        }

        private void removeDateTimeClientFromClientList()
        {
            // At most one entry is removed: the first one of the date-time type. FirstOrDefault
            // yields null when there is none, and then the list is left unchanged.
            SiCPortalClientData dataClient = portalClientList.FirstOrDefault((SiCPortalClientData clientData) => { return clientData.ClientType == SiEPortalClientType.ePortalClientDateTime; });
            if (dataClient != null)
                portalClientList.Remove(dataClient);
        }

        /// <summary>
        /// checks the base folder for subdirectories named with a prefix for update download
        /// </summary>
        /// <param name="baseFolder"></param>
        private void checkForClientUpdate(string baseFolder)
        {
            // If the base folder is missing, nothing is installed or deleted.
            if (Directory.Exists(baseFolder))
            {
                DirectoryInfo updateDirInfo = null;
                string[] updateDirectories = Directory.GetDirectories(baseFolder);
                foreach (string updateDir in updateDirectories)
                {
                    DirectoryInfo dirInfo = new DirectoryInfo(updateDir);
                    string dirName = dirInfo.Name;
                    if (dirName.StartsWith(updatePrefix))
                    {
                        // The first matching folder becomes the candidate. Each later match is
                        // compared by creation time, and the older of the two is deleted
                        // recursively, so at most one update folder survives. Example: Rev1
                        // created at 10:00 and Rev2 at 11:00 gives Rev2 as newer, so Rev1 is
                        // deleted and Rev2 is kept. When the times are equal, the folder seen
                        // later is deleted.
                        if (updateDirInfo == null)
                            updateDirInfo = dirInfo;
                        else
                        {
                            // remove last update, use newer version
                            try
                            {
                                DirectoryInfo newDirInfo = new DirectoryInfo(updateDir);
                                DateTime newCreationTime = newDirInfo.CreationTime;
                                DateTime oldCreationTime = updateDirInfo.CreationTime;
                                if (newCreationTime > oldCreationTime)
                                {
                                    Directory.Delete(updateDirInfo.FullName, true);
                                    updateDirInfo = new DirectoryInfo(updateDir);
                                }
                                else
                                    Directory.Delete(updateDir, true);
                            }
                            catch (Exception ex)
                            {
                                // If reading times or deleting throws, the current candidate stays
                                // and the loop continues with the next folder.
                                SiCPortalLogger.Instance.Warn("Error while parsing Version number", ex);
                            }
                        }
                    }
                }
                if (null != updateDirInfo)
                {
                    // A log file inside the chosen update folder blocks the install, and that
                    // folder is then kept.
                    string updateFile = Path.Combine(updateDirInfo.FullName, updateLogFileName);
                    if (!File.Exists(updateFile))
                    {
                        try
                        {
                            // The source is the client assembly in the update folder and the
                            // target is the one in the base folder. The update folder is deleted
                            // only if the install returns without throwing.
                            InstallClientUpdate(Path.Combine(updateDirInfo.FullName, portalClientAssemblyName), Path.Combine(baseFolder, portalClientAssemblyName));
                            Directory.Delete(updateDirInfo.FullName, true);
                        }
                        catch (Exception ex)
                        {
                            SiCPortalLogger.Instance.Warn("Error while accessing Assembly-Files", ex);
                        }
                    }
                }
            }
        }

        private const string updateLogFileName = "user.log";
        internal const string portalClientAssemblyName = "Evvovik.PortalClient.dll";
        /// <summary>
        /// Used both as the client folder name and as the registry key for WebServiceURL.
        /// </summary>
        internal const string portalClientAssemblyFolder = "ConnectPortal";
        /// <summary>
        /// Only subdirectories whose names start with this prefix count as update folders.
        /// </summary>
        private const string updatePrefix = "Rev";
        public List<PortalClientUpdate> PortalClientUpdates = new List<PortalClientUpdate>();
        private const string registryConnectPath = "ConnectPortal";
        /// <summary>
        /// Set in getOrCreatePortalClient for newly created entries of the three main client types.
        /// </summary>
        private SiCPortalClientData stepMenuClient;
        private SiCPortalUserLoginData userLoginData;
        /// <summary>
        /// initializePortalClientAssembly only ever sets this to true. After the first client entry
        /// is initialized there, later calls mark updates as forbidden in their control data.
        /// </summary>
        private bool isUpdateForbiddenByHost;
        private object currentClientOrder;
        private SiEPortalOrderStatus orderStatus;
        private SiEPortal3DModelStatus modelStatus;
        #endregion

        #region ClientMethods

        /// <summary>
        /// Passes the visibility to client.
        /// </summary>
        /// <param name="mode">The mode.</param>
        public void PassVisibilityToClient(SiEPortalVisibilityMode mode, SiEPortalClientType clientToInform)
        {
            // Calls SetVisibilityMode synchronously on every entry of the given type that has a
            // client object. Entries with no client object, such as the 3D show entry, are
            // skipped.
            foreach (SiCPortalClientData clientData in portalClientList)
            {
                if (clientData.ClientType == clientToInform && clientData.PortalClient != null)
                    clientData.PortalClient.SetVisibilityMode(mode);
            }
        }

        /// <summary>
        /// Passes the environment data to the client
        /// </summary>
        /// <param name="environmentData">The environment data.</param>
        public void PassEnvironmentDataToClient(SiCPortalEnvironmentData environmentData)
        {
            // Each client's SetEnvironmentDataAsync is started on its own task. WaitAll blocks the
            // caller until each started call has returned, and it returns at once for an empty
            // list. A thrown exception surfaces as an AggregateException from WaitAll.
            List<Task> tasksList = new List<Task>();
            foreach (SiCPortalClientData clientData in portalClientList)
            {
                if (clientData.PortalClient != null)
                    tasksList.Add((Task)Task.Factory.StartNew(()=> clientData.PortalClient.SetEnvironmentDataAsync(environmentData)));
            }
            Task.WaitAll(tasksList.ToArray());
        }

        /// <summary>
        /// Sets the case status.
        /// </summary>
        /// <param name="status">The status.</param>
        public void CaseStatusChanged(SiEPortalCaseStatus status)
        {
            // Only the lab client is told about the new status. caseStatus is stored even when no
            // such entry exists.
            var inLabClient = getRunningPortalClient(SiEPortalClientType.ePortalClientInLab);
            if (inLabClient != null)
                inLabClient.PortalClient.CaseStatusChanged(status);
            caseStatus = status;
        }

        /// <summary>
        /// Starts as active and is replaced by every CaseStatusChanged call, including the one from
        /// the 3D show mode.
        /// </summary>
        private SiEPortalCaseStatus caseStatus = SiEPortalCaseStatus.ePortalCaseStatusActive;
        private bool showOrderEnabled = true;

        #endregion

        #region AddedResources

        private readonly List<Uri> addedResources = new List<Uri>();

        #endregion

        #region OrderHandling

        #region OnSendReceiveOrderMessageResponse
        /// <summary>
        /// Receive order Messages
        /// </summary>
        public event Action<SiEPortalReceiveOrderMessage, /*portalClientID*/string, /*FileName*/string, /*OrderNumber*/string> OnSendReceiveOrderMessageResponse;

        /// <summary>
        /// Do send receive order message.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="portalClientId">The portal client unique identifier.</param>
        /// <param name="fileName">Name of the file.</param>
        public void DoSendReceiveOrderMessage(SiEPortalReceiveOrderMessage message, string portalClientId, string fileName, string orderNumber = null)
        {
            // Logs entry and exit around the event. With no subscribers only the logging happens.
            // orderNumber defaults to null for callers that pass none.
            SiCPortalLogger.Instance.EnterCall("Start to Core: ReceiveOrderMessage " + message.ToString() + " " + fileName);
            if (OnSendReceiveOrderMessageResponse != null)
                OnSendReceiveOrderMessageResponse(message, portalClientId, fileName, orderNumber);
            SiCPortalLogger.Instance.LeaveCall("Start to Core: ReceiveOrderMessage " + message.ToString() + " " + fileName);
        }

        #endregion OnSendReceiveOrderMessageResponse

        #region OnPreview3DOrder

        /// <summary>
        /// Receive open 3D order.
        /// </summary>
        public void OnOpenCaseFile(string fileName, string orderNumber)
        {
            // Needs a lab entry. The case file is first sent as a load-case message carrying that
            // entry's id, and only then is visibility set to visible.
            var inlabClient = getRunningPortalClient(SiEPortalClientType.ePortalClientInLab);
            if (inlabClient != null)
            {
                DoSendReceiveOrderMessage(SiEPortalReceiveOrderMessage.eReceiveOrderMessageLoadCase, inlabClient.PortalClientId, fileName, orderNumber);
                OnVisibilityChange(SiEPortalVisibilityMode.ePortalVisibilityVisible, SiEPortalClientType.ePortalClientInLab);
            }
            else
            {
                SiCPortalLogger.Instance.Error("No inlabClient started to Load ReceiveOrder");
            }
        }

        /// <summary>
        /// Called on [preview3 d request].
        /// </summary>
        /// <param name="visibility">The current visibility.</param>
        public void OnRequest3DModelVisibility(SiEPortalVisibilityMode visibility, string fileNameRestoration)
        {
            // Toggles the preview on the lab client. Visible becomes VisibleInactive and the
            // preview is cleared with an empty file name. VisibleInactive becomes Visible and the
            // restoration file is sent for preview.
            SiCPortalLogger.Instance.EnterCall("Start to Core: ReceiveOrderMessage Preview3DModel  " + fileNameRestoration);
            SiCPortalClientData inLabClient = getRunningPortalClient(SiEPortalClientType.ePortalClientInLab);
            if (inLabClient != null)
            {
                switch (visibility)
                {
                    case SiEPortalVisibilityMode.ePortalVisibilityVisible:
                        OnVisibilityChange(SiEPortalVisibilityMode.ePortalVisibilityVisibleInactive, SiEPortalClientType.ePortalClientInLab);
                        DoSendReceiveOrderMessage(SiEPortalReceiveOrderMessage.eReceiveOrderMessageClearPreview, inLabClient.PortalClientId, string.Empty);
                        break;
                    case SiEPortalVisibilityMode.ePortalVisibilityVisibleInactive:
                        OnVisibilityChange(SiEPortalVisibilityMode.ePortalVisibilityVisible, SiEPortalClientType.ePortalClientInLab);
                        DoSendReceiveOrderMessage(SiEPortalReceiveOrderMessage.eReceiveOrderMessagePreview3DModel, inLabClient.PortalClientId, fileNameRestoration);
                        break;

                    default:
                        // Any other visibility throws after the enter log, so the matching
                        // LeaveCall is not written.
                        throw new ArgumentOutOfRangeException("visibility");
                }
            }
            else
            {
                // Without a lab entry no visibility change or message is sent.
                SiCPortalLogger.Instance.Error("OnRequest3DModel called from non-inLab-Client");
            }
            SiCPortalLogger.Instance.LeaveCall("Start to Core: ReceiveOrderMessage Preview3DModel  " + fileNameRestoration);
        }

        /// <summary>
        /// Created lazily by getOrCreatePortalClient and set to null by Initialize before its
        /// retry, which forces a new manager and a fresh load.
        /// </summary>
        private SiCPortalAssemblyManager AssemblyController { get; set; }
        public string OrderNumber { get; set; }

        /// <summary>
        /// The lookups here add an entry only when none of that type exists yet. The date-time
        /// continuation also changes this list on the captured synchronization context.
        /// </summary>
        private readonly List<SiCPortalClientData> portalClientList = new List<SiCPortalClientData>();


        #endregion OnPreview3DOrder

        #endregion ORderHandling

        #region SiIPortalController Implementation

        /// <summary>
        /// Initializes the portal (method of SiIPortalController interface).
        /// </summary>
        /// <param name="controlData">The control data.</param>
        /// <param name="environmentData">The environment data.</param>
        /// <param name="guiContainer">The GUI container element.</param>
        /// <returns>
        /// control messages
        /// </returns>
        public SiEPortalControlMessage Initialize(SiCPortalControlData controlData, SiCPortalEnvironmentData environmentData, Object guiContainer)
        {
            // The first attempt runs with update checks enabled.
            SiEPortalControlMessage controlMessage = initializePortalClientAssembly(controlData, environmentData, guiContainer, true);
            // Each of these three results triggers a single retry. The downloaded client assembly
            // is dropped and deleted, the failed client's entry is removed, and the client is
            // initialized again with update checks off.
            // The result of the retry is returned as it is.
            if (controlMessage == SiEPortalControlMessage.ePortalControlClearCashAndReload 
                || controlMessage == SiEPortalControlMessage.ePortalControlCashClared 
                || controlMessage == SiEPortalControlMessage.ePortalControlInitializationFailed)
            {
                try
                {
                    RemovePortalClient(ConvertClientModeToType(controlData.m_infoConfigGui.m_ePortalClientModus));
                }
                catch (ArgumentOutOfRangeException)
                {
                    // A mode with no client type has no entry to remove.
                }
                if (AssemblyController != null)
                {
                    // Clearing both the loaded assembly and the manager makes the retry build a
                    // new manager and call LoadAssembly again.
                    AssemblyController.UsedAssembly = null;
                    AssemblyController = null;
                }
                // remove downloaded assemblies
                if (File.Exists(controlData.m_infoConfigGui.m_sDownloadFolderAssembly + "\\" + portalClientAssemblyName))
                {
                    // Deleting the downloaded assembly keeps the retry from loading that same
                    // file.
                    File.Delete(controlData.m_infoConfigGui.m_sDownloadFolderAssembly + "\\" + portalClientAssemblyName);
                }
                // Passing false makes the retry mark updates as forbidden and sets the host latch.
                controlMessage = initializePortalClientAssembly(controlData, environmentData, guiContainer, false);
            }
            return controlMessage;
        }


        private SiEPortalControlMessage initializePortalClientAssembly(SiCPortalControlData controlData, SiCPortalEnvironmentData environmentData, Object guiContainer, bool checkForUpdate)
        {
            SiEPortalControlMessage controlMessage = SiEPortalControlMessage.ePortalControlDone;
            // The 3D show mode loads no assembly. It reuses or adds a 3D entry without a client
            // object, records the client id and reports that the restoration editor is running,
            // which reaches the lab client through CaseStatusChanged. It always returns Done.
            if (controlData.m_infoConfigGui.m_ePortalClientModus == SiCPortalControlData.SiEPortalClientModus.InLab3DShow)
            {
                SiCPortalClientData clientData = getRunningPortalClient(SiEPortalClientType.ePortalClientInLab3D);
                if (clientData == null)
                {
                    clientData = new SiCPortalClientData();
                    clientData.ClientType = SiEPortalClientType.ePortalClientInLab3D;
                    portalClientList.Add(clientData);
                }
                clientData.PortalClientId = controlData.m_sPortalClientId;

                CaseStatusChanged(SiEPortalCaseStatus.ePortalCaseStatusRestorationEditorRunning);

                controlMessage = SiEPortalControlMessage.ePortalControlDone;
                return controlMessage;
            }

            try
            {
                // Picks the registry base path by a case-insensitive substring match on the
                // product name. If neither marker matches, basePath stays as it was. A null
                // product name throws here, and that is only logged.
                if (controlData.m_infoProduct.m_sProduct.ToLower().Contains("cerec"))
                    SiCPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/Cerec Connect/Settings/";
                else if (controlData.m_infoProduct.m_sProduct.ToLower().Contains("inlab"))
                    SiCPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/InLab/Settings/";
            }
            catch
            {
                SiCPortalLogger.Instance.Warn("unhandled exception occured");
            }

            SiCPortalLogger.Instance.EnterCall("Start Initialize");
            try
            {
                SiCPortalClientData clientData = getOrCreatePortalClient(controlData);
                // A null client object means the assembly failed to load or the instance could not
                // be created. This result makes Initialize retry once. If getOrCreatePortalClient
                // returns null instead, the next line throws and the catch below also returns
                // InitializationFailed.
                if (clientData.PortalClient == null)
                {
                    controlMessage = SiEPortalControlMessage.ePortalControlInitializationFailed;
                }
                else
                {
                    // initialize portal client
                    if (!checkForUpdate
                        || this.isUpdateForbiddenByHost 
                        || controlData.m_infoConfigGui.m_ePortalClientModus == SiCPortalControlData.SiEPortalClientModus.DateTime)
                    {
                        controlData.m_infoConfigGui.m_bUpdateForbidden = true;
                        this.isUpdateForbiddenByHost = true;
                    }

                    // A null ControlData means this entry's client was never initialized. A reused
                    // entry keeps its earlier control data, environment data and GUI container,
                    // and the new ones passed here are ignored.
                    if (clientData.ControlData == null)
                    {
                        clientData.PortalClient.Initialize(controlData, environmentData, Guid.Empty, guiContainer);
                        clientData.EnvironmentData = environmentData;
                        clientData.ControlData = controlData;
                        clientData.GuiControl = guiContainer;

                        this.isUpdateForbiddenByHost = true;
                    }
                }

                // Applies to both new and reused entries.
                clientData.IsInBackground = false;
            }
            catch (Exception ex)
            {
                // Any exception in lookup, loading or client Initialize ends with
                // InitializationFailed, which also triggers the retry in Initialize.
                SiCPortalLogger.Instance.Error("Error unknown Initializing PortalClient Assemblies");
                SiCPortalLogger.Instance.Error(ex);
                SiCPortalLogger.Instance.LeaveCall("Start Initialize");
                return SiEPortalControlMessage.ePortalControlInitializationFailed;
            }
            return controlMessage;
        }

        private SiCPortalClientData getRunningPortalClient(SiEPortalClientType type)
        {
            // Returns the first entry of the given type, or null when none exists.
            var client = portalClientList.FirstOrDefault((SiCPortalClientData c) => { return c.ClientType == type; });

            return client;
        }

        private SiCPortalClientData getOrCreatePortalClient(SiCPortalControlData controlData)
        {
            SiCPortalControlData.SiEPortalClientModus modus = controlData.m_infoConfigGui.m_ePortalClientModus;
            SiCPortalClientData pClient = null;

            // Called outside the try, so an exception from the mapping reaches the caller.
            // initializePortalClientAssembly turns it into InitializationFailed, and
            // startDateTimeClient logs it.
            SiEPortalClientType clientType = ConvertClientModeToType(modus);

            try
            {
                bool bFound = false;
                pClient = portalClientList.FirstOrDefault((SiCPortalClientData c) => { return c.ClientType == clientType; });
                if (pClient != null)
                {
                    // An existing entry takes the caller's client id and is returned without
                    // loading the assembly again.
                    pClient.PortalClientId = controlData.m_sPortalClientId;
                    bFound = true;
                    SiCPortalLogger.Instance.Debug("running Client found in List of Clients");
                }

                if (bFound == false)
                {
                    pClient = new SiCPortalClientData();
                    // The manager is created once, with the download folder of the first caller.
                    // Later callers reuse it even if their folder differs, until Initialize clears
                    // it.
                    if (AssemblyController == null)
                    {
                        SiCPortalLogger.Instance.Debug("Create AssemblyController");
                        AssemblyController = new SiCPortalAssemblyManager(controlData.m_infoConfigGui.m_sDownloadFolderAssembly, portalClientAssemblyName);
                    }

                    SiCPortalLogger.Instance.Debug("Load Assembly");
                    SiCPortalAssemblyManager.LoadAssemblyStates LoaderState = AssemblyController.LoadAssembly();
                    if (LoaderState == SiCPortalAssemblyManager.LoadAssemblyStates.Successful)
                    {
                        SiCPortalLogger.Instance.Debug("Load Assembly successful");
                        try
                        {
                            SiCPortalLogger.Instance.Info("Create PortalClient Instance");
                            // Creates the hub type by name from the loaded assembly. A null result
                            // is logged and null is returned, and no entry is added.
                            var portalObject = (AssemblyController.UsedAssembly.CreateInstance(SiCPortalAssemblyManager.PortalManagerHubName));
                            if (portalObject == null)
                            {
                                this.OnLogError("could not instanciate PortalClient", null, this.GetType().ToString(), AssemblyController.ToString(), 0);
                                return null;
                            }
                            // The as-cast yields null when the created object does not implement
                            // SiIPortalInterface.
                            pClient.PortalClient = portalObject as SiIPortalInterface;

                            // The entry is added to the list before its type and id are assigned.
                            portalClientList.Add(pClient);
                            AddEventHandlers(pClient.PortalClient);

                            pClient.ClientType = clientType;
                            pClient.PortalClientId = controlData.m_sPortalClientId;
                            SiCPortalLogger.Instance.Info("Create PortalClient Instance successful");

                        }
                        catch (Exception ex1)
                        {
                            SiCPortalLogger.Instance.Warn(String.Format("Error unknown in Get PortalClient Assembly: {0}", ex1));
                            SiCPortalLogger.Instance.LeaveCall("Start Initialize");
                            // After an exception the partly built entry is returned, and it may
                            // already be in the list.
                            return pClient;
                        }

                        // The registry base path follows the client type of the new entry. Other
                        // types leave it unchanged.
                        if (clientType == SiEPortalClientType.ePortalClientCerec || clientType == SiEPortalClientType.ePortalClientSetup)
                            SiCPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/Cerec Connect/Settings/";
                        else if (clientType == SiEPortalClientType.ePortalClientInLab)
                            SiCPortalRegistryHelper.basePath = "Software/EVVOVIK Dental Systems/CADCAM/InLab/Settings/";
                    }
                    else if (LoaderState == SiCPortalAssemblyManager.LoadAssemblyStates.ErrorUnknown)
                    {
                        SiCPortalLogger.Instance.Error("Error unknown");
                        SiCPortalLogger.Instance.LeaveCall("Start Initialize");
                        // On load failures a new entry with no client object is returned without
                        // being added to the list, so initializePortalClientAssembly reports
                        // InitializationFailed.
                        return pClient;
                    }
                    else if (LoaderState == SiCPortalAssemblyManager.LoadAssemblyStates.ErrorFileNotFound)
                    {
                        SiCPortalLogger.Instance.Error("Error File not found");
                        SiCPortalLogger.Instance.LeaveCall("Start Initialize");
                        return pClient;
                    }
                    else
                    {
                        SiCPortalLogger.Instance.Error("Error unknown");
                        SiCPortalLogger.Instance.LeaveCall("Start Initialize");
                        return pClient;
                    }
                    // Only newly created entries of the three main types become stepMenuClient.
                    // Reused entries and the date-time client leave it unchanged.
                    if (clientType == SiEPortalClientType.ePortalClientCerec || clientType == SiEPortalClientType.ePortalClientInLab || clientType == SiEPortalClientType.ePortalClientSetup)
                    {
                        stepMenuClient = pClient;
                    }
                }
                // Runs for both new and reused entries. The controller's own step-menu function is
                // installed on the step-menu manager only when no handler is subscribed to
                // OnAddStepMenuItem and the mode is not InLabMini.
                if (modus != SiCPortalControlData.SiEPortalClientModus.InLabMini && this.OnAddStepMenuItem == null)
                    SiCPortalStepMenuManager.DoOwnStepMenuItemFunction = this.onOwnStepMenuItemFunctionAsync;
            }
            catch (Exception ex)
            {
                // Returns whatever pClient held when the error occurred, which may be null or an
                // entry without a client object.
                SiCPortalLogger.Instance.Error("Error unknown");
                SiCPortalLogger.Instance.Error(ex);
                SiCPortalLogger.Instance.LeaveCall("Start Initialize");
                return pClient;
            }
            return pClient;
        }

        #endregion
    }
}
