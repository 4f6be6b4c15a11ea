using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Downloads the data sets named by the service, one eLoadDataSet each, shows the overall percent,
/// then loads the cloud targets' content and starts the app.
/// </summary>
public class eDataSetManager : MonoBehaviour {

    /// <summary>
    /// The cloud targets, in the order of the .json descriptors in the service's data sets.
    /// </summary>
    public List<eImageTarget> cloudTargets = new List<eImageTarget>();

    private eVersionUpdate versionUpdate;
    private eUiManager uiManager;
    private float[] progress;
    private bool[] done;

    /// <summary>
    /// A URL ending in .json is a descriptor; jsonindex counts descriptors only.
    /// </summary>
    public void LoadDataSet(string[] urls, eVersionUpdate update, eUiManager ui) {
        versionUpdate = update;
        uiManager = ui;
        progress = new float[urls.Length];
        done = new bool[urls.Length];
        Directory.CreateDirectory(Application.persistentDataPath + "/DataSet/");

        int jsonindex = 0;
        for (int i = 0; i < urls.Length; i++)
        {
            bool json = urls[i].EndsWith(".json");
            GameObject loader = new GameObject("LoadDataSet" + i);
            loader.AddComponent<eLoadDataSet>().LoadDataSet(urls[i], i, json, jsonindex, this);
            if (json)
            {
                jsonindex++;
            }
        }
    }

    public void SetDataProgress(int index, float value) {
        progress[index] = value;
        ShowProgress(uiManager, progress);
    }

    /// <summary>
    /// Shows the overall percent of the items' progress values in the link tip.
    /// </summary>
    public static void ShowProgress(eUiManager ui, float[] progress) {
        float sum = 0;
        foreach (float p in progress)
        {
            sum += p;
        }
        ui.OnShowLinkTipText("正在更新数据-请稍后 " + (int)(sum * 100 / progress.Length) + "%");
    }

    public void SetDataJson(int id, string url) {
        cloudTargets[id].jsonUrl = url;
    }

    public void SetDataProgressDone(int index) {
        done[index] = true;
        if (System.Array.Exists(done, d => !d))
        {
            return;
        }
        uiManager.OnShowLinkTip(false);
        foreach (eImageTarget target in cloudTargets)
        {
            if (target.jsonUrl != string.Empty)
            {
                target.gameObject.AddComponent<eLoadTargetData>();
            }
        }
        StartCoroutine(versionUpdate.StarApp());
    }
}
