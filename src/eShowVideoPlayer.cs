/*
 * Keeps this object's renderer off until its media player reports playing, then shows it two
 * seconds later.
 */
using UnityEngine;
using System.Collections;

public class eShowVideoPlayer : MonoBehaviour
{
		public bool isAutoShow=true;

		private MediaPlayerCtrl _mediaPlayer;
		private bool _isShow;


		void Awake()
		{
				_mediaPlayer = GetComponent<MediaPlayerCtrl> ();
		}

		public void Show(bool s)
		{
				isAutoShow = s;
		}
	

		void Update()
		{
				if (_mediaPlayer == null||_isShow) {
						return;
				}

				if (!isAutoShow) {
					return;
				}

				MediaPlayerCtrl.MEDIAPLAYER_STATE state = _mediaPlayer.GetCurrentState ();

				if (state == MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {
						StartCoroutine(ShowNow());
				} else {
						GetComponent<Renderer> ().enabled = false;
						_isShow=false;
				}
		}

		IEnumerator ShowNow()
		{
				// Set before the wait so Update starts only one coroutine; after that Update
				// returns early, so the renderer is never hidden again here.
				_isShow=true;
				yield return new WaitForSeconds (2.0f);
				GetComponent<Renderer> ().enabled = true;
		}
}
