/*
 * Shatters this object's mesh into one physics-driven game object per triangle, blown outward from
 * a point near the object, then hides the original renderer. Start runs it with destroy false, so
 * the original object stays in the scene, only hidden and with its collider off.
 */
using System.Collections;
using UnityEngine;

public class TriangleExplosion : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
		StartCoroutine("SplitMesh", false);
    }

	public IEnumerator SplitMesh(bool destroy)
	{
		if(GetComponent<MeshFilter>() == null || GetComponent<MeshRenderer>() == null)
		{
			yield return null;
		}
		if(GetComponent<Collider>())
		{
			GetComponent<Collider>().enabled =false;
		}
		
		Mesh M = new Mesh();
		if(GetComponent<MeshFilter>())
		{
			M = GetComponent<MeshFilter>().mesh;
		}
		else if(GetComponent<SkinnedMeshRenderer>())
		{
			M = GetComponent<SkinnedMeshRenderer>().sharedMesh;
		}


		Material[] materials = new Material[0];

		if(GetComponent<MeshRenderer>())
		{
			materials = GetComponent<MeshRenderer>().materials;
		}
		else if(GetComponent<SkinnedMeshRenderer>())
		{
			materials = GetComponent<SkinnedMeshRenderer>().materials;
		}

		Vector3[] verts = M.vertices;
		Vector3[] normals = M.normals;
		Vector2[] uvs = M.uv;

		for(int submesh=0; submesh<M.subMeshCount ; submesh++)
		{
			int[] indices = M.GetTriangles(submesh);

			for(int i = 0;i<indices.Length;i+=3)
			{
				Vector3[] newVerts = new Vector3[3];
				Vector3[] newNormals = new Vector3[3];
				Vector2[] newUvs = new Vector2[3];

				for(int n=0;n<3;n++)
				{
					int index = indices[i + n];
					newVerts[n] = verts[index];
					newUvs[n] = uvs[index];
					newNormals[n] = normals[index];
				}

				Mesh mesh = new Mesh();
				mesh.vertices = newVerts;
				mesh.normals = newNormals;
				mesh.uv = newUvs;

				// Listing the triangle in both windings draws both faces, so a fragment stays
				// visible from either side as it tumbles.
				mesh.triangles = new int[]{0,1,2,2,1,0};

				GameObject GO = new GameObject("Triangle " + (i/3));
				GO.layer = LayerMask.NameToLayer("Particle");


				GO.transform.position = transform.position;
				GO.transform.rotation = transform.rotation;
				// Each fragment takes the material of its own submesh, keeping the source mesh's
				// material split.
				GO.AddComponent<MeshRenderer>().material = materials[submesh];
				GO.AddComponent<MeshFilter>().mesh = mesh;
				GO.AddComponent<BoxCollider>();
				// The blast point falls within half a unit of the centre horizontally and up to
				// half a unit above it, so fragments are pushed outward and mostly up with a force
				// of 300 to 500 and a radius of 5.
				Vector3 blastOrigin = new Vector3(transform.position.x + Random.Range(-.5f,.5f),transform.position.y + Random.Range(0,.5f),transform.position.z + Random.Range(-.5f,.5f));
				GO.AddComponent<Rigidbody>().AddExplosionForce(Random.Range(300,500),blastOrigin,5); 
				// Fragments last between 5 and 10 seconds.
				Destroy(GO,5+Random.Range(0.0f,5.0f));
			}
		}
		GetComponent<Renderer>().enabled = false;
		yield return new WaitForSeconds(1);
		//check if the original should be destroyed
		if(destroy)
		{
			Destroy(this.gameObject);
		}
	}
}
