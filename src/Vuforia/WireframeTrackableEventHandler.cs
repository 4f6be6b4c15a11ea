/*
 * Shows or hides a tracked target's child content as Vuforia reports the target found or lost.
 * Start looks for the TrackableBehaviour on the same GameObject and registers this component with
 * it, so status changes arrive through OnTrackableStateChanged. DETECTED and TRACKED count as
 * found, and every other status counts as lost. Found and lost switch the same three component
 * types on every child: renderers, colliders and wireframe behaviours. Each then logs the
 * trackable's name.
 */
using UnityEngine;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class WireframeTrackableEventHandler : MonoBehaviour,
                                                  ITrackableEventHandler
    {
        #region PRIVATE_MEMBER_VARIABLES

        /// <summary>
        /// Set once in Start and used afterwards only to read the name for log messages.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;

        #endregion // PRIVATE_MEMBER_VARIABLES

        #region UNTIY_MONOBEHAVIOUR_METHODS
    
        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            // Unity treats a missing component as false here, so without a TrackableBehaviour
            // nothing is registered and this handler never receives callbacks.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }
        }
        
        #endregion // UNTIY_MONOBEHAVIOUR_METHODS


        #region PUBLIC_METHODS
        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            // Every other status takes the lost branch and hides the content.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }
		#endregion // PUBLIC_METHODS

		#region PRIVATE_METHODS


		private void OnTrackingFound()
		{
			// Passing true also collects components under inactive children, whose enabled flags
			// change even though their GameObjects stay inactive.
			Renderer[] componentsR = GetComponentsInChildren<Renderer>(true);
			Collider[] componentsC = GetComponentsInChildren<Collider>(true);
			WireframeBehaviour[] componentsW = GetComponentsInChildren<WireframeBehaviour>(true);

			// Enable rendering:
			foreach (Renderer component in componentsR)
			{
				component.enabled = true;
			}

			// Enable colliders:
			foreach (Collider component in componentsC)
			{
				component.enabled = true;
			}

			// Enable wireframe
			foreach (WireframeBehaviour component in componentsW)
			{
				component.enabled = true;
			}

			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
		}


		private void OnTrackingLost()
		{
			// Gathers exactly the same component sets as OnTrackingFound, so whatever is shown on
			// found is hidden again here.
			Renderer[] componentsR = GetComponentsInChildren<Renderer>(true);
			Collider[] componentsC = GetComponentsInChildren<Collider>(true);
			WireframeBehaviour[] componentsW = GetComponentsInChildren<WireframeBehaviour>(true);

			// Disable rendering:
			foreach (Renderer component in componentsR)
			{
				component.enabled = false;
			}

			// Disable colliders:
			foreach (Collider component in componentsC)
			{
				component.enabled = false;
			}

			// Disable wireframe
			foreach (WireframeBehaviour component in componentsW)
			{
				component.enabled = false;
			}

			Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
		}

		#endregion // PRIVATE_METHODS
	}
}
