using System;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.threadpool;

namespace com.evrerio.trax.client
{
	/// <summary>
	/// The TraX API as outside callers get it. The non-blocking calls are queued on the client's
	/// single CPU thread, so the client's state is only touched there. The blocking synchRequest
	/// runs on the caller's thread: a remote request waits for the server's answer, which would
	/// hold up every other job of the single CPU thread, and a local one only reads the last fix.
	/// </summary>
	public class ClientTraXAPIInvoker : NonBlockingOrBlockingTraXAPI_SAP_App
	{
		/// <summary>
		/// The status a queued synchronous request reports to its callback when it could not be
		/// sent.
		/// </summary>
		public const int STATUS_NOT_SENT = -1;

		private RemoteOrLocal api;
		private SingleCPUThread singleCPUThread;

		public ClientTraXAPIInvoker(RemoteOrLocal api, SingleCPUThread singleCPUThread)
		{
			this.api = api;
			this.singleCPUThread = singleCPUThread;
		}

		public virtual void addObservation(AsynchronousRequest req)
		{
			singleCPUThread.execute(new Call(this, Call.ADD_OBSERVATION, req.HandleId, null, req, null, null));
		}

		public virtual void removeObservation(String handleId, String jobId)
		{
			singleCPUThread.execute(new Call(this, Call.REMOVE_OBSERVATION, handleId, jobId, null, null, null));
		}

		/// <summary>
		/// Always true, as the request is only queued here; if it then cannot be sent, the
		/// callback gets STATUS_NOT_SENT and no response.
		/// </summary>
		public virtual bool addSynchRequest(String handleId, SynchronousRequest req, NonBlockingSynchApp_SAP_TraXAPI callback)
		{
			singleCPUThread.execute(new Call(this, Call.ADD_SYNCH_REQUEST, handleId, null, null, req, callback));
			return true;
		}

		public virtual SynchronousResponse synchRequest(String handleId, SynchronousRequest req)
		{
			return api.synchRequest(handleId, req);
		}

		/// <summary>
		/// One queued API call.
		/// </summary>
		private class Call : IThreadRunnable
		{
			internal const int ADD_OBSERVATION = 0;
			internal const int REMOVE_OBSERVATION = 1;
			internal const int ADD_SYNCH_REQUEST = 2;

			private ClientTraXAPIInvoker enclosingInstance;
			private int kind;
			private String handleId;
			private String jobId;
			private AsynchronousRequest asynchReq;
			private SynchronousRequest synchReq;
			private NonBlockingSynchApp_SAP_TraXAPI callback;

			public Call(ClientTraXAPIInvoker enclosingInstance, int kind, String handleId, String jobId, AsynchronousRequest asynchReq, SynchronousRequest synchReq, NonBlockingSynchApp_SAP_TraXAPI callback)
			{
				this.enclosingInstance = enclosingInstance;
				this.kind = kind;
				this.handleId = handleId;
				this.jobId = jobId;
				this.asynchReq = asynchReq;
				this.synchReq = synchReq;
				this.callback = callback;
			}

			public virtual void Run()
			{
				RemoteOrLocal api = enclosingInstance.api;
				switch (kind)
				{
					case ADD_OBSERVATION:
						api.addObservation(asynchReq);
						break;
					case REMOVE_OBSERVATION:
						api.removeObservation(handleId, jobId);
						break;
					default:
						if (!api.addSynchRequest(handleId, synchReq, callback))
						{
							callback.synchRequestFinished(synchReq, null, STATUS_NOT_SENT);
						}
						break;
				}
			}
		}
	}
}
