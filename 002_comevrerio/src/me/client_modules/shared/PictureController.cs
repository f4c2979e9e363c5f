/*
 * Keeps a URL-keyed cache of pictures and loads each one in the background from a bundled picture
 * pack, the web, or persistent storage, returning placeholder images until the real picture
 * arrives. Callers get a LoadedPicture at once from getPicture or getMapPicture, and loading
 * agents run later on the single loader thread, swapping the picture in and notifying its
 * listeners. Event and service notifications add or drop entries and reference counts, and delayed
 * agents first mark entries and later remove them. A periodic task writes changed pictures and a
 * URL/type index to storage, and the next init reads that index back. init or fakeInit must run
 * first, because both getters queue work on the loader thread that init creates.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using com.evrerio.me.shared.events;
using com.evrerio.me.client_modules.shared.gui;
using com.evrerio.trax.client;
using com.evrerio.trax.client.io;
using com.evrerio.trax.shared.io;
using com.evrerio.trax.shared.shape;
using com.evrerio.trax.shared.threadpool;

namespace com.evrerio.me.client_modules.shared {

    /// <summary>
    /// Acts as the event and service listener that drives picture lifetimes, as well as the picture
    /// source for the GUI; all agents it creates share its fields through their enclosing-instance
    /// reference.
    /// </summary>
    public class PictureController : IPictureController, IEventListener, IServiceListener {

        /// <summary>
        /// Storage key for the picture index: an int count, then per entry one type byte and an
        /// int-length URL string, written by storePictures and read by loadPictureListFromStorage.
        /// </summary>
        public const String STORAGE_KEY_PICTURE_LIST = "com.evrerio.me.client_modules.shared.PictureController.PictureList";

        /// <summary>
        /// Automatical storing of images and list periodicity
        /// </summary>
        private const int AUTOMATIC_STORAGE_PERIODICITY = 45000;

        /// <summary>
        /// Delays are in milliseconds; a LoadAgent's retry wait starts at this value and grows by
        /// the progression after each IOException, e.g. 4000, 8000, 12000.
        /// </summary>
        private const int WEB_RETRIAL_DELAY_INITIAL = 4000;
        private const int WEB_RETRIAL_DELAY_PROGRESSION = 4000;
        /// <summary>
        /// Wait before a load agent checks the network again when none is available; such a run
        /// does not use up a trial.
        /// </summary>
        private const int NO_CONNECTION_DELAY = 15000;

        /// <summary>
        /// attention, this is used for dynamic increasing of trials after "time-error" with webloading!
        /// 
        /// see  WEB_RETRIAL_DELAY_INITIAL and WEB_RETRIAL_DELAY_PROGRESSION
        /// </summary>
        private const int MAX_EVENT_TRIALS = 6;

        /// <summary>
        /// attention, this is used for dynamic increasing of trials after "time-error" with webloading!
        /// 
        /// see  WEB_RETRIAL_DELAY_INITIAL and WEB_RETRIAL_DELAY_PROGRESSION
        /// </summary>
        private const int MAX_SERVICE_TRIALS = 25;

        /// <summary>
        /// Capacity passed to SupportClass.SetCapacity for the map picture list each time a map
        /// picture is requested.
        /// </summary>
        private const int MAX_CASHED_MAP_PICTURES = 3;

        /// <summary>
        /// A removed event or service gets its picture marked after this delay, so that a fresh
        /// request in between can clear the mark again.
        /// </summary>
        private const int REMOVE_MARK_DELAY = 1500;

        /// <summary>
        /// Time between marking and the actual removal attempt; a picture that still has listeners
        /// is checked again after the same delay.
        /// </summary>
        private const int REMOVAL_DELAY = 600000;//10 min for production


        /// <summary>
        /// A map picture that still has listeners is reloaded this often, so the user position on
        /// it stays current.
        /// </summary>
        private const int STATIC_MAP_UPDATE_INTERVAL = 20000;

        /// <summary>
        /// prints out debug information
        /// REMINDER: MUST BE DISABLED IN PRODUCTION RELEASE!
        /// </summary>
        private const bool DEBUG_OUTPUT = false;

        /// <summary>
        /// Set only by fakeInit; web loads are skipped and map pictures get random marker positions
        /// plus a simulated delay.
        /// </summary>
        private bool inFakeMode;
        /// <summary>
        /// Read by every agent at the start of Run so that work already queued does nothing once
        /// shutdown has begun.
        /// </summary>
        private bool shuttingDown;

        /// <summary>
        /// Maps URL to LoadedPicture; the wrapper makes single calls synchronized, but
        /// check-then-insert sequences and enumerations lock SyncRoot.
        /// </summary>
        private Hashtable loadedPictures;
        private ArrayList loadedMapPictures;
        /// <summary>
        /// Null in fake mode, which is why loadFromWeb returns early there.
        /// </summary>
        private IHttpRequestor httpRequestor;

        private IPictureFactory pictureFactory;

        private IPackagePictureProvider packPicProvider;

        /// <summary>
        /// Thread to process the loading/storing queue
        /// </summary>
        private SingleCPUThread loaderThread;

        /// <summary>
        /// Placeholder shown while an ordinary picture loads; its identity is compared in
        /// storePictures and in the LoadingPicture setter.
        /// </summary>
        private Object loadingPicture;
        private Object loadingFailedPicture;
        private Object mapLoadingPicture;
        /// <summary>
        /// Placeholder for service logos; a logo that reaches its trial limit keeps this image
        /// instead of the failure image.
        /// </summary>
        private Object serviceIconLoadingPicture;
        private IStorageHandler storageHandler;

        private PushPluginController ppc;

        /// <summary>
        /// Only sets up the collections; init or fakeInit must follow, since loaderThread is null
        /// until init runs.
        /// </summary>
        public PictureController( PushPluginController ppc ) {
            this.ppc = ppc;
            this.loadedPictures = Hashtable.Synchronized( new Hashtable() );
            this.loadedMapPictures = ArrayList.Synchronized( new ArrayList( 10 ) );
        }


        /// <summary> <pre>
        /// determines if pic in memory and sufficiently recent
        ///   if yes returns it
        ///   if not:
        ///    determines if it is available somewhere on producerside
        ///      if yes schedules load thread
        ///        returnLoading-Pic
        ///      if no return unavailable
        /// </pre>
        /// <BOLD>called from GUI thread!</BOLD>
        /// </summary>
        public virtual ILoadedPicture getPicture( String url ) {
            // An unknown URL is registered and queued for loading at once, and the new entry
            // holding a placeholder is returned.
            if ( !loadedPictures.ContainsKey( url ) )
                return addPicture( url, LoadedPicture.PIC_TYPE_UNKNOWN, LoadedPicture.LOAD_TYPE_UNDETERMINED, true );

            LoadedPicture loadedPicture = ( LoadedPicture ) loadedPictures[ url ];
            // DateTime ticks are 100 ns units, so subtracting the Unix-epoch tick count and
            // dividing by 10000 yields milliseconds since 1970.
            loadedPicture.LastRequestDate = ( DateTime.Now.Ticks - 621355968000000000L ) / 10000;

            // A picture listed in the stored index is loaded from storage on first request; the
            // agent switches the type to FROM_STORAGE on success.
            if ( loadedPicture.LoadType == LoadedPicture.LOAD_TYPE_UNUSED_FROM_STORAGE ) {
                loaderThread.execute( new LoadAgent( this, loadedPicture ) );
            }
            else if ( loadedPicture.LoadType == LoadedPicture.LOAD_TYPE_UNDETERMINED_ON_DEMAND ) {
                // The type is switched before queueing, so later requests for this entry do not
                // queue another agent.
                loadedPicture.LoadType = LoadedPicture.LOAD_TYPE_UNDETERMINED;
                loaderThread.execute( new LoadAgent( this, loadedPicture ) );
            }

            // A new request cancels a pending removal, because RemovalAgent gives up on entries
            // that are not marked.
            if ( loadedPicture.MarkedForRemoval )
                loadedPicture.MarkedForRemoval = false;

            return loadedPicture;



        }


        /// <summary>
        /// <BOLD>called from GUI thread!</BOLD>
        /// </summary>
        public virtual ILoadedMapPicture getMapPicture( IPushEvent eventToShow, int pixelWidth, int pixelHeight, IPictureChangedListener listener ) {
            // Event coordinates are passed on only when the event's action shows it on a map,
            // either directly or inside an action list; otherwise the map shows the user marker
            // alone.
            com.evrerio.me.shared.events.Action onShowAction = eventToShow.OnExecuteAction;
            Coord eventPosAsCoord = null;
            if ( onShowAction.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_SHOW_ON_MAP ||
				( onShowAction.ActionType == com.evrerio.me.shared.constants.PBConstants.ACTION_LIST &&
					( ( ActionList ) onShowAction ).contains( com.evrerio.me.shared.constants.PBConstants.ACTION_SHOW_ON_MAP ) ) ) {
                eventPosAsCoord = eventToShow.MapPosition;
            }


            // Every call builds a new map picture and queues its own MapLoadAgent, so the caller
            // holds the only reference to it.
            LoadedMapPicture lmp = new LoadedMapPicture( this, eventPosAsCoord, mapLoadingPicture, pixelWidth, pixelHeight );
            if ( listener != null )
                lmp.addPictureChangedListener( listener );

            SupportClass.SetCapacity( loadedMapPictures, MAX_CASHED_MAP_PICTURES );
            loaderThread.execute( new MapLoadAgent( this, lmp ) );
            return lmp;

        }

        /// <summary>
        /// The lock makes the contains check and the insert one step, so two threads asking for the
        /// same URL end up with a single entry and at most one queued agent.
        /// </summary>
        private LoadedPicture addPicture( String url, sbyte pictureType, sbyte loadType, bool loadNow ) {
            lock ( loadedPictures.SyncRoot ) {

                if ( loadedPictures.ContainsKey( url ) )
                    return ( LoadedPicture ) loadedPictures[ url ];

                // Service logos start with the service-icon placeholder and every other type with
                // the general loading placeholder.
                LoadedPicture newLoaded = new LoadedPicture( this, url,
						( pictureType == LoadedPicture.PIC_TYPE_SERVICE_LOGO ) ? serviceIconLoadingPicture : loadingPicture );
                newLoaded.setPicType( pictureType );
                newLoaded.LoadType = loadType;

                loadedPictures[ url ] = newLoaded;

                // With loadNow false the entry waits for its first getPicture call, which queues
                // the load.
                if ( loadNow )
                    loaderThread.execute( new LoadAgent( this, newLoaded ) );

                return newLoaded;

            }
        }

        /// =========== Initializing, running in 2 modes: with simulated db or with real db "connection" ==== ///

        public virtual void fakeInit( IPackagePictureProvider picturePack ) {
            // The placeholders are taken from the pack before init, so init's EmptyPic fallbacks
            // only apply to those the pack leaves null.
            inFakeMode = true;
            loadingPicture = picturePack.LoadingPicture;
            loadingFailedPicture = picturePack.LoadingFailedPicture;
            mapLoadingPicture = picturePack.LoadingMapPicture;
            serviceIconLoadingPicture = picturePack.ServiceIconLoadingPicture;
            init( null, null, picturePack, null );
        }

        /// <summary>
        /// initializes a real PictureController with a connection to a persistent Store
        /// </summary>
        protected internal virtual void init( IPictureFactory picFac, IHttpRequestor httpRequestor, IPackagePictureProvider packPicProv, IStorageHandler storageHandler ) {
            // The loader thread is created and started before anything else, so the agents and the
            // periodic task scheduled below have a thread to run on.
            this.loaderThread = new SingleCPUThread();
            new SupportClass.ThreadClass( new System.Threading.ThreadStart( loaderThread.Run ) ).Start();

            this.pictureFactory = picFac;

            // Placeholders get a value in three steps: one already set (by fakeInit) is kept, a
            // missing one becomes the factory's empty picture, and a non-null pack picture then
            // replaces either.
            if ( loadingPicture == null )
                loadingPicture = picFac.EmptyPic;

            if ( serviceIconLoadingPicture == null )
                serviceIconLoadingPicture = picFac.EmptyPic;

            if ( mapLoadingPicture == null )
                mapLoadingPicture = picFac.EmptyPic;

            if ( loadingFailedPicture == null )
                loadingFailedPicture = picFac.EmptyPic;

            this.httpRequestor = httpRequestor;

            this.packPicProvider = packPicProv;
            if ( packPicProvider != null && packPicProvider.LoadingPicture != null )
                loadingPicture = packPicProvider.LoadingPicture;

            if ( packPicProvider != null && packPicProvider.LoadingFailedPicture != null )
                loadingFailedPicture = packPicProvider.LoadingFailedPicture;

            if ( packPicProvider != null && packPicProvider.LoadingMapPicture != null )
                mapLoadingPicture = packPicProvider.LoadingMapPicture;

            if ( packPicProvider != null && packPicProvider.ServiceIconLoadingPicture != null )
                serviceIconLoadingPicture = packPicProvider.ServiceIconLoadingPicture;

            this.storageHandler = storageHandler;
            // Restoring the index must come after storageHandler is assigned; restored entries are
            // only loaded later, when getPicture first asks for them.
            loadPictureListFromStorage();

            // Writes changed pictures and the index every 45 seconds on the loader thread.
            loaderThread.addPeriodicTask( new AnonymousClassRunnable( this ), AUTOMATIC_STORAGE_PERIODICITY );

        }

        /// <summary>
        /// Rebuilds cache entries from the stored index without loading any image data, so startup
        /// only reads the index.
        /// </summary>
        private void loadPictureListFromStorage() {
            if ( storageHandler == null )
                return;

            sbyte[] picListRaw = storageHandler.read( STORAGE_KEY_PICTURE_LIST );
            // A missing index or one of two bytes or fewer is treated as empty.
            if ( picListRaw == null || picListRaw.Length <= 2 )
                return;

            MemoryStream bais = new MemoryStream( SupportClass.ToByteArray( picListRaw ) );
            BinaryReader dis = new BinaryReader( bais );
            sbyte[] picType = new sbyte[ 0 ];
            String[] urls = new String[ 0 ];

            try {
                // The count read first sizes both arrays; a short read ends in an IOException,
                // which logs and abandons the whole restore.
                int length = Util.readInt( dis );
                urls = new String[ length ];
                picType = new sbyte[ length ];
                for ( int i = 0; i < urls.Length; i++ ) {
                    picType[ i ] = Util.readByte( dis );
                    urls[ i ] = Util.readIntLenString( dis );

                }


                dis.Close();
            }
            catch ( System.IO.IOException e ) {
                ppc.log( ILogger_Fields.ERROR, "[PictureController] reading picList failed with IOException: " + e.Message );
                SupportClass.WriteStackTrace( e, Console.Error );
                return;
            }


            // Each URL is handled under the map lock so it cannot race with addPicture or
            // handleNewEvent for the same URL.
            for ( int i = 0; i < urls.Length; i++ ) {
                sbyte type = picType[ i ];

                String url = urls[ i ];

                lock ( loadedPictures.SyncRoot ) {
                    LoadedPicture lPic = ( LoadedPicture ) loadedPictures[ url ];
                    // A URL not yet known becomes a placeholder entry of type UNUSED_FROM_STORAGE,
                    // which getPicture loads from storage on first use.
                    if ( lPic == null ) {
                        lPic = new LoadedPicture( this, url, loadingPicture );
                        loadedPictures[ url ] = lPic;
                        lPic.setPicType( type );
                        if ( type == LoadedPicture.PIC_TYPE_SERVICE_LOGO ) {
                            lPic.Picture = serviceIconLoadingPicture;
                        }
                        lPic.LoadType = LoadedPicture.LOAD_TYPE_UNUSED_FROM_STORAGE;

                    }
                    else if ( lPic.LoadType == LoadedPicture.LOAD_TYPE_FROM_WEB ||
							lPic.LoadType == LoadedPicture.LOAD_TYPE_FROM_PACKAGE ) {
                        storageHandler.store( url, null );
                    }
                    else {
                        // Any other existing entry adopts the stored type and is flagged
                        // FROM_STORAGE without being reloaded.
                        lPic.setPicType( type );
                        lPic.LoadType = LoadedPicture.LOAD_TYPE_FROM_STORAGE;
                    }
                }
            }
        }



        /// <summary>
        /// Periodic task that runs storePictures from the loader thread.
        /// </summary>
        private class AnonymousClassRunnable : IThreadRunnable {
            private PictureController enclosingInstance;
            public AnonymousClassRunnable( PictureController enclosingInstance ) {
                InitBlock( enclosingInstance );
            }
            private void InitBlock( PictureController enclosingInstance ) {
                this.enclosingInstance = enclosingInstance;
            }
            public PictureController Enclosing_Instance {
                get {
                    return enclosingInstance;
                }

            }
            public virtual void Run() {
                Enclosing_Instance.storePictures();
            }
        }

        /// <summary>
        /// Stops the removal and loading agents, does a last save (none in fake mode), then ends the
        /// loader thread.
        /// </summary>
        public virtual void prepareForShutDown() {
            // The flag is set first so that queued agents stop before the final save runs.
            ShuttingDown = true;

            storePictures();
            // The loader thread is stopped only after the final save, since storePictures runs on
            // the calling thread.
            loaderThread.die();
        }

        /// <summary>
        /// Locks this instance and then the map, so a periodic save and the shutdown save never
        /// overlap.
        /// </summary>
        private void storePictures() {
            lock ( this ) {
                if ( inFakeMode || storageHandler == null )
                    return;

                // The flag starts true and loadFromWeb sets it again, so a save happens only at
                // first and after new web loads.
                if ( !pictureListChangedSinceLastStoring )
                    return;

                lock ( loadedPictures.SyncRoot ) {
                    IEnumerator loaded = loadedPictures.Values.GetEnumerator();
                    ArrayList serviceLogos = ArrayList.Synchronized( new ArrayList( 10 ) );
                    ArrayList mapPics = ArrayList.Synchronized( new ArrayList( 10 ) );
                    ArrayList independendPics = ArrayList.Synchronized( new ArrayList( 10 ) );

                    //identify LoadTypes
                    while ( loaded.MoveNext() ) {
                        LoadedPicture realEntry = ( LoadedPicture ) loaded.Current;
                        // Entries of type TO_DELETE have their stored data erased; web-loaded
                        // event-detail pictures and logos become candidates for storing, and
                        // entries already in storage are carried over into the new index
                        // unchanged.
                        if ( realEntry.LoadType == LoadedPicture.LOAD_TYPE_TO_DELETE ) {
                            storageHandler.store( realEntry.Url, null );
                        }
                        else if ( realEntry.LoadType == LoadedPicture.LOAD_TYPE_FROM_WEB ) {
                            if ( realEntry.getPicType() == LoadedPicture.PIC_TYPE_EVENT_DETAIL_PICTURE )
                                mapPics.Add( realEntry );
                            else if ( realEntry.getPicType() == LoadedPicture.PIC_TYPE_SERVICE_LOGO )
                                serviceLogos.Add( realEntry );

                        }
                        else if ( realEntry.LoadType == LoadedPicture.LOAD_TYPE_FROM_STORAGE
								|| realEntry.LoadType == LoadedPicture.LOAD_TYPE_UNUSED_FROM_STORAGE ) // must still be on ro storage too (hopefully)
							independendPics.Add(realEntry);
                    }

                    //lets try to store the service logos:
                    ArrayList storedLogos = ArrayList.Synchronized( new ArrayList( 10 ) );
                    for ( int i = 0; i < serviceLogos.Count; i++ ) {
                        LoadedPicture lp = ( LoadedPicture ) serviceLogos[ i ];
                        // A logo is stored only once it has finished loading and holds a real
                        // image rather than one of the two placeholders.
                        if ( lp.hasFinishedLoading() && lp.picture() != loadingPicture && lp.picture() != serviceIconLoadingPicture ) {
                            sbyte[] compressed = pictureFactory.compressPicture( lp.picture() );
                            bool success = storageHandler.store( lp.Url, compressed );
                            // A logo counts as stored only if the store call succeeded and the
                            // compressed data exceed 250 bytes; any other result is logged and the
                            // logo is left out of the index.
                            if ( success && compressed != null && compressed.Length > 250 ) {
                                storedLogos.Add( lp );
                            }
                            else
                                ppc.log( ILogger_Fields.DEBUG, "[PictureController] storing of pic " + lp.Url + " failed!" );
                        }
                    }

                    // Web-loaded event-detail pictures pass the same checks and are added to the
                    // same storedLogos list, so they also enter the index.
                    for ( int i = 0; i < mapPics.Count; i++ ) {
                        LoadedPicture lp = ( LoadedPicture ) mapPics[ i ];
                        if ( lp.hasFinishedLoading() && lp.picture() != loadingPicture && lp.picture() != serviceIconLoadingPicture ) {
                            sbyte[] compressed = pictureFactory.compressPicture( lp.picture() );
                            bool success = storageHandler.store( lp.Url, compressed );
                            if ( success && compressed != null && compressed.Length > 250 )
                                storedLogos.Add( lp );
                        }
                    }

                    try {
                        MemoryStream baos = new MemoryStream();
                        BinaryWriter dos = new BinaryWriter( baos );
                        // The count written first must equal the entries written next, the stored
                        // ones followed by the already stored ones, to match the reader's layout.
                        Util.writeInt( dos, storedLogos.Count + independendPics.Count );
                        for ( int i = 0; i < storedLogos.Count; i++ ) {
                            LoadedPicture lp = ( LoadedPicture ) storedLogos[ i ];
                            // Each newly stored entry becomes FROM_STORAGE, so later saves treat
                            // it as already stored and do not compress it again.
                            lp.LoadType = LoadedPicture.LOAD_TYPE_FROM_STORAGE;
                            Util.writeByte( dos, lp.getPicType() );
                            Util.writeIntLenString( dos, lp.Url );
                        }

                        for ( int i = 0; i < independendPics.Count; i++ ) {
                            LoadedPicture lp = ( LoadedPicture ) independendPics[ i ];
                            Util.writeByte( dos, lp.getPicType() );
                            Util.writeIntLenString( dos, lp.Url );
                        }

                        dos.Flush();

                        sbyte[] storableIndex = SupportClass.ToSByteArray( baos.ToArray() );
                        storageHandler.store( STORAGE_KEY_PICTURE_LIST, storableIndex );
                        ppc.log( ILogger_Fields.INFO, "[PictureController] " + storedLogos.Count + " pictures and index with " +
							( storedLogos.Count + independendPics.Count ) + " entries successfully stored!" );
                    }
                    catch ( System.IO.IOException ) {
                        ppc.log( ILogger_Fields.DEBUG, "[PictureController] writing of picturelist failed!" );
                    }

                }

                // The flag is cleared even when the index write failed, so a retry waits for the
                // next web load.
                pictureListChangedSinceLastStoring = false;
            }
        }



        /// <summary>
        /// Layout 0 events have no picture and are ignored, as in handleNewEvent.
        /// </summary>
        public virtual void handleEventRemoved( IPushEvent removed, IService inChildService ) {
            if ( removed.Layout == 0 )
                return;

            LoadedPicture lpic = ( LoadedPicture ) loadedPictures[ removed.IconUrl ];
            if ( lpic == null ) {
                ppc.log( ILogger_Fields.ERROR, "[PictureController] Tried to remove unknown event image: " + removed.IconUrl + "! aborted." );
                return;
            }

            if ( lpic.getPicType() != LoadedPicture.PIC_TYPE_EVENT_DETAIL_PICTURE )
                return;

            // The reference count drops at once, while the removal itself runs later on the loader
            // thread after the mark delay and again after the removal delay.
            lpic.References = lpic.References - 1;
            loaderThread.executeLater( new RemoveMarkAgent( this, lpic ), REMOVE_MARK_DELAY );
            loaderThread.executeLater( new RemovalAgent( this, lpic ), REMOVAL_DELAY );
        }

        public virtual void handleNewEvent( IPushEvent newEvent, IService inChildService ) {
            if ( newEvent.Layout == 0 )
                return;

            // Events whose subscription maps to no known service are logged and ignored.
            IService eventsService = ppc.getServiceToId( newEvent.getSubscriptionId() );
            if ( eventsService == null ) {
                ppc.log( ILogger_Fields.DEBUG, "[PictureController] got an event for unknown service!" );
                return;
            }

            lock ( loadedPictures.SyncRoot ) {
                // An existing entry of unknown type becomes an event-detail picture and gains a
                // reference; a new one is registered on demand with a reference count of zero.
                LoadedPicture existing = ( LoadedPicture ) loadedPictures[ newEvent.IconUrl ];
                if ( existing != null ) {
                    if ( existing.getPicType() == LoadedPicture.PIC_TYPE_UNKNOWN )
                        existing.setPicType( LoadedPicture.PIC_TYPE_EVENT_DETAIL_PICTURE );
                    existing.References = existing.References + 1;
                    return;
                }
                addPicture( newEvent.IconUrl, LoadedPicture.PIC_TYPE_EVENT_DETAIL_PICTURE, LoadedPicture.LOAD_TYPE_UNDETERMINED_ON_DEMAND, false );
            }

        }

        /// <summary>
        /// A logo that is already cached is reused: it is retyped, gets any pending removal
        /// cancelled, has its request time refreshed and gains a reference.
        /// </summary>
        public virtual void handleNewService( IService nuService ) {
            lock ( loadedPictures.SyncRoot ) {
                LoadedPicture logoAlreadyHere = ( LoadedPicture ) loadedPictures[ nuService.IconUrl ];
                if ( logoAlreadyHere != null ) {
                    // While still loading, a picture that was not yet a logo switches to the
                    // service-icon placeholder; a finished picture keeps its image.
                    if ( logoAlreadyHere.getPicType() != LoadedPicture.PIC_TYPE_SERVICE_LOGO && !logoAlreadyHere.loadingFinished ) {
                        logoAlreadyHere.Picture = serviceIconLoadingPicture;
                    }
                    logoAlreadyHere.setPicType( LoadedPicture.PIC_TYPE_SERVICE_LOGO );
                    logoAlreadyHere.MarkedForRemoval = false;
                    logoAlreadyHere.lastRequestDate = ( DateTime.Now.Ticks - 621355968000000000L ) / 10000;

                    logoAlreadyHere.References = logoAlreadyHere.References + 1;
                    return;
                }
                // New logos are loaded at once instead of on demand, unlike event pictures.
                addPicture( nuService.IconUrl, LoadedPicture.PIC_TYPE_SERVICE_LOGO, LoadedPicture.LOAD_TYPE_UNDETERMINED, true );

            }
        }

        /// <summary>
        /// The removal is scheduled without touching the reference count, and RemovalAgent checks
        /// counts only for event-detail pictures.
        /// </summary>
        public virtual void handleServiceDeleted( IService removedService ) {
            LoadedPicture lpic = ( LoadedPicture ) loadedPictures[ removedService.IconUrl ];
            if ( lpic == null )
                return;

            loaderThread.executeLater( new RemoveMarkAgent( this, lpic ), REMOVE_MARK_DELAY );
            loaderThread.executeLater( new RemovalAgent( this, lpic ), REMOVAL_DELAY );
        }

        /// <summary>
        /// Left empty: a change arrives as a new event in the event container, not the event held
        /// here.
        /// </summary>
        public virtual void handleEventChanged( IPushEvent changedEvent, IService inChildService ) {
            // we do not need to react on a event change because its a new event in the pusheventcontainer not the event we already store
        }

        public virtual void handleServiceChanged( IService changedService ) {
            // we do not need to react on a service change because its a new service in the pushservicecontainer not the service we already store
        }

        /// <summary>
        /// Removals are handled before additions, so a picture kept by the new events has its
        /// reference count dropped and raised again instead of only dropped.
        /// </summary>
        public virtual void handleBulkEventChange( IService inChildService, IPushEvent[] removedEvents, IPushEvent[] newEvents ) {
            for ( int i = 0; i < removedEvents.Length; i++ ) {
                handleEventRemoved( removedEvents[ i ], inChildService );
            }
            for ( int i = 0; i < newEvents.Length; i++ ) {
                handleNewEvent( newEvents[ i ], inChildService );
            }
        }

        #region storage cleaning and removals
		/// <summary>
		/// Drops image data for event-detail and unknown-type pictures that no listener is
		/// watching, and clears the map picture list.
		/// </summary>
		public virtual void freeMemory() {
			lock ( loadedPictures.SyncRoot ) {
                IEnumerator eLoaded = loadedPictures.Values.GetEnumerator();
                while ( eLoaded.MoveNext() ) {
                    LoadedPicture loadedPicture = ( LoadedPicture ) eLoaded.Current;
                    // cleanUp resets the entry to UNDETERMINED_ON_DEMAND, so the next getPicture
                    // queues a fresh load through the pack and the web.
                    if ( loadedPicture.ListenersCount <= 0 )
                        if ( loadedPicture.pictureType == LoadedPicture.PIC_TYPE_EVENT_DETAIL_PICTURE || loadedPicture.pictureType == LoadedPicture.PIC_TYPE_UNKNOWN )
                            loadedPicture.cleanUp();
                }
                loadedMapPictures.Clear();
            }
        }



        


        /// <summary>
        /// Marks a picture as removable; the mark is what RemovalAgent checks for.
        /// </summary>
        private class RemoveMarkAgent : IThreadRunnable {
            private PictureController enclosingInstance;
            private LoadedPicture toMark;

            private void InitBlock( PictureController enclosingInstance ) {
                this.enclosingInstance = enclosingInstance;
            }
            public PictureController Enclosing_Instance {
                get {
                    return enclosingInstance;
                }
            }

            public RemoveMarkAgent( PictureController enclosingInstance, LoadedPicture toMark )
            {
				InitBlock(enclosingInstance);
                this.toMark = toMark;
            }

            public virtual void  Run()
            {
                toMark.MarkedForRemoval = true;
                // Setting the picture to its own value only triggers notifyListeners, so listeners
                // learn of the mark.
                toMark.Picture = toMark.picture();
            }
        }

		/// <summary>
		/// Runs on the loader thread after REMOVAL_DELAY and takes the entry out of the cache only
		/// if nothing revived or kept it in the meantime.
		/// </summary>
		private class RemovalAgent : IThreadRunnable {

			private PictureController enclosingInstance;
            private LoadedPicture toRemove;

			private void InitBlock( PictureController enclosingInstance )
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PictureController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}

			}

			public RemovalAgent( PictureController enclosingInstance, LoadedPicture toRemove )
			{
				InitBlock(enclosingInstance);
				this.toRemove = toRemove;
			}

			public virtual void Run()
			{
				if ( Enclosing_Instance.shuttingDown )
					return;

				// A getPicture or handleNewService call after marking clears the mark, which
				// cancels this removal.
				if ( !toRemove.MarkedForRemoval )
					return;

				// A picture still watched is checked again after the full delay, with the same
				// agent re-queued.
				if ( toRemove.ListenersCount > 0 ) {
					Enclosing_Instance.loaderThread.executeLater( this, REMOVAL_DELAY );
					return;
				}

                // An event-detail picture still referenced by other events is kept; no new check
                // is scheduled.
                if ( toRemove.getPicType() == LoadedPicture.PIC_TYPE_EVENT_DETAIL_PICTURE && toRemove.References > 0 )
                    return;

                // Listeners (if any were added since) get the loading placeholder before the entry
                // leaves the map.
                toRemove.Picture = Enclosing_Instance.loadingPicture;
                lock ( Enclosing_Instance.loadedPictures.SyncRoot ) {
                    Enclosing_Instance.loadedPictures.Remove( toRemove.Url );
                }

                // Stored data is erased only for entries that came from storage or were flagged
                // for deletion; web or package entries have no copy of their own.
                if ( toRemove.LoadType == LoadedPicture.LOAD_TYPE_FROM_STORAGE || toRemove.LoadType == LoadedPicture.LOAD_TYPE_UNUSED_FROM_STORAGE
						|| toRemove.LoadType == LoadedPicture.LOAD_TYPE_TO_DELETE ) {
                    if ( Enclosing_Instance.storageHandler != null )
                        Enclosing_Instance.storageHandler.store( toRemove.Url, null );
                }
            }
        }
        #endregion
        #region map loaders
        /// <summary>
        /// Loads a static map image showing the user's latest position and optionally the event,
        /// and keeps refreshing it while listeners remain.
        /// </summary>
        private class MapLoadAgent : IThreadRunnable {

            private PictureController enclosingInstance;
            private LoadedMapPicture toLoad;

            private int trials;

			private void InitBlock( PictureController enclosingInstance )
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PictureController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}

			}

			public MapLoadAgent( PictureController enclosingInstance, LoadedMapPicture toLoad )
			{
				InitBlock(enclosingInstance);
                this.toLoad = toLoad;
            }
  
			public virtual void Run()
			{
				if ( Enclosing_Instance.shuttingDown ) {
					return;
				}

				// trials grows only on IOException, so up to seven attempts are made before the
				// agent gives up with a log message.
				if ( trials > MAX_EVENT_TRIALS ) {
					Enclosing_Instance.ppc.log( ILogger_Fields.INFO, "[PictureController] too many trials, aborted: " + toLoad.Url );
					return;
				}

                if ( Enclosing_Instance.inFakeMode ) {
                    // Fake mode places both markers at random pixels inside the map size, seeded
                    // from the current millisecond time.
                    Random rnd = new Random( ( int ) ( ( DateTime.Now.Ticks - 621355968000000000L ) / 10000 ) );
                    toLoad.setEventPosition( rnd.Next( toLoad.Width ), rnd.Next( toLoad.Height ) );
                    toLoad.setUserPosition( rnd.Next( toLoad.Width ), rnd.Next( toLoad.Height ) );
                    System.Threading.Thread.Sleep( com.evrerio.me.client_modules.push_core_simulator.PushCoreSimulator.instance().PictureLoadingTimeMillis );
                    toLoad.Picture = Enclosing_Instance.mapLoadingPicture;
                }
                else {
                    Coord userPosition = Enclosing_Instance.ppc.LatestPosition;
                    Coord eventCoord = toLoad.EventCoord;
                    // Marker pixel positions are set to -100, outside the image, because positions
                    // are not computed from coordinates here; the markers come drawn on the
                    // fetched map.
                    toLoad.setEventPosition( -100, -100 );
                    toLoad.setUserPosition( -100, -100 );

                    // The request lists the user marker first and then the event marker, separated
                    // by "|"; e.g. a 240x320 picture adds "&size=240x320".
                    StringBuilder urlFetcher = new StringBuilder( StringProvider.instance().getURL( IStringProvider_Fields.URL_STATIC_MAP_SOURCE ) );
                    urlFetcher.Append( "markers=" + SupportClass.DoubleToString( userPosition.Lat ) + "," + SupportClass.DoubleToString( userPosition.Lon ) + ",green" );
                    if ( eventCoord != null )
                        urlFetcher.Append( "|" + SupportClass.DoubleToString( eventCoord.Lat ) + "," + SupportClass.DoubleToString( eventCoord.Lon ) + ",red" );

                    urlFetcher.Append( "&size=" + toLoad.Width + "x" + toLoad.Height );

                    urlFetcher.Append( "&format=png8" );
                    urlFetcher.Append( "&maptype=mobile&key=YOUR_MAPS_API_KEY" );
                    try {
                        // A successful fetch sets LoadingFinished before Picture, so listeners
                        // notified by the Picture setter already see the picture as finished.
                        sbyte[] imgData = Enclosing_Instance.httpRequestor.httpRequestRaw( urlFetcher.ToString() );

                        Object loadedPicture = Enclosing_Instance.pictureFactory.loadPicture( imgData );
                        toLoad.LoadingFinished = true;
                        toLoad.Picture = loadedPicture;
                    }
                    catch ( System.IO.IOException e ) {
                        // Each failure retries after the fixed initial delay, without the growing
                        // wait used by LoadAgent.
                        trials++;
                        SupportClass.WriteStackTrace( e, Console.Error );
                        Enclosing_Instance.loaderThread.executeLater( this, WEB_RETRIAL_DELAY_INITIAL );
                        return;
                    }
                }


                // After every run that does not return early, a picture with listeners is reloaded
                // after 20 seconds; one without listeners gets no further refresh.
                if ( toLoad.ListenersCount > 0 ) {
                    Enclosing_Instance.loaderThread.executeLater( this, STATIC_MAP_UPDATE_INTERVAL );
                }

			}
		}
        #endregion

        #region individual image loader class

		/// <summary>
		/// Loads one cached picture and re-queues itself on failure; trials counts runs and
		/// waitTime sets the delay before the next try after an IOException.
		/// </summary>
		private class LoadAgent : IThreadRunnable {

			private PictureController enclosingInstance;
            private LoadedPicture toLoad;

			private int trials;
            /// <summary>
            /// Grows by WEB_RETRIAL_DELAY_PROGRESSION after each IOException, e.g. 4000, then 8000,
            /// then 12000 ms.
            /// </summary>
            private int waitTime = WEB_RETRIAL_DELAY_INITIAL;

			private void InitBlock( PictureController enclosingInstance )
			{
				this.enclosingInstance = enclosingInstance;
			}
			public PictureController Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}

			}

			public LoadAgent( PictureController enclosingInstance, LoadedPicture toLoad )
			{
				InitBlock(enclosingInstance);
                this.toLoad = toLoad;
			}

			/// <summary>
			/// Returns true only when the pack has a picture for this URL; the type becomes
			/// FROM_PACKAGE, so storePictures never writes it out.
			/// </summary>
			private bool loadFromPicturePack() {
				if ( Enclosing_Instance.packPicProvider != null ) {
					Object loadedPicture = Enclosing_Instance.packPicProvider.getPicture( toLoad.Url );
					if ( loadedPicture != null ) {
                        if ( Enclosing_Instance.inFakeMode )
                            System.Threading.Thread.Sleep( com.evrerio.me.client_modules.push_core_simulator.PushCoreSimulator.instance().PictureLoadingTimeMillis );

						toLoad.LoadingFinished = true;
						toLoad.LoadType = LoadedPicture.LOAD_TYPE_FROM_PACKAGE;
						toLoad.Picture = loadedPicture;
						return true;
					}
				}
				return false;
			}

			/// <summary>
			/// Returns false in fake mode or when the data can't be decoded; an IOException from
			/// the request passes up to Run, which reschedules.
			/// </summary>
			private bool loadFromWeb() {
				if ( Enclosing_Instance.inFakeMode )
					return false;

				sbyte[] imgData = Enclosing_Instance.httpRequestor.httpRequestRaw( toLoad.Url );

				Object loadedPicture = Enclosing_Instance.pictureFactory.loadPicture( imgData );
				if ( loadedPicture == null )
					return false;

				toLoad.LoadType = LoadedPicture.LOAD_TYPE_FROM_WEB;
				toLoad.LoadingFinished = true;
				toLoad.Picture = loadedPicture;
                toLoad.OriginalByteData = imgData;
				// Marks the index as changed, so the next periodic save stores this picture.
				Enclosing_Instance.pictureListChangedSinceLastStoring = true;
				return true;
			}

			private bool canDecodeType( String url ) {
				if ( url == null )
					return false;

				int idxLastDot = url.LastIndexOf( '.' );
				// A trailing "/" is cut off, so "a.PNG/" is checked as ".png" and decided by the
				// factory's PNG support.
				if ( idxLastDot < 0 )// no file extension specified, we assume server knows best!
					return true;

				String suffix = url.Substring( idxLastDot ).ToLower();

                //sometimes a web-generated suffix such as ".png/" is added eventhough this is simply an address and not a png.
                if ( suffix.EndsWith( "/" ) )
                    suffix = suffix.Substring( 0, suffix.Length - 1 );

				if ( suffix.ToUpper().Equals( ".jpg".ToUpper() ) ) {
					return Enclosing_Instance.pictureFactory.canDecodeImageType( IPictureFactory_Fields.IMAGE_TYPE_JPG );
				}
				else if ( suffix.ToUpper().Equals( ".png".ToUpper() ) ) {
					return Enclosing_Instance.pictureFactory.canDecodeImageType( IPictureFactory_Fields.IMAGE_TYPE_PNG );
				}
				else if ( suffix.ToUpper().Equals( ".gif".ToUpper() ) ) {
					return Enclosing_Instance.pictureFactory.canDecodeImageType( IPictureFactory_Fields.IMAGE_TYPE_GIF );
				}
				return true;// unknown suffix, we assume server knows best!
			}

			/// <summary>
			/// Reads the picture stored under its URL; an empty or missing entry is erased and
			/// reported as failure.
			/// </summary>
			private bool loadFromStorage() {
				sbyte[] imgData = Enclosing_Instance.storageHandler.read( toLoad.Url );

				if ( imgData == null || imgData.Length <= 0 ) {
					Enclosing_Instance.ppc.log( ILogger_Fields.INFO, "[PictureController] loading from storage failed " + toLoad.Url );
					Enclosing_Instance.storageHandler.store( toLoad.Url, null );
					return false;
				}

				Object loadedPicture = Enclosing_Instance.pictureFactory.loadPicture( imgData );

				toLoad.LoadType = LoadedPicture.LOAD_TYPE_FROM_STORAGE;
				toLoad.LoadingFinished = true;
				toLoad.Picture = loadedPicture;
				toLoad.OriginalByteData = imgData;
				return true;
			}

			/// <summary>
			/// Loads the picture according to its LoadType, reschedules itself on failure and gives
			/// up past the trial limit.
			/// </summary>
			public virtual void Run()
			{
				if ( Enclosing_Instance.shuttingDown ) {
					return;
				}

				// Without a URL, a picture factory or a plugin controller the agent ends without
				// rescheduling, so the entry keeps its placeholder.
				if ( toLoad.Url == null || toLoad.Url.Equals( "" ) || Enclosing_Instance.pictureFactory == null || Enclosing_Instance.ppc == null )
					return;

				// trials counts every run; a run that only finds no network undoes its count, and
				// a decode failure adds 4 more.
				trials++;

                // Event pictures get 6 counted runs and logos 25; e.g. an event picture whose data
                // fail to decode runs with trials 1 (then 5) and 6 (then 10), and the third run at
                // 11 is over the limit.
                if ( ( toLoad.getPicType() == LoadedPicture.PIC_TYPE_SERVICE_LOGO && trials > MAX_SERVICE_TRIALS ) ||
						( toLoad.getPicType() != LoadedPicture.PIC_TYPE_SERVICE_LOGO && trials > MAX_EVENT_TRIALS ) ) {
					Enclosing_Instance.ppc.log( ILogger_Fields.INFO, "[PictureController]" + toLoad.Url + ", type: " + toLoad.LoadType + " MAX TRIALS REACHED, aborted." );
					toLoad.LoadingFinished = false;
					toLoad.LoadType = LoadedPicture.LOAD_TYPE_FAILED;
					toLoad.Picture = ( toLoad.getPicType() == LoadedPicture.PIC_TYPE_SERVICE_LOGO ) ? Enclosing_Instance.serviceIconLoadingPicture : Enclosing_Instance.loadingFailedPicture;
					return;
				}

				// A picture already marked failed is retried from the web only, after the same
				// format and network checks.
				if ( toLoad.LoadType == LoadedPicture.LOAD_TYPE_FAILED ) {
					try {
						if ( !canDecodeType( toLoad.Url ) ) {
							// Pushes trials beyond both limits, so the run 50 ms later takes the
							// max-trials path and sets the failure picture.
							this.trials = Int32.MaxValue - 10; //effectively cease retrying
							Enclosing_Instance.loaderThread.executeLater( this, 50 );
							return;
						}


						if ( !( ( PushPluginController ) PushPluginController.instance() ).NetworkAvailable ) {
							// A run spent waiting for the network is not counted against the trial
							// limit; the web load waits for the scheduled retry.
							trials--;
							Enclosing_Instance.ppc.log( ILogger_Fields.INFO, "[PictureController] no connection available. Waiting..." );
                            Enclosing_Instance.loaderThread.executeLater( this, NO_CONNECTION_DELAY );
							return;
						}

						// Data that arrive but can't be decoded cost four extra trials, so such
						// pictures give up sooner than ones that fail on I/O.
						if ( !this.loadFromWeb() ) {
							Enclosing_Instance.ppc.log( ILogger_Fields.DEBUG, "[PictureController] [failpath] couldn't decode loaded image: " + toLoad.Url );
							trials += 4;
							Enclosing_Instance.loaderThread.executeLater( this, waitTime );

						}
					}
					catch ( System.IO.IOException ) {
						Enclosing_Instance.ppc.log( ILogger_Fields.INFO, "[PictureController] loading of url \"" + toLoad.Url + "\" failed. Rescheduling!" );
						// The retry uses the current wait, and only then is the wait raised for
						// the next failure.
						Enclosing_Instance.loaderThread.executeLater( this, waitTime );
						waitTime += WEB_RETRIAL_DELAY_PROGRESSION;
					}
				}

				else if ( toLoad.LoadType == LoadedPicture.LOAD_TYPE_UNDETERMINED ||
						toLoad.LoadType == LoadedPicture.LOAD_TYPE_UNDETERMINED_ON_DEMAND ) { // picture must be loaded somewhere!

					// first try to load form fallback package (if we have one)
					bool loaded = loadFromPicturePack();
					// A pack hit ends the work; otherwise a URL whose suffix the factory can't
					// decode is made to fail on the next run.
					if ( loaded )
						return;

					//no previously recognized failure == all format supported
					if ( !canDecodeType( toLoad.Url ) ) {
						this.trials = Int32.MaxValue - 10; //effectively ceases retrying
						Enclosing_Instance.loaderThread.executeLater( this, 50 );
						return;
					}

					try {
						// With no network the run does not count and the same agent checks again
						// after NO_CONNECTION_DELAY.
						if ( !( ( PushPluginController ) PushPluginController.instance() ).NetworkAvailable ) {
							trials--;
							Enclosing_Instance.ppc.log( ILogger_Fields.INFO, "[PictureController] no connection available, waiting..." );
                            Enclosing_Instance.loaderThread.executeLater( this, NO_CONNECTION_DELAY );
							return;
						}

						if ( !loadFromWeb() ) {
							Enclosing_Instance.ppc.log( ILogger_Fields.INFO, "[PictureController] couldn't decode loaded image: " + toLoad.Url );
							trials += 4;
							Enclosing_Instance.loaderThread.executeLater( this, waitTime );

						}
					}
					catch ( System.IO.IOException ) {
						Enclosing_Instance.ppc.log( ILogger_Fields.INFO, "[PictureController] loading of url \"" + toLoad.Url + "\" failed. Rescheduling!" );
						Enclosing_Instance.loaderThread.executeLater( this, waitTime );
                        waitTime += WEB_RETRIAL_DELAY_PROGRESSION;
					}
				}
				else if ( toLoad.LoadType == LoadedPicture.LOAD_TYPE_UNUSED_FROM_STORAGE ) {

					// Entries restored from the index are read from storage here; on success the
					// type becomes FROM_STORAGE.
					bool success = loadFromStorage();

					if ( !success ) {
						Enclosing_Instance.ppc.log( ILogger_Fields.DEBUG, "[PictureController] loading of url \"" + toLoad.Url + "\" from storage failed. Rescheduling!" );
						// When storage fails, the entry falls back to the pack/web path 500 ms
						// later, and the failed run still counts as a trial.
						toLoad.LoadType = LoadedPicture.LOAD_TYPE_UNDETERMINED;
						Enclosing_Instance.loaderThread.executeLater( this, 500 );
					}
				}
			}
		}
        #endregion

        #region IPictureController impl

        /// <summary>
        /// Swapping the loading placeholder also updates every entry still showing the old one,
        /// notifying its listeners; the field is replaced last because the loop compares against
        /// the old value.
        /// </summary>
        public virtual Object LoadingPicture {
            get { return loadingPicture; }
            set {
                lock ( loadedPictures.SyncRoot ) {
                    IEnumerator loadedPics = loadedPictures.Values.GetEnumerator();
                    while ( loadedPics.MoveNext() ) {
                        LoadedPicture lp = ( LoadedPicture ) loadedPics.Current;
                        if ( lp.picture_Renamed_Field == loadingPicture )
                            lp.Picture = value;
                    }
                }
                this.loadingPicture = value;
            }
        }

        public virtual Object LoadingFailedPicture {
            get { return loadingFailedPicture; }
            set { this.loadingFailedPicture = value; }
        }

        /// <summary>
        /// Shares its field with ServiceIconLoadingPicture, so either setter changes the
        /// placeholder used for service logos.
        /// </summary>
        public virtual Object ServiceLoadingFailedPicture {
            get { return serviceIconLoadingPicture; }
            set { this.serviceIconLoadingPicture = value; }
        }

        public virtual Object LoadingMapPicture {
            set { this.mapLoadingPicture = value; }
        }

        public virtual Object ServiceIconLoadingPicture {
            set { this.serviceIconLoadingPicture = value; }
        }

        /// <summary>
        /// Set by prepareForShutDown; agents read the field directly.
        /// </summary>
        protected internal virtual bool ShuttingDown {
            set { this.shuttingDown = value; }
        }


        #endregion

        #region LoadedPicture
        /// <summary>
        /// Starts true so that the first periodic save writes the index even before any web load.
        /// </summary>
        private bool pictureListChangedSinceLastStoring = true;

        /// <summary>
        /// One cached picture: its URL, current image, how it was loaded, its type, a reference
        /// count and the listeners told when the image changes.
        /// </summary>
        public class LoadedPicture : ILoadedPicture{
            public const sbyte PIC_TYPE_UNKNOWN = 0;
            public const sbyte PIC_TYPE_SERVICE_LOGO = 2;
            public const sbyte PIC_TYPE_EVENT_DETAIL_PICTURE = 3;
            public const sbyte PIC_TYPE_STATIC_MAP_PICTURE = 4;

            /// <summary>
            /// LoadType values are written as a raw byte in logs only, while pictureType is what
            /// the stored index keeps.
            /// </summary>
            public const sbyte LOAD_TYPE_FROM_STORAGE = 0;
            public const sbyte LOAD_TYPE_UNUSED_FROM_STORAGE = 1;
            public const sbyte LOAD_TYPE_UNDETERMINED = 2;
            public const sbyte LOAD_TYPE_UNDETERMINED_ON_DEMAND = 3;
            public const sbyte LOAD_TYPE_FROM_WEB = 4;
            public const sbyte LOAD_TYPE_FROM_PACKAGE = 5;
            public const sbyte LOAD_TYPE_FAILED = 6;
            public const sbyte LOAD_TYPE_TO_DELETE = 7;

            private PictureController enclosingInstance;
            public PictureController Enclosing_Instance {
                get {
                    return enclosingInstance;
                }

            }


            private sbyte[] originalByteData;
            /// <summary>
            /// Read directly by the LoadingPicture setter to compare against the placeholder
            /// without going through picture().
            /// </summary>
            public Object picture_Renamed_Field;
            private String url;
            private ArrayList listeners;
            /// <summary>
            /// [ms] last time on which the app requested this logo through the PictureController - independendly from storing thread!
            /// </summary>
            public long lastRequestDate;
            /// <summary>
            /// 0 is unknown, see the PIC_TYPE constants
            /// </summary>
            public sbyte pictureType = LoadedPicture.PIC_TYPE_UNKNOWN;
            private int references = 0;
            /// <summary>
            /// loadtype
            /// </summary>
            private sbyte loadType;

            private void InitBlock( PictureController enclosingInstance )
            {
				this.enclosingInstance = enclosingInstance;

                this.pictureType = LoadedPicture.PIC_TYPE_UNKNOWN;
                // A new entry defaults to FROM_WEB; the controller sets the real load type right
                // after construction.
                this.loadType = LoadedPicture.LOAD_TYPE_FROM_WEB;
            }

            public virtual String Url {
                get {
                    return url;
                }

            }

            /// <summary>
            /// Every assignment notifies all listeners, even when the value is the same, which
            /// RemoveMarkAgent relies on.
            /// </summary>
            protected internal virtual Object Picture {
                set {
                    this.picture_Renamed_Field = value;
                    notifyListeners();

                }
            }

            protected internal virtual sbyte LoadType {
                get { return loadType; }
                set { this.loadType = value; }
            }

            public bool loadingFinished;
            private bool markedForRemoval = false;


            protected internal virtual bool LoadingFinished {
                set {
                    this.loadingFinished = value;
                }
            }

            protected internal virtual bool MarkedForRemoval {
                get {
                    return markedForRemoval;
                }
                set {
                    this.markedForRemoval = value;
                }
            }

            /// <summary>
            /// Used by removal and freeMemory to keep pictures that the GUI still watches.
            /// </summary>
            protected internal virtual int ListenersCount {
                get {
                    return listeners.Count;
                }

            }

            public LoadedPicture( PictureController enclosingInstance, String url, Object picture ) {
                InitBlock( enclosingInstance );
                this.url = url;
                this.picture_Renamed_Field = picture;
                this.listeners = ArrayList.Synchronized( new ArrayList( 10 ) );
            }

            public virtual long LastRequestDate {
                get { return lastRequestDate; }
                set { this.lastRequestDate = value; }
            }
            public virtual int References {
                get { return references; }
                set { this.references = value; }
            }

            public virtual sbyte[] OriginalByteData {
                get { return originalByteData; }
                set { this.originalByteData = value; }
            }

            /// <summary>
            /// Listeners are called on whatever thread sets Picture, usually the loader thread.
            /// </summary>
            protected internal virtual void notifyListeners() {
                for ( int i = 0; i < listeners.Count; i++ ) {
                    ( ( IPictureChangedListener ) listeners[ i ] ).pictureChanged( this );
                }
            }

            public virtual Object picture() {
                return picture_Renamed_Field;
            }

            public virtual void addPictureChangedListener( IPictureChangedListener listener ) {
                if ( !listeners.Contains( listener ) )
                    listeners.Add( listener );
            }


            public virtual sbyte getPicType() {
                return pictureType;
            }

            protected internal virtual void setPicType( sbyte pictureType ) {
                this.pictureType = pictureType;
            }

            public virtual bool hasLoadingFailed() {
                return loadType == LoadedPicture.LOAD_TYPE_FAILED;
            }

            public virtual bool hasFinishedLoading() {
                return loadingFinished;
            }

            public virtual void removePictureChangedListener( IPictureChangedListener listener ) {
                listeners.Remove( listener );
            }

            /// <summary>
            /// Resets the entry to an on-demand state without notifying listeners, so the next
            /// getPicture triggers a full reload.
            /// </summary>
            public virtual void cleanUp() {
                this.loadingFinished = false;
                this.loadType = LOAD_TYPE_UNDETERMINED_ON_DEMAND;
                this.originalByteData = null;
                this.picture_Renamed_Field = null;
            }
        }
        #endregion

        /// <summary>
        /// Map picture for one event: it has no URL, is loaded only by MapLoadAgent and carries
        /// pixel positions for the user and event markers.
        /// </summary>
        public class LoadedMapPicture : LoadedPicture, ILoadedMapPicture {

            private PictureController enclosingInstance;

            private Coord eventCoord;
            private int[] size;
            private int[] eventPositionPixel;
            private int[] myPositionPixel;

            private void InitBlock( PictureController enclosingInstance )
            {
				this.enclosingInstance = enclosingInstance;
			}

            /// <summary>
            /// if no position can be determined null is returned
            /// </summary>
            public virtual Coord EventCoord {
                get { return eventCoord; }
            }

            protected internal virtual int Width {
                get { return size[ 0 ]; }
            }

            protected internal virtual int Height {
                get { return size[ 1 ]; }
            }

            public PictureController Enclosing_Instance {
                get {
                    return enclosingInstance;
                }

            }


            /// <summary>
            /// The base gets a null URL, so a LoadAgent would end at once for this entry;
            /// MapLoadAgent does the loading.
            /// </summary>
            public LoadedMapPicture( PictureController enclosingInstance, Coord eventCoord, Object picture, int width, int height ) : base( enclosingInstance, null, picture ) {
				InitBlock(enclosingInstance);
                this.eventCoord = eventCoord;
                setPicType( LoadedPicture.PIC_TYPE_STATIC_MAP_PICTURE );

                this.size = new int[ ] { width, height };
                // Both markers start at the centre; e.g. a 240x320 picture starts with {120, 160}.
                this.eventPositionPixel = new int[] { width / 2, height / 2 };
                this.myPositionPixel = new int[] { width / 2, height / 2 };
            }

            /// <summary>
            /// Returns the live array, so a caller holding it sees later changes made by
            /// MapLoadAgent.
            /// </summary>
            public virtual int[] getEventPosition() {
                return eventPositionPixel;
            }

            public virtual int[] getUserPosition() {
                return myPositionPixel;
            }

            protected internal virtual void setUserPosition( int pixelX, int pixelY ) {
                myPositionPixel[ 0 ] = pixelX;
                myPositionPixel[ 1 ] = pixelY;
            }

            protected internal virtual void setEventPosition( int pixelX, int pixelY ) {
                eventPositionPixel[ 0 ] = pixelX;
                eventPositionPixel[ 1 ] = pixelY;
            }
        }





    }
}
