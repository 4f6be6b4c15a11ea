/*
 * Captures the full screen with this object's UI hidden. It then either shows the capture in a
 * RawImage for sharing, or writes it as a PNG to a platform folder and shows a tip for two
 * seconds. OnScreenShot starts the ScreenShot coroutine, which reads the pixels into _screenshot.
 * SaveImageOnDisk encodes that texture, so it returns early until a capture exists. On Android the
 * folder comes from _androidPath, which only ReturePath sets, and _fileName comes from the latest
 * capture; Update counts the tip time that SaveImageOnDisk resets.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class AppScreenShot: MonoBehaviour {

		public GameObject uiroot;
		public GameObject uiTip;
		public RawImage ri;

	
		private string _androidPath;
		private string _fileName;
	
		/// <summary>
		/// Static, so the Java class created in Start is shared by every instance and reused by
		/// SaveImageOnDisk to refresh the album. It is only created on Android.
		/// </summary>
		public static AndroidJavaClass PathJavaClass=null;

		private SavedIOSPhotosAlbum _iosAlbum;

		private bool _screeShotDone;
		private float _tipTime = 0f;

		private Rect _screenShotButtonRect;
		private Rect _tipRect;

		private string _tipMsg;
	
		private OpenWebView  webView=null;
		private eAppManager appManager=null;
		private Texture2D _screenshot;

		public eButtonManager ebm;

		public eUiManager sharePanel;
		public bool bCanShare;

		void Start () {

				webView = (OpenWebView)FindObjectOfType (typeof(OpenWebView));

				appManager = (eAppManager)FindObjectOfType (typeof(eAppManager));

				if (Application.platform == RuntimePlatform.Android) {
						PathJavaClass=new AndroidJavaClass("com.t.getsdpath.GetSdPath");
						// Passes this object's name to the Java side; ReturePath below takes a
						// path string and builds _androidPath from it.
						PathJavaClass.CallStatic("GetDCIMPath",this.gameObject.name);
				}

				if (_iosAlbum == null && this.gameObject.GetComponent<SavedIOSPhotosAlbum>() == null) {
						this.gameObject.AddComponent<SavedIOSPhotosAlbum>();
						_iosAlbum=this.gameObject.GetComponent<SavedIOSPhotosAlbum>();
				}

				// A square one eighth of the screen width, e.g. 135 pixels on a 1080 wide screen,
				// placed against the bottom-right corner.
				float buttonWidth=Screen.width*0.125f;
				_screenShotButtonRect = new Rect (Screen.width - buttonWidth, Screen.height - buttonWidth, buttonWidth, buttonWidth);
				_tipRect = new Rect (Screen.width * 0.25f, Screen.height * 0.5f, Screen.width * 0.5f, Screen.width * 0.5f * 0.25f);
		}

		void Update () {

				if (_screeShotDone) {
						_tipTime+=Time.deltaTime;			

						// The tip stays up for two seconds of summed frame time, then the flag is
						// cleared so counting stops until the next save.
						if (_tipTime >=2.0f) {
								uiTip.SetActive (false);
								_screeShotDone = false;
						}				
				}
		}
	
		void OnGUI () {
		}
	
		public void OnScreenShot()
		{
				ebm = FindObjectOfType<eButtonManager> ();
				if (ebm)
				{
						ebm.showUI=false;
				}
				StartCoroutine (ScreenShot ());
		}
	
		IEnumerator  ScreenShot()
		{
				if (uiroot != null) {
						uiroot.SetActive (false);
						Image[] images = this.gameObject.GetComponentsInChildren<Image> ();

						foreach (Image i in images) {
								i.enabled = false;
						}
				}

				// Two end-of-frame waits let a frame without the hidden UI finish rendering before
				// ReadPixels copies it.
				yield return new WaitForEndOfFrame();
				yield return new WaitForEndOfFrame();
		
				// The leading slash lets the name be appended directly to a folder path in
				// SaveImageOnDisk.
				_fileName = "/"+ GetFileName ();
		
				int width = Screen.width;
				int height = Screen.height;
				// The previous capture is destroyed before it is replaced, so repeated shots don't
				// keep old textures alive.
				Destroy (_screenshot);
				_screenshot = new Texture2D (width, height, TextureFormat.RGB24, false);
				_screenshot.ReadPixels (new Rect (0, 0, width, height), 0, 0);
				_screenshot.Apply ();
		
				if(bCanShare)
				{
						ri.texture=_screenshot;
						ri.gameObject.SetActive(true);
				}else
				{
						SaveImageOnDisk();
				}

				if (uiroot != null) {
						uiroot.SetActive (true);
		
						Image[] images = this.gameObject.GetComponentsInChildren<Image> ();
		
						foreach (Image i in images) {
								i.enabled = true;
						}
				}
		}

		public void ShowUI()
		{

		}

		public void  SaveImageOnDisk()
		{		
				if (!_screenshot) {
						return;
				}

				byte[] bytes= _screenshot.EncodeToPNG();

				if (Application.platform == RuntimePlatform.Android) {

						_tipMsg="已保存到: "+_androidPath+_fileName;

						FileStream fs=new FileStream(_androidPath+_fileName,FileMode.Create);

						fs.Write(bytes,0,bytes.Length);
						fs.Close();
						PathJavaClass.CallStatic("RefreshAlbum",_androidPath+_fileName);

				}
		
				if (Application.platform == RuntimePlatform.IPhonePlayer) {				

						FileStream fs=new FileStream(Application.persistentDataPath+_fileName,FileMode.Create);

						fs.Write(bytes,0,bytes.Length);
						fs.Close();					
						_iosAlbum.Save(Application.persistentDataPath+_fileName);
				}

				// Restarting the timer here makes Update hide uiTip two seconds after this save.
				_tipTime = 0.0f;
				_screeShotDone = true;
				uiTip.SetActive (true);

		}

		private string GetFileName()
		{
				string fileName = appManager._probjectName + "_ScreenShot";

				// The timestamp follows the current culture's DateTime format. Splitting on slash,
				// space and colon makes each part an underscore-separated piece; any other
				// separator stays in the name.
				string time = System.DateTime.Now.ToString ();

				string[] date = time.Split (new char[] { '/',' ',':' });

				for (int i=0; i<date.Length; i++) {
						fileName+="_"+date[i];
				}
			
				return fileName+".png";
		}
	
		void ReturePath(string path)
		{
				// An empty path falls back to the app's persistent data folder. Either way a
				// subfolder named after the project is used and is created if absent.
				if (path != string.Empty) {
				
						_androidPath = path + "/" + appManager._probjectName;
				} else {
						_androidPath = Application.persistentDataPath + "/" + appManager._probjectName;
				}

				DirectoryInfo androidPath = new DirectoryInfo (_androidPath + "/");
		
				if (!androidPath.Exists) {
						androidPath.Create ();
				}
		}
}
