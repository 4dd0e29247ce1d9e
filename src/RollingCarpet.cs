/*
 * Builds a box-shaped strip mesh over startMesh's bounds, cut into divisions slices along z, and
 * animates it rolling up like a carpet on the season controller's clock. Each slice has eight
 * vertices, two per side face, so every face gets its own flat normal; quads join each slice to
 * the previous one. While tracking is active and the scaled time is under 1.5, controllerZ and
 * controllerY give the roll front's z position and its radius. Slices past the front are wrapped
 * around a circle of that radius, and the others return to rest. Afterwards replacementGrass is
 * shown, and from 5.4 the strip is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class RollingCarpet : MonoBehaviour {

	public float yOffset;
	public Mesh startMesh;
	public Mesh mesh;

	public Vector3[] startPositions;
	public Vector3[] vertices;

	public Vector3[] startNormals;
	public Vector3[] normals;

	public AnimationCurve controllerZ;
	public AnimationCurve controllerY;

	private float timer;
	public float timerOffset;

	private MeshRenderer meshRenderer;

	private Vector3 controllerVector;

	public int divisions = 120;
	public float speed = 0.5f;

	public bool inverse;

	public SeasonController seasonController;

	public WhiteHouseBuildup buildUp;

	public MeshRenderer replacementGrass;

	/// <summary>
	/// These are overwritten from startMesh's bounds in Start, so values set in the editor are
	/// discarded.
	/// </summary>
	public Vector3 meshStart, meshEnd;

	float length;
	float width;
	float height;

	// Use this for initialization
	void Start () {
		Bounds bounds = startMesh.bounds;
		meshStart = bounds.min;
		meshEnd = bounds.max;

		// Eight vertices per slice; the default 120 divisions gives 960 vertices.
		vertices = new Vector3[divisions*4*2];
		startPositions = new Vector3[divisions*4*2];
		Vector2[] uvs = new Vector2[divisions*4*2];
		normals = new Vector3[divisions*4*2];
		startNormals = new Vector3[divisions*4*2];
		mesh = new Mesh ();

		newTriangles = new List<int> ();

		// With bounds running from z 0 to 6 and 120 divisions, each slice is 0.05 deep. The last
		// slice sits at length * (divisions - 1), one slice short of meshEnd.z.
		length = (meshEnd.z - meshStart.z) / divisions;
		width = (meshEnd.x - meshStart.x);
		height = (meshEnd.y - meshStart.y);

		// Per slice, indexes 0 and 7 form the bottom face (normal -y), 1 and 2 the left face (-x),
		// 3 and 4 the top face (+y), and 5 and 6 the right face (+x).
		for (int i = 0; i < divisions; i++) {
			// Bottom side
			normals [i * 8] = new Vector3 (0, -1, 0);
			vertices [i * 8] = meshStart + new Vector3 (0, 0, length * i);

			// Left side
			vertices [i * 8 + 1] = meshStart + new Vector3(0, 0, length * i);
			normals [i * 8 + 1] = new Vector3 (-1, 0, 0);
			normals [i * 8 + 2] = new Vector3 (-1, 0, 0);
			vertices [i * 8 + 2] = meshStart + new Vector3 (0, height, length * i);


			// Top side
			vertices [i * 8 + 3] = meshStart + new Vector3 (0, height, length * i);
			normals [i * 8 + 3] = new Vector3 (0, 1, 0);
			normals [i * 8 + 4] = new Vector3 (0, 1, 0);
			vertices [i * 8 + 4] = meshStart + new Vector3 (width, height, length * i);

			vertices [i * 8 + 5] = meshStart + new Vector3 (width, height, length * i);
			normals [i * 8 + 5] = new Vector3 (1, 0, 0);
			normals [i * 8 + 6] = new Vector3 (1, 0, 0);
			vertices [i * 8 + 6] = meshStart + new Vector3 (width, 0, length * i);

			vertices [i * 8 + 7] = meshStart + new Vector3 (width, 0, length * i);
			normals [i * 8 + 7] = new Vector3 (0, -1, 0);

			// The first slice has no predecessor, so quads start at the second; 120 divisions give
			// 119 * 4 quads, or 2856 triangle indexes.
			if (i > 0) {
				AddQuad (i * 8 + 1, i * 8 + 2, (i - 1) * 8 + 1, (i - 1) * 8 + 2);
				AddQuad (i * 8 + 3, i * 8 + 4, (i - 1) * 8 + 3, (i - 1) * 8 + 4);
				AddQuad (i * 8 + 5, i * 8 + 6, (i - 1) * 8 + 5, (i - 1) * 8 + 6);

				// The bottom quad pairs index 7 with index 0, closing the ring around the box.
				AddQuad (i * 8 + 7, i * 8, (i - 1) * 8 + 7, (i - 1) * 8);
			}

			// U is 0 for the left half of the ring (indexes 0 to 3) and 1 for the right half; V is
			// always 0.
			uvs [i * 8] = new Vector2 (0, 0);
			uvs [i * 8 + 1] = new Vector2 (0, 0);
			uvs [i * 8 + 2] = new Vector2 (0, 0);
			uvs [i * 8 + 3] = new Vector2 (0, 0);

			uvs [i * 8 + 4] = new Vector2 (1, 0);
			uvs [i * 8 + 5] = new Vector2 (1, 0);
			uvs [i * 8 + 6] = new Vector2 (1, 0);
			uvs [i * 8 + 7] = new Vector2 (1, 0);
		}

		// Cloning keeps independent rest copies, which Update restores from because it edits
		// vertices and normals in place.
		startPositions = (Vector3[])vertices.Clone ();
		startNormals = (Vector3[])normals.Clone ();

		mesh.vertices = vertices;
		mesh.triangles = newTriangles.ToArray ();
		mesh.uv = uvs;
		mesh.normals = normals;
		// The same mesh object stays assigned, and Update only rewrites its vertices and normals.
		gameObject.GetComponent<MeshFilter> ().mesh = mesh;

		meshRenderer = gameObject.GetComponent<MeshRenderer> ();
	}

	List<int> newTriangles;
	/// <summary>
	/// Emits triangles (id0, id1, id2) and (id1, id3, id2), where id0 and id1 lie on the current
	/// slice and id2 and id3 on the previous one.
	/// </summary>
	void AddQuad (int id0, int id1, int id2, int id3) {
		newTriangles.Add (id0);
		newTriangles.Add (id1);
		newTriangles.Add (id2);
		newTriangles.Add (id1);
		newTriangles.Add (id3);
		newTriangles.Add (id2);
	}

	/// <summary>
	/// Rotates about the x axis, with the local names swapped: newZ goes into the y slot. Example:
	/// (x, 1, 0) at 90 degrees becomes (x, 0, -1). Callers always pass z = 0, so the result is (x,
	/// y cos a, -y sin a).
	/// </summary>
	Vector3 RotateX(Vector3 input, float angle) {
		float newY = (input.z * Mathf.Cos (angle) - input.y * Mathf.Sin (angle));
		float newZ = (input.z * Mathf.Sin (angle) + input.y * Mathf.Cos (angle));

		return new Vector3 (input.x, newZ, newY);
	}
	
	// Update is called once per frame
	void Update () {
		if (buildUp.trackingActive) {
			// With speed 0.5 the rolling phase ends when the clock reaches 3, since timer then
			// hits 1.5.
			timer = seasonController.currentTime * speed;
			if (timer < 1.5f) {
				if (replacementGrass) {
					replacementGrass.enabled = false;
				}

				// The curves are sampled at timer + timerOffset - 0.1, and the strip stays hidden
				// while that shifted time is negative.
				if (timer + timerOffset - 0.1f < 0) {
					meshRenderer.enabled = false;
				} else {
					meshRenderer.enabled = true;
				}

				// The y component serves as the roll radius and the z component as the position of
				// the roll front.
				controllerVector = new Vector3 (0, controllerY.Evaluate (timer + timerOffset-0.1f), controllerZ.Evaluate (timer + timerOffset-0.1f));

				float radius = controllerVector.y;
				// rotationPercentage is rolledDistance over this circumference, in turns. For
				// example, radius 0.1 gives about 0.628, so a slice 0.314 past the front turns by
				// half a turn, 180 degrees.
				float perimeter = Mathf.PI * 2 * radius;

				// If it's the left/right faces
				Vector3 normal0 = new Vector3 (-1, 0, 0);
				Vector3 normal1 = new Vector3 (1, 0, 0);

				// inverse picks the direction: slices with z above the front roll with positive
				// angles, otherwise slices below the front roll with negative angles.
				for (int i = 0; i < divisions; i++) {
					if (inverse) {
						if (startPositions [i * 8].z > controllerVector.z) {

							float rolledDistance = startPositions [i * 8].z - controllerVector.z;

							float rotationPercentage = rolledDistance / perimeter;

							// The circle's centre sits at (0, radius, front z). The slice's start
							// height, minus the radius, is rotated around it, and yOffset *
							// rolledDistance grows that offset the further the slice has rolled,
							// so the turns spiral outward.
							Vector3 vert = new Vector3 (0, controllerVector.y, controllerVector.z) 
							              + RotateX (new Vector3 (startPositions [i * 8].x, 
							                     startPositions [i * 8].y - controllerVector.y + yOffset * rolledDistance, 0), 
							                      rotationPercentage * 360f * Mathf.Deg2Rad);

							// The rest normal turns by the same angle, so the other corners can be
							// stepped from vert along it.
							Vector3 newNormal = RotateX (startNormals [i * 8], rotationPercentage * 360f * Mathf.Deg2Rad);

							// top
							normals [i * 8] = newNormal;
							vertices [i * 8] = vert;

							// left, right side
							vertices [i * 8 + 1] = vert;
							normals [i * 8 + 1] = normal0;
							normals [i * 8 + 2] = normal0;
							// The rest of the ring steps from vert by -height along the rotated
							// normal and by +width along x. This keeps the width-by-height
							// cross-section and the ring's index order, so the triangles from
							// Start still match.
							vertices [i * 8 + 2] = vert + newNormal * -height;

							// bottom
							vertices [i * 8 + 3] = vertices [i * 8 + 2];
							normals [i * 8 + 3] = newNormal * -1;
							normals [i * 8 + 4] = newNormal * -1;
							vertices [i * 8 + 4] = vert + newNormal * -height + new Vector3 (width, 0, 0);

							// right, right side
							vertices [i * 8 + 5] = vertices [i * 8 + 4];
							normals [i * 8 + 5] = normal1;
							normals [i * 8 + 6] = normal1;
							vertices [i * 8 + 6] = vert + new Vector3 (width, 0, 0);

							vertices [i * 8 + 7] = vertices [i * 8 + 6];
							normals [i * 8 + 7] = newNormal;
						} else {
							// Slices the front has not reached are restored from the rest copies,
							// because the arrays keep last frame's rolled values.
							vertices [i * 8] = startPositions [i * 8];
							vertices [i * 8 + 1] = startPositions [i * 8 + 1];
							vertices [i * 8 + 2] = startPositions [i * 8 + 2];
							vertices [i * 8 + 3] = startPositions [i * 8 + 3];
							vertices [i * 8 + 4] = startPositions [i * 8 + 4];
							vertices [i * 8 + 5] = startPositions [i * 8 + 5];
							vertices [i * 8 + 6] = startPositions [i * 8 + 6];
							vertices [i * 8 + 7] = startPositions [i * 8 + 7];

							normals [i * 8] = startNormals [i * 8];
							normals [i * 8 + 1] = startNormals [i * 8 + 1];
							normals [i * 8 + 2] = startNormals [i * 8 + 2];
							normals [i * 8 + 3] = startNormals [i * 8 + 3];
							normals [i * 8 + 4] = startNormals [i * 8 + 4];
							normals [i * 8 + 5] = startNormals [i * 8 + 5];
							normals [i * 8 + 6] = startNormals [i * 8 + 6];
							normals [i * 8 + 7] = startNormals [i * 8 + 7];
						}
					} else {

						if (startPositions [i * 8].z < controllerVector.z) {

							// Mirrors the inverse branch, with distance measured the other way and
							// the angle negated.
							float rolledDistance = controllerVector.z - startPositions [i * 8].z;

							float rotationPercentage = rolledDistance / perimeter;

							Vector3 vert = new Vector3 (0, controllerVector.y, controllerVector.z) 
							              + RotateX (new Vector3 (startPositions [i * 8].x, 
							                     startPositions [i * 8].y - controllerVector.y + yOffset * rolledDistance, 0), 
							                      rotationPercentage * -360f * Mathf.Deg2Rad);

							Vector3 newNormal = RotateX (startNormals [i * 8], rotationPercentage * -360f * Mathf.Deg2Rad);

							// top
							normals [i * 8] = newNormal;
							vertices [i * 8] = vert;

							// left, right side
							vertices [i * 8 + 1] = vert;
							normals [i * 8 + 1] = normal0;
							normals [i * 8 + 2] = normal0;
							vertices [i * 8 + 2] = vert + newNormal * -height;

							// bottom
							vertices [i * 8 + 3] = vertices [i * 8 + 2];
							normals [i * 8 + 3] = newNormal * -1;
							normals [i * 8 + 4] = newNormal * -1;
							vertices [i * 8 + 4] = vert + newNormal * -height + new Vector3 (width, 0, 0);

							// right, right side
							vertices [i * 8 + 5] = vertices [i * 8 + 4];
							normals [i * 8 + 5] = normal1;
							normals [i * 8 + 6] = normal1;
							vertices [i * 8 + 6] = vert + new Vector3 (width, 0, 0);

							vertices [i * 8 + 7] = vertices [i * 8 + 6];
							normals [i * 8 + 7] = newNormal;
						} else {
							vertices [i * 8] = startPositions [i * 8];
							vertices [i * 8 + 1] = startPositions [i * 8 + 1];
							vertices [i * 8 + 2] = startPositions [i * 8 + 2];
							vertices [i * 8 + 3] = startPositions [i * 8 + 3];
							vertices [i * 8 + 4] = startPositions [i * 8 + 4];
							vertices [i * 8 + 5] = startPositions [i * 8 + 5];
							vertices [i * 8 + 6] = startPositions [i * 8 + 6];
							vertices [i * 8 + 7] = startPositions [i * 8 + 7];

							normals [i * 8] = startNormals [i * 8];
							normals [i * 8 + 1] = startNormals [i * 8 + 1];
							normals [i * 8 + 2] = startNormals [i * 8 + 2];
							normals [i * 8 + 3] = startNormals [i * 8 + 3];
							normals [i * 8 + 4] = startNormals [i * 8 + 4];
							normals [i * 8 + 5] = startNormals [i * 8 + 5];
							normals [i * 8 + 6] = startNormals [i * 8 + 6];
							normals [i * 8 + 7] = startNormals [i * 8 + 7];
						}
					}
				}

				// Triangles never change, so only the vertices and normals are reassigned.
				mesh.vertices = vertices;

				mesh.normals = normals;
			} else if (timer < 5.4){
				if (replacementGrass) {
					replacementGrass.enabled = true;
				}
			} else {
				meshRenderer.enabled = false;

				if (replacementGrass) {
					replacementGrass.enabled = true;
				}
			}
		}
	}
}
