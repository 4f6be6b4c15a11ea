// Stand-in for the Vuforia SDK (not Vuforia's code): trackables and their event handlers. The host
// calls SetStatus when the camera sees or loses the target; handlers hear it while the behaviour is
// enabled and its object active.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    public interface ITrackableEventHandler
    {
        void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
    }

    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status
        {
            NOT_FOUND,
            DETECTED,
            TRACKED,
            EXTENDED_TRACKED
        }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        Status status = Status.NOT_FOUND;

        public string TrackableName
        {
            get { return name; }
        }

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
        {
            handlers.Add(handler);
        }

        // Host side.
        public void SetStatus(Status newStatus)
        {
            if (!enabled || !gameObject.activeInHierarchy)
            {
                return;
            }
            Status previous = status;
            status = newStatus;
            handlers.ForEach(h => h.OnTrackableStateChanged(previous, newStatus));
        }
    }

    public class ImageTargetBehaviour : TrackableBehaviour
    {
    }

    public class WireframeBehaviour : MonoBehaviour
    {
    }

    public class BackgroundPlaneAbstractBehaviour : MonoBehaviour
    {
    }

    public class CloudRecoAbstractBehaviour : MonoBehaviour
    {
    }

    public class CylinderTargetAbstractBehaviour : MonoBehaviour
    {
    }

    public class DeviceTrackerAbstractBehaviour : MonoBehaviour
    {
    }

    public class WordAbstractBehaviour : MonoBehaviour
    {
    }
}
