/*
 * Supplies two world-space curve points: p1 is the object's position and p2 is its tip. Both are
 * refreshed every frame and whenever gizmos draw.
 */
using UnityEngine;

public class bezierMesh3dHandle : MonoBehaviour {

	public Vector3 p1;
	public Vector3 p2;
	
	// Update is called once per frame
	void Update () {
		getP12();

	}
	
	void getP12(){
		p1 = transform.position;
		// TransformVector applies scale as well as rotation, so scale counts twice. Example: with
		// no parent or rotation, scale (2,1,1) puts the tip at the position plus (4,1,1).
		p2 = transform.position + transform.TransformVector(transform.localScale) ;
	}


	
	void OnDrawGizmos(){
		
		getP12();
		Gizmos.color = Color.gray;
		Gizmos.DrawSphere(p1,1);
		Gizmos.color = Color.green;
		Gizmos.DrawSphere(p2,0.5f);
		Gizmos.color = Color.red;
		Gizmos.DrawLine(p1,p2);
	
	}
	
}
