/*
 * Load chooses the cached file if it exists, otherwise the remote URL. LoadImg then fetches it,
 * writes it to the cache only when it came from the URL, puts the texture on obj's RawImage and
 * destroys the loader object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;

/// <summary>
/// Loads a favourite thumbnail, caching it under DATA/Image by file name, onto the item's RawImage.
/// </summary>
public class eLoadFavoriteItemImage : MonoBehaviour {

    private string localFile;

    private WWW imgData;

    private GameObject imgObject;

    public void Load(string url,string localurl ,GameObject obj) {

        imgObject = obj;

        string name = url.Substring(url.LastIndexOf('/') + 1);

        localFile = localurl + "/DATA/Image/" + name;

        FileInfo temp = new FileInfo(localFile);

        if (temp.Exists)
        {
            StartCoroutine(LoadImg("file:///" + localFile,false));
        }
        else {
            StartCoroutine(LoadImg(url,true));
        }
    }

    IEnumerator LoadImg(string url,bool save) {

        imgData = new WWW(url);

        yield return imgData;

        if (imgData.error == null)
        {

            if (save)
            {
                FileStream fs = File.Create(localFile);
                fs.Write(imgData.bytes, 0, imgData.bytes.Length);
                fs.Close();
            }
            imgObject.GetComponent<RawImage>().texture = imgData.texture;

            Destroy(this.gameObject);
        }
        else {
            // On failure the error is logged, the image is left unchanged and the loader object
            // stays alive.
            Debug.Log(imgData.error);
        }
    }
}
