/*
 * Routes TraX API calls either to a local LLPM or to a remote endpoint. A request goes local only
 * when its request type is 4 and it targets exactly one MT equal to the user's own id
 * (UserIds.OwnId); everything else is forwarded to the remote side. Local observations are tracked
 * in idmapper by their handle/job pair, so that removeObservation can tell which side holds an
 * observation. Synchronous requests take the same local-or-remote decision.
 */
using System;
using com.evrerio.trax.shared.saps;
using com.evrerio.trax.shared.saps.asynch;
using com.evrerio.trax.shared.test;
using com.evrerio.trax.shared.ids;

namespace com.evrerio.trax.client
{
	/// <summary> forwards messages to the local LLPM if MT=own id</summary>
	public class RemoteOrLocal:NonBlockingOrBlockingTraXAPI_SAP_App, NonBlockingSynchTraXAPI_SAP_App, TraXAPI_SAP_App, NonBlockingAsynchTraXAPI_SAP_App
    {
        /// <summary>
        /// Holds the handle/job pairs whose observations were sent to localLLPM;
        /// removeLocalObservation treats a pair as local only when idmapper contains it.
        /// </summary>
        private IDMapper idmapper = new IDMapper();
        private TraXAPI_SAP_App localLLPM;
        private com.evrerio.trax.shared.saps.NonBlockingOrBlockingTraXAPI_SAP_App remote;
        private UserIds ids;

        public RemoteOrLocal(com.evrerio.trax.shared.saps.NonBlockingOrBlockingTraXAPI_SAP_App remote, TraXAPI_SAP_App localLLPM, UserIds ids)
        {
            this.localLLPM = localLLPM;
            this.remote = remote;
            this.ids = ids;
        }

        public virtual void addObservation(com.evrerio.trax.shared.saps.AsynchronousRequest req)
        {
            sbyte requestType = req.RequestType;
            BunchOfIds idKey = new BunchOfIds(new String[] { req.HandleId, req.Id });
            // The type check must stay first: && short-circuits, so the cast to
            // AsynchronousSingleTargetRequest only runs for type 4 requests.
            if (requestType == 4 && isLocal((AsynchronousSingleTargetRequest)req))
            {
                idmapper.lookupString(idKey);
                localLLPM.addObservation(req);
            }
            else
            {
                // Before a remote registration, any local observation under the same handle/job
                // pair is dropped, so the pair is not observed on both sides.
                removeLocalObservation(req.HandleId, req.Id);
                remote.addObservation(req);
            }
        }

        private bool removeLocalObservation(String handleId, String jobId)
        {
            BunchOfIds idKey = new BunchOfIds(new String[] { handleId, jobId });
            if (idmapper.containsString(idKey)) {
			  idmapper.removeString(idKey);
              localLLPM.removeObservation(handleId, jobId);
              return true;
            }
            
            return false;
        }

        public virtual void removeObservation(String handleId, String jobId)
        {
            // Local is tried first; remote is called only when idmapper did not know the pair.
            if (!removeLocalObservation(handleId, jobId))
            {
                remote.removeObservation(handleId, jobId);
            }
        }

        public virtual SynchronousResponse synchRequest(String handleId, SynchronousRequest req)
        {
            if (req.RequestType == 4 && isLocal((com.evrerio.trax.shared.saps.synch.PollingRequest)req))
                return localLLPM.synchRequest(handleId, req);
            else
                return remote.synchRequest(handleId, req);
        }

        private bool isLocal(String MT)
        {
            return ids.OwnId.Equals(MT);
        }

        private bool isLocal(com.evrerio.trax.shared.saps.synch.PollingRequest req)
        {
            // Only a single target counts as local: ["own"] is local, while ["own","other"] or an
            // empty array go to remote.
            String[] ids = req.getMTs();
            return ids.Length == 1 && isLocal(ids[0]);
        }

        private bool isLocal(AsynchronousSingleTargetRequest req)
        {
            return isLocal(req.getMT());
        }

        public virtual bool addSynchRequest(String handleId, SynchronousRequest req, NonBlockingSynchApp_SAP_TraXAPI callback)
        {
            if (req.RequestType == 4 && isLocal((com.evrerio.trax.shared.saps.synch.PollingRequest)req))
            {
                // On the local path the poll runs at once on the caller's thread, and the callback
                // fires before this method returns true.
                callback.synchRequestFinished(req, localLLPM.synchRequest(handleId, req), 0);
                return true;
            }
            else
                return remote.addSynchRequest(handleId, req, callback);
        }
    }
}
