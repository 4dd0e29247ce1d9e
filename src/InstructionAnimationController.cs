using UnityEngine;
using BelsaTec;

/// <summary>
/// Plays the build-up animation when its page opens and triggers the ending when it closes.
/// </summary>
public class InstructionAnimationController : MonoBehaviour {

	public UIPage parentPage;

	public Animator animator;
	// Use this for initialization
	void Awake () {

		parentPage.OnUIPageDeactivated += PlayEndAnimation;
		parentPage.OnUIPageActivated += PlayAnimation;

	}

	// Update is called once per frame
	void Update () {
	
	}

	void PlayAnimation()
	{
		// Layer -1 and time 0 restart Buildup from the start every time the page activates.
		animator.Play("Buildup", -1, 0);
	}

	void PlayEndAnimation()
	{
		animator.SetTrigger("EndAnimation");
	}
}
