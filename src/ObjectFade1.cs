/*
 * After startTiime seconds, hides the skinned mesh and turns this component off; without a
 * SkinnedMeshRenderer it does nothing. Each OnStart call reads the material colour and starts
 * another timer.
 */
using UnityEngine;
using System.Collections;

public class ObjectFade1 : MonoBehaviour
{

	public float startTiime;
	public float startValue;
	public float endValue;
	[Range(0, 1)] public float
			transitionSpeed ;



		private SkinnedMeshRenderer mr;
		private Color orgineColor;

		private float alphaValue = -1.0f;
	
		// Use this for initialization
		void Start ()
		{
				OnStart();
		}

		public void OnStart()
		{
				 mr = GetComponent <SkinnedMeshRenderer> ();
		
				if (null == mr) {
						return;
				}

				orgineColor = mr.material.GetColor ("_Color");

				StartCoroutine (StartFade ());

		}

	
		IEnumerator StartFade ()
		{
				yield return new WaitForSeconds (startTiime);

				mr.enabled = false;
				enabled = false;
		}




}
