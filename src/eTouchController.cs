/*
 * Turns taps into button clicks and, when enabled, into effect objects placed where the pointer
 * ray meets the scene. Update reads the mouse when test is set, and the first touch in any case. A
 * press goes through HandleTap; a held or moving pointer moves the current effect or spawns one.
 * OnTouchEffect supplies the prefab and modes and switches effects on; OffTouchEffect switches
 * them off.
 */
using UnityEngine;

public class eTouchController : MonoBehaviour
{
		public bool test;

		private GameObject _touchPrefab;
		private Vector3 mTouchPosition;
		private bool mIsTouchEffect;
		private bool mIsMultiEffect;
		private bool mIsSurface;
		private bool mOnSurface;
	
		private GameObject _currentEffect;


		void Update ()
		{
				if (test) {
						if (Input.GetMouseButtonDown (0)) {
						mTouchPosition = Input.mousePosition;
						HandleTap ();	
						}

						if (Input.GetMouseButton (0)) {			
								if(mIsTouchEffect)
								{
										if(_currentEffect!=null)
										{
											MoveEffect(Input.mousePosition);
										}else if(_touchPrefab!=null)
										{					
												TapEffect(Input.mousePosition);
										}
								}					
						}
				}

				if (Input.touchCount > 0) {
						// Only the first touch is used; other fingers are ignored.
						Touch touch = Input.touches [0];

						if (touch.phase == TouchPhase.Began) {
								mTouchPosition = touch.position;
								HandleTap ();	
						}

						if (touch.phase == TouchPhase.Moved) {
								if(mIsTouchEffect)
								{
								if(_currentEffect!=null)
								{
										MoveEffect(touch.position);
								}else if(_touchPrefab!=null)
								{					
									
										 TapEffect(touch.position);
								}
								}
						} else if (touch.phase == TouchPhase.Ended) {
						}
			
				}


		}

		void HandleTap ()
		{
				
				// The effect is placed before the button check, so a tap on a button also spawns
				// one.
				if (mIsTouchEffect&&_touchPrefab != null) {
						TapEffect (mTouchPosition);
				}

		eButton btn = PickButton (mTouchPosition);

		if (btn != null) {
			btn.OnClick();
		}
		}

		void TapEffect (Vector3 screenPoint)
		{
				Ray ray = Camera.main.ScreenPointToRay (screenPoint);
			
				RaycastHit hit;

				// Without a hit, the effect goes 400 units along the ray, facing the camera's
				// forward; a hit uses the hit point and faces into the surface.
				Vector3 p =ray.GetPoint(400);
				Vector3 f = Camera.main.transform.forward;
				GameObject target=null;

		if (Physics.Raycast (ray, out hit,10000)) {
						p = hit.point;
						f =-hit.normal;
						target=hit.transform.gameObject;
				} else if (mIsSurface) {
						// Vector3.zero marks no position, so in surface mode a miss places
						// nothing.
						p = Vector3.zero;
				}

				if (p != Vector3.zero) {
						// Integer arguments select the integer overload, so the roll is a whole
						// number from -180 to 179; the scale is a float from 0.6 to 1.5.
						float z=Random.Range(-180,180);
						float scale=Random.Range(0.6f,1.5f);
					
						// In multi mode every call spawns a new effect and _currentEffect points
						// at the newest; otherwise one effect is created once and then moved.
						if (mIsMultiEffect) {
								_currentEffect = Instantiate (_touchPrefab, p, Quaternion.identity)as GameObject;
								_currentEffect.transform.forward = f;
							
							Vector3 r=_currentEffect.transform.rotation.eulerAngles;
							r.z=z;
							_currentEffect.transform.rotation=Quaternion.Euler(r);

								_currentEffect.transform.localScale = new Vector3 (scale, scale, scale);

								// On surface it follows the hit object; a miss has none to follow.
								if (mOnSurface && target != null) {
										_currentEffect.transform.parent = target.transform;
								}
						} else if (_currentEffect == null) {
								_currentEffect = Instantiate (_touchPrefab, p, Quaternion.identity)as GameObject;
								_currentEffect.transform.forward = f;

							Vector3 r=_currentEffect.transform.rotation.eulerAngles;
							r.z=z;
							_currentEffect.transform.rotation=Quaternion.Euler(r);

								_currentEffect.transform.localScale = new Vector3 (scale, scale, scale);

								if (mOnSurface && target != null) {
										_currentEffect.transform.parent = target.transform;
								}
						} else {
								_currentEffect.transform.position = p;
								_currentEffect.transform.forward = f;

							Vector3 r=_currentEffect.transform.rotation.eulerAngles;
							r.z=z;
							_currentEffect.transform.rotation=Quaternion.Euler(r);

								_currentEffect.transform.localScale = new Vector3 (scale, scale, scale);
						}
				}
		}

		void MoveEffect (Vector3 screenPoint)
		{
		Vector3 p=GetTouchWorldPos(screenPoint);

		if (p != Vector3.zero) {
			_currentEffect.transform.position=p;
			// Resets the ObjectDestroy timer so the effect lives while it is being dragged; the
			// prefab needs that component.
			_currentEffect.GetComponent<ObjectDestroy>().RestTime();
		}


		}

		Vector3 GetTouchWorldPos(Vector3 screenPoint)
		{
		Ray ray = Camera.main.ScreenPointToRay (screenPoint);	
		RaycastHit hit;
		Vector3 pos=ray.GetPoint(400);

		if (Physics.Raycast (ray, out hit,10000)) {
			pos = hit.point;
		} else if (mIsSurface) {
			pos = Vector3.zero;
		}

		return pos;
		}

		Quaternion GetTouchWorldQuaternion(Vector3 screenPoint)
		{
				Ray ray = Camera.main.ScreenPointToRay (screenPoint);	
				RaycastHit hit;
				Vector3 pos = ray.GetPoint (400);
				Quaternion q;
				Transform tf = Camera.main.transform;

				// FromToRotation treats both positions as direction vectors from the world origin.
				q = Quaternion.FromToRotation (pos, tf.position);

				if (Physics.Raycast (ray, out hit, 10000)) {
						pos = hit.point;
						Debug.Log (hit.transform.name);
						q = Quaternion.FromToRotation (pos, hit.transform.position);
				} else if (mIsSurface) {
						pos = Vector3.zero;
						q = Quaternion.FromToRotation (pos, tf.position);
				}

				return q;
		}
	

		eButton PickButton (Vector3 screenPoint)
		{
				eButton[] btns = (eButton[])FindObjectsOfType (typeof(eButton));

				Ray ray = Camera.main.ScreenPointToRay (screenPoint);
				RaycastHit hit;

				// Buttons are tested in the order FindObjectsOfType returns them. The first whose
				// collider the ray hits within 10000 units is clicked, which isn't necessarily the
				// nearest.
				foreach (eButton i in btns) {
						if (i.GetComponent<Collider>().Raycast(ray,out hit,10000))
								return i;   
				}

				return null;
		}

		public void OnTouchEffect(GameObject prefab,bool multi,bool surface,bool onsurface)
		{
				_touchPrefab = prefab;
				mIsMultiEffect = multi;
				mIsSurface = surface;
				mOnSurface = onsurface;
				mIsTouchEffect = true;
		}

		public void OffTouchEffect()
		{
				_touchPrefab = null;
				// The current effect is only forgotten, not destroyed, so the next tap creates a
				// new one.
				_currentEffect = null;
				mIsMultiEffect = false;
				mIsSurface = false;
				mIsTouchEffect = false;
		}
}
