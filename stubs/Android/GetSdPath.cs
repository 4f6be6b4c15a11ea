// Stand-in for the app's Java plugin on the phone (not its code): it answers the named object with
// SendMessage("ReturePath", folder) on the next frame, as the phone's message queue does.
using UnityEngine;

namespace com.t.getsdpath
{
    public static class GetSdPath
    {
        public static void GetSdcardPath(string objectName)
        {
            Answer(objectName, Player.Folder("sdcard"));
        }

        public static void GetDCIMPath(string objectName)
        {
            Answer(objectName, Player.Folder("sdcard/DCIM"));
        }

        public static void RefreshAlbum(string path)
        {
            Debug.Log("RefreshAlbum " + path);
        }

        static void Answer(string objectName, string folder)
        {
            Player.posts.Add(() => Player.Send(GameObject.Find(objectName), "ReturePath", new object[] { folder }));
        }
    }
}
