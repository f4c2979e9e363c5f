/*
 * Keeps a long-lived framed link to a server. A Reader, run on the supplied executor, opens or
 * reopens the connection, reads frames that each begin with a type byte, and hands their payloads
 * to the listener. Senders write frames under lock(this), and connected, con and currentReader are
 * shared between caller threads and the reader thread under that same lock. keepAlive and ping,
 * when called repeatedly, choose between a plain ping, a pong and a ping-period update carrying
 * piggy-backed data. start must run first, because sendPDU silently drops frames until the reader
 * has connected.
 */
using System;
using System.IO;
using com.evrerio.trax.shared.threadpool;
using RallaToLog = com.evrerio.trax.shared.io.logging.TraXLog;

namespace com.evrerio.trax.shared.io.openConnection
{
	public class GenericOpenConnectionClient:PDUSender
	{
		/// <summary>
		/// Both constructors call this, so every frame goes through this one writer over buff, and
		/// buff is reset before each send.
		/// </summary>
		private void  InitBlock()
		{
			dout = new System.IO.BinaryWriter(buff);
		}

		virtual public ConnectionHook ConnectionHook
		{
			set
			{
				connectionHook = value;
			}
			
		}
		/// <summary>
		/// False once killed or when the connection status no longer reports the server alive;
		/// keepAlive then closes the connection.
		/// </summary>
		virtual public bool Alive
		{
			get
			{
				return !killed && connectionStatus.serverIsAlive();
			}
			
		}
		virtual public ReconnectionConfig ReconnectionConfig
		{
			get
			{
				return reconnectionConfig;
			}
			
		}
		virtual public IPiggyBackedPDUProvider PiggyBackedPDUProvider
		{
			set
			{
				piggyBackedPduProvider = value;
			}
			
		}
		/// <summary>
		/// A shared scratch buffer; sendPDU resets and reuses it only while holding the instance
		/// lock.
		/// </summary>
		private System.IO.MemoryStream buff = new System.IO.MemoryStream();
		private bool connected;
		private bool killed;
		private System.IO.BinaryWriter dout;
		private Connection con;
		/// <summary>
		/// -1 means no ping period has been announced since construction or since the last
		/// disconnect. ping treats this as a first ping, and because it differs from any real
		/// period it forces a period update.
		/// </summary>
		private int lastPingPeriod = - 1;
		/// <summary>
		/// The Reader whose loop is allowed to run; building a new Reader replaces it, so an older
		/// reader stops at its next check.
		/// </summary>
		private Reader currentReader;
		
		private ReconnectionStatus reconnectionStatus;
		private ConnectionStatus connectionStatus;
		private OpenConnectionMaintainer maintainer;
		private OpenConnectionListener listener;
		private ConnectionHook connectionHook;
		private ReconnectionConfig reconnectionConfig;
		private ThreadExecutor connectionExecutor;
		private IPiggyBackedPDUProvider piggyBackedPduProvider;

        public GenericOpenConnectionClient(OpenConnectionListener listener, OpenConnectionMaintainer maintainer, ReconnectionConfig config, ThreadExecutor reconnectionExecutor)
        {
            InitBlock();
            connectionExecutor = reconnectionExecutor;
            this.listener = listener;
            this.maintainer = maintainer;
            this.reconnectionConfig = config;
            if (config is AdaptivePingReconnectionConfig)
            {
                // In the adaptive case the constructor returns here, so lastPingPeriod stays -1
                // and the first ping after connecting sends a period update.
                connectionStatus = reconnectionStatus = new AdaptivePingReconnectionStatus(((AdaptivePingReconnectionConfig)config));
                return;
            }
            else
            {
                // Here lastPingPeriod takes the current period, so the first ping sends a period
                // update only if the period has changed or piggy-backed data is waiting.
                connectionStatus = reconnectionStatus = new ReconnectionStatus(config);
            }
            lastPingPeriod = connectionStatus.CurrentPingPeriod;
        }
		
		/// <summary>
		/// Single-connection mode: reconnectionStatus stays null, so Reconnector is false. The
		/// reader uses the given connection as is, and once it closes the reader ends without
		/// redialling.
		/// </summary>
		public GenericOpenConnectionClient(OpenConnectionListener maintainer, Connection onlyConnection, ConnectionConfig config, ThreadExecutor connectionExecutor)
		{
			InitBlock();
			this.connectionExecutor = connectionExecutor;
			this.listener = maintainer;
			con = onlyConnection;
			connectionStatus = new ConnectionStatus(config);
		}
		
		public virtual void  sendPDU(sbyte[] tps)
		{
			sendPDU(tps, 0, false);
			connectionStatus.messageSent();
		}
		
		/// <summary>
		/// Writes the type byte; only type 0 carries a payload. Other types, such as 8 for the
		/// initial ping or 2 for a plain ping, are just the type byte.
		/// </summary>
		public static void  writePDU(sbyte[] pdu, sbyte ping, System.IO.BinaryWriter dout)
		{
			dout.Write((byte) (ping));
			if (ping == 0)
			{
				Util.writeBytes(dout, pdu);
			}
		}
		
		private void  sendPDU(sbyte[] pdu, sbyte ping, bool inThreadOfReader)
		{
			lock (this)
			{
				try
				{
					// Frames sent while disconnected are dropped without an error.
					if (!isConnected())
					{
						return ;
					}
					// The frame is built in memory and written in one call, so a partial failure
					// never leaves half a frame in buff for the next send.
					PlatformDependentIO.reset(buff);
					writePDU(pdu, ping, dout);
					
					// new approach: allocate buffer, copy to buffer, write buffer
					// problem: streams of some platforms are broken and can only stream data of limited size...
					// .NETCF network stream throws IOException when written to > 64Kbyte
					sbyte[] buf = SupportClass.ToSByteArray(buff.ToArray());
					Stream os = con.OutputStream;
					os.Write(SupportClass.ToByteArray(buf), 0, buf.Length);
					os.Flush();


                    if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_FINEST))
                    {
                        RallaToLog.log(RallaToLog.LOG_LEVEL_FINEST, "[GenericOpenConnectionClient] PDU sent over network, type: " + ping);
                    }
                    if (ping == 0 && RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_FINEST))
                    {
                        RallaToLog.log(RallaToLog.LOG_LEVEL_FINEST, "[GenericOpenConnectionClient] NO_PING PDU sent over network, type: " + pdu[0]);
                    }
				}
				catch (System.Exception e)
				{
                    if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_WARNING))
                    {
                        RallaToLog.log(RallaToLog.LOG_LEVEL_WARNING, "[GenericOpenConnectionClient] Exception while sending PDU, closing connection.", e);
                    }
					// inThreadOfReader is passed on so that a failure on the reader thread does
					// not dispatch a second reader; the running reader reconnects by itself.
					closeConnection(inThreadOfReader);
				}
			}
		}
		
		public virtual void  start()
		{
			dispatchReader();
		}
		
		private void  dispatchReader()
		{
			// The same instance is passed twice, as enclosing instance and as outer; the Reader
			// constructor registers itself as currentReader before the executor runs it.
			connectionExecutor.execute(new Reader(this, this));
		}
		
		public virtual void  die()
		{
			// killed is set before closing, so setConnected does not dispatch a new reader and any
			// running reader leaves its loops.
			killed = true;
			closeConnection(false);
		}
		
		private void  closeConnection(bool inThreadOfReader)
		{
			lock (this)
			{
                if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_FINER))
                {
                    RallaToLog.log(RallaToLog.LOG_LEVEL_FINER, "[GenericOpenConnectionClient] closeConnetion called. inThreadOfReader: " + inThreadOfReader);
                }
				
				if (con != null)
				{
					con.close();
					con = null;
				}
				
				// Runs even when con is already null, so the listener is told of a disconnect only
				// if the client was marked connected.
				setConnected(false, inThreadOfReader);
			}
		}
		
		private void  setConnected(bool how, bool inThreadOfReader)
		{
			lock (this)
			{
				if (how)
				{
					// connected is set before the initial ping because sendPDU drops frames while
					// disconnected. The nested lock in sendPDU is re-entrant for the same thread.
					if (!connected)
					{
						connected = true;
						listener.connected(this);
						// send initial ping to save server from having to ask us
						sendPDU(null, 8, false);
					}
				}
				else
				{
					if (connected)
					{
						connected = false;
						listener.disconnected(this);
						
						connectionStatus.connectionWasLost();
						
						// Resetting to -1 makes the first ping after reconnecting announce the
						// ping period again.
						lastPingPeriod = - 1;
						// Only a disconnect seen outside the reader thread starts a new Reader;
						// the reader thread reaches its own reconnect step once its read loop
						// ends.
						if (!killed && Reconnector && !inThreadOfReader)
						{
							dispatchReader();
						}
					}
				}
			}
		}
		
		private bool Reconnector
		{
			get
			{
				return !(reconnectionStatus == null);
			}
			
		}
		public virtual bool isConnected()
		{
			return connected;
		}
		
		/// <summary>
		/// When the server stops responding, closeConnection(false) runs, and in reconnecting mode
		/// that dispatches a fresh Reader.
		/// </summary>
		public virtual void  keepAlive()
		{
			if (connected)
			{
				if (Alive)
				{
					ping();
				}
				else
				{
					if (!killed)
					{
						closeConnection(false);
					}
				}
			}
		}
		
		/// <summary>
		/// 5 * 60 * 1000 = 300000 ms; piggy-backed data older than this forces a ping.
		/// </summary>
		private static long PIGGY_BACK_FLUSH_FORCE_INTERVALL_MILLIS = 5 * 60 * 1000;
		
		/// <summary>
		/// sends a ping to the server, if one is needed considering the time
		/// since the last act of communication and selected ping frequency.
		/// </summary>
		public virtual void  ping()
		{
			bool connectedNow = !killed && isConnected();
			bool isFirstPing = lastPingPeriod == -1;
			bool caresAboutPiggyBack = isFirstPing || mustSendPiggyBackedNow();
			// A first ping or overdue piggy-backed data forces a ping even when the connection
			// status would not ask for one.
			bool mustPing = connectionStatus.ping() || caresAboutPiggyBack; 
			bool hasNewPeriod = connectionStatus.CurrentPingPeriod != lastPingPeriod;

            if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_FINEST))
            {
                RallaToLog.log(RallaToLog.LOG_LEVEL_FINEST, "[GenericOpenConnectionClient] ping period update " +
                                                    "\nfirst: " + isFirstPing + 
                                                    "\nmustSendPiggy: " + mustSendPiggyBackedNow() + 
                                                    "\nping: " + connectionStatus.ping() +
                                                    "\nperiod: " + connectionStatus.CurrentPingPeriod);
            }




            if (connectedNow)
            {
                if (mustPing)
                {

                    connectionStatus.pingSent();
                    // While a frame is being read, the reader thread is busy, so a pong (type 1)
                    // is sent and counted as a received ping instead of waiting for a reply.
                    if (!connectionStatus.CurrentlyReceivingData)
                    {
                        // The period update is sent when the period differs from the last one
                        // announced (always true on a first ping, where lastPingPeriod is -1) or
                        // when piggy-backed data is waiting.
                        if (hasNewPeriod || canSendPiggyBacked())
                        // is this is the first ping or the piggy back flush, send piggy back with ping period
                        {
                            // Recorded before sending, so a failed update is not retried just
                            // because the period changed; it is retried after the next disconnect
                            // resets lastPingPeriod.
                            lastPingPeriod = connectionStatus.CurrentPingPeriod;
                            try
                            {
                                if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_FINE))
                                {
                                    RallaToLog.log(RallaToLog.LOG_LEVEL_FINE, "[GenericOpenConnectionClient] sending ping period update " +
                                                                       connectionStatus.CurrentPingPeriod + "first ping: " +
                                                                       isFirstPing + " can send piggy: " + canSendPiggyBacked() +
                                                                       " must send piggy: " + caresAboutPiggyBack);

                                }
                                sendPingUpdateWithPiggyBackedData();
                            }
                            catch (System.IO.IOException e)
                            {
                                // if an exception occurs while sending the piggy back and the ping period update, 
                                // log the exception and send a "normal" ping
                                if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_WARNING))
                                {
                                    RallaToLog.log(RallaToLog.LOG_LEVEL_WARNING, "[GenericOpenConnectionClient] Error sending ping period update", e);
                                }
                                sendPDU(null, 2, false);
                            }
                        }
                        else //send normal ping
                        {
                            this.sendPDU(null, 2, false);
                            return;
                        }
                    }
                    else
                    //currently receiving data: reply with pong instead of ping from pingthread while receiving data
                    {
                        this.sendPDU(null, 1, false);
                        connectionStatus.pingReceived();
                        return;
                    }
                }
            }
        }
        public virtual void sendPingUpdateWithPiggyBackedData()
        {
            // Goes out as an ordinary type 0 frame, whose payload starts with the type byte 46.
            sendPDU(periodUpdateWithPiggyBackedData());
        }
        private bool mustSendPiggyBackedNow()
        {
            if (piggyBackedPduProvider != null)
            {
                // True when OldestDataAge is earlier than now minus five minutes, both in Unix
                // milliseconds.
                return ConnectionStatus.currentTimeMillis() - PIGGY_BACK_FLUSH_FORCE_INTERVALL_MILLIS > piggyBackedPduProvider.OldestDataAge;
            }
            return false;
        }

        private bool canSendPiggyBacked()
        {
            return piggyBackedPduProvider != null && piggyBackedPduProvider.hasData();
        }
        private sbyte[] periodUpdateWithPiggyBackedData()
        {
            // Uses its own buffer and writer, not the shared buff and dout, so the payload can be
            // built outside the lock that sendPDU takes.
            System.IO.MemoryStream buff = new System.IO.MemoryStream();
            System.IO.BinaryWriter dout = new System.IO.BinaryWriter(buff);
            Util.writeByte(dout, 46);
            Util.writeInt(dout, connectionStatus.CurrentPingPeriod);
            // When piggy-backed data is present, it follows the 4-byte period as a type byte and
            // then its raw bytes with no length prefix, running to the end of the frame payload.
            if (canSendPiggyBacked())
            {
                dout.Write((System.Byte)(piggyBackedPduProvider.PDUType)); //nested PDU
                sbyte[] data = piggyBackedPduProvider.getAndCleanData();
                dout.Write(SupportClass.ToByteArray(data));
            }
            dout.Close();
            return SupportClass.ToSByteArray(buff.ToArray());
        }

        private class Reader:IThreadRunnable
		{
			private void  InitBlock(GenericOpenConnectionClient enclosingInstance)
			{
				this.enclosingInstance = enclosingInstance;
			}
			public GenericOpenConnectionClient Enclosing_Instance
			{
				get
				{
					return enclosingInstance;
				}
				
			}
			private GenericOpenConnectionClient enclosingInstance;
			/// <summary>
			/// Scratch buffer for decompression; the output is copied from it in chunks of at most
			/// 512 bytes.
			/// </summary>
			internal sbyte[] buf = new sbyte[512];
			private GenericOpenConnectionClient outer;
			private System.IO.BinaryReader din;
			
			public Reader(GenericOpenConnectionClient enclosingInstance, GenericOpenConnectionClient outer)
			{
				InitBlock(enclosingInstance);
				this.outer = outer;
				Enclosing_Instance.currentReader = this;
			}
			
			private bool readerIsCurrent()
			{
				return !Enclosing_Instance.killed && Enclosing_Instance.currentReader == this;
			}
			
			private bool readerIsCurrentAndConnected()
			{
				return Enclosing_Instance.isConnected() && readerIsCurrent();
			}
			
			/// <summary>
			/// Opens the connection for this reader and creates din when it succeeds. Exceptions
			/// are only logged, and Run then retries after the reconnection timeout.
			/// </summary>
			private void  tryReconnect()
			{
				try
				{
					if (Enclosing_Instance.connectionHook != null)
					{
						Enclosing_Instance.connectionHook.beforeConnection();
						// beforeConnection may block, so the reader checks again that it has not
						// been killed or replaced.
						if (Enclosing_Instance.killed || !readerIsCurrent())
						{
							return ;
						}
					}
					bool readerConnected = false;
					if (Enclosing_Instance.Reconnector)
					{
						if (!Enclosing_Instance.maintainer.ImpossibleToConnect)
						{
							// Opened outside the lock because opening may take long; die() can run
							// meanwhile, which is why killed is checked again under the lock.
							Connection opened = Enclosing_Instance.maintainer.reOpenConnection(outer);
							lock (Enclosing_Instance)
							{
								// die() may have run while the connection was being opened.
								if (Enclosing_Instance.killed)
								{
									if (opened != null)
									{
										opened.close();
									}
									return ;
								}
								Enclosing_Instance.con = opened;
								if (Enclosing_Instance.con == null)
								{
									// A null result counts as a failed attempt, and the reader
									// sleeps before its next try.
									Enclosing_Instance.reconnectionStatus.addProblem();
								}
								else
								{
									Enclosing_Instance.reconnectionStatus.addSuccess();
									Enclosing_Instance.setConnected(true, true);
									readerConnected = true;
								}
							}
						}
						else
						{
							// not even try to reconnect when there are no tokens in the remote connection protocol
							// - user will have to uninstall and delete data in that case...
							// but don't kill the class as processes may run that will sort things out and make reconnecting possible, 
							// facilities also call keepAlive() on this instance...
							Enclosing_Instance.con = null;
						}
					}
					else
					{
						// Single-connection mode: the connection given to the constructor is used
						// as it is.
						Enclosing_Instance.setConnected(true, true);
						readerConnected = true;
					}
					if (readerConnected)
					{
						din = new System.IO.BinaryReader(Enclosing_Instance.con.InputStream);
					}
				}
				catch (System.Exception e)
				{
                    if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_WARNING))
                    {
                        RallaToLog.log(RallaToLog.LOG_LEVEL_WARNING, "[GenericOpenConnectionClient] Exception while reopening connection: " + Enclosing_Instance.con, e);
                    }
				}
			}
			
			public virtual void  Run()
			{
				// The outer loop cycles connect, read, sleep until this reader is killed or
				// replaced; in single-connection mode it also ends after the first disconnect.
				while (readerIsCurrent())
				{
					tryReconnect();
					
					// read as long as necessary
					while (readerIsCurrentAndConnected())
					{
						try
						{
							sbyte type = (sbyte) din.ReadByte();
							// Checked again after the blocking read, because another thread may
							// have closed the connection or replaced this reader while the read
							// was waiting.
							if (readerIsCurrentAndConnected())
							{
                                if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_FINEST))
                                {
                                    RallaToLog.log(RallaToLog.LOG_LEVEL_FINEST, "[GenericOpenConnectionClient] PDU received from network, type: " + type);
                                }
								switch (type)
								{
									
									// zipped
									case 7: 
										// The flag covers only the length-prefixed read, so a
										// concurrent ping() answers with a pong during long
										// transfers.
										Enclosing_Instance.connectionStatus.CurrentlyReceivingData = true;
										sbyte[] zipped = Util.readBytes(din);
										Enclosing_Instance.connectionStatus.messageReceived();
										Enclosing_Instance.connectionStatus.CurrentlyReceivingData = false;
										if (readerIsCurrentAndConnected())
										{
											System.IO.MemoryStream bBuf = new System.IO.MemoryStream(SupportClass.ToByteArray(zipped));
											com.evrerio.trax.shared.compression.ZInputStream zin = new com.evrerio.trax.shared.compression.ZInputStream(bBuf);
											// Initial capacity is the compressed length; the
											// stream grows as the inflated data exceeds it.
											System.IO.MemoryStream buff = new System.IO.MemoryStream(zipped.Length);
											int readen = 0;
											while ((readen = SupportClass.ReadInput(zin, buf, 0, buf.Length)) > 0)
											{
												buff.Write(SupportClass.ToByteArray(buf), 0, readen);
											}
											

											buff.Close();
											sbyte[] info = SupportClass.ToSByteArray(buff.ToArray());

                                            if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_FINEST))
                                            {
                                                RallaToLog.log(RallaToLog.LOG_LEVEL_FINEST, "[GenericOpenConnectionClient] NO_PING_ZIPPED PDU received from network, type: " + info[0] + " len " + info.Length + " compressed " + zipped.Length);
                                            }
											Enclosing_Instance.listener.PDUReceived(info, outer);
										}
										
										break;
									
									// unzipped
									case 0:
										Enclosing_Instance.connectionStatus.CurrentlyReceivingData = true;
										sbyte[] unzipped = Util.readBytes(din);
										Enclosing_Instance.connectionStatus.messageReceived();
										Enclosing_Instance.connectionStatus.CurrentlyReceivingData = false;
										if (readerIsCurrentAndConnected())
										{
                                            if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_FINEST))
                                            {
                                                RallaToLog.log(RallaToLog.LOG_LEVEL_FINEST, "[GenericOpenConnectionClient] NO_PING PDU received from network, type: " + unzipped[0]);
                                            }
											Enclosing_Instance.listener.PDUReceived(unzipped, outer);
										}
										break;
									
									case 6:
										Enclosing_Instance.listener.forgetLookupToken();
										// Closes from the reader thread, so no extra Reader is
										// dispatched; this loop reconnects after its timeout.
										Enclosing_Instance.closeConnection(true);
										break;
									
									case 2:
										// Answers a server ping (type 2) with type 3 from the
										// reader thread.
										Enclosing_Instance.sendPDU(null, 3, true);
										break;
									
									case 3: 
										Enclosing_Instance.connectionStatus.pingReceived();
										break;
									
									case 1: 
										Enclosing_Instance.connectionStatus.pingReceived();
										break;
									
									case 8:
										break;
									
									default: 
                                        if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_WARNING))
                                        {
                                            RallaToLog.log(RallaToLog.LOG_LEVEL_WARNING, "[GenericOpenConnectionClient] unrecognized message type: " + type);
                                        }
										break;
									
								}
							}
						}
						catch (System.Exception e)
						{
							// Cleared here because a failed read can leave the flag set, which
							// would make ping() keep sending pongs.
							Enclosing_Instance.connectionStatus.CurrentlyReceivingData = false;
                            if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_WARNING))
                            {
                                RallaToLog.log(RallaToLog.LOG_LEVEL_WARNING, "[GenericOpenConnectionClient] Exception while reading, closing connection " + Enclosing_Instance.con, e);
                            }
							// A replaced reader must not close the connection that a newer reader
							// now owns.
							if (readerIsCurrent())
							{
								Enclosing_Instance.closeConnection(true);
							}
						}

					}
					
					if (!Enclosing_Instance.Reconnector || !readerIsCurrent())
					{
						return ;
					}
					try
					{
						int timeout = Enclosing_Instance.reconnectionStatus.NextReconnectionTimeout;
                        if (RallaToLog.isLoggable(RallaToLog.LOG_LEVEL_FINER))
                        {
                            RallaToLog.log(RallaToLog.LOG_LEVEL_FINER, "[GenericOpenConnectionClient] sleeping for " + timeout +
                                                                " millis before reconnection");
                        }
						// Failures while fetching the timeout or sleeping are ignored, and the
						// loop goes on to the next connect attempt.
						com.evrerio.trax.shared.io.PlatformDependentIO.threadSleep(timeout);
					}
					catch (System.Exception)
					{
					}
				}
			}

		}
	}
}
