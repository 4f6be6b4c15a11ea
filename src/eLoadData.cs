using UnityEngine;
using System.Collections;
using System.IO;
using Vuforia;

public class eLoadData : MonoBehaviour {

    /// <summary>
    /// Slot in eLoadTargetData for this item's progress and done state; insideVideoIndex is a
    /// separate slot for a model's video.
    /// </summary>
    private int index;

    private string path;

    private WWW targetData;

    private bool _isSave;
    private bool _isLoading;
    private bool _isLoaddone;

    private eLoadTargetData loadTarget;

    private eAppManager appManager;

    private TARGETDATA.TargetLoadType type = TARGETDATA.TargetLoadType.TEXTURE;

    private string insideVideoPath;

    private int insideVideoIndex;

    private WWW insideVideo;

    private bool _isLoadInsideVideo;
    private bool _isLoaddoneInsideVideo;

    /// <summary>
    /// Set by LoadInsideVideo, and cleared when the video download fails. While it is set, a model
    /// waits in Update for its video before reporting done.
    /// </summary>
    private bool useInside;

    private GameObject model;

    /// <summary>
    /// Models finish asynchronously: done is reported only once the model and, if used, its inside
    /// video have both loaded or failed, and then this loader object is destroyed.
    /// </summary>
    void Update() {

        if (_isLoading)
        {
            loadTarget.SetProgress(index, targetData.progress);
        }

        if (_isLoadInsideVideo)
        {
            loadTarget.SetProgress(insideVideoIndex, insideVideo.progress);
        }


        // Non-model items finish in LoadData, so only models are completed here.
        if (_isLoaddone && type == TARGETDATA.TargetLoadType.MODEL)
        {
            if (useInside)
            {
                if (_isLoaddoneInsideVideo)
                {
                    // The video player inside the model is pointed at the cached file and enabled
                    // only once both the model and the file exist.
                    if (model != null && model.GetComponentInChildren<VideoPlaybackBehaviour>() != null)
                    {
                        model.GetComponentInChildren<VideoPlaybackBehaviour>().m_path = "file:///" + insideVideoPath;
                        Debug.Log("Set Video URL : file:///" + insideVideoPath);
                        model.GetComponentInChildren<VideoPlaybackBehaviour>().enabled = true;
                    }
                    // Both slots are marked done before the loader object is destroyed.
                    loadTarget.SetTargetDone(insideVideoIndex);
                    loadTarget.SetTargetDone(index);
                    Destroy(this.gameObject);
                }
            }
            else {
                loadTarget.SetTargetDone(index);
                Destroy(this.gameObject);
            }
        }

    }

    /// <summary>
    /// The file name is the text after the last '/'. For example, media/intro.mp4 gives
    /// &lt;project&gt;/DATA/Video/intro.mp4, and a URL without '/' uses the whole string. A cached
    /// file is reported complete at once, with no download.
    /// </summary>
    public void LoadInsideVideo(string url , int i) {

        useInside = true;

        _isLoadInsideVideo = false;
        _isLoaddoneInsideVideo = false;

        insideVideoIndex = i;
        string name = url.Substring(url.LastIndexOf('/') + 1);

        insideVideoPath = appManager.GetProbjectPath() + "/DATA/Video/" + name;

        FileInfo temp = new FileInfo(insideVideoPath);

        if (temp.Exists)
        {
            loadTarget.SetProgress(insideVideoIndex, 1);
            _isLoadInsideVideo = false;
            _isLoaddoneInsideVideo = true;
        }
        else {
            StartCoroutine(StartLoadInsideVideo(url));
        }
    }

    /// <summary>
    /// The bytes are written to the cache only after a successful download, after which Update can
    /// finish the model.
    /// </summary>
    IEnumerator StartLoadInsideVideo(string url) {
        Debug.Log(url);
        insideVideo = new WWW(url);

        _isLoadInsideVideo = true;
        _isLoaddoneInsideVideo = false;

        yield return insideVideo;

        // On error the model goes on without its inside video, and the video's index is done.
        if (insideVideo.error == null)
        {
            _isLoadInsideVideo = false;
            FileStream fs = File.Create(insideVideoPath);
            fs.Write(insideVideo.bytes, 0, insideVideo.bytes.Length);
            fs.Close();
            _isLoaddoneInsideVideo = true;
        }
        else {
            Debug.Log("TargetPlayer Inside Video Load Error : " + insideVideo.error);
            _isLoadInsideVideo = false;
            useInside = false;
            loadTarget.SetTargetDone(insideVideoIndex);
        }
    }

    public void Load(TARGETDATA.TargetLoadType t, string url, int i, eLoadTargetData tar) {
        appManager = (eAppManager)GameObject.FindObjectOfType(typeof(eAppManager));

        _isSave = false;
        _isLoading = false;
        _isLoaddone = false;

        loadTarget = tar;
        type = t;
        index = i;

        Debug.Log("URL :::::::::::: "+url);
        string name = url.Substring(url.LastIndexOf('/') + 1);

        // TOUCH and MODEL share the Model folder, and TEXTURE and BUTTON share the Image folder.
        switch (type) {
            case TARGETDATA.TargetLoadType.TOUCH:
                path = appManager.GetProbjectPath() + "/DATA/Model/" + name;
                break;
            case TARGETDATA.TargetLoadType.TEXTURE:
                path = appManager.GetProbjectPath() + "/DATA/Image/" + name;
                break;
            case TARGETDATA.TargetLoadType.VIDEO:
                path = appManager.GetProbjectPath() + "/DATA/Video/" + name;
                break;
            case TARGETDATA.TargetLoadType.AUDIO:
                path = appManager.GetProbjectPath() + "/DATA/Audio/" + name;
                break;
            case TARGETDATA.TargetLoadType.BUTTON:
                path = appManager.GetProbjectPath() + "/DATA/Image/" + name;
                break;
            case TARGETDATA.TargetLoadType.MODEL:
                path = appManager.GetProbjectPath() + "/DATA/Model/" + name;
                break;
        }

        FileInfo temp = new FileInfo(path);
        // A cached video needs no loading: the player on this object is enabled, the item is
        // marked done, and only this loader component is removed.
        if (temp.Exists) {
            _isSave = false;
            if (type == TARGETDATA.TargetLoadType.VIDEO)
            {
                GetComponent<VideoPlaybackBehaviour>().enabled = true;

                loadTarget.SetProgress(index, 1);
                loadTarget.SetTargetDone(index);
                Destroy(this);
            }
            else
            {
                StartCoroutine(LoadData("file:///" + path));
            }
        }
        else {
            // _isSave marks a remote download, so LoadData writes the bytes to path.
            _isSave = true;
            StartCoroutine(LoadData(url));
        }
    }

    IEnumerator LoadData(string url) {

        targetData = new WWW(url);

        _isLoading = true;
        _isLoaddone = false;

        yield return targetData;

        if (targetData.error == null) {

            _isLoading = false;
            if (_isSave)
            {
                FileStream fs = File.Create(path);
                fs.Write(targetData.bytes, 0, targetData.bytes.Length);
                fs.Close();
            }

            // TEXTURE and BUTTON set this object's material texture, AUDIO sets and plays the clip
            // on this object's eAudioPlayer, and VIDEO enables the player.
            switch (type)
            {
                case TARGETDATA.TargetLoadType.TOUCH:
                    // The prefab is only loaded, not instantiated; it becomes
                    // eImageTarget.touchPrefab for InitCloudImageTarget. Unload(false) frees the
                    // bundle but keeps the loaded asset.
                    string touchname = targetData.assetBundle.mainAsset.name;
                    GameObject touchmodel = targetData.assetBundle.LoadAsset(touchname, typeof(GameObject)) as GameObject;
                    yield return touchmodel;
                    GetComponent<eImageTarget>().touchPrefab = touchmodel;
                    targetData.assetBundle.Unload(false);
                    break;
                case TARGETDATA.TargetLoadType.TEXTURE:
                    gameObject.GetComponent<Renderer>().material.mainTexture = targetData.texture;
                    break;
                case TARGETDATA.TargetLoadType.VIDEO:
                    GetComponent<VideoPlaybackBehaviour>().enabled = true;
                    break;
                case TARGETDATA.TargetLoadType.AUDIO:
                    gameObject.GetComponent<eAudioPlayer>().SetClip(targetData.audioClip);
                    gameObject.GetComponent<eAudioPlayer>().Play();                    
                    break;
                case TARGETDATA.TargetLoadType.BUTTON:
                    gameObject.GetComponent<Renderer>().material.mainTexture = targetData.texture;
                    break;
                case TARGETDATA.TargetLoadType.MODEL:

                    string name = targetData.assetBundle.mainAsset.name;
                    Debug.Log("model:" + name);
                    GameObject modeltemp = targetData.assetBundle.LoadAsset(name, typeof(GameObject)) as GameObject;

                    yield return modeltemp;

                    // The model becomes a sibling of this object, with an identity local pose
                    // under the same parent, and its eTargetPlayer is handed to loadTarget.
                    model = GameObject.Instantiate(modeltemp) as GameObject;

                    loadTarget.SetTargetPlayer(model.GetComponent<eTargetPlayer>());

                    targetData.assetBundle.Unload(false);
                    model.transform.parent = transform.parent;
                    model.transform.localPosition = Vector3.zero;
                    model.transform.localRotation = Quaternion.identity;
                    model.transform.localScale = Vector3.one;
                    break;
            }

            

            // Models finish in Update, where they may wait for an inside video. Other items finish
            // here, and only this component is removed so the texture, audio or video on the
            // object stays.
            if (type == TARGETDATA.TargetLoadType.MODEL)
            {
                _isLoaddone = true;
            }
            else {
                loadTarget.SetTargetDone(index);
                Destroy(this);
            }


        }
        else {
            Debug.Log("Target Data Load Error :" + url);
            Debug.Log("Target Data Load Error :" + targetData.error);
            // A failed item still finishes, as above, so the target is set up with what did load.
            _isLoading = false;
            if (type == TARGETDATA.TargetLoadType.MODEL)
            {
                _isLoaddone = true;
            }
            else {
                loadTarget.SetTargetDone(index);
                Destroy(this);
            }
        }
    }
}
