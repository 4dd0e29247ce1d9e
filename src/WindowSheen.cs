/*
 * Moves the object and reshapes a shared quad each frame from the camera's direction. It compares
 * that direction with the forward and right axes the object had at start. It also sets the
 * material's alpha from that angle.
 */
using UnityEngine;

public class WindowSheen : MonoBehaviour {
	public Transform cameraTransform;
	public float maxY;

	private Vector3 startPosition, endPosition, offset, tForward, tRight;

	private MeshFilter[] mFilters;
	public Mesh quadMesh;
	public Vector3[] vertices;
	public int[] tris;

	public Material mat;
	public Color col;

	// Use this for initialization
	void Start () {
		startPosition = transform.localPosition;
		endPosition = startPosition + new Vector3(0,maxY,0);
		offset = new Vector3(0,transform.localPosition.z * 1.5f, 0);
		// Cached once, so later rotation of the object is not followed.
		tForward = transform.forward;
		tRight = transform.right;
		mFilters = GetComponentsInChildren<MeshFilter>();
		quadMesh = new Mesh();
		// Update writes indices 0 to 3, so the first child mesh needs at least four vertices.
		vertices = mFilters[0].mesh.vertices;
		tris = new int[6];
		// Builds the triangles (0,3,2) and (2,1,0).
		tris[5] = 0;
		tris[4] = 1;
		tris[3] = 2;
		tris[2] = 2;
		tris[1] = 3;
		tris[0] = 0;
		
		quadMesh.vertices = vertices;	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 cFor = cameraTransform.forward;

		float dot = Vector3.Dot(cFor, tForward);
		// When dot is ±1 (camera along the axis) the object sits at endPosition; when dot is 0 it
		// sits at startPosition.
		transform.localPosition = Vector3.Lerp(startPosition, endPosition, Mathf.Clamp01(dot*dot));

		dot = Vector3.Dot(cFor, tRight);
		// With dot 0.5 the y values are 0.25, -1.25, -0.25 and 1.25, so the quad skews. When dot
		// is 0 the quad has zero height.
		vertices[0] = new Vector3(-0.5f, 1.5f*Mathf.Abs(dot) - 1.0f*dot, 0);
		vertices[1] = new Vector3(-0.5f, -1.5f*Mathf.Abs(dot) - 1.0f*dot, 0);
		vertices[2] = new Vector3(0.5f, -1.5f*Mathf.Abs(dot) + 1.0f*dot, 0);
		vertices[3] = new Vector3(0.5f, 1.5f*Mathf.Abs(dot) + 1.0f*dot, 0);
		quadMesh.vertices = vertices;

		quadMesh.triangles = tris;

		for(int i=0; i<mFilters.Length; i++) {
			mFilters[i].mesh = quadMesh;
		}
		col.a = Mathf.Abs(dot);
		mat.SetColor("_Color", col);
	}
}
