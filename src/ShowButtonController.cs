using UnityEngine;

public class ShowButtonController : MonoBehaviour {
    public BelsaTec.UIPage parentPage;
    public Animator animator;

    void Awake() {
        // Replays "Normal" from its start every time the page activates.
        parentPage.OnUIPageActivated += PlayAnimation;
    }


	// Use this for initialization
	void Start () {
		
	}
    // Update is called once per frame
    void Update() {

    }

    void PlayAnimation() {
        animator.Play("Normal", -1, 0f);
    }
	
}
