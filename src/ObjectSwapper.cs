/*
 * Shows one set of renderers and hides another depending on which side of a threshold this
 * object's local position lies along a chosen axis, checked each frame while the marker is
 * tracked. Start subscribes to the marker's found event and sets the default state:
 * renderersToDisable shown and renderersToEnable hidden. Each marker find restores that default
 * until Update re-evaluates it. Three context-menu helpers, run from the Inspector, fill and tidy
 * the two arrays: one collects mesh renderers under a parent, one drops entries shared with
 * otherSwapper, and one drops destroyed ones.
 */
using Vuforia;
using UnityEngine;

public class ObjectSwapper : MonoBehaviour {

    /// <summary>
    /// Set true when the last tracked frame was past the threshold and false otherwise; it is left
    /// unchanged while tracking is off.
    /// </summary>
    public bool hasTriggered;

    /// <summary>
    /// Only read by RemoveOwnReferenceIfInOtherSwapper, so it needs to be assigned before that
    /// helper runs.
    /// </summary>
    public ObjectSwapper otherSwapper;

    public GameObject objectsToEnableParent;

    public Renderer[] renderersToEnable;
    public Renderer[] renderersToDisable;

    /// <summary>
    /// The value is cast to int to index localPosition, so X, Y and Z map to components 0, 1 and 2.
    /// </summary>
    public enum Axis { X, Y, Z } ;
    public Axis axis;

    public WhiteHouseMarkerBehaviour whMarker;

    public float axisValue;

    /// <summary>
    /// True swaps when the coordinate is above axisValue, false when it is below; for example, with
    /// positive set and axisValue 0.5, a local x of 0.6 swaps but 0.5 does not.
    /// </summary>
    public bool positive = true;

	// Use this for initialization
	void Start () {
        whMarker.OnMarkerFound += OnTrackingFound;
        for (int i = 0; i < renderersToDisable.Length; i++)
        {
            renderersToDisable[i].enabled = true;
        }

        for (int i = 0; i < renderersToEnable.Length; i++)
        {
            renderersToEnable[i].enabled = false;
        }
	}

    [ContextMenu ("PickupRenderersToEnable")]
    void PickupRenderersToEnable()
    {
        // Replaces the array with only the MeshRenderer components found on the parent and its
        // active children, as the default overload skips inactive ones.
        renderersToEnable = objectsToEnableParent.GetComponentsInChildren<MeshRenderer>();
    }

    [ContextMenu ("RemoveOwnReferenceIfInOtherSwapper")]
    void RemoveOwnReferenceIfInOtherSwapper()
    {
        // A renderer is kept only if neither of otherSwapper's arrays contains it, so objects that
        // both swappers control are removed from this one.
        var tempList = new System.Collections.Generic.List<Renderer>();

        for (int i = 0; i < renderersToEnable.Length; i++)
        {
            var foundInOtherSwapper = false;

            for (int j = 0; j < otherSwapper.renderersToEnable.Length; j++)
            {
                if (renderersToEnable[i] == otherSwapper.renderersToEnable[j])
                {
                    foundInOtherSwapper = true;
                }
            }

            for (int j = 0; j < otherSwapper.renderersToDisable.Length; j++)
            {
                if (renderersToEnable[i] == otherSwapper.renderersToDisable[j])
                {
                    foundInOtherSwapper = true;
                }
            }

            if (!foundInOtherSwapper)
            {
                tempList.Add(renderersToEnable[i]);
            }
        }

        renderersToEnable = tempList.ToArray();

        tempList = new System.Collections.Generic.List<Renderer>();

        for (int i = 0; i < renderersToDisable.Length; i++)
        {
            var foundInOtherSwapper = false;

            for (int j = 0; j < otherSwapper.renderersToEnable.Length; j++)
            {
                if (renderersToDisable[i] == otherSwapper.renderersToEnable[j])
                {
                    foundInOtherSwapper = true;
                }
            }

            for (int j = 0; j < otherSwapper.renderersToDisable.Length; j++)
            {
                if (renderersToDisable[i] == otherSwapper.renderersToDisable[j])
                {
                    foundInOtherSwapper = true;
                }
            }

            if (!foundInOtherSwapper)
            {
                tempList.Add(renderersToDisable[i]);
            }
        }

        renderersToDisable = tempList.ToArray();
    }

    [ContextMenu ("PruneMissingRenderers")]
    void PruneMissingRenderers()
    {
        var tempList = new System.Collections.Generic.List<Renderer>();

        for (int i = 0; i < renderersToDisable.Length; i++)
        {
            // Unity's bool conversion is false for destroyed objects, so missing references are
            // dropped here.
            if (renderersToDisable[i])
            {
                tempList.Add(renderersToDisable[i]);
            }
        }

        renderersToDisable = tempList.ToArray();

        tempList = new System.Collections.Generic.List<Renderer>();

        for (int i = 0; i < renderersToEnable.Length; i++)
        {
            if (renderersToEnable[i])
            {
                tempList.Add(renderersToEnable[i]);
            }
        }

        renderersToEnable = tempList.ToArray();
    }

    void OnTrackingFound()
    {
        for(int i =0; i < renderersToDisable.Length; i++)
        {
            renderersToDisable[i].enabled = true;
        }

        for(int i =0; i < renderersToEnable.Length; i++)
        {
            renderersToEnable[i].enabled = false;
        }

    }
	
	// Update is called once per frame
	void Update () {

        // Nothing changes while the marker is lost, so the last shown state stays in place.
        if (whMarker.trackingActive)
        {
            if (positive)
            {
                if (transform.localPosition[(int)axis] > axisValue)
                {
                    for (int i = 0; i < renderersToDisable.Length; i++)
                    {
                        renderersToDisable[i].enabled = false;
                    }

                    for (int i = 0; i < renderersToEnable.Length; i++)
                    {
                        renderersToEnable[i].enabled = true;
                    }

                    hasTriggered = true;
                }
                else
                {
                    for (int i = 0; i < renderersToDisable.Length; i++)
                    {
                        renderersToDisable[i].enabled = true;
                    }

                    for (int i = 0; i < renderersToEnable.Length; i++)
                    {
                        renderersToEnable[i].enabled = false;
                    }

                    hasTriggered = false;
                }
            }
            else
            {
                if (transform.localPosition[(int)axis] < axisValue)
                {
                    for (int i = 0; i < renderersToDisable.Length; i++)
                    {
                        renderersToDisable[i].enabled = false;
                    }

                    for (int i = 0; i < renderersToEnable.Length; i++)
                    {
                        renderersToEnable[i].enabled = true;
                    }

                    hasTriggered = true;
                }
                else
                {
                    for (int i = 0; i < renderersToDisable.Length; i++)
                    {
                        renderersToDisable[i].enabled = true;
                    }

                    for (int i = 0; i < renderersToEnable.Length; i++)
                    {
                        renderersToEnable[i].enabled = false;
                    }

                    hasTriggered = false;
                }
            }
        }

	}
}
