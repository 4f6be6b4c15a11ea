/*
 * Handles app-wide setup for a Vuforia AR scene: it finds the image-target manager and the 2D
 * overlay, builds the project folder tree for each platform, and switches between the front and
 * back device cameras. Update keeps camA's projection matching camB, quits on Escape, and re-arms
 * continuous autofocus on each left click or tap. ChangeCameraDirection drives ChangeCamera, tells
 * targetManager and changeOverlay which camera is live, then resets tracking through
 * OnAllTracking. The project path comes from CreateProbjectPath on iOS and the Windows player and
 * from ReturePath on Android, and GetProbjectPath returns whichever was set last.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Vuforia;


public class eAppManager : MonoBehaviour
{
    public string _serverAddress;
    public string _probjectName = "IxvaLin";
    public bool IsCloudData = false;
    public bool IsExhibition = false;
    public float _currentVersion = 1f;
    public Camera camA;
    public Camera camB;
    eImageTargetManager targetManager;
    Change2DOverlay changeOverlay;

    /// <summary>
    /// Static, so it is shared across instances; it is only created on Android and stays null
    /// elsewhere.
    /// </summary>
    static AndroidJavaClass PathJavaClass;

    /// <summary>
    /// Root folder for the data tree. It stays null on platforms other than Android, iOS and the
    /// Windows player, including the Editor, unless ReturePath runs.
    /// </summary>
    string _probjectPath;
    public RuntimeRenderingOperat runtimeRendering;

    public void Rest()
    {
        runtimeRendering.ReturnDefault();
    }
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            PathJavaClass = new AndroidJavaClass("com.t.getsdpath.GetSdPath");
        }

        targetManager = (eImageTargetManager)FindObjectOfType(typeof(eImageTargetManager));
        changeOverlay = (Change2DOverlay)FindObjectOfType(typeof(Change2DOverlay));
        CreateProbjectPath();
    }

    void Update()
    {
        // Copying the field of view along with the matrix makes the two match, so the matrix is
        // copied only on frames where camB's field of view has changed.
        if (camA.fieldOfView != camB.fieldOfView)
        {
            camA.projectionMatrix = camB.projectionMatrix;
            camA.fieldOfView = camB.fieldOfView;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        if (Input.GetMouseButtonDown(0))
        {
            CameraDevice.Instance.SetFocusMode(
        CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
        }


    }

    public string GetProbjectPath()
    {
        return _probjectPath;
    }
    /// <summary> 推荐使用切换摄像头的方式 </summary>
    public void ChangeCameraDirection()
    {
        // Each branch tries the opposite camera, and if Init fails it reopens the camera it came
        // from. The managers get 1 for the back camera and -1 for the front. If the current
        // direction is neither, no switch happens, but tracking is still reset below.
        if (CameraDevice.Instance.GetCameraDirection() == CameraDevice.CameraDirection.CAMERA_DIRECTION_FRONT)
        {
            if (ChangeCamera(CameraDevice.CameraDirection.CAMERA_DIRECTION_BACK))
            {
                targetManager.OnSetCurrentCamera(1);
                changeOverlay.ChangeOverlay(1);
            }
            else
            {
                ChangeCamera(CameraDevice.CameraDirection.CAMERA_DIRECTION_FRONT);
                targetManager.OnSetCurrentCamera(-1);
                changeOverlay.ChangeOverlay(-1);
            }
        }
        else if (CameraDevice.Instance.GetCameraDirection() == CameraDevice.CameraDirection.CAMERA_DIRECTION_BACK)
        {
            if (ChangeCamera(CameraDevice.CameraDirection.CAMERA_DIRECTION_FRONT))
            {
                targetManager.OnSetCurrentCamera(-1);
                changeOverlay.ChangeOverlay(-1);
            }
            else
            {
                ChangeCamera(CameraDevice.CameraDirection.CAMERA_DIRECTION_BACK);
                targetManager.OnSetCurrentCamera(1);
                changeOverlay.ChangeOverlay(1);
            }
        }
		// This runs after every switch attempt, including a failed one: handlers get
		// OnTrackable(true), existing target objects are destroyed and recognition is reset.
		OnAllTracking (true);
        CameraDevice.Instance.SetFocusMode(
                CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }
    /// <summary>
    /// 切换摄像头
    /// </summary>
    bool ChangeCamera(CameraDevice.CameraDirection direction)
    {
        bool _isChange = false;
        // The device is stopped and deinitialised before Init can open a new direction. Start is
        // called whether or not Init succeeded, so after a failed switch the caller's fallback
        // runs the full stop, deinit, init and start cycle again.
        CameraDevice.Instance.Stop();
        CameraDevice.Instance.Deinit();
        if (CameraDevice.Instance.Init(direction))
        {
            _isChange = true;
        }
        CameraDevice.Instance.Start();
        return _isChange;
    }

    public void StopCamera(bool state)
    {
    }

    /// <summary> 摄像头自动对焦 </summary>
    IEnumerator TriggerAutoFocusAndEnableContinuousFocusIfSet()
    {
        CameraDevice.Instance.SetFocusMode(
            CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
        yield return new WaitForSeconds(2.0f);
        // After 2 seconds go back to continuous focus mode.
        CameraDevice.Instance.SetFocusMode(
            CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO);
    }

    //改变识别状态
    void OnAllTracking(bool open)
    {
        // FindObjectsOfType returns only active objects, so handlers on inactive objects are not
        // updated.
        eTrackableEventHandler[] eth = (eTrackableEventHandler[])eTrackableEventHandler.FindObjectsOfType(typeof(eTrackableEventHandler));
        foreach (eTrackableEventHandler _e in eth)
        {
            _e.OnTrackable(open);
        }
        eImageTarget[] eit = (eImageTarget[])eImageTarget.FindObjectsOfType(typeof(eImageTarget));
        foreach (eImageTarget _i in eit)
        {
            // Target objects are destroyed whatever the value of open.
            _i.DestroyTargetObject();
        }

        targetManager.OneRecognition(open);
    }
    void CreateProbjectPath()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // On Android _probjectPath is not set here: the object's name goes to the Java side,
            // and the path is only assigned when ReturePath runs.
            PathJavaClass.CallStatic("GetSdcardPath", gameObject.name);
        }
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iOS keeps all data under persistentDataPath, with Favorite beside DATA rather than
            // inside it.
            _probjectPath = Application.persistentDataPath;
            DirectoryInfo _targetpath = new DirectoryInfo(_probjectPath + "/DATA/Target/");
            DirectoryInfo _Vedio = new DirectoryInfo(_probjectPath + "/DATA/Video/");
            DirectoryInfo _Audio = new DirectoryInfo(_probjectPath + "/DATA/Audio/");
            DirectoryInfo _Image = new DirectoryInfo(_probjectPath + "/DATA/Image/");
            DirectoryInfo _Model = new DirectoryInfo(_probjectPath + "/DATA/Model/");
            DirectoryInfo _Favorite = new DirectoryInfo(Application.persistentDataPath + "/Favorite/");
            if (!_targetpath.Exists)
            {
                // DirectoryInfo.Create also builds missing parent folders, so DATA itself needs no
                // separate step.
                _targetpath.Create();
            }
            if (!_Vedio.Exists)
            {
                _Vedio.Create();
            }
            if (!_Audio.Exists)
            {
                _Audio.Create();
            }
            if (!_Image.Exists)
            {
                _Image.Create();
            }
            if (!_Model.Exists)
            {
                _Model.Create();
            }
            if (!_Favorite.Exists)
            {
                _Favorite.Create();
            }
        }
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            // The Windows player keeps data under the build's data folder and puts Favorite inside
            // DATA, unlike the iOS and Android layouts.
            _probjectPath = Application.dataPath;
            DirectoryInfo _targetpath = new DirectoryInfo(_probjectPath + "/DATA/Target/");
            DirectoryInfo _Vedio = new DirectoryInfo(_probjectPath + "/DATA/Video/");
            DirectoryInfo _Audio = new DirectoryInfo(_probjectPath + "/DATA/Audio/");
            DirectoryInfo _Image = new DirectoryInfo(_probjectPath + "/DATA/Image/");
            DirectoryInfo _Model = new DirectoryInfo(_probjectPath + "/DATA/Model/");
            DirectoryInfo _Favorite = new DirectoryInfo(_probjectPath + "/DATA/Favorite/");

            if (!_targetpath.Exists)
            {
                _targetpath.Create();
            }
            if (!_Vedio.Exists)
            {
                _Vedio.Create();

            }
            if (!_Audio.Exists)
            {
                _Audio.Create();
            }
            if (!_Image.Exists)
            {
                _Image.Create();
            }
            if (!_Model.Exists)
            {
                _Model.Create();
            }
            if (!_Favorite.Exists)
            {
                _Favorite.Create();
            }
        }
    }


    void ReturePath(string path)
    {
        // An empty path falls back to persistentDataPath; otherwise the project name is appended,
        // so "/sdcard" becomes "/sdcard/IxvaLin". A null path counts as non-empty and gives
        // "/IxvaLin".
        if (path != string.Empty)
        {
            _probjectPath = path + "/" + _probjectName;
        }
        else
        {
            _probjectPath = Application.persistentDataPath;
        }
        DirectoryInfo _targetpath = new DirectoryInfo(_probjectPath + "/DATA/Target/");
        DirectoryInfo _Vedio = new DirectoryInfo(_probjectPath + "/DATA/Video/");
        DirectoryInfo _Audio = new DirectoryInfo(_probjectPath + "/DATA/Audio/");
        DirectoryInfo _Image = new DirectoryInfo(_probjectPath + "/DATA/Image/");
        DirectoryInfo _Model = new DirectoryInfo(_probjectPath + "/DATA/Model/");
        // Favorite always goes under persistentDataPath, even when the data root is on the path
        // passed in.
        DirectoryInfo _Favorite = new DirectoryInfo(Application.persistentDataPath + "/Favorite/");
        if (!_targetpath.Exists)
        {
            _targetpath.Create();
        }
        if (!_Vedio.Exists)
        {
            _Vedio.Create();
        }
        if (!_Audio.Exists)
        {
            _Audio.Create();
        }
        if (!_Image.Exists)
        {
            _Image.Create();
        }
        if (!_Model.Exists)
        {
            _Model.Create();
        }
        if (!_Favorite.Exists)
        {
            _Favorite.Create();
        }
    }


}
