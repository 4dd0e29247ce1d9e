/*
 * Swaps two sets of objects depending on which side of axisValue this object's local position lies
 * on the chosen axis, but only while the marker is tracking. Start and every marker-found event
 * put the sets back to the untriggered state, with objectsToDisable active and objectsToEnable
 * inactive.
 */
using UnityEngine;
using Vuforia;

public class GameObjectSwapper : MonoBehaviour {

	public bool hasTriggered = false;

	public ObjectSwapper otherSwapper;

	public GameObject objectsToEnableParent;

	public GameObject[] objectsToEnable;
	public GameObject[] objectsToDisable;

	public Axis axis;
	public WhiteHouseMarkerBehaviour whMarker;
	public float axisValue;
	public bool positive = true;

	// Use this for initialization
	void Start () {
			whMarker.OnMarkerFound += OnTrackingFound;

			for (int i = 0; i < objectsToDisable.Length; i++)
			{
				objectsToDisable[i].SetActive(true);
				
			}
			for (int i = 0; i < objectsToEnable.Length; i++)
			{
				objectsToEnable[i].SetActive(false);
				
			}
	}
	void OnTrackingFound()
	{
		
		for (int i = 0; i < objectsToDisable.Length; i++)
		{
			objectsToDisable[i].SetActive(true);
			
		}
		for (int i = 0; i < objectsToEnable.Length; i++)
		{
			objectsToEnable[i].SetActive(false);
			
		}
	}

	// Update is called once per frame
	void Update () {

		// While tracking is lost, nothing changes and the last state stays.
		if(whMarker.trackingActive)
		{
			// With positive set, the swap happens above axisValue, and otherwise below it; a value
			// exactly equal to axisValue counts as untriggered either way.
			if(positive)
			{
				if(transform.localPosition[(int)axis] > axisValue)
				{
					// SetActive is applied every tracked frame on either side, so the state is
					// reasserted continually and hasTriggered mirrors it.
					for (int i = 0; i < objectsToDisable.Length; i++)
					{
						objectsToDisable[i].SetActive(false);
						
					}
					for (int i = 0; i < objectsToEnable.Length; i++)
					{
						objectsToEnable[i].SetActive(true);
						
					}
					hasTriggered = true;
				}
				else
				{
					for (int i = 0; i < objectsToDisable.Length; i++)
					{
						objectsToDisable[i].SetActive(true);
						
					}
					for (int i = 0; i < objectsToEnable.Length; i++)
					{
						objectsToEnable[i].SetActive(false);
						
					}
					hasTriggered = false;
				}
			}
			else
			{
				if(transform.localPosition[(int)axis] < axisValue)
				{
					for (int i = 0; i < objectsToDisable.Length; i++)
					{
						objectsToDisable[i].SetActive(false);
						
					}
					for (int i = 0; i < objectsToEnable.Length; i++)
					{
						objectsToEnable[i].SetActive(true);
						
					}
					hasTriggered = true;
				}
				else
				{
					for (int i = 0; i < objectsToDisable.Length; i++)
					{
						objectsToDisable[i].SetActive(true);
						
					}
					for (int i = 0; i < objectsToEnable.Length; i++)
					{
						objectsToEnable[i].SetActive(false);
						
					}
					hasTriggered = false;
				}
			}
		}

	}

	public enum Axis
	{
		X,
		Y,
		Z
	}
}
