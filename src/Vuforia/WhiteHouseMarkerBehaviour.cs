/*
 * Shows or hides a marker's content as the sibling TrackableBehaviour reports tracking changes.
 * Start registers this component as the handler. Each status change then counts either as found
 * (detected, tracked or extended tracked) or as lost. Found turns on localGlobal and all child
 * renderers and colliders, sets the UI manager's marker flag, raises OnMarkerFound and notifies
 * buildUp; lost does the reverse. While tracking is lost, Update counts time and calls
 * buildUp.Reset once resetTimer passes resetTime.
 */
using UnityEngine;

namespace Vuforia
{
	public delegate void OnMarkerFoundEvent();
	public delegate void OnMarkerLostEvent();

	public class WhiteHouseMarkerBehaviour : MonoBehaviour, ITrackableEventHandler
	{
	    #region PRIVATE_MEMBER_VARIABLES
	    
	    /// <summary>
	    /// Stays null if the object has no TrackableBehaviour, and then Start never registers this
	    /// handler.
	    /// </summary>
	    private TrackableBehaviour mTrackableBehaviour;

		public WhiteHouseBuildup buildUp;
		public GameObject localGlobal;
		/// <summary>
		/// resetTime is the number of seconds without tracking before buildUp.Reset is called;
		/// resetTimer counts up in Update and is zeroed on every found or lost change.
		/// </summary>
		public float resetTime, resetTimer;
		/// <summary>
		/// Starts false, so the reset countdown already runs before the marker is first seen.
		/// </summary>
		public bool trackingActive;

	    #endregion // PRIVATE_MEMBER_VARIABLES

		public event OnMarkerFoundEvent OnMarkerFound;
		public event OnMarkerLostEvent OnMarkerLost;

	    #region UNTIY_MONOBEHAVIOUR_METHODS
	    
	    void Start()
	    {
	        mTrackableBehaviour = GetComponent<TrackableBehaviour>();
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
	        // Any status other than these three is handled as a loss.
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

	    #endregion // PUBLIC_METHODS
        public void Update()
        {
			if(!trackingActive)
			{
				// resetTimer is not cleared here. With resetTime 5, Reset is called on the first
				// frame after about 5 seconds without tracking, and again on every later frame
				// until tracking returns.
				resetTimer += Time.deltaTime;
				if(resetTimer > resetTime && buildUp != null)
					buildUp.Reset();
			}

        }

	    #region PRIVATE_METHODS


	    private void OnTrackingFound()
	    {
			// localGlobal must be assigned, or this throws before any listener is told.
			localGlobal.SetActive(true);

			// Turns back on what OnTrackingLost turned off, before the listeners set their own state.
			foreach (Renderer component in GetComponentsInChildren<Renderer>(true))
			{
				component.enabled = true;
			}
			foreach (Collider component in GetComponentsInChildren<Collider>(true))
			{
				component.enabled = true;
			}

	        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
	        BelsaTec.UIManager.instance.isMarkerVisible = true;
	        // The null check is needed because raising an event that has no subscribers would
	        // throw.
	        if(OnMarkerFound!=null) OnMarkerFound();
			trackingActive = true;
			// Zeroed so the next loss starts its countdown from nothing.
			resetTimer = 0;
			if(buildUp!=null)
				buildUp.OnTrackingFound();
	    }

	    private void OnTrackingLost()
	    {
			localGlobal.SetActive(false);

            // Passing true also collects components on inactive children, so they stay hidden if
            // they are activated later.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
			Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);
			
			// Disable rendering:
			foreach (Renderer component in rendererComponents)
			{
				component.enabled = false;
			}
			
			// Disable colliders:
			foreach (Collider component in colliderComponents)
			{
				component.enabled = false;
			}


	        Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
	        BelsaTec.UIManager.instance.isMarkerVisible = false;
	        if (OnMarkerLost != null) OnMarkerLost();
			trackingActive = false;
			// The countdown toward buildUp.Reset starts at the moment tracking is lost.
			resetTimer = 0;

			if(buildUp!=null)
				buildUp.OnTrackingLost();
	    }
	    #endregion // PRIVATE_METHODS
	}
}
