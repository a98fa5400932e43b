/*
 * Drives SiCPortalController as a host would. createController builds it under a context that runs
 * posted callbacks at once. It also wires each host event to append a line to hostLog and
 * registers a visibility handler that logs as well. createWithClients then initializes one client
 * for each control data given. Assertions match those log lines, whose text names the event, the
 * message and the client id. Tests also change the plug-in files beside the controller and in
 * ConnectPortal/, and later tests rely on createController or Initialize putting a working copy
 * back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using NLog.Targets;
using SiCommonPortalController;
using SiCommonPortalInterface;
using SiCommonPortalInterface.PortalOrder;
using SiCommonPortalInterface.PortalReceiveOrder;
using Xunit;

namespace FrontEnd.Tests.SiCommonPortalController
{
    /// <summary>
    /// The controller as a host drives it, with the stand-in plug-in that the build puts beside the
    /// controller (the fallback copy) and into ConnectPortal/. The tests share that folder, so they run
    /// one after the other in this class.
    /// </summary>
    public class SiCPortalControllerTests
    {
        /// <summary>
        /// File name of the plug-in, looked for in both the controller folder and ConnectPortal/.
        /// </summary>
        private const string PlugIn = "Evvovik.PortalClient.dll";
        /// <summary>
        /// Folder of the controller assembly, which also holds the fallback copy of the plug-in.
        /// </summary>
        private static readonly string controllerFolder = Path.GetDirectoryName(typeof(SiCPortalController).Assembly.Location);
        private static readonly string portalFolder = Path.Combine(controllerFolder, "ConnectPortal");
        /// <summary>
        /// Product info shared by the controller and by every control data built here.
        /// </summary>
        private static readonly SiCPortalControlData.SiSPortalComProductInfo product = new SiCPortalControlData.SiSPortalComProductInfo { m_sProduct = "CAD", m_sVersion = "5.2" };

        // The plug-in raises some callbacks on worker threads.
        private readonly ConcurrentQueue<string> hostLog = new ConcurrentQueue<string>();

        private SiCPortalController createController()
        {
            // The start-up date/time client is removed through the constructing thread's context once
            // it is done: run that removal where it is posted and wait for it, as a host's UI thread would.
            var startUp = new PostedContext();
            // The posting context is installed only around the constructor, and the earlier
            // context is restored even if construction throws.
            SynchronizationContext previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(startUp);
            SiCPortalController controller;
            try { controller = new SiCPortalController(product); }
            finally { SynchronizationContext.SetSynchronizationContext(previous); }
            // Waits up to 5 s for the first posted callback. The result of Wait is not checked, so
            // a missing post only delays the test.
            startUp.Done.Wait(5000);
            controller.OnAddStepMenuItem += item => { };
            // The config handler logs the key and returns the default, so tests can see which keys
            // the controller asked for.
            controller.GetPortalConfigString += (scope, key, defaultValue) => { hostLog.Enqueue("config " + key); return defaultValue; };
            controller.OnSendOrderResponse += (message, id) => hostLog.Enqueue("order " + message + " " + id);
            controller.OnSendReceiveOrderResponse += (message, id) => hostLog.Enqueue("receive " + message + " " + id);
            controller.OnSendReceiveOrderMessageResponse += (message, id, file, number) => hostLog.Enqueue("receive message " + message + " " + id);
            controller.OnSendDateTimeResponse += (message, data) => hostLog.Enqueue("date " + message);
            controller.UnreadMessages += count => hostLog.Enqueue("unread " + count);
            controller.OnRequestClosePortal += id => hostLog.Enqueue("close " + id);
            controller.OnSendConfigurationResponse += (message, id) => hostLog.Enqueue("configuration " + message + " " + id);
            controller.OnSendChatResponse += message => hostLog.Enqueue("chat " + message);
            // The mode is logged as its number. The handler returns a completed task, so awaited
            // visibility requests finish at once.
            controller.RegisterRequestPortalVisibilityHandler((mode, type) => { hostLog.Enqueue("visibility " + (int)mode + " " + type); return Task.FromResult(0); });
            return controller;
        }

        /// <summary>
        /// Each posted callback runs inline on the posting thread, and Done is set after it. Done
        /// is never reset, so only the first post is waited for.
        /// </summary>
        private sealed class PostedContext : SynchronizationContext
        {
            public readonly ManualResetEventSlim Done = new ManualResetEventSlim();

            public override void Post(SendOrPostCallback callback, object state)
            {
                callback(state);
                Done.Set();
            }
        }

        /// <summary>
        /// The download folder points at ConnectPortal, so clients built from this data load the
        /// plug-in from there.
        /// </summary>
        private static SiCPortalControlData controlData(SiCPortalControlData.SiEPortalClientModus mode, string clientId)
        {
            var data = new SiCPortalControlData { m_infoProduct = product, m_sPortalClientId = clientId };
            data.m_infoConfigGui.m_ePortalClientModus = mode;
            data.m_infoConfigGui.m_sDownloadFolderAssembly = portalFolder;
            return data;
        }

        private SiCPortalController createWithClients(params SiCPortalControlData[] clients)
        {
            SiCPortalController controller = createController();
            foreach (SiCPortalControlData data in clients)
                Assert.Equal(SiEPortalControlMessage.ePortalControlDone, controller.Initialize(data, new SiCPortalEnvironmentData(), null));
            return controller;
        }

        [Fact]
        public void StartInstallsStagedUpdateAndStartsDateTimeClient()
        {
            // A memory target with a message-only layout lets the test match NLog lines by prefix.
            // An existing configuration is extended rather than replaced.
            var memory = new MemoryTarget { Layout = "${message}" };
            LogManager.Configuration = LogManager.Configuration ?? new NLog.Config.LoggingConfiguration();
            LogManager.Configuration.AddRuleForAllLevels(memory);
            LogManager.ReconfigExistingLoggers();
            // A staged Rev2 copy is put in place, and the current plug-in is deleted, so the file
            // can only reappear from the staged copy.
            string staged = Path.Combine(portalFolder, "Rev2");
            Directory.CreateDirectory(staged);
            File.Copy(Path.Combine(controllerFolder, PlugIn), Path.Combine(staged, PlugIn), true);
            File.Delete(Path.Combine(portalFolder, PlugIn));

            createController();

            // Building the controller must have moved the staged copy into place and removed the
            // staging folder.
            Assert.False(Directory.Exists(staged));
            Assert.True(File.Exists(Path.Combine(portalFolder, PlugIn)));
            // The date-time client starts asynchronously, so the log is polled up to 100 times at
            // 50 ms, about 5 s in all.
            for (int wait = 0; wait < 100 && !memory.Logs.Any(line => line.StartsWith("DateTime service client started at")); wait++)
                Thread.Sleep(50);
            Assert.Contains(memory.Logs, line => line.StartsWith("DateTime service client started at"));
        }

        [Fact]
        public void LoaderReplacesBrokenPlugInWithFallbackCopy()
        {
            File.Delete(Path.Combine(portalFolder, PlugIn));
            // A text file under the plug-in's name cannot be loaded as an assembly.
            File.WriteAllText(Path.Combine(portalFolder, PlugIn), "not an assembly");

            createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, "cad-1"));

            // Equal lengths show that the broken file was replaced by the fallback copy. The
            // WebServiceURL config request shows that the client then went on to initialize.
            Assert.Equal(new FileInfo(Path.Combine(controllerFolder, PlugIn)).Length, new FileInfo(Path.Combine(portalFolder, PlugIn)).Length);
            Assert.Contains("config WebServiceURL", hostLog);
        }

        [Fact]
        public void InitializeRetriesWithFreshLoaderWhenPlugInIsGone()
        {
            // The fallback copy is broken while the controller is built and then restored.
            // Deleting the plug-in from ConnectPortal afterwards leaves Initialize with no file,
            // so it must recover on its own.
            string fallback = Path.Combine(controllerFolder, PlugIn);
            string saved = fallback + ".saved";
            File.Move(fallback, saved);
            File.WriteAllText(fallback, "not an assembly");
            File.Delete(Path.Combine(portalFolder, PlugIn));
            SiCPortalController controller;
            try
            {
                controller = createController();
            }
            finally
            {
                File.Delete(fallback);
                File.Move(saved, fallback);
            }
            File.Delete(Path.Combine(portalFolder, PlugIn));

            // Initialize still reports done, and the plug-in is back in ConnectPortal.
            SiEPortalControlMessage result = controller.Initialize(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, "cad-1"), new SiCPortalEnvironmentData(), null);

            Assert.Equal(SiEPortalControlMessage.ePortalControlDone, result);
            Assert.True(File.Exists(Path.Combine(portalFolder, PlugIn)));
            // A mode with no client type fails both attempts, and the retry has no entry to remove.
            Assert.Equal(SiEPortalControlMessage.ePortalControlInitializationFailed,
                controller.Initialize(controlData(SiCPortalControlData.SiEPortalClientModus.InLabMini, "mini-1"), new SiCPortalEnvironmentData(), null));
        }

        [Fact]
        public async Task CreateOrderStartsCadClient()
        {
            SiCPortalController controller = createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, "cad-1"));

            // With a CAD client running, creating an order returns true. The host then sees the
            // order confirmed for cad-1 and one unread message.
            Assert.True(await controller.DoClientCreateOrderAsync(new SiCPortalOrder()));
            Assert.Contains("order eOrderMessageDone cad-1", hostLog);
            Assert.Contains("unread 1", hostLog);
        }

        [Fact]
        public async Task CreateOrderFailsWithoutCadClient()
        {
            SiCPortalController controller = createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_IMPORT_REC51, "lab-1"));

            // With only a lab client there is no client to create the order, so the call returns
            // false and no order event reaches the host.
            Assert.False(await controller.DoClientCreateOrderAsync(new SiCPortalOrder()));
            Assert.DoesNotContain(hostLog, line => line.StartsWith("order"));
        }

        [Fact]
        public async Task ShowOrderInCheckInClientFallsBackToCadClient()
        {
            SiCPortalControlData cad = controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, "cad-1");
            SiCPortalController controller = createWithClients(cad);

            // PORTAL_CLIENT2 is requested but not running, so the order goes to the CAD client,
            // which reports a case load for cad-1.
            await controller.OnShowOrderAsync(new SiCPortalOrder(), SiEPortalClientType.CLIENT_TYPE_CAD, SiEPortalClientType.PORTAL_CLIENT2);

            Assert.Contains("receive message eReceiveOrderMessageLoadCase cad-1", hostLog);
            // The read-only viewer gets its own mode; the CAD client keeps its own.
            await controller.OnShowOrderAsync(new SiCPortalOrder(), SiEPortalClientType.CLIENT_TYPE_CAD, SiEPortalClientType.PORTAL_CLIENT5);
            // The read-only viewer is brought to the front and reaches the host as
            // CLIENT_TYPE_VIEWER.
            Assert.Contains("visibility " + (int)SiEPortalVisibilityMode.BRING_TO_FRONT + " CLIENT_TYPE_VIEWER", hostLog);
            Assert.Equal(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, cad.m_infoConfigGui.m_ePortalClientModus);
        }

        [Fact]
        public async Task ReceiveOrderStartsLabClient()
        {
            SiCPortalController controller = createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_IMPORT_REC51, "lab-1"));

            // PORTAL_3DMODEL_AVAILABLE is not MODEL_STATUS_NOT_LOADED, so the preview status is
            // updated before the lab client starts. No order was shown beforehand, so the order
            // passed to StartAsync is null.
            await controller.DoSendReceiveOrderAsync(new SiCPortalReceiveOrder { m_eOrderRequest = SiEPortal3DModelStatus.PORTAL_3DMODEL_AVAILABLE });

            Assert.Contains("receive eReceiveOrderMessageLoadCase lab-1", hostLog);
        }

        [Fact]
        public void ConfigGoesToHostCallbackOrRegistry()
        {
            SiCPortalController controller = createController();
            var stored = new Dictionary<string, int>();
            // With no host handler attached, an unknown key returns the given default.
            Assert.True(controller.GetConfigBool(SiEPortalConfigScope.User, "NotStoredAnywhere", true));

            // Once both handlers are attached, SetConfigInt goes through the host's store, and
            // GetConfigInt reads the same value back.
            controller.GetPortalConfigInt += (scope, key, defaultValue) => stored.TryGetValue(key, out int value) ? value : defaultValue;
            controller.SetPortalConfigInt += (scope, key, value) => stored[key] = value;
            controller.SetConfigInt(SiEPortalConfigScope.User, "Zoom", 3);

            Assert.Equal(3, controller.GetConfigInt(SiEPortalConfigScope.User, "Zoom", 0));
        }

        [Fact]
        public async Task CloseWithOpenCartAsksHost()
        {
            SiCPortalControlData cad = controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, "cad-1");
            SiCPortalController controller = createWithClients(cad);
            await controller.DoClientCreateOrderAsync(new SiCPortalOrder());
            // The message box handler logs the box type, answers yes and returns the box through
            // the reply delegate it was given.
            controller.OnShowMessageBox += (box, reply) =>
            {
                hostLog.Enqueue("ask " + box.eType);
                box.eResult = SiSPortalMessageBoxData.EPortalMessageBoxResult.PM_YES;
                reply.DynamicInvoke(box);
            };

            // After an order was created, closing the CAD client asks the host a YESNO question,
            // and the yes answer allows the close. For a lab client that was never initialized,
            // the call returns false.
            Assert.True(await controller.CanCloseClientAsync(cad));
            Assert.Contains("ask YESNO", hostLog);
            Assert.False(await controller.CanCloseClientAsync(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_IMPORT_REC51, "lab-1")));
        }

        [Fact]
        public async Task RestartHidesTheOldViewBeforeTheClientStartsAgain()
        {
            SiCPortalController controller = createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, "cad-1"));

            // A restart must first hide the view (0), then close cad-1, and only then ask for
            // visibility 3, in exactly that order.
            await controller.DoRestartPortalAsync(SiEPortalClientType.CLIENT_TYPE_CAD);

            Assert.Equal(new[] { "visibility 0 " + SiEPortalClientType.CLIENT_TYPE_CAD, "close cad-1", "visibility 3 " + SiEPortalClientType.CLIENT_TYPE_CAD },
                hostLog.Where(line => line.StartsWith("visibility") || line.StartsWith("close")));
        }

        [Fact]
        public async Task DeleteClientHidesAndClosesItsView()
        {
            SiCPortalControlData lab = controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_IMPORT_REC51, "lab-1");
            SiCPortalController controller = createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, "cad-1"), lab);

            // DeleteClientAsync finds the client by Type alone. The host sees its view hidden and
            // lab-1 closed.
            Assert.True(await controller.DeleteClientAsync(new SiCPortalControlData { Type = SiEPortalClientType.CLIENT_TYPE_IMPORT_REC51 }));
            Assert.Contains("visibility 0 " + SiEPortalClientType.CLIENT_TYPE_IMPORT_REC51, hostLog);
            Assert.Contains("close lab-1", hostLog);

            // After the second delete by mode no lab client is left, so sending a receive order
            // produces no receive event for the host.
            Assert.True(await controller.DeleteClientByModeAsync(lab));
            await controller.DoSendReceiveOrderAsync(new SiCPortalReceiveOrder());
            Assert.DoesNotContain(hostLog, line => line.StartsWith("receive"));
        }

        [Fact]
        public void DateTimeClientAnswersThroughHostEvent()
        {
            SiCPortalController controller = createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_DATE_TIME_SERVICE, "time-1"));

            // The date-time client answers synchronously through the host's date event.
            controller.DoSendDateTime(new SiCPortalDateTimeData());

            Assert.Contains("date eDateTimeMessageDone", hostLog);
        }
    
        [Fact]
        public async Task LoginReachesTheOtherClients()
        {
            SiCPortalController controller = createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, "cad-1"),
                controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_IMPORT_REC51, "lab-1"));

            // The same login is sent twice, but the unread count reaches the host only once.
            await controller.DoUserLoginAsync(new SiCPortalUserLoginData { UserName = "dr.who" }, SiEPortalClientType.CLIENT_TYPE_CAD);
            await controller.DoUserLoginAsync(new SiCPortalUserLoginData { UserName = "dr.who" }, SiEPortalClientType.CLIENT_TYPE_CAD);

            Assert.Single(hostLog, line => line.StartsWith("unread"));
        }

        [Fact]
        public async Task ConfigurationAndChatEntryPointsStartTheirClients()
        {
            SiCPortalController controller = createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_STL51, "config-1"),
                controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_LAUNCHPAD, "chat-1"));

            // Each entry point starts its own client and returns that client's closed message,
            // which also reaches the host with the client id.
            Assert.Equal(SiEPortalConfigurationMessage.eGuiClosed, await controller.SendConfigurationEntryPointAsync(new SiEPortalConfigurationEntry()));
            Assert.Equal(SiEPortalChatMessage.eChatClosed, await controller.SendChatEntryPointAsync(new SiEPortalChatEntry()));
            Assert.Contains("configuration eGuiClosed config-1", hostLog);
            Assert.Contains("chat eChatClosed", hostLog);
        }

        [Fact]
        public void LabCaseAndPreviewGoToHost()
        {
            SiCPortalController controller = createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_IMPORT_REC51, "lab-1"));

            // Opening a case gives a case-load message and a visibility-1 request. The 3D model
            // request then gives another visibility-1 request and a preview message, in exactly
            // this order.
            controller.OnOpenCaseFile("case.dxd", "4711");
            controller.OnRequest3DModelVisibility(SiEPortalVisibilityMode.ePortalVisibilityVisibleInactive, "crown.stl");

            Assert.Equal(new[] { "receive message eReceiveOrderMessageLoadCase lab-1", "visibility 1 " + SiEPortalClientType.CLIENT_TYPE_IMPORT_REC51,
                "visibility 1 " + SiEPortalClientType.CLIENT_TYPE_IMPORT_REC51, "receive message eReceiveOrderMessagePreview3DModel lab-1" },
                hostLog.Where(line => line.StartsWith("receive message") || line.StartsWith("visibility")));
        }

        [Fact]
        public async Task HidingAClientClosesItButNotTheChat()
        {
            SiCPortalController controller = createWithClients(controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_CAD, "cad-1"),
                controlData(SiCPortalControlData.SiEPortalClientModus.CLIENT_TYPE_LAUNCHPAD, "chat-1"));

            // Hiding the chat closes nothing, while hiding the CAD client closes cad-1.
            await controller.OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode.eHidden, SiEPortalClientType.eChat);
            await controller.OnRequestPortalVisibilityAsync(SiEPortalVisibilityMode.eHidden, SiEPortalClientType.CLIENT_TYPE_CAD);

            Assert.Equal(new[] { "close cad-1" }, hostLog.Where(line => line.StartsWith("close")));
        }
    }
}
