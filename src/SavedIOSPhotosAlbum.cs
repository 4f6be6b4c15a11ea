/*
 * Unity component whose Save method passes its string argument to _SavePhoto.
 */
using UnityEngine;

public partial class SavedIOSPhotosAlbum : MonoBehaviour {
	public void Save(string _p) {
		_SavePhoto(_p);
	}
}
