/*
 * Cycles a tree through spring, autumn and winter on a chain of five-second Invoke calls. Start
 * caches each body part's material, colour and local scale, then schedules ChangeToSpring.
 * ChangeToSpring, ChangeToAutumn and ChangeToWinter each schedule the next, looping back to
 * spring. Each of them tweens the parts with iTween, and the autumn and winter steps also spawn
 * leaf particles at the first part.
 */
using UnityEngine;

public class Tree : MonoBehaviour {

	public GameObject[] treeBodyParts;
	Vector3[] treeBodyPartScales;
	Material[] treeBodyPartMaterials;
	Color[] treeBodyPartColors;

	public Color autumnColor;

	// Use this for initialization
	void Start () {
		treeBodyPartScales = new Vector3[treeBodyParts.Length];
		treeBodyPartColors = new Color[treeBodyParts.Length];
		treeBodyPartMaterials = new Material[treeBodyParts.Length];
		for(int i = 0; i<treeBodyParts.Length;i++){
			// Reading .material gives each renderer its own material instance, so tinting one part
			// does not change the others.
			treeBodyPartMaterials[i] = treeBodyParts[i].GetComponent<MeshRenderer>().material;
			treeBodyPartColors[i] = treeBodyPartMaterials[i].color;
			treeBodyPartScales[i] = treeBodyParts[i].transform.localScale;
		}
		Invoke("ChangeToSpring",5f);
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void ChangeToSpring(){
		for(int i = 0; i<treeBodyParts.Length;i++){
			// Each part grows back 0.2 seconds after the part before it, so the third part (i=2)
			// waits 0.4 seconds. The colour snaps back at once because its time is 0.
			iTween.ScaleTo(treeBodyParts[i],iTween.Hash("scale",treeBodyPartScales[i], "time",1f, "delay",i*0.2f,"islocal",true, "easetype", iTween.EaseType.easeOutBounce));
			iTween.ColorTo(treeBodyParts[i],iTween.Hash("color",treeBodyPartColors[i], "time",0f,"easetype",iTween.EaseType.linear));
		}
		Invoke("ChangeToAutumn",5f);
	}

	public void ChangeToAutumn(){
		for(int i = 0; i<treeBodyParts.Length;i++){
			// ScaleFrom jumps to 1.2 times the cached scale and eases back down, which gives a
			// short swell.
			iTween.ScaleFrom(treeBodyParts[i],iTween.Hash("scale",treeBodyPartScales[i]*1.2f, "time",0.3f, "delay",i*0.2f,"islocal",true, "easetype", iTween.EaseType.easeInCirc));
			iTween.ColorTo(treeBodyParts[i],iTween.Hash("color",autumnColor, "time",1f,"delay",i*0.2f,"easetype",iTween.EaseType.easeInCirc));
		}
		// This indexes part 0, so treeBodyParts needs at least one entry.
		ParticleFactory.instance.SpawnGreenLeavesParticleSystem(treeBodyParts[0].transform.position);
		Invoke("ChangeToWinter",5f);
	}

	public void ChangeToWinter(){
		for(int i = 0; i<treeBodyParts.Length;i++){
			// The delay runs in reverse order: the last part shrinks first, after 0.4 seconds, and
			// part 0 shrinks last, after Length × 0.4 seconds.
			iTween.ScaleTo(treeBodyParts[i],iTween.Hash("scale",Vector3.zero, "time",0.5f,"delay",(treeBodyParts.Length-i)*0.4f, "islocal",true, "easetype", iTween.EaseType.easeInCirc));
		}
		ParticleFactory.instance.SpawnAutumnLeavesParticleSystem(treeBodyParts[0].transform.position);
		Invoke("ChangeToSpring",5f);
	}



}
