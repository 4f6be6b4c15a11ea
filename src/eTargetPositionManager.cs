/*
 * Moves one target object between a fixed on-screen overlay anchor and its tracked pose. Start
 * groups the three anchor lists so index 0 is vertical, 1 horizontal and 2 front, and pos picks an
 * anchor within one. The Show methods record the target and anchor and set which move is due;
 * Update then eases the target toward the anchor in world space (2D) or back to its parent's
 * origin in local space (3D) and snaps it once close.
 */
using UnityEngine;
using System.Collections.Generic;

public class eTargetPositionManager : MonoBehaviour {

    public List<GameObject> OverlayVertical;
    public List<GameObject> OverlayHorizontal;
    public List<GameObject> OverlayFront;

    private GameObject mTargetObject;
    private int OIndex;
    private int OverlayIndex;
    private bool mIsTracking = false;

    private bool mDoShowTargetTo2D = false;
    private bool mDoShowTargetTo3D = false;
    private bool mIsShowingOverlay = false;
    List<List<GameObject>> Overlay;

	// Use this for initialization
	void Start () {
        Overlay = new List<List<GameObject>>();
        Overlay.Add(OverlayVertical);
        Overlay.Add(OverlayHorizontal);
        Overlay.Add(OverlayFront);
        if(Screen.dpi > 260)
        {
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (mTargetObject == null)
        {
            mDoShowTargetTo2D = false;
            mDoShowTargetTo3D = false;
            return;
        } 

        if (mDoShowTargetTo2D)
        {


            // Covers deltaTime*5 of the remaining distance each frame, about 8% at 60 fps, so the
            // move slows as it nears and is finished by the snap below once within 1 world unit.
            mTargetObject.transform.position = Vector3.Lerp(mTargetObject.transform.position, Overlay[OIndex][OverlayIndex].transform.position, Time.deltaTime * 5);
            mTargetObject.transform.rotation = Quaternion.Slerp(mTargetObject.transform.rotation, Overlay[OIndex][OverlayIndex].transform.rotation, Time.deltaTime * 5);
            if (Vector3.Distance(mTargetObject.transform.position, Overlay[OIndex][OverlayIndex].transform.position) < 1)
            {
                mDoShowTargetTo2D = false;
                mTargetObject.transform.position = Overlay[OIndex][OverlayIndex].transform.position;
                mTargetObject.transform.rotation = Overlay[OIndex][OverlayIndex].transform.rotation;
            }
        }

        if (mDoShowTargetTo3D)
        {
            mTargetObject.transform.localPosition = Vector3.Lerp(mTargetObject.transform.localPosition, Vector3.zero, Time.deltaTime * 5);
            mTargetObject.transform.localRotation = Quaternion.Slerp(mTargetObject.transform.localRotation, Quaternion.identity, Time.deltaTime * 5);
            // The 3D snap threshold is 0.01 in local units, much tighter than the 2D one.
            if (Vector3.Distance(mTargetObject.transform.localPosition, Vector3.zero) < 0.01f)
            {
                mDoShowTargetTo3D = false;
                mTargetObject.transform.localPosition = Vector3.zero;
                mTargetObject.transform.localRotation = Quaternion.identity;
            }

        }
	}

    /// <summary>
    /// Neither index is checked; out-of-range values throw from the list indexer.
    /// </summary>
    public Vector3 GetPos(int index, int pos)
    {
        return Overlay[index][pos].transform.position;
    }

    public GameObject GetOverlay(int index, int pos)
    {
        return Overlay[index][pos];
    }

    /// <summary>
    /// Unlike ShowTargetTo2D, always starts the move to the overlay, whatever the tracking state.
    /// </summary>
    public void ShowTargetFormFavorite(GameObject mtarget, int index, int pos)
    {
        this.mTargetObject = mtarget;
        OverlayIndex = pos;
        OIndex = index;
        mDoShowTargetTo2D = true;
        mIsShowingOverlay = true;
        mDoShowTargetTo3D = false;
        mIsTracking = false;
    }

    public void ShowTargetTo2D(GameObject mtarget, int index, int pos)
    {
        this.mTargetObject = mtarget;
        OverlayIndex = pos;
        OIndex = index;
        // Only animates when the target was tracked, that is after ShowTargetTo3D; otherwise it
        // just records the anchor and marks tracking as lost.
        if (mIsTracking)
        {
            mDoShowTargetTo2D = true;
            mIsShowingOverlay = true;
        }
        mDoShowTargetTo3D = false;
        mIsTracking = false;
    }

    public void ShowTargetTo3D(GameObject mtarget, int index, int pos)
    {
        this.mTargetObject = mtarget;
        OverlayIndex = pos;
        OIndex = index;
        mDoShowTargetTo2D = false;
        // Only returns from an overlay: the target is first placed at the anchor's world position,
        // then eased back to zero local position and identity rotation.
        if (mIsShowingOverlay)
        {
            mDoShowTargetTo3D = true;
            mtarget.transform.position = Overlay[index][pos].transform.position;
        }
        mIsShowingOverlay = false;
        mIsTracking = true;
    }
}
