/*
 * Shows each seasonal object only while the season timeline is inside its window, where x of
 * seasonalObjectTimes is the start time and y the end time. A context-menu command fills in the
 * end times from clip lengths.
 */
using UnityEngine;

public class CharacterController : MonoBehaviour {

	public SeasonController seasonController;
	public GameObject[] seasonalObjects;
	public Vector2[] seasonalObjectTimes;
	public float[] audioOffset;
	public float time;
	// Use this for initialization
	void Start () {
	}

	[ContextMenu("InitializeEndTime")]
	void InitializeEndTime()
	{
		for(int i = 0; i < seasonalObjects.Length; i++)
		{
			Animation anim = seasonalObjects[i].GetComponent<Animation>();
			if(anim)
			{
				// End equals start plus clip length; if the object also has an Animator, that
				// branch runs second and the length of its first clip wins.
				seasonalObjectTimes[i].y = seasonalObjectTimes[i].x + anim.clip.length;
			}

			Animator animator = seasonalObjects[i].GetComponent<Animator>();
			if(animator)
			{
				AnimationClip[] clips = animator.runtimeAnimatorController.animationClips;
				seasonalObjectTimes[i].y = seasonalObjectTimes[i].x + clips[0].length;
			}
		}
	}

	// Update is called once per frame
	void Update () {
		time = seasonController.currentTime;

		for(int i = 0; i < seasonalObjects.Length; i++)
		{
			// SetActive is called only when the state differs, so the object is active inside [x,
			// y) and inactive otherwise.
			if(time < seasonalObjectTimes[i].x && seasonalObjects[i].activeSelf)
			{
				seasonalObjects[i].SetActive(false);
			}
			else if(time >= seasonalObjectTimes[i].x && time < seasonalObjectTimes[i].y && !seasonalObjects[i].activeSelf)
			{
				seasonalObjects[i].SetActive(true);
			}
			else if(time >= seasonalObjectTimes[i].y && seasonalObjects[i].activeSelf)
			{
				seasonalObjects[i].SetActive(false);
			}
		}
	}
}
