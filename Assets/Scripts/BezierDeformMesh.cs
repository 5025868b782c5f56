/*
 * Bends a copy of the first child mesh along a curve that bz.GetPoint computes from four control
 * points taken from the two handles p23 and p12. prepare clones the mesh object under this object
 * and hides the original when bending is on. Each Update then rebuilds the clone's vertices from
 * the unchanged original. Setting doBoneStuff runs boneStuff once, which splits the original
 * mesh's vertices between the start and stop transforms as two bones.
 */
using UnityEngine;

public class BezierDeformMesh : MonoBehaviour {

	public Transform start;
	public Transform stop;
	public bool bezierEnabled = true;
	public float rotate = 90f;
	public float fromPosition = 0.5f; // in % (0.0f .. 1.0f)
	public bezierMesh3dHandle p12;
	public bezierMesh3dHandle p23;
	MeshFilter originalMesh;
	MeshFilter targetMesh;
	bool initialized;
	public Bezier bz;
	public Vector3[] pts;

	public bool doBoneStuff;

	public bool left;

	Mesh mesh;
	Vector3[] vertices;
	Vector2[] newUV;				

	bool allowBend = true;

	void Start(){
		prepare();
	}

	void getPoints () {
		// The handle positions are the curve's ends and the handle tips lie between them, running
		// from p23 to p12.
		pts = new Vector3[]{ p23.p1,p23.p2,p12.p2,p12.p1};
	}



	void OnDrawGizmos(){
		getPoints();

		Vector3 p;
		// Samples the curve at steps of 0.1 in its parameter so the path shows in the editor.
		for(float ip = 0f; ip<=1f; ip+=0.1f){
			p = bz.GetPoint(pts,ip);

			Gizmos.DrawWireSphere(p,1);
		}
	}



	void prepare(){
		if(!initialized){
			// GetComponentInChildren also checks this object itself before its children.
			originalMesh = gameObject.GetComponentInChildren<MeshFilter>();

			// The clone receives the bent vertices, so the original's vertices stay as the
			// undeformed source for every later bend.
			GameObject go = Instantiate(originalMesh.gameObject);
			go.transform.SetParent(gameObject.transform);
			go.transform.localScale = new Vector3(1f,1f,1f);
			go.transform.localPosition = new Vector3(0,0,0);
			go.transform.localRotation = Quaternion.identity;

			targetMesh = go.GetComponent<MeshFilter>();
			targetMesh.mesh.RecalculateBounds();
			if(bezierEnabled){
				// Only the bent clone stays visible.
				originalMesh.gameObject.GetComponent<MeshRenderer>().enabled=false;
			}
		}

		initialized = true;

	}


	void Update () {
		if(bezierEnabled) {
			doBend();
		}

		if(doBoneStuff){
			doBoneStuff=false;
			boneStuff();
		}

		getPoints();
	}

	public void doBend(){
		getPoints();
		if(allowBend){
			// Covers doBend being called from outside before Start has run prepare.
			if(originalMesh==null){
				prepare();
			}
				// rotate all vertices along the guide spline

			mesh = originalMesh.mesh;
			vertices = mesh.vertices;
			newUV = mesh.uv;
			int curveID = 1;
			switch(curveID){
			case 1:

				// Each vertex's z, normalised over the bounds to 0..1, picks the curve point it
				// moves to. Its x and y keep their offset from the centre. Example:
				// minZ -1, sizeZ 2 and z 0 give f 0.5.
				float minZ = mesh.bounds.min.z;
				float sizeZ = mesh.bounds.size.z;
				Vector3 c = mesh.bounds.center;
				for(int i = 0; i<vertices.Length;i++){
					// z is mapped to the curve parameter, so the mesh's lowest z lands at the
					// curve's start and its highest z at its end.
					float f = (vertices[i].z-minZ)/sizeZ;
					Vector3 pd = vertices[i]-c;
					// Dropping z keeps only the x and y offset from the centre, and that offset is
					// then placed around the curve point.
					pd.z=0;
					pd += bz.GetPoint(pts,f);
					vertices[i] = pd;
				}
				break;
			case 2:
				break;
			}
			// Vertices are assigned before triangles so the triangle indices refer to a vertex
			// array of the matching size.
			targetMesh.mesh.vertices = vertices;
			targetMesh.mesh.uv = newUV;
			targetMesh.mesh.triangles = originalMesh.mesh.triangles;
	    	// Positions changed, so normals and bounds are recomputed from the new shape.
	    	targetMesh.mesh.RecalculateNormals(); 
			targetMesh.mesh.RecalculateBounds();
		}
	}

	void boneStuff(){
		Animation anim = this.gameObject.AddComponent<Animation>();
			
		if(originalMesh==null){
			prepare();
		}
		
		mesh = originalMesh.mesh;
		vertices = mesh.vertices;
		newUV = mesh.uv;
		
		// The renderer is taken from the original object, not from the bent clone.
		SkinnedMeshRenderer skinnedMeshR = originalMesh.gameObject.GetComponent<SkinnedMeshRenderer>();
		
		BoneWeight[] boneWeights = new BoneWeight[vertices.Length];
		
		float minZ = mesh.bounds.min.z;
		float sizeZ = mesh.bounds.size.z;
		
		for(int i = 0; i<vertices.Length;i++){
			float f = (vertices[i].z-minZ)/sizeZ;
			
					// Example: with minZ 0 and sizeZ 4, z 1 gives f 0.25 and binds fully to bone 0
					// (stop), while z 3 gives f 0.75 and binds to bone 1 (start).
					if(f<0.5f){
						boneWeights[i].boneIndex0 = 0;
						boneWeights[i].weight0 = 1f;
					}else{
						boneWeights[i].boneIndex0 = 1;
						boneWeights[i].weight0 = 1f;
					}
			
		}
		
		mesh.boneWeights = boneWeights;
		
		Transform[] bones = new Transform[2];
		Matrix4x4[] bindPoses = new Matrix4x4[2];
		bones[0] = stop;
		// Each bind pose maps this object's space into the bone's space at the moment of binding.
		bindPoses[0] = bones[0].worldToLocalMatrix * transform.localToWorldMatrix; 
		bones[1] = start;
		bindPoses[1] = bones[1].worldToLocalMatrix * transform.localToWorldMatrix;
		
		mesh.bindposes = bindPoses;
		
		skinnedMeshR.bones = bones;
		skinnedMeshR.sharedMesh = mesh;
		}

	}
