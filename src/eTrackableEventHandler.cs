/*
 * Passes Vuforia tracking changes for this trackable to the eImageTarget on the same object, which
 * must be present. DETECTED, TRACKED and EXTENDED_TRACKED count as found; any other status counts
 * as lost.
 */
using UnityEngine;
using ACTIONDATA;
using Vuforia;

/// <summary>
/// A custom handler that implements the ITrackableEventHandler interface.
/// </summary>
public class eTrackableEventHandler : MonoBehaviour,ITrackableEventHandler {
	
    #region PRIVATE_MEMBER_VARIABLES

    private TrackableBehaviour mTrackableBehaviour;
    private bool IsExhibition = false;
    #endregion // PRIVATE_MEMBER_VARIABLES
	private bool IsTrackable = true;


    #region MONOBEHAVIOUR_METHODS
    
    void Awake() {
        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
        // Without a TrackableBehaviour no events arrive, but Awake still reports lost below.
        if (mTrackableBehaviour) {
            mTrackableBehaviour.RegisterTrackableEventHandler(this);
        }

        // Reports lost once at start, so the target begins in its lost state before any tracking
        // event.
        OnTrackingLost();
    }

    /// <summary>
    /// Passing false disables the TrackableBehaviour and stops lost reports from reaching
    /// eImageTarget; found reports are still forwarded.
    /// </summary>
    public void OnTrackable(bool e)
    {
        IsTrackable = e;
        if (mTrackableBehaviour)
        {
            mTrackableBehaviour.enabled = e;
        }
        
    }
    #endregion

    #region PUBLIC_METHODS

    /// <summary>
    /// 当跟踪状态改变时，实现ITrackableEventHandler接口.
    /// </summary>
    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus)
    {
        if (newStatus == TrackableBehaviour.Status.DETECTED ||
            newStatus == TrackableBehaviour.Status.TRACKED ||
            newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
        {
            OnTrackingFound();
        }
        else
        {
            OnTrackingLost();
        }
    }

    #endregion 

    #region PRIVATE_METHODS


    void OnTrackingFound()
    {
        GetComponent<eImageTarget>().OnTrackingFound(false);
    }


    void OnTrackingLost()
    {
		if (IsTrackable) {
			GetComponent<eImageTarget>().OnTrackingLost();

		}
    }

    public void Start()
    {

    }
    void OffOtherTracking()
    {
        
    }
    #endregion 

}
