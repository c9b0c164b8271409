// Plain stand-in for the AR tracking SDK and the device camera: no tracking is done; a host says what
// the camera sees (TrackableBehaviour.CurrentStatus) and reads back what the project asked of the SDK.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia
{
    // A tracked image or object. NOT_FOUND until the host sets it.
    public class TrackableBehaviour : MonoBehaviour
    {
        public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

        public Status CurrentStatus { get; set; } = Status.NOT_FOUND;
        public void SetStatus(Status status) { CurrentStatus = status; }
    }

    // Bases of the concrete behaviours in src/Vuforia.
    public class ImageTargetAbstractBehaviour : TrackableBehaviour { }
    public class CylinderTargetAbstractBehaviour : TrackableBehaviour { }
    public class CloudRecoAbstractBehaviour : MonoBehaviour { }
    public class BackgroundPlaneAbstractBehaviour : MonoBehaviour { }
    public class HideExcessAreaAbstractBehaviour : MonoBehaviour { }

    public class VuforiaARController
    {
        public enum WorldCenterMode { FIRST_TARGET, CAMERA }

        public static VuforiaARController Instance { get; internal set; } = new VuforiaARController();

        public WorldCenterMode WorldCenterModeSetting { get; private set; } = WorldCenterMode.FIRST_TARGET;
        public int UpdateStateCount { get; private set; }

        public void SetWorldCenterMode(WorldCenterMode mode) { WorldCenterModeSetting = mode; }
        public void UpdateState(bool forceUpdate, bool reapplyOldState) { UpdateStateCount++; }
    }

    public class VuforiaAbstractConfiguration
    {
        public class DatabaseLoadConfiguration
        {
            public string[] DataSetsToLoad = new string[0];
            public string[] DataSetsToActivate = new string[0];
        }

        public static VuforiaAbstractConfiguration Instance { get; internal set; } = new VuforiaAbstractConfiguration();
        public DatabaseLoadConfiguration DatabaseLoad { get; } = new DatabaseLoadConfiguration();
    }

    public class CameraDevice
    {
        public enum CameraDirection { CAMERA_DEFAULT, CAMERA_FRONT }
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

        public static CameraDevice Instance { get; internal set; } = new CameraDevice();

        public bool IsInitialized { get; private set; }
        public bool IsStarted { get; private set; }
        public CameraDirection Direction { get; private set; } = CameraDirection.CAMERA_DEFAULT;
        public FocusMode FocusModeSetting { get; private set; } = FocusMode.FOCUS_MODE_NORMAL;

        public bool Init(CameraDirection direction) { IsInitialized = true; Direction = direction; return true; }
        public bool Deinit() { IsStarted = false; IsInitialized = false; return true; }
        // Starting needs an initialised camera.
        public bool Start() { if (!IsInitialized) return false; IsStarted = true; return true; }
        public bool Stop() { IsStarted = false; return true; }
        public bool SetFocusMode(FocusMode mode) { FocusModeSetting = mode; return true; }
    }

    public static class VuforiaUnity
    {
        public enum VuforiaHint { HINT_MAX_SIMULTANEOUS_IMAGE_TARGETS }

        static readonly Dictionary<VuforiaHint, int> hints = new Dictionary<VuforiaHint, int>();

        public static bool SetHint(VuforiaHint hint, int value) { hints[hint] = value; return true; }
        // The value last given, 0 if never set.
        public static int GetHint(VuforiaHint hint) => hints.TryGetValue(hint, out int v) ? v : 0;
        internal static void ClearHints() { hints.Clear(); }
    }

    public class VuforiaRenderer
    {
        public static VuforiaRenderer Instance { get; internal set; } = new VuforiaRenderer();

        Texture background;
        bool given;

        // Host: the texture VideoBackgroundTexture gives from now on (null: no camera picture).
        public void SetVideoBackgroundTexture(Texture texture) { background = texture; given = true; }

        // Unless given: a blank texture of the screen's size (made again when the screen size changes or it was destroyed).
        public Texture VideoBackgroundTexture
        {
            get
            {
                if (!given && (background == null || background.width != Screen.width || background.height != Screen.height))
                    background = new Texture2D(Screen.width, Screen.height);
                return background;
            }
        }
    }

    // For hosts and tests that start clean: puts every SDK singleton back to its first state.
    public static class VuforiaStandIn
    {
        public static void Reset()
        {
            VuforiaARController.Instance = new VuforiaARController();
            VuforiaAbstractConfiguration.Instance = new VuforiaAbstractConfiguration();
            CameraDevice.Instance = new CameraDevice();
            VuforiaRenderer.Instance = new VuforiaRenderer();
            VuforiaUnity.ClearHints();
        }
    }
}
