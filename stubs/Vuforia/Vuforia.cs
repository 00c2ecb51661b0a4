// Stand-in for Vuforia (the AR SDK, not available here): image targets whose status the console
// player sets (`track NAME found|lost`), calling every registered ITrackableEventHandler; camera focus calls succeed.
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
        public enum Status { NOT_FOUND = -1, UNKNOWN = 0, UNDEFINED = 1, DETECTED = 2, TRACKED = 3, EXTENDED_TRACKED = 4 }

        readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();
        Status status = Status.NOT_FOUND;

        public void RegisterTrackableEventHandler(ITrackableEventHandler handler) { handlers.Add(handler); }

        /// The player's `track` command: the target is seen or lost by the camera.
        public void SetStatus(Status newStatus)
        {
            var previous = status;
            status = newStatus;
            foreach (var h in handlers.ToArray()) h.OnTrackableStateChanged(previous, newStatus);
        }
    }

    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }
        public static readonly CameraDevice Instance = new CameraDevice();
        public FocusMode focusMode = FocusMode.FOCUS_MODE_NORMAL;
        public bool SetFocusMode(FocusMode mode) { focusMode = mode; return true; }
    }
}
