/*
 * Grows a four-band rainbow arc as a mesh along the season timeline, then shrinks it away. After
 * startSecond, each Update rebuilds the whole mesh: it advances each band's progress by its speed
 * and draws that many arc segments with MakeRing. Once every band is complete and the timeline
 * passes endSecond, progress runs on from 1 to 2 and ReduceRing draws what remains until the mesh
 * is cleared. The vertex, UV and triangle lists are shared buffers that MakeRing, ReduceRing and
 * AddQuad fill and Update copies into the mesh.
 */
using UnityEngine;
using System.Collections.Generic;

public class CreateRainbow : MonoBehaviour {
    public SeasonController seasonController;
    public float startSecond;
    public float endSecond;
    public float innerRadius;
    public float outerRadius;
	public float bevel;
	public float thickness;
	public float startAngle;
	public float endAngle;
	public float divisions;
	public float[] ringProgress;
	public float[] ringSpeed;

    public Mesh mesh;

	/// <summary>
	/// This is the radial width of one band; with innerRadius 1 and outerRadius 3 it is 0.5, so
	/// band 2 spans radii 2.0 to 2.5.
	/// </summary>
	float ringWidth;
	
	List<Vector3> newVertices;
	List<Vector2> newUvs;
	List<int> newTriangles;

	public AnimationCurve motionCurve; 

	bool finishedRainbow = false;
	bool finishedRainbowReduction = false;
	// Use this for initialization
	void Start () {
		mesh = new Mesh();
        GetComponent<MeshFilter>().mesh = mesh;

		ringWidth = (outerRadius-innerRadius)/4f;

		ringProgress = new float[4];

		newVertices = new List<Vector3>();
		newUvs = new List<Vector2>();
		newTriangles = new List<int>();
	}
	
	// Update is called once per frame
	void Update () {

		// This branch takes priority, so shrinking starts only after every band has finished
		// growing, even if endSecond has already passed.
		if(startSecond < seasonController.currentTime && !finishedRainbow)
		{

			mesh.Clear();
			newVertices = new List<Vector3>();
			newUvs = new List<Vector2>();
			newTriangles = new List<int>();

			for(int i = 0; i < 4; i++)
			{
				ringProgress[i] += ringSpeed[i] * Time.deltaTime;
				// Clamping keeps growth within motionCurve inputs 0 to 1.
				ringProgress[i] = Mathf.Clamp01(ringProgress[i]);
				
				MakeRing(motionCurve.Evaluate(ringProgress[i]),i);

			}

			if(ringProgress[0] > .999f && ringProgress[1] > .999f && ringProgress[2] > .999f && ringProgress[3] > .999f)
			{
				finishedRainbow = true;
			}


			// Vertices are assigned before triangles because Unity rejects triangle indices that
			// point past the current vertex array.
			mesh.vertices = newVertices.ToArray();
			mesh.triangles = newTriangles.ToArray();
			mesh.uv = newUvs.ToArray();

		}
		else if(endSecond < seasonController.currentTime && finishedRainbow && !finishedRainbowReduction)
		{
			mesh.Clear();
			newVertices = new List<Vector3>();
			newUvs = new List<Vector2>();
			newTriangles = new List<int>();
			for(int i = 0; i < 4; i++)
			{

				ringProgress[i] += ringSpeed[i] * Time.deltaTime;
				// Shrinking uses inputs 1 to 2, so motionCurve's values over that range decide how
				// much arc stays drawn.
				ringProgress[i] = Mathf.Clamp(ringProgress[i], 1, 2);
				
				ReduceRing(motionCurve.Evaluate(ringProgress[i]),i);

			}

			mesh.vertices = newVertices.ToArray();
			mesh.triangles = newTriangles.ToArray();
			mesh.uv = newUvs.ToArray();

			if(ringProgress[0] > 1.999f && ringProgress[1] > 1.999f && ringProgress[2] > 1.999f && ringProgress[3] > 1.999f)
			{
				finishedRainbowReduction = true;
				mesh.Clear();
			}

		}
	}
	[ContextMenu("TestRainbow")]
	void TestRainbow()
	{
		if(mesh == null)
		{
			mesh = new Mesh();
			GetComponent<MeshFilter>().mesh = mesh;

			ringWidth = (outerRadius-innerRadius)/4f;
			

			ringProgress = new float[4];
		}

		mesh.Clear();

		newVertices = new List<Vector3>();
		newUvs = new List<Vector2>();
		newTriangles = new List<int>();

		MakeRing(.5f,1);

		mesh.vertices = newVertices.ToArray();
		mesh.triangles = newTriangles.ToArray();
		mesh.uv = newUvs.ToArray();
	}


	void MakeRing(float progress, int ringNumber)
	{
		// The band's cross-section is a rectangle from inner to outer radius along x and at plus
		// and minus thickness along z; rotating it about z sweeps it along the arc.
		Vector3 inner0 = new Vector3(innerRadius +  ringWidth * (ringNumber), 0, thickness);
		Vector3 outer0 = new Vector3(innerRadius + ringWidth * (ringNumber+1), 0, thickness);
		Vector3 outer1 = new Vector3(innerRadius + ringWidth * (ringNumber+1), 0, -thickness);
		Vector3 inner1 = new Vector3(innerRadius +  ringWidth * (ringNumber), 0, -thickness);


		Vector2 innerUV = new Vector2(ringNumber*.25f, 0);
		Vector2 outerUV = new Vector2((ringNumber+1)*.25f, 0);

		for(int i = 0; i < divisions; i ++)
		{

			// A segment is drawn while i < progress × divisions. With startAngle 0, endAngle 180,
			// divisions 18 and progress 0.5, cross-sections at 0° to 80° in 10° steps are emitted.
			if(i < progress * divisions)
			{
			Quaternion rotation = Quaternion.Euler(0, 0, (endAngle-startAngle)/divisions * (i) + startAngle);
			
			Vector3 innerOut0 = rotation * inner0;
			Vector3 outerOut0 = rotation * outer0;
			Vector3 outerOut1 = rotation * outer1;
			Vector3 innerOut1 = rotation * inner1;
			newVertices.Add(innerOut0); // 0
			newVertices.Add(outerOut0); // 1
			newVertices.Add(outerOut1); // 2
			newVertices.Add(innerOut1); // 3
			
			int vertexCount = newVertices.Count;
			// From the second cross-section on, four quads join the previous four vertices
			// (count−8 to −5) to the new ones (count−4 to −1), forming the four sides of the band.
			if(i > 0)
			{

			AddQuad(vertexCount-8, vertexCount-7, vertexCount-4, vertexCount-3);	
			AddQuad(vertexCount-7, vertexCount-6, vertexCount-3, vertexCount-2);
			AddQuad(vertexCount-6, vertexCount-5, vertexCount-2, vertexCount-1);
			AddQuad(vertexCount-5, vertexCount-8, vertexCount-1, vertexCount-4);

			}

			// Each band samples its own quarter of the texture's U range, so band 1 uses u 0.25 on
			// its inner edge and 0.5 on its outer edge. One UV is added per vertex so the counts
			// match.
			newUvs.Add(innerUV);
			newUvs.Add(outerUV);
			newUvs.Add(outerUV);
			newUvs.Add(innerUV);


			}
		}
	}
	void ReduceRing(float progress, int ringNumber)
	{
		Vector3 inner0 = new Vector3(innerRadius +  ringWidth * (ringNumber), 0, thickness);
		Vector3 outer0 = new Vector3(innerRadius + ringWidth * (ringNumber+1), 0, thickness);
		Vector3 outer1 = new Vector3(innerRadius + ringWidth * (ringNumber+1), 0, -thickness);
		Vector3 inner1 = new Vector3(innerRadius +  ringWidth * (ringNumber), 0, -thickness);


		Vector2 innerUV = new Vector2(ringNumber*.25f, 0);
		Vector2 outerUV = new Vector2((ringNumber+1)*.25f, 0);

		for(int i = 0; i < divisions; i ++)
		{

			if(i < progress * divisions)
			{
				// Angles run backwards from endAngle, so the arc that remains is anchored at its
				// end.
				Quaternion rotation = Quaternion.Euler(0, 0, (endAngle) - (endAngle-startAngle)/divisions * (i));
			
				Vector3 innerOut0 = rotation * inner0;
				Vector3 outerOut0 = rotation * outer0;
				Vector3 outerOut1 = rotation * outer1;
				Vector3 innerOut1 = rotation * inner1;
				newVertices.Add(innerOut0); // 0
				newVertices.Add(outerOut0); // 1
				newVertices.Add(outerOut1); // 2
				newVertices.Add(innerOut1); // 3
				
				int vertexCount = newVertices.Count;
				if(i > 0)
				{

					AddQuad(vertexCount-8, vertexCount-7, vertexCount-4, vertexCount-3);	
					AddQuad(vertexCount-7, vertexCount-6, vertexCount-3, vertexCount-2);
					AddQuad(vertexCount-6, vertexCount-5, vertexCount-2, vertexCount-1);
					AddQuad(vertexCount-5, vertexCount-8, vertexCount-1, vertexCount-4);

				}

				newUvs.Add(innerUV);
				newUvs.Add(outerUV);
				newUvs.Add(outerUV);
				newUvs.Add(innerUV);
			}
		}
	}

	void AddQuad(int id0, int id1, int id2, int id3)
	{
		
		// Each quad becomes two triangles, (id0, id1, id2) and (id1, id3, id2), with id0 and id1
		// on the older cross-section and id2 and id3 on the newer one.
		newTriangles.Add(id0);
		newTriangles.Add(id1);
		newTriangles.Add(id2);
		
		newTriangles.Add(id1);
		newTriangles.Add(id3);
		newTriangles.Add(id2);

	}
}
