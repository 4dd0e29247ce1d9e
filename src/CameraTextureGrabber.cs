/*
 * Captures a frame from a background camera and lays it over a quad spanning four corner
 * transforms, so the quad shows the part of the image that lay behind it. Space or GrabDollar sets
 * a flag, and OnPostRender then renders bgCam once and builds the quad. Its UVs come from where
 * the corners appear in the main camera's viewport. A second capture destroys the existing quad
 * instead of building a new one.
 */
using UnityEngine;

public class CameraTextureGrabber : MonoBehaviour {

	public MeshRenderer mR;
	public Texture2D sourceTex;
	public Texture2D destTex;

	public Transform cornerBottomLeft;
	public Transform cornerBottomRight;
	public Transform cornerTopLeft;
	public Transform cornerTopRight;

	private Mesh dollarPlaneMesh;
	public Material dollarMat;
	private GameObject dollarBillGameobject;

	public GameObject bgCam;

	bool doTheRender = false;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Space))
		{
			doTheRender = true;
		}
		
	}

	void OnPostRender()
	{
		// Unity calls OnPostRender after this object's camera finishes rendering; the flag is
		// cleared so each request runs once.
		if(doTheRender)
		{
			GrabCamTexture();
			MakeDollarMesh();
			doTheRender = false;
		}
	}

	public void GrabDollar ()
	{
		doTheRender = true;
	}

	void MakeDollarMesh()
	{

		Vector3 vertBottomLeftViewport = Camera.main.WorldToViewportPoint(cornerBottomLeft.position);
		Vector3 vertBottomRightViewport = Camera.main.WorldToViewportPoint(cornerBottomRight.position);
		Vector3 vertTopLeftViewport = Camera.main.WorldToViewportPoint(cornerTopLeft.position);
		Vector3 vertTopRightViewport = Camera.main.WorldToViewportPoint(cornerTopRight.position);


		// Viewport y is squeezed toward the centre by a factor of 0.6, so y 1.0 becomes 0.8 and y
		// 0.0 becomes 0.2.
		vertBottomLeftViewport.y = (vertBottomLeftViewport.y-.5f)*.6f+.5f;
		vertBottomRightViewport.y = (vertBottomRightViewport.y-.5f)*.6f+.5f;
		vertTopLeftViewport.y = (vertTopLeftViewport.y-.5f)*.6f+.5f;
		vertTopRightViewport.y = (vertTopRightViewport.y-.5f)*.6f+.5f;

		// Destroyed Unity objects compare equal to null, so the next call builds a fresh quad;
		// captures alternate between creating and removing it.
		if(dollarPlaneMesh != null)
		{
			Destroy(dollarPlaneMesh);
			Destroy(dollarMat);
			Destroy(dollarBillGameobject);
			return;
		}

		dollarPlaneMesh = new Mesh ();

		Vector3[] vert = new Vector3[4];
		vert[0] = cornerBottomLeft.position;
		vert[1] = cornerBottomRight.position;
		vert[2] = cornerTopRight.position;
		vert[3] = cornerTopLeft.position;
		dollarPlaneMesh.vertices = vert;

		int[] tris = new int[6];
		// The two triangles split the quad along the diagonal from vertex 0 (bottom-left) to
		// vertex 2 (top-right).
		tris[0] = 2;
		tris[1] = 1;
		tris[2] = 0;
		tris[3] = 0;
		tris[4] = 3;
		tris[5] = 2;
		dollarPlaneMesh.triangles = tris;

		Vector3[] normals = new Vector3[4];
		normals[0] = cornerTopRight.up;
		normals[1] = cornerTopRight.up;
		normals[2] = cornerTopRight.up;
		normals[3] = cornerTopRight.up;
		dollarPlaneMesh.normals = normals;

		Vector2[] uvs = new Vector2[4];
		uvs[0] = new Vector2 (vertBottomLeftViewport.x, vertBottomLeftViewport.y);
		uvs[1] = new Vector2 (vertBottomRightViewport.x, vertBottomRightViewport.y);
		uvs[2] = new Vector2 (vertTopRightViewport.x, vertTopRightViewport.y);
		uvs[3] = new Vector2 (vertTopLeftViewport.x, vertTopLeftViewport.y);

		dollarPlaneMesh.uv = uvs;

		dollarBillGameobject = new GameObject("dollarBillGameobject");
		MeshRenderer rndr = dollarBillGameobject.AddComponent<MeshRenderer>();
		MeshFilter mshfltr = dollarBillGameobject.AddComponent<MeshFilter>();



		dollarMat = new Material(Shader.Find("Unlit/Texture"));
		// The material shows whatever bgCam last rendered into its target texture, which
		// GrabCamTexture fills just before.
		dollarMat.mainTexture = bgCam.GetComponent<Camera>().targetTexture;

		dollarBillGameobject.transform.SetParent(cornerTopRight);
		mshfltr.mesh = dollarPlaneMesh;
		rndr.material = dollarMat;


	}


	void GrabCamTexture()
	{
		// The camera is active only for the manual Render call, so it does not render on its own
		// every frame.
		bgCam.SetActive (true);
		bgCam.GetComponent <Camera>().Render();
		bgCam.SetActive (false);
	}

}
