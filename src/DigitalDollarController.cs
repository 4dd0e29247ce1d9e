/*
 * Fades a skinned dollar mesh in over half a second each time the ancestor marker reports it was
 * found, first asking CameraColorSampler to sample the dollar.
 */
using UnityEngine;
using Vuforia;

public class DigitalDollarController : MonoBehaviour {

	public WhiteHouseMarkerBehaviour targetImage;

	SkinnedMeshRenderer mR;

	// Use this for initialization
	void Start () {

		Transform tempTransform = transform;

		// The loop walks every ancestor, so if several carry the marker behaviour, the topmost one
		// ends up in targetImage.
		while(tempTransform != null || targetImage == null)
		{
			if(tempTransform.GetComponent<WhiteHouseMarkerBehaviour>() != null)
			{
				targetImage = tempTransform.GetComponent<WhiteHouseMarkerBehaviour>();
			}
			tempTransform = tempTransform.parent;
		}

		targetImage.OnMarkerFound+= FadeInDollar;

		mR = GetComponent<SkinnedMeshRenderer>();

	}

	public void FadeInDollar()
	{
		// Reading .material gives this renderer its own material instance, so the fade affects
		// only this dollar.
		Material mat = mR.material;
		mat.color = new Color(1,1,1,0);

		CameraColorSampler.instance.SampleDollar();
		// iTween calls ChangeDollarOpacity by name with values from 0 to 1.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0f, "to", 1f, "time", .5f, "onupdatetarget", gameObject, "onupdate", "ChangeDollarOpacity"));
	}

	void ChangeDollarOpacity (float newValue)
	{

		Color tempC =mR.material.color;
		tempC.a = newValue;
		mR.material.color = tempC;

	}

}
