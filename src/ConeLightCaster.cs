/*
 * Builds a 2D cone-shaped light mesh and clips it against Physics2D colliders by raycasting along
 * a fan of directions around local -y. The rays start either from the object's origin or, when
 * width is nonzero, from points spread along a line. Awake caches the transform, builds the full
 * mesh and applies the sorting fields. Update polls every third frame and rebuilds only the
 * vertices if the position or z rotation moved, or if constantRecalculate is set. OnDestroy frees
 * the mesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Brinonex;

[ExecuteInEditMode]
public class ConeLightCaster : MonoBehaviour {

	Vector3 lastPosition = Vector3.zero;
	/// <summary>
	/// Only the z Euler angle is tracked, since the cone lies in the XY plane.
	/// </summary>
	float lastRotation;

	[Header ("Options")]
	public int coneVertices = 16;
	public float range = 4f;
	public float angle = 30f;
	[Range (0, 10)]
	public float width;
	[BrinonexNonSerialized] public LayerMask raycastMask;
	public string sortingLayer;
	public int sortingLayerOrder;
	public bool constantRecalculate;

	[Header ("References")]
	[BrinonexNonSerialized] public MeshFilter meshFilter;
	[BrinonexNonSerialized] public MeshRenderer meshRenderer;

	Vector3 lightDirection {

		get {

			return -transform.up;

		}

	}

	int meshUpdateInterval {

		get {

			return 3;

		}

	}

	int coneVerticesCount {

		get {

			// Integer division, so 16 gives 8 and an odd count drops one.
			return coneVertices / 2;

		}

	}

	bool shouldRecalculate {

		get {

			// Compares against the values cached on the previous polling frame, not the previous
			// frame.
			return transform.position != lastPosition || lastRotation != transform.rotation.eulerAngles.z;

		}

	}

	int frames;

	void Awake () {

		UpdatePositionsCache ();

		RecalculateMesh (false);

		meshRenderer.sortingLayerName = sortingLayer;
		meshRenderer.sortingOrder = sortingLayerOrder;

	}

	void UpdatePositionsCache () {

		lastPosition = transform.position;

		lastRotation = transform.rotation.eulerAngles.z;

	}

	void InitializeMeshUVSNormalsAndTriangles (Mesh mesh, int count) {

		// ----- NORMALS AND UVS -----

		var newNormals = new Vector3[count];
		var newUVSs = new Vector2[count];
		// Triangles fan out from vertex 0, so count 10 gives 8 triangles (24 indices).
		var newTriangles = new int[(count - 2) * 3];

		for (int i = 0; i < newNormals.Length; i++) {

			// Every normal faces -z and every UV is the texture centre, so the whole cone samples
			// one colour.
			newNormals[i] = new Vector3 (0, 0, -1f);

		}

		for (int i = 0; i < newUVSs.Length; i++) {

			newUVSs[i] = new Vector2 (0.5f, 0.5f);

		}

		// ----- TRIANGLES -----

		for (int i = 0; i < count - 2; i++) {

			newTriangles[i * 3] = 0;
			newTriangles[i * 3 + 1] = i + 1;
			newTriangles[i * 3 + 2] = i + 2;

		}

		mesh.MarkDynamic ();
		mesh.normals = newNormals;
		mesh.uv = newUVSs;
		mesh.triangles = newTriangles;

	}

	void UpdateEditorMesh () {

		if (meshFilter != null && meshFilter.sharedMesh != null) {

			var newMesh = new Mesh ();
			var originalMesh = meshFilter.sharedMesh;
			// Needs a parent transform, and renames the mesh being replaced rather than the copy.
			originalMesh.name = transform.parent.name;

			newMesh.vertices = originalMesh.vertices;

			var newTriangles = new int[originalMesh.triangles.Length];
			originalMesh.triangles.CopyTo (newTriangles, 0);
			newMesh.triangles = newTriangles;

			var newUVS = new Vector2[originalMesh.uv.Length];
			originalMesh.uv.CopyTo (newUVS, 0);
			newMesh.uv = newUVS;

			// The filter now owns an independent copy, so later vertex edits leave the previous
			// shared mesh untouched.
			meshFilter.sharedMesh = newMesh;

			newMesh.UploadMeshData (false);

		}

	}

	void RecalculateMeshSimple (bool onlyVertices) {

		Mesh mesh = null;

		// In play mode meshFilter.mesh gives this renderer its own mesh instance; in edit mode
		// sharedMesh is edited directly.
		if (Application.isPlaying) {

			if (meshFilter.mesh == null) {

				mesh = new Mesh ();
				meshFilter.mesh = mesh;

			} else {

				mesh = meshFilter.mesh;

			}

		} else {

			if (meshFilter.sharedMesh == null) {

				mesh = new Mesh ();
				meshFilter.sharedMesh = mesh;

			} else {

				mesh = meshFilter.sharedMesh;

			}

		}

		// Apex plus coneVerticesCount + 1 edge points, so both cone edges are included.
		var newVertices = new Vector3[coneVerticesCount + 2];
		newVertices[0] = Vector3.zero;

		// The 180° offset makes the fan point along local -y. With angle 30 and count 8, edge
		// points run 165°, 168.75° … 195°.
		var currentAngle = -angle / 2f + 180f;
		var divisionAngle = angle / coneVerticesCount;

		for (int i = 1; i < newVertices.Length; i++) {

			var radians = currentAngle * Mathf.Deg2Rad;

			var xOffset = Mathf.Sin (radians) * range;
			var yOffset = Mathf.Cos (radians) * range;

			// Transforming the end of the cone into world space because we cast the 
			// ray inside worldspace
			var localOffset = new Vector3 (xOffset, yOffset, 0);

			// Calculate the direction of the ray.
			var localdirection = transform.TransformPoint (localOffset) - transform.position;
			var hit = Physics2D.Raycast (transform.position, localdirection, range, raycastMask);

			if (hit.collider != null) {

				// Shortens the local offset to the world-space hit distance, keeping its
				// direction.
				localOffset = localOffset.normalized * hit.distance;

			}

			newVertices[i] = localOffset;

			currentAngle += divisionAngle;

		}

		mesh.vertices = newVertices;

		if (!onlyVertices)
			InitializeMeshUVSNormalsAndTriangles (mesh, newVertices.Length);

		mesh.UploadMeshData (false);

		// Overrides the sortingLayer and sortingLayerOrder applied in Awake on every rebuild after
		// the first.
		meshRenderer.sortingLayerName = "DetailsBack";
		meshRenderer.sortingOrder = 32766;

	}

	void RecalculateMeshComplex (bool onlyVertices) {

		Mesh mesh = null;

		if (Application.isPlaying) {

			if (meshFilter.mesh == null) {

				mesh = new Mesh ();
				meshFilter.mesh = mesh;

			} else {

				mesh = meshFilter.mesh;

			}

		} else {

			if (meshFilter.sharedMesh == null) {

				mesh = new Mesh ();
				meshFilter.sharedMesh = mesh;

			} else {

				mesh = meshFilter.sharedMesh;

			}

		}

		// Vertices are stored as (base, tip) pairs, one pair per ray.
		var newVertices = new Vector3[coneVerticesCount * 2];

		var basePosition = new Vector3 (width / 2f, 0, 0);
		var endPosition = new Vector3 (-width / 2f, 0, 0);

		var currentAngle = -angle / 2f + 180f;
		var divisionAngle = angle / coneVerticesCount;

		var index = 0;

		for (int i = 0; i < coneVerticesCount; i++) {

			// t reaches at most (count-1)/count, so the last base sits short of endPosition; with
			// width 2 and count 8 it is at x = -0.75.
			var position = Vector3.Lerp (basePosition, endPosition, i / (float)coneVerticesCount);

			var radians = currentAngle * Mathf.Deg2Rad;

			var xOffset = Mathf.Sin (radians) * range;
			var yOffset = Mathf.Cos (radians) * range;

			var localOffset = position + new Vector3 (xOffset, yOffset, 0);

			// Transforming the start of the cone into world space because we cast the 
			// ray inside worldspace
			var positionWorldSpace = transform.TransformPoint (position);
			var localOffsetWorldSpace = transform.TransformPoint (localOffset);
			// Calculate the direction of the ray.
			var hit = Physics2D.Raycast (positionWorldSpace, localOffsetWorldSpace - positionWorldSpace, range, raycastMask);

			if (hit.collider != null) {

				// The hit point is converted back to local space, so the tip lands on the collider
				// surface.
				localOffset = transform.InverseTransformPoint ( hit.point );

			}

			newVertices[index++] = position;
			newVertices[index++] = localOffset;

			currentAngle += divisionAngle;

		}

		var newNormals = new Vector3[newVertices.Length];

		for (int i = 0; i < newNormals.Length; i++) {

			newNormals[i] = new Vector3 (0, 0, -1f);

		}

		var newUVSs = new Vector2[newVertices.Length];

		for (int i = 0; i < newUVSs.Length; i++) {

			newUVSs[i] = new Vector2 (0.5f, 0.5f);

		}

		// ----- TRIANGLES -----

		var newTriangles = new int[(newVertices.Length - 2) * 3];
		var newTriangleIndex = 0;

		// Each step joins pair (i-3, i-2) to pair (i-1, i) with two triangles. With 16 vertices, i
		// = 3…15 gives 7 quads, exactly filling the 42 indices.
		for (int i = 3; i < newVertices.Length; i += 2) {

			newTriangles[newTriangleIndex++] = i - 3;
			newTriangles[newTriangleIndex++] = i - 1;
			newTriangles[newTriangleIndex++] = i;

			newTriangles[newTriangleIndex++] = i - 3;
			newTriangles[newTriangleIndex++] = i;
			newTriangles[newTriangleIndex++] = i - 2;

		}

		mesh.vertices = newVertices;
		mesh.triangles = newTriangles;
		mesh.uv = newUVSs;
		mesh.normals = newNormals;

		mesh.UploadMeshData (false);

		meshRenderer.sortingLayerName = "DetailsBack";
		meshRenderer.sortingOrder = 32766;

	}

	void RecalculateMesh (bool onlyVertices) {

		// Zero width gives a single-apex fan; any other width gives a strip of quads.
		if (width == 0) {

			RecalculateMeshSimple (onlyVertices);

		} else {

			RecalculateMeshComplex (onlyVertices);

		}

	}

	void Update () {

		frames++;

		// With an interval of 3, this runs on frames 3, 6, 9 and so on.
		if (frames % meshUpdateInterval == 0) {

			if (shouldRecalculate || constantRecalculate) {

				RecalculateMesh (true);

			}

			// The cache is refreshed on every polling frame, even when no rebuild happened.
			UpdatePositionsCache ();

		}

	}

	void OnDestroy () {
		
		// Also frees the play-mode instance, which sharedMesh refers to once meshFilter.mesh has
		// been assigned.
		DestroyImmediate (meshFilter.sharedMesh);

	}

}
