/*
 * Builds a 2D light polygon as a fan mesh around the object. Rim points lie on a circle of radius
 * range and are pulled in to where a 2D raycast first hits, so obstacles clip the light. Awake
 * builds the full mesh. Update rebuilds only the vertices, either when the position or Z rotation
 * has changed since the last frame or on every frame when constantRecalculate is set. In play mode
 * the filter's own mesh instance is edited; in edit mode the shared mesh is edited.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class CircleLightCaster : MonoBehaviour 
{
	public string sortingLayer;
	public int sortingLayerOrder;
	
	[Header("References")]
	[Brinonex.BrinonexNonSerialized] public MeshFilter meshFilter;
	[Brinonex.BrinonexNonSerialized] public MeshRenderer meshRenderer;
	[Brinonex.BrinonexNonSerialized] public LayerMask raycastMask;
	
	[Header("Options")]
	public int verticesCount = 36;
	public float range = 4f;
	public bool constantRecalculate = false;

	private Vector3 lastPosition = Vector3.zero;
	private float lastRotation = 0f;

	private bool shouldRecalculate 
	{
		get {
			return transform.position != lastPosition || lastRotation != transform.rotation.eulerAngles.z;
		}
	}

	private void Awake() 
	{
		UpdatePositionsCache();
		RecalculateMeshSimple(false);
		meshRenderer.sortingLayerName = sortingLayer;
		meshRenderer.sortingOrder = sortingLayerOrder;
	}

	private void UpdatePositionsCache()
	{
		lastPosition = transform.position;
		lastRotation = transform.rotation.eulerAngles.z;
	}

	private void InitializeMeshUVSNormalsAndTriangles(Mesh mesh, int count) 
	{
		// init normal
		Vector3[] normals = new Vector3[count];
		Vector2[] uv = new Vector2[count];
		// A fan over count vertices has count - 2 triangles, each (0, i+1, i+2); with 38 vertices
		// that is 36 triangles and 108 indices.
		int[] triangles = new int[(count - 2) * 3];

		for (int i = 0; i < normals.Length ; i++)
		{
			normals[i] = new Vector3(0f, 0f, -1f);
		}

		for(int i = 0;i < uv.Length;i++) 
		{
			uv[i] = new Vector2(.5f, .5f);
		}

		// init triangles
		for (int i = 0; i < count-2; i++)
		{
			triangles[i * 3] = 0;
			triangles[i * 3 + 1] = i + 1;
			triangles[i * 3 + 2] = i + 2;
		}

		mesh.MarkDynamic();
		mesh.normals = normals;
		mesh.uv = uv;
		mesh.triangles = triangles;
	}

	private void UpdateEditorMesh()
	{
		if (meshFilter != null && meshFilter.sharedMesh != null)
		{
			// Rebuilds the shared mesh as a new Mesh from its vertices, triangles and UVs; normals
			// are not copied.
			Mesh newMesh = new Mesh();
			Mesh oldSharedMesh = meshFilter.sharedMesh;
			// Set name for acessibility in the editor
			oldSharedMesh.name = transform.parent ? transform.parent.name : "CircleLightCasterMesh";
			// Copy verticies structure
			newMesh.vertices = oldSharedMesh.vertices;
			// Copy triangles indices
			int[] copyTriangles = new int[oldSharedMesh.triangles.Length];
			oldSharedMesh.triangles.CopyTo(copyTriangles, 0);
			newMesh.triangles = copyTriangles;
			// Copy UVs
			var copyUV = new Vector2[oldSharedMesh.uv.Length];
			oldSharedMesh.uv.CopyTo(copyUV, 0);
			newMesh.uv = copyUV;
			// Assign local instance
			meshFilter.sharedMesh = newMesh;
			// And push changes
			newMesh.UploadMeshData(false);
		}
	}

	private void RecalculateMeshSimple(bool onlyVertices) 
	{
		Mesh newMesh = null;
		// In play mode meshFilter.mesh gives this renderer its own copy of the mesh; in edit mode
		// the shared mesh is used directly.
		if(Application.isPlaying) 
		{
			if(meshFilter.mesh == null) 
			{
				newMesh = new Mesh();
				meshFilter.mesh =  newMesh;
			}else{
				newMesh = meshFilter.mesh;
			}
		}else{
			if(meshFilter.sharedMesh == null) 
			{
				newMesh = new Mesh();
				meshFilter.sharedMesh = newMesh;
			}else{
				newMesh = meshFilter.sharedMesh;
			}
		}
		
		// Create verticies
		Vector3[] vertices = new Vector3[verticesCount + 2];
		
		// First vertex is center point
		vertices[0] = Vector3.zero;
		
		// Then, create subdivide quad into the cirle
		float currentAngle = 0f;
		// One extra rim vertex closes the circle: with verticesCount 36 the step is 10 degrees,
		// and the rim vertices sit at 0 through 360 degrees, so the last one lies on top of the
		// first.
		float angleSteps = 360f / verticesCount;
		for(int i = 1; i < vertices.Length; i++) 
		{
			// Calculations	
			float radAngle = currentAngle * Mathf.Deg2Rad;
			float x = Mathf.Sin(radAngle) * range;
			// Using sin for x and cos for y puts 0 degrees straight up and runs clockwise, so 90
			// degrees gives (range, 0).
			float y = Mathf.Cos(radAngle) * range;
			Vector3 localPoint = new Vector3(x, y, 0);
			
			// Move the verticies outside considering transform rotation
			Vector2 raycastDir = transform.TransformPoint(localPoint) - transform.position;
			RaycastHit2D hit = Physics2D.Raycast(transform.position, raycastDir, range, raycastMask);
			if(hit.collider != null) 
			{
				// A hit shortens the point along the same direction to the hit distance.
				localPoint = localPoint.normalized * hit.distance;
			}
			
			vertices[i] = localPoint;
			currentAngle += angleSteps;
		}
		
		newMesh.vertices = vertices;
		
		// Passing true keeps the old triangles, so it relies on the vertex count being unchanged
		// since the last full build.
		if(!onlyVertices) 
		{
			// Setup rest of properties
			InitializeMeshUVSNormalsAndTriangles(newMesh, vertices.Length);
		}

		// Push changes into the mesh
		newMesh.UploadMeshData(false);
		
		// Assign sorting
		meshRenderer.sortingLayerName = "DetailsBack";
		meshRenderer.sortingOrder = 32766;
	}

	private void Update() 
	{
		if(shouldRecalculate || constantRecalculate) 
		{
			RecalculateMeshSimple(true);
		}
		UpdatePositionsCache();
	}

	private void OnDestroy()
	{
		DestroyImmediate(meshFilter.sharedMesh);
	}
}
