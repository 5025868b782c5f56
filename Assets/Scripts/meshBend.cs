/*
 * Bends a copy of the first child mesh around the middle of its z extent. prepare duplicates that
 * MeshFilter's object under this object and hides the original renderer. doBend rebuilds the
 * copy's vertices from the original on every call: it bends them one way for 1, mirrored for -1,
 * and leaves them straight for 0. Because it always starts from the original, bends never
 * accumulate.
 */
using UnityEngine;

public class meshBend : MonoBehaviour
{
    Mesh mesh;
    Vector3[] vertices;
    Vector2[] newUV;
    MeshFilter originalMesh = null;
    MeshFilter targetMesh = null;

    bool initialized = false;

    public float rotate = 90.0f;
    public float fromPosition = 0.5f;

    public bool allowBend = true;

    // Use this for initialization
    void Start()
    {
        if(allowBend)
            prepare();
        
    }

    private void prepare()
    {
        if (!initialized)
        {
            // GetComponentInChildren also searches this object itself.
            originalMesh = gameObject.GetComponentInChildren<MeshFilter>();
            GameObject copy = Instantiate(originalMesh.gameObject);
            copy.transform.SetParent(gameObject.transform);
            copy.transform.localScale = new Vector3(1, 1, 1);
            copy.transform.localPosition = new Vector3(0, 0, 0);
            copy.transform.localRotation = Quaternion.identity;

            targetMesh = copy.GetComponent<MeshFilter>();
            targetMesh.mesh.RecalculateBounds();

            originalMesh.gameObject.GetComponent<MeshRenderer>().enabled = false;
        }
        initialized = true;
    }

    public void doBend(int bendDir)
    {
        if (allowBend)
        {

            // The initialized flag stops prepare from making a second copy.
            if (originalMesh == null)
                prepare();

            // This is reset to 0.5 on every call, so the xPos offset is always 0 here.
            fromPosition = 0.5f;

            mesh = originalMesh.mesh;
            vertices = mesh.vertices;
            newUV = mesh.uv;

            if( bendDir == 0)
            {
                // Any value other than -1, 0 or 1 copies the vertices unchanged and leaves the
                // position as it is.
                targetMesh.gameObject.transform.localPosition = new Vector3(0, 0, 0); 
            }

            if( bendDir == 1)
            {
                fromPosition = 0.5f;

                float boundsZ = mesh.bounds.size.z;
                for (int i = 0; i < vertices.Length; i++)
                {
                    float xPos = Mathf.Lerp(boundsZ / 2, -boundsZ / 2, fromPosition);
                    float z = vertices[i].z + xPos;

                    // The angle grows linearly with z. With rotate 90, a size of 4 and z = 2, a =
                    // -22.5°. Since cos(90 - a) equals sin(a), the next line subtracts 2x·sin(a)
                    // from z.
                    float a = -rotate / 2 * (z / boundsZ);
                    z -= (2 * vertices[i].x) * Mathf.Cos((90 - a) * Mathf.Deg2Rad);
                    vertices[i].x += z * Mathf.Sin(a * Mathf.Deg2Rad);
                    vertices[i].z = z * Mathf.Cos(a * Mathf.Deg2Rad) - xPos;

                }

                // Both bent directions shift the copy by -6.5 in local x.
                targetMesh.gameObject.transform.localPosition = new Vector3(-6.5f, 0, 0);

            }

            if( bendDir == -1)
            {

                fromPosition = 0.5f;

                float boundsZ = mesh.bounds.size.z;
                for (int i = 0; i < vertices.Length; i++)
                {
                    // The Lerp ends and the angle are mirrored from direction 1; with fromPosition
                    // 0.5 both give xPos 0.
                    float xPos = Mathf.Lerp(-boundsZ / 2, boundsZ / 2, fromPosition);
                    float z = vertices[i].z + xPos;

                    float a = rotate / 2 * (z / boundsZ);
                    z -= (2 * vertices[i].x) * Mathf.Cos((90 - a) * Mathf.Deg2Rad);
                    vertices[i].x += z * Mathf.Sin(a * Mathf.Deg2Rad);
                    vertices[i].z = z * Mathf.Cos(a * Mathf.Deg2Rad) - xPos;
                }

                targetMesh.gameObject.transform.localPosition = new Vector3(-6.5f, 0, 0);

            }
             

            // The copy takes the original's triangles and UVs along with the new vertices, and its
            // normals and bounds are recomputed.
            targetMesh.mesh.vertices = vertices;
            targetMesh.mesh.uv = newUV;
            targetMesh.mesh.triangles = originalMesh.mesh.triangles;
            targetMesh.mesh.RecalculateNormals();
            targetMesh.mesh.RecalculateBounds();
        }
        else
        {
        }
    }
}
