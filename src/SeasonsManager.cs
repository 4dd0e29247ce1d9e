/*
 * Holds the season-change actions for trees, ground snow and a rainbow; nothing in this file calls
 * them. Spring tweens the ground snow's local y scale to -0.007 over one second, and winter tweens
 * it to 0.009 after a three-second delay. Summer shows the rainbow and autumn hides it.
 */
using UnityEngine;

public class SeasonsManager : MonoBehaviour {
    public Tree[] trees;
    public GameObject groundSnow;
    public ParticleSystem fallingSnow, fallingLeaves;
    public TempRainbowRotate rainbow;

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }

    void ChangeSeasonToSpring() {
        iTween.ScaleTo(groundSnow, iTween.Hash("y", -0.007f, "time", 1f, "delay", 0f, "islocal", true));
        for (int i = 0; i < trees.Length; i++) {
            trees[i].ChangeToSpring();
        }
    }

    void ChangeSeasonToSummer() {
        rainbow.MakeRainbowAppear();
    }

    void ChangeSeasonToAutumn() {
        rainbow.MakeRainbowDisappear();
        for (int i = 0; i < trees.Length; i++) {
            trees[i].ChangeToAutumn();
        }
    }

    void ChangeSeasonToWinter() {
        iTween.ScaleTo(groundSnow, iTween.Hash("y", 0.009f, "time", 1f, "delay", 3f, "islocal", true));
        for (int i = 0; i < trees.Length; i++) {
            trees[i].ChangeToWinter();
        }
    }
}
