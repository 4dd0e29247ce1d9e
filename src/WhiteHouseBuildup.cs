/*
 * Plays a staged build-up animation on a Vuforia image target, then hands over to the regular
 * scene. While tracking is active and the build-up has not started, Update counts up to startTime
 * and calls StartAnimations. StartAnimations enables and plays every part, stamps
 * SeasonController.startTime and starts the atmosphere audio. Once started, Update can scale this
 * object, regularMaster and summerCharacters along scaleUpCurve. When currentTime passes
 * endBuildupTime, it shows regularMaster, hides this object and plays the voice-over. Reset
 * rewinds everything to the state before the build-up.
 */
using UnityEngine;
using Vuforia;

public class WhiteHouseBuildup : MonoBehaviour {
	public WhiteHouseMarkerBehaviour whiteHouseMarkerBehaviour;

	public GameObject bankNoteRuffled;
	public GameObject bankNote;
	public GameObject grass;
	public GameObject grassCubes;
	public GameObject outerFrame;
	public GameObject treesAndFlowers;
	public GameObject stairs;
	public GameObject boxVersion;
	public GameObject centralBuilding;
	public GameObject centralBuildingWindows;
	public GameObject cogs;
	public GameObject roof;
	public GameObject newOnes;
	public GameObject boxSwitch;

	public float centralBuildingStart;
	bool centralBuildingStarted = false;
	Renderer[] centralBuildingRenderers;

	public GameObject wingsDetail;
	public float wingsDetailStart;
	bool wingsDetailStarted = false;
	Renderer[] wingsDetailRenderers;

	public GameObject wingsWindows;
	public GameObject flag;

	bool started = false;
	float timer = 0;

	public float resetTime;

	public float startTime;

	public GameObject regularMaster;
	public GameObject summerCharacters;

	public SeasonController seasonController;

	public AudioSource voiceOver;
	public AudioSource[] atmosphereSounds;

	public float atmosphereOffset;

	public bool trackingActive;
	public float endBuildupTime;

	public GameObject switches;

	public ObjectSwapper[] objectSwappers;

	// Use this for initialization
	void Start () {
		centralBuildingRenderers = centralBuilding.GetComponentsInChildren<Renderer>();
		wingsDetailRenderers = wingsDetail.GetComponentsInChildren<Renderer>();
		// These snapshots let the scale-up start from the authored size and let Reset restore
		// endBuildupTime if it is changed at runtime.
		startScale = transform.localScale;
		initialBuildupTime = endBuildupTime;
	}

	Vector3 startScale;
	public Vector3 endScale;
	public bool scaleUp = false;
	public AnimationCurve scaleUpCurve;

	float initialBuildupTime;

	public Vector3 scaleValue;

	// Update is called once per frame
	void Update () {
		if(started){
			if(scaleUp){

				// The timer feeds scaleUpCurve directly, so the curve's time axis is seconds since
				// StartAnimations. A curve that reaches 1 at time 2 gives full endScale two
				// seconds in.
				scaleValue = Vector3.Lerp(startScale,endScale,scaleUpCurve.Evaluate(timer));
				regularMaster.transform.localScale = scaleValue;
				transform.localScale = scaleValue;
				summerCharacters.transform.localScale = scaleValue;
			}
			timer += Time.deltaTime;
			// Deactivating this object stops its Update, so this hand-over runs once until Reset
			// reactivates the object.
			if( seasonController.currentTime > endBuildupTime){
				regularMaster.SetActive(true);
				bankNote.SetActive(false);
				gameObject.SetActive(false);
				voiceOver.Play();
			}
		}else if(trackingActive){
			// The same timer serves first as the start delay and then, after being zeroed here, as
			// the scale-up clock.
			timer += Time.deltaTime;
			if(timer > startTime){
				timer = 0;
				StartAnimations();
			}
		}

	}

	public Renderer[] renderersActiveFromStart;

	public void OnTrackingFound(){
		// Passing true also collects renderers and colliders on inactive objects, across all
		// children of the parent.
		Renderer[] rendererComponents = transform.parent.GetComponentsInChildren<Renderer>(true);
		Collider[] colliderComponents = transform.parent.GetComponentsInChildren<Collider>(true);



		// An active regularMaster means the build-up already finished, so content is only
		// re-enabled and the timeline carries on.
		if(regularMaster.activeSelf){
			//content is really visible
			foreach (Renderer component in rendererComponents) {
				component.enabled = true;
			}
			foreach(Collider component in colliderComponents) {
				component.enabled = true;
			}
		}else{
			foreach (Renderer component in rendererComponents) {
				component.enabled = true;
			}
			// Each ObjectSwapper's renderersToEnable are switched back off after the blanket
			// enable above, so these loops must stay in this order.
			foreach(ObjectSwapper objectSwapper in objectSwappers){
				foreach(Renderer r in objectSwapper.renderersToEnable){
					r.enabled = false;
				}
			}
			foreach(Collider component in colliderComponents) {
				component.enabled = true;
			}
			//content is not visible
			Reset();
			timer = 0;
			started = false;
		}
		// Setting this lets Update resume the startTime countdown, which Reset has set back to
		// zero.
		trackingActive = true;
	}

	public void StartAnimations(){

		// The started guard keeps repeated calls during one run from restarting the animations.
		if (!started) {

			boxVersion.SetActive(true);
			centralBuilding.SetActive(true);
			wingsDetail.SetActive(true);
			flag.SetActive(true);
			wingsWindows.SetActive(true);
			centralBuildingWindows.SetActive(true);
			grass.SetActive(true);
			grassCubes.SetActive(true);
			outerFrame.SetActive(true);
			cogs.SetActive(true);
			boxSwitch.SetActive(true);
			newOnes.SetActive(true);
			roof.SetActive(true);
			treesAndFlowers.SetActive(true);
			switches.SetActive(true);
			summerCharacters.SetActive(true);


			// The parent stays enabled, but each direct child is switched off, so the characters
			// start hidden.
			foreach(Transform character in summerCharacters.transform){
				character.gameObject.SetActive(false);
			}
			// Anchors the season timeline, which SnowController samples as Time.timeSinceLevelLoad
			// minus startTime, to the moment the build-up begins.
			seasonController.startTime = Time.timeSinceLevelLoad;

			boxVersion.GetComponent<Animation> ().Play ();
			centralBuilding.GetComponent<Animation>().Play();
			wingsDetail.GetComponent<Animation>().Play();
			// Layer -1 with normalized time 0 restarts the state "Take 001" from its first frame.
			flag.GetComponent<Animator>().Play("Take 001",-1,0);
			wingsWindows.GetComponent<Animator>().Play("Take 001",-1,0);
			centralBuildingWindows.GetComponent<Animator>().Play("Take 001",-1,0);
			grass.GetComponent<Animation>().Play();
			grassCubes.GetComponent<Animation>().Play();
			outerFrame.GetComponent<Animation>().Play();
			cogs.GetComponent<Animation>().Play();
			boxSwitch.GetComponent<Animation>().Play();
			newOnes.GetComponent<Animation>().Play();
			roof.GetComponent<Animation>().Play();
			treesAndFlowers.GetComponent<Animation>().Play();
			switches.GetComponent<Animation>().Play();
			started = true;
			foreach(AudioSource source in atmosphereSounds){
				source.Play();
				// The time is set after Play so that each atmosphere track starts atmosphereOffset
				// seconds into its clip.
				source.time = atmosphereOffset;
			}
		}
	}

	public void Loop(){
		foreach(AudioSource source in atmosphereSounds){
			source.Play();
			// Resumes the atmosphere tracks past the build-up section; an offset of 2 and an
			// endBuildupTime of 30 start them at 32 seconds.
			source.time = atmosphereOffset + endBuildupTime;
		}
	}

	public void OnTrackingLost(){

		// Only the animated parts are hidden. regularMaster, summerCharacters and the bank notes
		// keep their active state.
		boxVersion.SetActive(false);
		centralBuilding.SetActive(false);
		wingsDetail.SetActive(false);
		flag.SetActive(false);
		wingsWindows.SetActive(false);
		centralBuildingWindows.SetActive(false);
		grass.SetActive(false);
		grassCubes.SetActive(false);
		outerFrame.SetActive(false);
		cogs.SetActive(false);
		boxSwitch.SetActive(false);
		newOnes.SetActive(false);
		roof.SetActive(false);
		treesAndFlowers.SetActive(false);
		switches.SetActive(false);
		trackingActive = false;

	}

	public void Reset(){
		timer = 0;
		started = false;
		centralBuildingStarted = false;
		wingsDetailStarted = false;
		regularMaster.SetActive(false);
		summerCharacters.SetActive(false);

		bankNote.SetActive(false);
		bankNoteRuffled.SetActive(true);
		this.gameObject.SetActive(true);
		// Animation components are stopped and Animators are set to time 0, so the next
		// StartAnimations plays every part from the beginning.
		boxVersion.GetComponent<Animation>().Stop();
		centralBuilding.GetComponent<Animation>().Stop();
		wingsDetail.GetComponent<Animation>().Stop();
		flag.GetComponent<Animator>().SetTime(0);
		wingsWindows.GetComponent<Animator>().SetTime(0);
		centralBuildingWindows.GetComponent<Animator>().SetTime(0);
		grass.GetComponent<Animation>().Stop();
		grassCubes.GetComponent<Animation>().Stop();
		outerFrame.GetComponent<Animation>().Stop();
		cogs.GetComponent<Animation>().Stop();
		boxSwitch.GetComponent<Animation>().Stop();
		newOnes.GetComponent<Animation>().Stop();
		roof.GetComponent<Animation>().Stop();
		treesAndFlowers.GetComponent<Animation>().Stop();
		switches.GetComponent<Animation>().Stop();

		// Each direct child of switches returns to its parent's origin.
		foreach (Transform child in switches.transform) {
			child.localPosition = Vector3.zero;
		}

		voiceOver.Stop();

		// Clearing hasLooped puts TreeSwapper back on its first-pass path, where early times show
		// summer rather than spring.
		seasonController.hasLooped = false;

		foreach (AudioSource source in atmosphereSounds) {
			source.Stop();
		}
		// Restores the end time captured in Start.
		endBuildupTime = initialBuildupTime;
	}
}
