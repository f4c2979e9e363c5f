/*
 * Fetches server meta-data for Service objects in background jobs, writes it into them and reports
 * each finished service to a PushPluginController. Calls made before init are stored and replayed
 * once init supplies the HTTP requestor, worker thread and controller. A single-service request
 * becomes a ServiceAnnotationAgent registered in pendings by service ID, so a repeat request is
 * dropped or retargets the waiting job. A list request becomes one untracked BulkAnnotationAgent
 * that fetches all IDs in one GET. Both agents parse key=value lines with processServerResponse
 * and reschedule failed requests five seconds later, up to a trial limit.
 */
namespace com.evrerio.me.client_modules.shared {
    using com.evrerio.me.client_modules.shared.gui;
    using com.evrerio.me.shared.io;
    using com.evrerio.trax.client.io;
    using com.evrerio.trax.shared.io.logging;
    using com.evrerio.trax.shared.security;
    using com.evrerio.trax.shared.threadpool;

    using System;
    using System.Collections;
    using System.IO;

    public class ServiceAnnotator {
        /*
         * Fetches meta-data some Service-objects need as fast as it can, but without hogging the network/CPU/server.
         * 
         * Usage:
         * 
         * - Create a new ServiceAnnotator
         * - Call init(...) whenever all system-components are loaded, loading and ready
         * - For every Service that is to be loaded, Call addServiceToAnnotate
         */
        private const int TIME_BEFORE_RETRIAL_MS = 5000;
        /// <summary>
        /// ServiceAnnotationAgent gives up once trials exceeds this, so it makes at most 16
        /// requests (trials 0 through 15).
        /// </summary>
        private const int MAX_TRIALS = 15;
        /// <summary>
        /// Same rule for BulkAnnotationAgent: up to 51 requests, after which the bulk is dropped
        /// without any completion call.
        /// </summary>
        private const int BULK_MAX_TRIALS = 50;

        /// <summary>
        /// Set by init; until then addServiceToAnnotate only queues the call in preInitJobs.
        /// </summary>
        private bool initiated;
        private ArrayList preInitJobs;

        private SingleCPUThread annotationThread;

        /// <summary>
        /// Set by shutDown. Agents that still run fetch and parse as usual but skip removal from
        /// pendings and any annotationComplete call.
        /// </summary>
        private bool killed;
        /// <summary>
        /// Maps a service ID (boxed long) to the ServiceAnnotationAgent working on it. An entry is
        /// removed when that agent finishes or gives up, and the remaining count becomes the flag
        /// passed to annotationComplete.
        /// </summary>
        private Hashtable pendings;

        private IHttpRequestor httpRequestor;
        private PushPluginController ppc;
        /// <summary>
        /// addServicesToAnnotate starts a new bulk only when bulkCount exceeds this, and no int can
        /// exceed int.MaxValue, so every list goes out as a single bulk request.
        /// </summary>
        private static readonly int ANNOTATION_BULK_SIZE = int.MaxValue;
        
        public ServiceAnnotator() {
            killed = false;
            pendings = Hashtable.Synchronized(new Hashtable());
            preInitJobs = ArrayList.Synchronized(new ArrayList(10));
        }

        /// <summary>
        /// Must run before addServicesToAnnotate, which hands jobs to annotationThread without
        /// checking initiated.
        /// </summary>
        public virtual void init(IHttpRequestor requestor, SingleCPUThread annotationThread, PushPluginController ppc) {
            this.ppc = ppc;
            this.httpRequestor = requestor;
            this.annotationThread = annotationThread;
            // Set before the replay so each replayed call schedules its job. Otherwise the call
            // would append itself to preInitJobs again, and the loop, which rereads Count, would
            // not end.
            initiated = true;
            processPreInitJobs();
        }

        private void processPreInitJobs() {
            // Jobs are replayed in the order they were queued, so repeated calls for one service
            // pass the pendings check in sequence.
            for (int i = 0; i < preInitJobs.Count; i++) {
                PreInitJob pij = (PreInitJob)preInitJobs[i];
                addServiceToAnnotate(pij.toAnnotate, pij.targetID);
            }
        }

        /// <summary>
        /// Holds the arguments of an addServiceToAnnotate call made before init.
        /// </summary>
        private class PreInitJob {
            public int targetID;
            public Service toAnnotate;

            public PreInitJob(int targetID, Service toAnnotate) {
                this.targetID = targetID;
                this.toAnnotate = toAnnotate;
            }
        }

        /// <summary>A list of services to annotate</summary>
        /// <param name="newServicesList">new services.</param>
        /// <param name="newTransactionIDs">refringent Transaction-IDs</param>
        public virtual void addServicesToAnnotate(ArrayList newServicesList, ArrayList newTransactionIDs) {
            // The two lists are parallel: element i of newTransactionIDs is the target transaction
            // for service i, so the ID list must be at least as long as the service list.
            ArrayList bulkServices = ArrayList.Synchronized(new ArrayList(10));
            ArrayList bulkTransactionIDs = ArrayList.Synchronized(new ArrayList(10));
            int bulkCount = 0;
            for (int i = 0; i < newServicesList.Count; i++) {
                if (bulkCount > ANNOTATION_BULK_SIZE) {
                    BulkAnnotationAgent sai = new BulkAnnotationAgent(this, bulkServices, bulkTransactionIDs);
                    annotationThread.execute(sai);
                    bulkServices = ArrayList.Synchronized(new ArrayList(10));
                    bulkTransactionIDs = ArrayList.Synchronized(new ArrayList(10));
                    bulkCount = 0;
                }
                bulkServices.Add(newServicesList[i]);
                bulkTransactionIDs.Add(newTransactionIDs[i]);
                bulkCount++;
            }
            // add last bulk
            BulkAnnotationAgent lastAgent = new BulkAnnotationAgent(this, bulkServices, bulkTransactionIDs);
            annotationThread.execute(lastAgent);
        }

        /// <summary>Loads the MetaData for a given Service into the Service-Object.</summary>
        /// <param name="toAnnotate">the RensaRix-Service to load the meta-data for.</param>
        /// <param name="targetTransactionID">the ID that is sent to the server</param>
        public virtual void addServiceToAnnotate(Service toAnnotate, int targetTransactionID) {
            long parentServiceID = toAnnotate.getID();
            // Before init the job is stored for replay and nothing else is done.
            if (!initiated) {
                // backup for preinit-failures of eventrefringence
                preInitJobs.Add(new PreInitJob(targetTransactionID, toAnnotate));
                return;
            }
            // A waiting job for this service is reused. The same target ID means nothing is left
            // to do, and a different one is written into the job if its Run has not begun. Only
            // when the job is already running is a second agent created; it replaces the table
            // entry and fetches the service again.
            if (pendings.ContainsKey(parentServiceID)) {
                if (((ServiceAnnotationAgent)pendings[parentServiceID]).targetTransactionID == targetTransactionID) {
                    return;
                }
                if (((ServiceAnnotationAgent)pendings[parentServiceID]).tryToSetTargetTransactionID(targetTransactionID)) {
                    return;
                }
            }
            ServiceAnnotationAgent newPending = new ServiceAnnotationAgent(this, toAnnotate, targetTransactionID);
            lock (pendings.SyncRoot) {
                pendings[parentServiceID] = newPending;
            }
            annotationThread.execute(newPending);
        }

        /// <summary>
        /// Wir gehen davon aus, dass nach den 1 2 bis 3 Zeilen der Service-ID keine weitere ID kommt. 
        /// </summary>
        private long getBulkEntrySubscriptionID(String[] response, int startIndex) {
            // Returns the value of the first serviceID line at or after startIndex. Lines without
            // '=' are logged and skipped, and the scan stops at a line whose key is "<snip>".
            // Int64.MinValue comes back when nothing is found; no requested service matches it, so
            // the caller handles the entry as unknown. A non-numeric ID throws out of the agent's
            // Run.
            for (int i = startIndex; i < response.Length; i++) {
                int cutIndex = response[i].IndexOf("=");
                if (cutIndex < 0) {
                    ppc.log(ILogger_Fields.DEBUG, "(ServiceAnnotator) ... malformed response: " + response[i] + ". Ignored.");
                    continue;
                }
                String key = response[i].Substring(0, cutIndex);
                String value = response[i].Substring(cutIndex + 1);
                if (key.Equals("serviceID")) {
                    return Int64.Parse(value);
                }

                if (key.Equals("<snip>")) {
                    break;
                }
            }
            return Int64.MinValue;
        }

        /// <summary>
        /// Verarbeitet die Antwort des Servers
        /// </summary>
        /// <returns>Die Anzahl zu verarbeitender Zeilen im Response-Array</returns>
        private int processServerResponse(String[] response, int startIndex, Service toAnnotateService) {
            // Applies one response entry, starting at startIndex, to the service and stops at a
            // "<snip>" line or at the end of the array. Only lines containing '=' are counted;
            // unknown keys count but change nothing. The return value is what the bulk caller
            // needs to step past the entry: for serviceID=5, name=A, iconurl=B followed by a bare
            // "<snip>", it returns 3 and the caller adds 4, landing just past the separator.
            int defScope = 0;
            int lineCount = 0;
            for (int i = startIndex; i < response.Length; i++) {
                int cutIndex = response[i].IndexOf("=");
                if (cutIndex < 0) {
                    if (response[i].Equals("<snip>")) {
                        // defScope is applied only when the entry ends, so it may come before or
                        // after scopes; without one, ScopeIndex becomes 0.
                        toAnnotateService.ScopeIndex = defScope;
                        return lineCount;
                    }
                    ppc.log(ILogger_Fields.DEBUG, "(ServiceAnnotator) ... malformed response: " + response[i] + ".ignored.");
                    continue;
                }
                String key = response[i].Substring(0, cutIndex);
                String value = response[i].Substring(cutIndex + 1);
                lineCount++;
                if (key.Equals("logourl")) {
                    toAnnotateService.LogoUrl = value;
                    continue;
                }
                if (key.Equals("iconurl")) {
                    toAnnotateService.IconUrl = value;
                    continue;
                }
                if (key.Equals("eventsorting")) {
                    // Each comma-separated element becomes one sbyte priority; an unparsable one
                    // is logged and stored as -1, so "3,x,1" gives 3, -1, 1. Only FormatException
                    // is caught, so a number outside -128..127 throws OverflowException.
                    String[] sOrder = Utilities.split(value, ',');
                    sbyte[] order = new sbyte[sOrder.Length];
                    for (int j = 0; j < order.Length; j++) {
                        try {
                            order[j] = sbyte.Parse(sOrder[j]);
                        } catch (FormatException) {
                            ppc.log(ILogger_Fields.ERROR, "[ServiceAnnotator] malformed sorting priority: " + value + ". Ignored.");
                            order[j] = -1;
                        }
                    }
                    toAnnotateService.SortingPriorities = order;
                    continue;
                }
                if (key.Equals("parentId")) {
                    // This and the other numeric parses here are not guarded, so a bad value
                    // throws out of the agent's Run and leaves the service partly annotated.
                    toAnnotateService.ParentServiceID = Int64.Parse(value);
                    continue;
                }
                if (key.Equals("type")) {
                    toAnnotateService.setServiceType(sbyte.Parse(value));
                    continue;
                }
                if (key.Equals("persistentevent")) {
                    try {
                        // The value is hex text of a serialized ClientUserEvent, converted to
                        // bytes and read back through a PBSerialisor. Only IOException is caught,
                        // and later keys are still applied.
                        sbyte[] hexStream = BaseSecurityFunctions.Instance.hexStrToByteArr(value);
                        byte[] pEventSerial = SupportClass.ToByteArray(hexStream);
                        MemoryStream pei = new MemoryStream(pEventSerial);
                        PBSerialisor serialisor = new PBSerialisor(new BinaryReader(pei), null);
                        ClientUserEvent pe = new ClientUserEvent();
                        pe.deserialize(serialisor);
                        pei.Close();
                        toAnnotateService.setPersistentEvent(pe, false);
                    } catch (IOException e) {
                        ppc.log(ILogger_Fields.ERROR, "[ServiceAnnotator] error deserializing persistent event!");
                        SupportClass.WriteStackTrace(e);
                    }
                    continue;
                }
                if (key.Equals("suspended")) {
                    // "true" turns the service off; any other value only moves a service that is
                    // currently off to stealth, leaving other states as they are.
                    if (value.Equals("true")) {
                        toAnnotateService.setServiceState(IService_Fields.SERVICE_STATE_OFF);
                    } else if (toAnnotateService.getServiceState() == IService_Fields.SERVICE_STATE_OFF) {
                        toAnnotateService.setServiceState(IService_Fields.SERVICE_STATE_STEALTH);
                    }
                    continue;
                }
                if (key.Equals("name")) {
                    toAnnotateService.setName(value);
                    continue;
                }
                if (key.Equals("notification")) {
                    toAnnotateService.NotificationString = value;
                    continue;
                }
                if (key.Equals("configurl")) {
                    toAnnotateService.setConfigurationURL(value);
                    continue;
                }
                if (key.Equals("usertoken")) {
                    toAnnotateService.UserToken = value;
                    continue;
                }
                if (key.Equals("queryString")) {
                    toAnnotateService.ReactiveQueryString = value;
                    continue;
                }
                if (key.Equals("feedId")) {
                    toAnnotateService.FeedID = Int64.Parse(value);
                    continue;
                }
                if (key.Equals("timeTillUnread")) {
                    toAnnotateService.ReadRememberTimeMins = Int32.Parse(value);
                    continue;
                }
                if (key.Equals("autoSuspend")) {
                    // Case is ignored and only "false" counts as false: "False" gives false, while
                    // "no" or an empty value gives true. The next two keys work the same way.
                    toAnnotateService.setAutoSuspendInSleepMode(!value.ToUpper().Equals("false".ToUpper()));
                    continue;
                }
                if (key.Equals("removable")) {
                    toAnnotateService.setRemovable(!value.ToUpper().Equals("false".ToUpper()));
                    continue;
                }
                if (key.Equals("scopLabeling")) {
                    toAnnotateService.setAbsoluteScopeLabeling(!value.ToUpper().Equals("false".ToUpper()));
                    continue;
                }
                if (key.Equals("<snip>")) {
                    toAnnotateService.ScopeIndex = defScope;
                    // Reached only for a line such as "<snip>=x"; that line was counted, so one is
                    // subtracted to keep the caller's +1 landing just past it.
                    return lineCount - 1;
                }
                if (key.Equals("scopes")) {
                    // Entries are separated by ';', and each is split on ':' into a signed-byte
                    // index and a label. An entry that does not give exactly two parts is logged
                    // and left out, so "1:Work;x;2:Home" yields two scopes.
                    String[] scopeStrings = Utilities.split(value, ";");
                    ArrayList scopes = ArrayList.Synchronized(new ArrayList(10));
                    for (int j = 0; j < scopeStrings.Length; j++) {
                        String[] scopeElements = Utilities.split(scopeStrings[j], ":");
                        if (scopeElements.Length != 2) {
                            ppc.log(ILogger_Fields.DEBUG, "[ServiceAnnotator] illegal scope-string: " + scopeStrings[j]);
                            continue;
                        }
                        scopes.Add(new Service.Scope(sbyte.Parse(scopeElements[0]), scopeElements[1]));
                    }
                    Service.Scope[] s = new Service.Scope[scopes.Count];
                    for (int j = 0; j < s.Length; j++) {
                        s[j] = (Service.Scope)scopes[j];
                    }
                    toAnnotateService.setScopes(s);
                    continue;
                }
                if (key.Equals("defScope")) {
                    defScope = Int32.Parse(value);
                    continue;
                }
                if (key.Equals("serviceID")) {
                    long serviceID = Int64.Parse(value);
                    // A mismatching ID is only logged; parsing goes on into the same service.
                    if (serviceID != toAnnotateService.getID()) {
                        ppc.log(ILogger_Fields.ERROR, "[ServiceAnnotator] serviceID in response does not match requested ID " + value + "/" + toAnnotateService.getID());
                        continue;
                    }
                    continue; //do nothing
                }
            }
            toAnnotateService.ScopeIndex = defScope;
            // With no separator at the end, one is subtracted so the caller's +1 does not
            // overshoot: with serviceID=5 and name=A left it returns 1, and the caller advances 2,
            // to the end. With no well-formed lines it returns -1.
            return lineCount - 1; // do not count last line
        }

        public virtual void shutDown() {
            // Only sets the flag: queued jobs still run their requests, and pendings is not
            // cleared.
            killed = true;
        }

        public virtual bool isScheduled(long parentServiceID) {
            // True while a single-service agent is registered for the ID, including while it waits
            // for a retry. Services sent through addServicesToAnnotate never appear here.
            return pendings.ContainsKey(parentServiceID);
        }

        /// <summary>
        /// Lädt die Services in einem Bulk herrunter.
        /// </summary>
        private class BulkAnnotationAgent : IThreadRunnable {
            private void InitBlock(ServiceAnnotator enclosingInstance) {
                this.enclosingInstance = enclosingInstance;
            }
            private ServiceAnnotator enclosingInstance;
            public ServiceAnnotator Enclosing_Instance {
                get {
                    return enclosingInstance;
                }
            }

            private ArrayList services;
            private ArrayList targetIDs;
            /// <summary>
            /// Counts failed requests; the same agent object is rescheduled, so the count carries
            /// across retries.
            /// </summary>
            private int trials;

            /// <param name="newTransactionIDs">n-tes element in den Liste referenziert den n-ten Ziel-Transaction,<br/>n-tes Element in der Liste der Services</param>
            public BulkAnnotationAgent(ServiceAnnotator enclosingInstance, ArrayList newServicesList, ArrayList newTransactionIDs) {
                InitBlock(enclosingInstance);
                services = newServicesList;
                targetIDs = newTransactionIDs;
            }

            public virtual void Run() {
                // These checks run on every attempt: an empty bulk or lists of different lengths
                // end the job with no request.
                if (services.Count <= 0) {
                    return;
                }
                if (services.Count != targetIDs.Count) {
                    Enclosing_Instance.ppc.log(ILogger_Fields.ERROR, "(ServiceAnnotator) Invalid bulk request: Array-sizes do not match!");
                    return;
                }
                if (trials > BULK_MAX_TRIALS) {
                    Enclosing_Instance.ppc.log(ILogger_Fields.DEBUG, "BULK-AnnotationAgent: Max amount of retrials reached. Aborting!");
                    return;
                }
                // Sleeps in 2-second steps until init has supplied the requestor, holding the
                // thread that runs this job.
                while (Enclosing_Instance.httpRequestor == null) {
                    System.Threading.Thread.Sleep(2000);
                }
                String urlString = StringProvider.instance().getURL(IStringProvider_Fields.URL_SERVER_META_DATA);
                
                String[] response = null;
                // The IDs are joined by '|', which is sent percent-encoded, so services 12 and 34
                // give "?id=12%7C34". The device string, when set, is appended as is.
                System.Text.StringBuilder sb = new System.Text.StringBuilder("id=");
                sb.Append(((Service)services[0]).getID());
                for (int i = 1; i < services.Count; i++) {
                    sb.Append("|");
                    sb.Append(((Service)services[i]).getID());
                }
                try {
                    urlString += "?";
                    urlString += Utilities.replaceAll(sb.ToString(), "|", "%7C");
                    String deviceString = ((PushPluginController)PushPluginController.instance()).DeviceString;
                    if (deviceString != null) {
                        urlString += "&";
                        urlString += "device=";
                        urlString += deviceString;
                    }
                    response = Enclosing_Instance.httpRequestor.httpRequestGET(urlString);
                    // A null result is turned into an IOException so it takes the same retry path
                    // as a thrown one.
                    if (response == null) {
                        throw new IOException("HTTP Request Error !");
                    }
                } catch (IOException e) {
                    Enclosing_Instance.ppc.log(ILogger_Fields.DEBUG, "IOException during loading of BULK meta-data " + e.Message + "! Rescheduling ...");
                    trials++;
                    Enclosing_Instance.annotationThread.executeLater(this, TIME_BEFORE_RETRIAL_MS);
                    return;
                }
                // Each pass reads the entry's serviceID, annotates the matching requested service
                // and moves parserStep past that entry.
                int parserStep = 0;
                ArrayList successAnnotated = ArrayList.Synchronized(new ArrayList(10));
                while (parserStep < response.Length) {
                    //get Service-ID
                    long serviceID = Enclosing_Instance.getBulkEntrySubscriptionID(response, parserStep);
                    bool foundService = false;
                    for (int i = 0; i < services.Count; i++) {
                        Service toAnnotateService = (Service)services[i];
                        if (toAnnotateService.getID() == serviceID) {
                            // fill in info
                            int parsedLines = Enclosing_Instance.processServerResponse(response, parserStep, toAnnotateService);
                            // Fewer than two counted lines marks the entry invalid. The break
                            // leaves foundService false, so the unknown-service branch below skips
                            // the entry, after this service already took whatever values the parse
                            // applied.
                            if (parsedLines < 2) {
                                Enclosing_Instance.ppc.log(ILogger_Fields.ERROR, "[ServiceAnnotator] Got an invalid BULK-response for " +
                                    toAnnotateService.getID() + ". service ignored.");
                                break;
                            }
                            // The cast needs the ID list to hold boxed ints; the transaction ID is
                            // recorded only for accepted entries.
                            toAnnotateService.setLastTransactionID((int)targetIDs[i]);
                            parserStep += (parsedLines + 1);
                            successAnnotated.Add(toAnnotateService);
                            foundService = true;
                            break;
                        }
                    }
                    if (!foundService) {
                        Enclosing_Instance.ppc.log(ILogger_Fields.ERROR, "[ServiceAnnotator] Got a BULK-response for a an unknown service: " + serviceID + ". ignored.");
                        //skip response in repsonse-array
                        parserStep += Math.Max(Enclosing_Instance.processServerResponse(response, parserStep, new Service(-1234567890L, Enclosing_Instance.ppc)), 0) + 1;
                    }
                }
                // After shutDown, or when no entry was accepted, no completion is reported.
                if (Enclosing_Instance.killed || successAnnotated.Count <= 0) {
                    return;
                }
                // Every service but the last is reported with true; the last carries whether
                // single-service jobs are still pending.
                for (int i = 0; i < successAnnotated.Count - 1; i++) {
                    Enclosing_Instance.ppc.annotationComplete((Service)successAnnotated[i], true);
                }
                Enclosing_Instance.ppc.annotationComplete((Service)successAnnotated[successAnnotated.Count - 1], Enclosing_Instance.pendings.Count != 0);
            }
        }

        private class ServiceAnnotationAgent : IThreadRunnable {
            private void InitBlock(ServiceAnnotator enclosingInstance) {
                this.enclosingInstance = enclosingInstance;
            }
            private ServiceAnnotator enclosingInstance;
            public ServiceAnnotator Enclosing_Instance {
                get {
                    return enclosingInstance;
                }
            }

            private Service toAnnotateService;
            /// <summary>
            /// Public so addServiceToAnnotate can compare it with a repeated request.
            /// </summary>
            public int targetTransactionID;
            /// <summary>
            /// True from the start of Run until a failed request clears it; while true, retargeting
            /// is refused.
            /// </summary>
            private bool updateStarted;
            private int trials;

            public ServiceAnnotationAgent(ServiceAnnotator enclosingInstance, Service toAnnotate, int targetTransactionID) {
                InitBlock(enclosingInstance);
                this.toAnnotateService = toAnnotate;
                this.targetTransactionID = targetTransactionID;
            }

            /// <summary>
            /// Prügel zwischen verschiedenen GPS-TA - Verarbeitungen
            /// </summary>
            /// <param name="nuTargetTransactionID"></param>
            /// <returns>True, wenn der Versuch erfolgreich war</returns>
            public virtual bool tryToSetTargetTransactionID(int nuTargetTransactionID) {
                // Returns false once Run has begun, making the caller start a fresh agent; a job
                // waiting for a retry accepts a new target again.
                if (updateStarted) {
                    return false;
                }
                this.targetTransactionID = nuTargetTransactionID;
                return true;
            }

            public virtual void Run() {
                // Set first so no retarget slips in once this attempt is under way.
                updateStarted = true;
                // On giving up, the entry is removed so isScheduled turns false and a later
                // request starts a new agent; no completion is reported.
                if (trials > MAX_TRIALS) {
                    Enclosing_Instance.ppc.log(ILogger_Fields.DEBUG, "Max amount of retrials reached. Aborting " + toAnnotateService.ID + "!");
                    lock (Enclosing_Instance.pendings.SyncRoot) {
                        Enclosing_Instance.pendings.Remove(toAnnotateService.getID());
                    }
                    return;
                }
                while (Enclosing_Instance.httpRequestor == null) {
                    System.Threading.Thread.Sleep(2000);
                }
                String urlString = StringProvider.instance().getURL(IStringProvider_Fields.URL_SERVER_META_DATA);
                // append subscription id
                urlString += "?";
                urlString += "id" + "=" + toAnnotateService.getID();
                String deviceString = ((PushPluginController)PushPluginController.instance()).DeviceString;
                if (deviceString != null) {
                    urlString += "&";
                    urlString += "device=";
                    urlString += deviceString;
                }
                String[] response = null;
                try {
                    response = Enclosing_Instance.httpRequestor.httpRequestGET(urlString);
                    if (response == null) {
                        throw new IOException("HTTP Request Error !");
                    }
                } catch (IOException) {
                    Enclosing_Instance.ppc.log(ILogger_Fields.DEBUG, "IOException during loading of meta-data! Rescheduling ...");
                    // Cleared before rescheduling so a later addServiceToAnnotate call can
                    // retarget the waiting job.
                    updateStarted = false;
                    trials++;
                    Enclosing_Instance.annotationThread.executeLater(this, TIME_BEFORE_RETRIAL_MS);
                    return;
                }
                // The response is applied from index 0 up to the first "<snip>" or the end; the
                // returned count is not used.
                Enclosing_Instance.processServerResponse(response, 0, toAnnotateService);
                // Uses the target as it stands now, which tryToSetTargetTransactionID may have
                // changed before this run.
                toAnnotateService.setLastTransactionID(targetTransactionID);
                // After shutDown the transaction ID is still set, but the entry stays in pendings
                // and no completion is reported.
                if (Enclosing_Instance.killed) {
                    return;
                }
                lock (Enclosing_Instance.pendings.SyncRoot) {
                    Enclosing_Instance.pendings.Remove(toAnnotateService.getID());
                }
                // The count is read after this job's own removal, so the flag is false when no
                // other single-service job is pending.
                Enclosing_Instance.ppc.annotationComplete(toAnnotateService, Enclosing_Instance.pendings.Count != 0);
            }
        }
    }
}
