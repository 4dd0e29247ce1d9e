/*
 * Plays a fireworks show once the season timeline enters the second after startTime, either as an
 * animation or as staggered particle bursts. It also scatters leaf particles from prong transforms
 * when their local z passes 0.1. Update starts the FireWorks coroutine, which clears
 * startedFireworks when it ends, and rewinding before startTime cancels the coroutine.
 */
using UnityEngine;
using System.Collections;

public class FireworksController : MonoBehaviour {

	public SeasonController seasonController;
	public float startTime;
	public ParticleSystem fireWorksBasic1;
	public ParticleSystem fireWorksBasic2;
	public ParticleSystem fireWorksBasic3;
	public ParticleSystem fireWorksFinal;
	bool startedFireworks = false;

	public bool useAnimated;
	public GameObject animatedFireworks;

	public Transform[] bigFireWorkMasters;
	public Transform[] bigFireWorkSwitches;

	public Transform[] fireworkProngs1;
	public bool fireworks1Emitted = false;

	public Transform[] fireworkProngs2;
	public bool fireworks2Emitted = false;

	public ParticleSystem leaves;

	private ParticleSystem.EmitParams emitParams;

	// Use this for initialization
	void Start () {
	
		animatedFireworks.SetActive(false);
	}


	[ContextMenu("PickupFireWorks")]
	void PickupFireWorks()
	{
		// Masters alternate between the two prong arrays; with more than two masters, each array
		// holds the prongs of the last master of its parity.
		bool alternator = false;
		foreach(Transform master in bigFireWorkMasters)
		{
			System.Collections.Generic.List<Transform> prongs = new System.Collections.Generic.List<Transform>();
			foreach(Transform child in master)
			{
				if(child.name.StartsWith("Direction"))
				{
					// The prong is the first child of each child whose name starts with
					// "Direction".
					prongs.Add(child.GetChild(0));
				}

			}
			if(alternator)
			{
				fireworkProngs2 = prongs.ToArray();
			}
			else
			{
				fireworkProngs1 = prongs.ToArray();
			}

			alternator = !alternator;
		}
	}

	// Update is called once per frame
	void Update () {
		// Rewinding the timeline before startTime stops a running show, resets all flags and hides
		// swapped renderers so the show can play again.
		if(seasonController.currentTime < startTime && startedFireworks)
		{
			ObjectSwapper[] swappers = animatedFireworks.GetComponentsInChildren<ObjectSwapper>(true);
			foreach(ObjectSwapper swapper in swappers)
			{
				foreach(Renderer render in swapper.renderersToEnable)
				{
					render.enabled = false;
				}
			}
			StopAllCoroutines();
			startedFireworks = false;
			fireworks2Emitted = false;
			fireworks1Emitted = false;

			animatedFireworks.SetActive(false);
		}

		if(!startedFireworks)
		{
			// Because of the one-second window, the show does not start if the timeline jumps past
			// it.
			if(seasonController.currentTime > startTime && seasonController.currentTime <startTime +1)
			{
				StartCoroutine(FireWorks());
				startedFireworks = true;
			}
		}
		else if(fireworkProngs1[0].localPosition.z > .1 && !fireworks1Emitted)
		{
			fireworks1Emitted = true;
			for(int i = 0; i < fireworkProngs1.Length; i++)
			{
				emitParams.position = fireworkProngs1[i].position;
				emitParams.velocity = fireworkProngs1[i].forward;
				// Each prong emits 10 leaves at its position, moving along its forward direction
				// at unit speed; emitParams is reused and only its position and velocity are set.
				leaves.Emit(emitParams, 10);
				
			}
			
		}
		else if(fireworkProngs2[0].localPosition.z > .1 && !fireworks2Emitted)
		{
			for(int i = 0; i < fireworkProngs2.Length; i++)
			{
				emitParams.position = fireworkProngs2[i].position;
				emitParams.velocity = fireworkProngs2[i].forward;
				leaves.Emit(emitParams, 10);
			}
			fireworks2Emitted = true;
			
		}

	}

	IEnumerator FireWorks()
	{
		if(useAnimated)
		{
			animatedFireworks.SetActive(true);
			animatedFireworks.GetComponent<Animation>().Play();
			// The coroutine waits for the clip length, then 10 more seconds, before the leaf flags
			// reset.
			yield return new WaitForSeconds(animatedFireworks.GetComponent<Animation>().clip.length);
			animatedFireworks.SetActive(false);
			yield return new WaitForSeconds(10f);
			fireworks2Emitted = false;
			fireworks1Emitted = false;
		}
		else
		{
			// The bursts fire at 0, 0.2, 2.0 and 2.2 seconds.
			fireWorksBasic1.Emit(1);
			yield return new WaitForSeconds(.2f);
			fireWorksBasic2.Emit(1);
			yield return new WaitForSeconds(1.8f);
			fireWorksBasic3.Emit(1);
			yield return new WaitForSeconds(.2f);
			fireWorksFinal.Emit(1);
		}


		startedFireworks = false;

		// Renderers turned on by the swappers are hidden again, so they start hidden when the show
		// next plays.
		ObjectSwapper[] swappers = animatedFireworks.GetComponentsInChildren<ObjectSwapper>(true);
		foreach(ObjectSwapper swapper in swappers)
		{

			foreach(Renderer render in swapper.renderersToEnable)
			{
				render.enabled = false;

			}
		}
	}
}
