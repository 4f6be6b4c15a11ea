/*
 * Starts the eTargetPlayer on this object at index 0, if there is one.
 */
using UnityEngine;

public class PlayTarget : MonoBehaviour
{
	
	void Start ()
	{
		eTargetPlayer player = GetComponent<eTargetPlayer> ();

		if (player != null) {
			player.Play (0);
		}
	}

}
