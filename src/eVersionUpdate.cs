/*
 * Checks the app version at start, then either shows a tip or starts recognition. Offline,
 * cloud-data builds show the network-error tip and others start directly. Online, the service data
 * at appManager._serverAddress is parsed: a service that disallows use shows the can't-use tip, a
 * newer version shows the update tip, cloud-data builds hand the data set to eDataSetManager, and
 * the rest start through StarApp.
 */
using UnityEngine;
using System.Collections;
using System;



public class eVersionUpdate : MonoBehaviour
{
    private eService serviceData;
    private eAppManager appManager;
    private eUiManager uiManager;
    private eImageTargetManager itManager;
    // Use this for initialization
    void Start()
    {
        appManager = GetComponent<eAppManager>();
        uiManager = GetComponent<eUiManager>();
        itManager = (eImageTargetManager)FindObjectOfType(typeof(eImageTargetManager)); 
        
        CheckAppVersion();
    }

    public void OnClickRestart()
    {
        CheckAppVersion();
    }

    public void OnClickUpdate()
    {
        // serviceData is only set after a successful download and parse, so before that this does
        // nothing.
        if (serviceData != null)
        {
            Application.OpenURL(serviceData.AppURL);
        }
    }

    public void OnClickCancel()
    {

        StartCoroutine(StarApp());

    }

    void CheckAppVersion()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.Log("Net Error");
           
                if (appManager.IsCloudData)
                {
                    uiManager.OnShowNetErrorTip(true);
                }
                else
                {
                    StartCoroutine(StarApp());
                }
            
            
        }
        else
        {
            
            Debug.Log("Link Servis...");
            StartCoroutine(LoadJson(appManager._serverAddress));

        }
    }

    /// <summary>
    /// On a network or HTTP error the check is skipped with a log and the app starts as it is.
    /// </summary>
    IEnumerator LoadJson(string url)
    {
        WWW www = new WWW(url);
        
        yield return www;

        if (www.error == null)
        {
            eScrviceParser parser = new eScrviceParser();
             serviceData = parser.ParserServiceData(www.text);

             if (serviceData.CanUse)
             {
                 // Only a strictly newer server version shows the update tip; equal versions go on
                 // to load data or start.
                 if (appManager._currentVersion < serviceData.Version)
                 {
                     uiManager.OnShowUpdateTip(true, serviceData.ForcedToUpdate, appManager._currentVersion.ToString(), serviceData.Version.ToString(), serviceData.AppInfo);

                 }
                 else
                 {
                     if (appManager.IsCloudData)
                     {
                         uiManager.OnShowLinkTipText("正在更新数据-请稍后");
                         uiManager.OnShowLinkTip(true);
                         // The link tip stays visible while eDataSetManager loads; this component
                         // and uiManager are passed to it.
                         GetComponent<eDataSetManager>().LoadDataSet(serviceData.DataSet, this, uiManager);
                     }
                     else
                     {
                         StartCoroutine(StarApp());
                     }
                 }
             }
             else
             {
                 uiManager.OnShowCanUseTip(true);
             }
        }
        else
        {
            Debug.Log("Link Servis Error...Jump... " + www.error);
            StartCoroutine(StarApp());
            
                
           
        }
    }

    /// <summary>
    /// Public iterator: callers must run it with StartCoroutine, since calling it directly does not
    /// execute the body. Waits 0.5 s, then turns recognition on through eImageTargetManager.
    /// </summary>
    public IEnumerator StarApp()
    {
        yield return new WaitForSeconds(0.5f);
            itManager.OneRecognition(true);
    }

}
