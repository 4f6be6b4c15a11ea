// Stand-in for the Vuforia SDK (not Vuforia's code): the phone's camera. It starts as the back camera,
// running; Init fails for a camera the phone lacks.
namespace Vuforia
{
    public class CameraDevice
    {
        public enum CameraDirection
        {
            CAMERA_DIRECTION_DEFAULT,
            CAMERA_DIRECTION_BACK,
            CAMERA_DIRECTION_FRONT
        }

        public enum FocusMode
        {
            FOCUS_MODE_NORMAL,
            FOCUS_MODE_TRIGGERAUTO,
            FOCUS_MODE_CONTINUOUSAUTO
        }

        static CameraDevice instance = new CameraDevice();
        internal bool hasFront = true;
        internal CameraDirection direction = CameraDirection.CAMERA_DIRECTION_BACK;
        internal bool initialized = true;
        internal bool running = true;
        internal FocusMode focusMode = FocusMode.FOCUS_MODE_NORMAL;

        public static CameraDevice Instance
        {
            get { return instance; }
        }

        public bool Init(CameraDirection cameraDirection)
        {
            initialized = cameraDirection != CameraDirection.CAMERA_DIRECTION_FRONT || hasFront;
            if (initialized)
            {
                direction = cameraDirection;
            }
            return initialized;
        }

        public bool Deinit()
        {
            initialized = false;
            return true;
        }

        public bool Start()
        {
            running = initialized;
            return running;
        }

        public bool Stop()
        {
            running = false;
            return true;
        }

        public CameraDirection GetCameraDirection()
        {
            return direction;
        }

        public bool SetFocusMode(FocusMode mode)
        {
            focusMode = mode;
            // Every mode is accepted here, while Vuforia's SetFocusMode returns false when the
            // device does not support the mode.
            return true;
        }

        internal static void Reset()
        {
            instance = new CameraDevice();
        }
    }
}
