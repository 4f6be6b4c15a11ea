/*
 * eDataSetManager adds this component to each cloud target with a non-empty jsonUrl once every
 * data set is done. Start then starts the list download. LoadList sizes the progress and done
 * arrays, including one extra slot per inside video. It creates a holder for each entry and starts
 * an eLoadData there, which reports back through SetProgress, SetTargetPlayer and SetTargetDone.
 * While holders are created, the video, audio and button components are kept in fields. The last
 * SetTargetDone hands them to InitCloudImageTarget.
 */
using UnityEngine;
using System.Collections;
using LitJson;

/// <summary>
/// On a cloud target: downloads its content list (eImageTarget.jsonUrl), puts one eLoadData where
/// that loader expects it for each entry, shows the percent in the link tip while they load, and
/// sets the target up once every item is done.
/// </summary>
public class eLoadTargetData : MonoBehaviour {

    private eImageTarget target;
    private eAppManager appManager;
    private eUiManager uiManager;
    private float[] progress;
    private bool[] done;

    /// <summary>
    /// Each field keeps the component from the latest entry of its type. With two VIDEO entries,
    /// only the later player reaches InitCloudImageTarget.
    /// </summary>
    private eVideoPlayer video;
    private eAudioPlayer audioPlayer;
    private eButtonManager buttons;
    private eTargetPlayer targetPlayer;

    /// <summary>
    /// Needs an eImageTarget on this object whose jsonUrl is already set.
    /// </summary>
    void Start() {
        target = GetComponent<eImageTarget>();
        appManager = (eAppManager)FindObjectOfType(typeof(eAppManager));
        uiManager = (eUiManager)FindObjectOfType(typeof(eUiManager));
        StartCoroutine(LoadList(target.jsonUrl));
    }

    /// <summary>
    /// The list is [{"Type": "MODEL", "Url": "...", "InsideVideo": "..."}, ...]; a model's inside video
    /// takes an index of its own.
    /// </summary>
    IEnumerator LoadList(string url) {
        WWW www = new WWW(url);
        yield return www;

        // On a failed download nothing is sized or created. SetTargetDone can then never run, so
        // the target is not set up.
        if (www.error != null)
        {
            Debug.Log("Target Json Load Error : " + www.error);
            yield break;
        }

        JsonData list = JsonMapper.ToObject(www.text);
        // For example, three entries where one MODEL has an InsideVideo give four progress slots.
        int count = list.Count;
        for (int i = 0; i < list.Count; i++)
        {
            if (HasInsideVideo(list[i]))
            {
                count++;
            }
        }
        progress = new float[count];
        done = new bool[count];
        uiManager.OnShowLinkTip(true);

        // Indexes follow list order, and an inside video takes the slot right after its model. For
        // [TEXTURE, MODEL with inside video, AUDIO] the indexes are 0, 1, 2 for the inside video,
        // and 3. Enum.Parse is case-sensitive, so an unknown Type throws and ends the coroutine.
        int index = 0;
        for (int i = 0; i < list.Count; i++)
        {
            TARGETDATA.TargetLoadType type = (TARGETDATA.TargetLoadType)System.Enum.Parse(typeof(TARGETDATA.TargetLoadType), (string)list[i]["Type"]);
            string dataUrl = (string)list[i]["Url"];
            eLoadData loader = CreateHolder(type, dataUrl).AddComponent<eLoadData>();
            loader.Load(type, dataUrl, index++, this);
            if (HasInsideVideo(list[i]))
            {
                loader.LoadInsideVideo((string)list[i]["InsideVideo"], index++);
            }
        }
    }

    bool HasInsideVideo(JsonData item) {
        // A missing key and an empty string both count as no inside video.
        return item.ContainsKey("InsideVideo") && !string.IsNullOrEmpty((string)item["InsideVideo"]);
    }

    /// <summary>
    /// TOUCH entries load on the target itself. VIDEO, AUDIO and BUTTON entries use their own
    /// holder folders; MODEL, TEXTURE and any other type use targetAniRoot.
    /// </summary>
    GameObject CreateHolder(TARGETDATA.TargetLoadType type, string url) {
        if (type == TARGETDATA.TargetLoadType.TOUCH)
        {
            return gameObject;
        }

        string root = "targetAniRoot";
        if (type == TARGETDATA.TargetLoadType.VIDEO)
        {
            root = "videoRoot";
        }
        else if (type == TARGETDATA.TargetLoadType.AUDIO)
        {
            root = "audioRoot";
        }
        else if (type == TARGETDATA.TargetLoadType.BUTTON)
        {
            root = "uiRoot";
        }
        Transform parent = transform.Find("root/pos/rotation/" + root);
        GameObject holder = new GameObject(type.ToString());
        // Resetting the local transform puts the holder at its folder's origin with the folder's
        // scale.
        holder.transform.parent = parent;
        holder.transform.localPosition = Vector3.zero;
        holder.transform.localRotation = Quaternion.identity;
        holder.transform.localScale = Vector3.one;

        switch (type)
        {
            case TARGETDATA.TargetLoadType.TEXTURE:
                holder.AddComponent<MeshRenderer>();
                break;
            case TARGETDATA.TargetLoadType.BUTTON:
                holder.AddComponent<MeshRenderer>();
                holder.AddComponent<BoxCollider>();
                holder.AddComponent<eButton>();
                holder.AddComponent<eButtonAnimation>();
                // All buttons share one eButtonManager on uiRoot, added with the first BUTTON.
                buttons = parent.GetComponent<eButtonManager>();
                if (buttons == null)
                {
                    buttons = parent.gameObject.AddComponent<eButtonManager>();
                }
                break;
            case TARGETDATA.TargetLoadType.VIDEO:
                holder.AddComponent<MeshRenderer>();
                VideoPlaybackBehaviour playback = holder.AddComponent<VideoPlaybackBehaviour>();
                // The video file name is the last part of the URL. For example, ".../clip.mp4"
                // becomes the project path plus "/DATA/Video/clip.mp4".
                playback.enabled = false;
                playback.m_path = appManager.GetProbjectPath() + "/DATA/Video/" + url.Substring(url.LastIndexOf('/') + 1);
                video = holder.AddComponent<eVideoPlayer>();
                break;
            case TARGETDATA.TargetLoadType.AUDIO:
                audioPlayer = holder.AddComponent<eAudioPlayer>();
                break;
        }
        return holder;
    }

    public void SetProgress(int index, float value) {
        progress[index] = value;
        eDataSetManager.ShowProgress(uiManager, progress);
    }

    public void SetTargetPlayer(eTargetPlayer player) {
        targetPlayer = player;
    }

    /// <summary>
    /// Waits until every slot, inside videos included, is done, then hides the tip and sets the
    /// target up.
    /// </summary>
    public void SetTargetDone(int index) {
        done[index] = true;
        if (System.Array.Exists(done, d => !d))
        {
            return;
        }
        uiManager.OnShowLinkTip(false);
        target.InitCloudImageTarget(video, audioPlayer, buttons, targetPlayer);
    }
}
