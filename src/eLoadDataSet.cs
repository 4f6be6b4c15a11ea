/*
 * Downloads one data set entry for eDataSetManager. JSON entries are parsed and handed over by
 * jsonId, and other files are written to a DataSet folder under the text after the URL's last '/'.
 * While loading, Update reports progress at slot ind every frame.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class eLoadDataSet : MonoBehaviour {

    private eDataSetManager manager;

    private WWW www;

    private int ind;

    private int jsonId;

    private bool isJson;

    private bool loading;

    void Update() {
        if (loading)
        {
            manager.SetDataProgress(ind, www.progress);
        }
    }

    public void LoadDataSet(string url, int index, bool json, int jsonindex,eDataSetManager dataSetManager) {

        isJson = json;
        jsonId = jsonindex;

        ind = index;
        manager = dataSetManager;

        StartCoroutine(Load(url));
    }

    IEnumerator Load(string url) {
        www = new WWW(url);

        loading = true;

        yield return www;

        if (www.error == null)
        {

            if (isJson)
            {

                eDataJsonParser parser = new eDataJsonParser();

                eDataJson _jsonData = parser.ParserDataJson(www.text);

                manager.SetDataJson(jsonId, _jsonData.Json);
            }
            else {
                string name = url.Substring(url.LastIndexOf('/') + 1);
                string path;
                // In the Windows editor files go to a fixed local folder, and elsewhere under
                // persistentDataPath.
                if (Application.platform == RuntimePlatform.WindowsEditor)
                {
                    path = "e:/TestData/DataSet/";
                }
                else {
                    path = Application.persistentDataPath + "/DataSet/";
                }

                FileStream fs = File.Create(path + name);
                fs.Write(www.bytes, 0, www.bytes.Length);
                fs.Close();
            }

            // Progress is set to 1 before done, since the last Update reading may be lower.
            manager.SetDataProgress(ind, 1);
            manager.SetDataProgressDone(ind);
            Destroy(this.gameObject);
        }
        else {
            // A failed download still ends, so the others and the app's start are not held up.
            manager.SetDataProgressDone(ind);
            Destroy(this.gameObject);
        }



    }

}
