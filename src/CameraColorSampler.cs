/*
 * Samples a colour from the background camera's render texture at points projected from scene
 * transforms, keeps the brightest sample, and tints four mesh materials with it. A request only
 * sets a flag, either from the Space key or 0.2 seconds after the marker-found event. OnPostRender
 * then uses the flag to render the background camera once, read its texture and apply the colour.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

public class CameraColorSampler : MonoBehaviour {
    public static CameraColorSampler instance;

    private RenderTexture renderTex;
    public List<Transform> samplePoints;

    public Color dollarColor;

    public GameObject bgCam;

    public GameObject digitalDollar;
    public GameObject dollar2;

    public GameObject cog1;
    public GameObject cog2;

    public WhiteHouseMarkerBehaviour wh;

    private bool doTheRender;

    [ContextMenu("RemoveDepthTexture")]
    void RemoveDepthTexture() {
        gameObject.GetComponent<Camera>().depthTextureMode = DepthTextureMode.None;
    }

    void Awake() {
        instance = this;
        renderTex = bgCam.GetComponent<Camera>().targetTexture;

        // The delay gives the marker-found frame time to pass before the flag is set.
        wh.OnMarkerFound += DelayedSample;
    }

    void Update() {
        if (Input.GetKeyDown (KeyCode.Space)) {
            doTheRender = true;
        }
    }

    void OnPostRender() {
        if (doTheRender) {
            GrabCamTexture();
            SampleDollarColors();

            doTheRender = false;
        }
    }

    public void DelayedSample() {
        Invoke("SampleDollar", 0.2f);
    }

    public void SampleDollar() {
        doTheRender = true;
    }

    public void SampleDollarColors() {
        List<Vector3> viewportPoints = new List<Vector3>();

        foreach (Transform point in samplePoints) {
            Vector3 viewport = Camera.main.WorldToViewportPoint(point.position);
            // Squeezes the vertical viewport coordinate toward the centre by 0.6, so y 1 becomes
            // 0.8 and y 0 becomes 0.2.
            viewport.y = (viewport.y-.5f)*.6f+.5f;
            viewportPoints.Add(viewport);
        }

        RenderTexture.active = renderTex;
        // A new readback texture is made on each sample and destroyed once the pixels are read.
        Texture2D colorChecker = new Texture2D(renderTex.width, renderTex.height, TextureFormat.RGB24, false);
        colorChecker.ReadPixels(new Rect(0f, 0f, renderTex.width, renderTex.height), 0, 0);
        RenderTexture.active = null;

        // Starting from black with grayscale 0 means any brighter sample replaces it, and with no
        // points or all-black samples the result stays black.
        dollarColor = Color.black;

        foreach (Vector3 pointSample in viewportPoints) {
            // Viewport fractions are scaled to pixels and truncated, so x 0.5 on a 1280-wide
            // texture reads column 640.
            Color pointColor = colorChecker.GetPixel((int)(renderTex.width*pointSample.x), (int)(renderTex.height*pointSample.y));

            // The strict comparison keeps the first of equally bright samples.
            if (pointColor.grayscale > dollarColor.grayscale) {
                dollarColor = pointColor;
            }
        }
        Destroy(colorChecker);

        digitalDollar.GetComponent<MeshRenderer>().material.color = dollarColor;
        dollar2.GetComponent<MeshRenderer>().material.color = dollarColor;

        cog1.GetComponent<MeshRenderer>().material.color = dollarColor;
        cog2.GetComponent<MeshRenderer>().material.color = dollarColor;
    }

    void GrabCamTexture() {
        bgCam.SetActive(true);
        bgCam.GetComponent<Camera>().Render();
        bgCam.SetActive(false);
    }
}
