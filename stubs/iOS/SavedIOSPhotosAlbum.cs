// Stand-in for the iOS photo-album plugin (not its code): the native half of the partial class,
// compiled with the scripts. It copies the image into the device folder's PhotosAlbum.
using System.IO;
using UnityEngine;

public partial class SavedIOSPhotosAlbum
{
    static void _SavePhoto(string path)
    {
        string album = Directory.CreateDirectory(Path.Combine(Player.device, "PhotosAlbum")).FullName;
        File.Copy(path, Path.Combine(album, Path.GetFileName(path)), true);
    }
}
