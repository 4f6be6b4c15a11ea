/*
 * Rotates this object 180 degrees about z when given -1, and resets it otherwise.
 */
using UnityEngine;

public class Change2DOverlay : MonoBehaviour
{
		//改变 2D Overlay 方向
		public void ChangeOverlay (int i)
		{
				Quaternion r = Quaternion.identity;

				if (i == -1) {
						r.eulerAngles = new Vector3 (0, 0, -180);
				}

				transform.localRotation = r;
		}
}
