/*
 * Blends skybox colours from the season weights and pushes them to a collected set of materials.
 * Each frame, Update mixes the authored up, front and back colours by SeasonController's four
 * weights. It briefly forces up and front to white as a lightning flash, then sets all three
 * colours on every listed material. InitializeMaterials fills that list from the scene's mesh
 * renderers, and the context-menu setters apply one season's front and back colours by hand.
 */
using System.Collections.Generic;
using UnityEngine;

public class SkyboxController : MonoBehaviour {


    public Material skyBox;
    public SeasonController seasonController;
    public Color upColorSummer;
    public Color upColorAutumn;
    public Color upColorWinter;
    public Color upColorSpring;
    public Color frontColorSummer;
    public Color frontColorAutumn;
    public Color frontColorWinter;
    public Color frontColorSpring;
    public Color backColorSummer;
    public Color backColorAutumn;
    public Color backColorWinter;
    public Color backColorSpring;
    Color upColor;
    int upID;
    Color frontColor;
    int frontID;
    Color backColor;
    int backID;
    public float lightning;

    public Material[] materials;
    public MeshRenderer[] meshRenderers;

    // Use this for initialization
    void Start() {
        // Cached IDs save a string lookup on every SetColor call each frame.
        upID = Shader.PropertyToID("_UpColor");
        frontID = Shader.PropertyToID("_FrontColor");
        backID = Shader.PropertyToID("_BackColor");
    }

    // Update is called once per frame
    void Update() {
        // A weighted sum: with summer 0.75 and autumn 0.25, the result is three quarters of the
        // summer colour plus one quarter of the autumn colour.
        upColor = upColorSummer * seasonController.summerAmount + upColorAutumn * seasonController.autumnAmount + 
            upColorWinter * seasonController.winterAmount + upColorSpring * seasonController.springAmount;

        backColor = backColorSummer * seasonController.summerAmount + backColorAutumn * seasonController.autumnAmount +
            backColorWinter * seasonController.winterAmount + backColorSpring * seasonController.springAmount;

        frontColor = frontColorSummer * seasonController.summerAmount + frontColorAutumn * seasonController.autumnAmount +
            frontColorWinter * seasonController.winterAmount + frontColorSpring * seasonController.springAmount;

        // The flash lasts 0.05 seconds of season time after currentTime passes lightning; the back
        // colour keeps its seasonal value.
        if (seasonController.currentTime > lightning && seasonController.currentTime < lightning+0.05f) {
            upColor = Color.white;
            frontColor = Color.white;
        }

        for (int i = 0; i < materials.Length; i++) {
            materials[i].SetColor(upID, upColor);
            materials[i].SetColor(frontID, frontColor);
            materials[i].SetColor(backID, backColor);
        }
    }

    [ContextMenu("SetSummer")]
    void SetSummer() {
        // Uses property names rather than the cached IDs because in edit mode Start has not run to
        // fill them.
        for (int i = 0; i < materials.Length; i++) {
            materials[i].SetColor("_FrontColor", frontColorSummer);
            materials[i].SetColor("_BackColor", backColorSummer);
        }
    }

    [ContextMenu("SetAutumn")]
    void SetAutumn() {
        for (int i = 0; i < materials.Length; i++) {
            materials[i].SetColor("_FrontColor", frontColorAutumn);
            materials[i].SetColor("_BackColor", backColorAutumn);
        }
    }

    [ContextMenu("SetWinter")]
    void SetWinter() {
        for (int i = 0; i < materials.Length; i++) {
            materials[i].SetColor("_FrontColor", frontColorWinter);
            materials[i].SetColor("_BackColor", backColorWinter);
        }
    }

    [ContextMenu("SetSpring")]
    void SetSpring() {
        for (int i = 0; i < materials.Length; i++) {
            materials[i].SetColor("_FrontColor", frontColorSpring);
            materials[i].SetColor("_BackColor", backColorSpring);
        }
    }


    [ContextMenu("InitializeMaterials")]
    void InitializeMaterials() {
        HashSet<Material> matCollection = new HashSet<Material>();
        meshRenderers = FindObjectsOfType(typeof(MeshRenderer)) as MeshRenderer[];
        foreach (MeshRenderer r in meshRenderers) {
            if (Application.isPlaying) {
                // In play mode, materials returns the per-renderer instances those renderers draw
                // with; edit mode reads the shared assets so that no instances are created.
                foreach (Material mat in r.materials) {
                    matCollection.Add(mat);
                }
            } else {
                foreach (Material mat in r.sharedMaterials) {
                    matCollection.Add(mat);
                }
            }
        }

        // The HashSet removes duplicates, so a material shared by many renderers is set only once
        // per frame.
        materials = new Material[matCollection.Count];
        matCollection.CopyTo(materials);
    }
}
