using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The favourite targets: their names are saved to Favorite.xml in the Favorite folder and read back
/// at Start; each has an item, with its thumbnail, in the list panel uiRoot.
/// </summary>
[RequireComponent(typeof(xml))]
public class eFavoriteManager : MonoBehaviour {

    public GameObject uiRoot;

    private List<string> favorites = new List<string>();
    private eAppManager appManager;
    private string path;

    void Start() {
        appManager = (eAppManager)FindObjectOfType(typeof(eAppManager));
        // The Favorite folder sits under DATA on Windows and under persistentDataPath elsewhere, as
        // eAppManager makes it.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            path = Application.dataPath + "/DATA/Favorite/Favorite.xml";
        }
        else
        {
            path = Application.persistentDataPath + "/Favorite/Favorite.xml";
        }

        if (File.Exists(path))
        {
            favorites = (List<string>)GetComponent<xml>().Load(path, typeof(List<string>));
            StartCoroutine(AddItems());
        }
    }

    // On Android the project folder, where the thumbnails are cached, comes from the plugin a
    // frame later.
    IEnumerator AddItems() {
        while (appManager.GetProbjectPath() == null)
        {
            yield return null;
        }
        foreach (string name in favorites)
        {
            AddItem(name);
        }
    }

    /// <summary>
    /// A target already in the list is not added again.
    /// </summary>
    public void AddFavoriteItem(GameObject target) {
        string name = target.GetComponent<eImageTarget>().targetName;
        if (!favorites.Contains(name))
        {
            favorites.Add(name);
            GetComponent<xml>().Save(path, favorites, typeof(List<string>));
            AddItem(name);
        }
    }

    public int GetFavoriteNum() {
        return favorites.Count;
    }

    /// <summary>
    /// The list item's button: the list closes and the target is shown in favourite mode.
    /// </summary>
    public void OnOpenFavoriteItem(string targetName) {
        uiRoot.SetActive(false);
        FindTarget(targetName).OnTrackingFound(true);
    }

    private void AddItem(string name) {
        GameObject item = new GameObject(name);
        item.transform.SetParent(uiRoot.transform);
        item.AddComponent<RawImage>();

        eImageTarget target = FindTarget(name);
        if (target != null && !string.IsNullOrEmpty(target.targetTexture))
        {
            GameObject loader = new GameObject("LoadFavoriteItemImage");
            loader.AddComponent<eLoadFavoriteItemImage>().Load(target.targetTexture, appManager.GetProbjectPath(), item);
        }
    }

    private eImageTarget FindTarget(string name) {
        eImageTarget[] targets = (eImageTarget[])FindObjectsOfType(typeof(eImageTarget));
        foreach (eImageTarget target in targets)
        {
            if (target.targetName == name)
            {
                return target;
            }
        }
        return null;
    }
}
