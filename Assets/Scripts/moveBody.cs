/*
 * Moves one segment of a chain of body elements linked through nextBodyElement, where most calls
 * on an element recurse down to the next one. Each element keeps four ground-snapped control
 * points A–D. setPostion shifts them back one slot, fills A and B from the parent's and its own
 * position, and hands its previous position to the next element. Between those steps,
 * setInMovementPosition walks the chain with a 0–1 percentage, and calcInterpolatedBones places
 * front, center and back bones on curves through the points. Counters delay movement and collider
 * activation for inserted elements, and destroyFollowingBodies and resetTail cut the chain.
 */
using UnityEngine;

public class moveBody : MonoBehaviour {
	public moveBody nextBodyElement;									//next body element to this
	public moveBody prevBodyElement;									//previous body element to this
	public moveHead head;													//cached head element, last body element has direct reference
	/// <summary>
	/// Position this element was given on its last accepted setPostion call; the next element
	/// receives it as its own position, and it is released in positionMap when this element is the
	/// last or is destroyed.
	/// </summary>
	public Vector3 oldPosition;
	public Vector3 oldTargetPosition;
	public bool isTail;
	[Range(0.1f,1f)]
	public float lerpSpeed = 0.4f;
	/// <summary>
	/// Percentage stored by setInMovementPosition, including calls made while stalled;
	/// actMovementPercentage is the value last used for the bones.
	/// </summary>
	public float movementPercentage;
	public meshBend mB;
	private enum relPos{
		left,
		up,
		right,
		down
	}
	private relPos pPos;
	private relPos cPos;
	/// <summary>
	/// True until the first accepted setPostion call, so a fresh element does not push its
	/// still-unset oldPosition down the chain.
	/// </summary>
	private bool newInstantiated = true;
	public bool only90planarMovement;
	public Animator anim;
	/// <summary>
	/// Control points in travel order: A comes from the parent position, B from this element's
	/// position, C and D are B and C of the previous step.
	/// </summary>
	public GameObject A,B,C,D;
	private GameObject At,Bt,Ct,Dt;		//tangents ABCD
	private GameObject AB,BC,CD;		//midpoints in between
	private GameObject front,center,back;
	public string triggerOnDestroy = "bodyDestroy";
	public float timeToDestroy = 2f;
	public snakeBones _snakeBones;
	/// <summary>
	/// While positive, position and bone updates are skipped and the counter drops by one per call;
	/// values of zero or below let the element move.
	/// </summary>
	public int cyclesToStall;
	/// <summary>
	/// Decremented on every setPostion and setInMovementPosition call; the collider is enabled only
	/// on the call where it reaches exactly zero.
	/// </summary>
	public int cyclesToBorn;
	private bool isInitialized;
	/// <summary>
	/// Forward length used for the At–Dt tangent helpers, scaled by each point's transform.
	/// </summary>
	private float tangentLegth = 2.5f;
	public Collider col;
	public bool useBones = true;
	public bool modifyScales;
	public AnimationCurve scaling;
	private float actMovementPercentage;
	public moveBody tail;
	private GameObject myMesh;
	public Rigidbody mainRigid;
	private bool isDesintegrating;
	private bool wasDestroyed;
	public Animator movingObstacleAnim;
	public bool isDummyElement;

	public Vector3 rayCastOffset;
	public float heigthOffset = 1f;

	public ParticleSystem _particleSystem;

	public float smashScale = 0.2f;

	/// <summary>
	/// Local offset from the front bone where the center bone is placed when this element is the
	/// last in the chain.
	/// </summary>
	public Vector3 TailOffset;

	public Vector3 targetPosition;

	public Vector3 interpolatedPosition;

	/// <summary>
	/// Set only by destroyFollowingBodies on elements that have a successor; the last element of a
	/// cut chain keeps it false.
	/// </summary>
	public bool getWasDestroyed ()
	{
		return wasDestroyed;
	}

	/// <summary>
	/// initialize is guarded, so it does nothing here if informForBodyElement already ran it on
	/// this element.
	/// </summary>
	void Start()
	{
		initialize ();
		findMyMesh ();
	}

	/// <summary>
	/// Takes the parent of the first SkinnedMeshRenderer under this object; with no such renderer
	/// in the children the lookup throws.
	/// </summary>
	private void findMyMesh ()
	{
		myMesh = this.gameObject.GetComponentInChildren<SkinnedMeshRenderer> ().gameObject.transform.parent.gameObject;
	}

	/// <summary>
	/// Creates the fourteen helper objects as children once, puts the eleven curve helpers at this
	/// element's position, and then snaps A–D to the ground plus heigthOffset. _snakeBones is
	/// initialized before that snapping.
	/// </summary>
	public void initialize ()
	{
		if (!isInitialized) {
			A = new GameObject ("A");
			A.transform.parent = this.gameObject.transform;
			B = new GameObject ("B");
			B.transform.parent = this.gameObject.transform;
			C = new GameObject ("C");
			C.transform.parent = this.gameObject.transform;
			D = new GameObject ("D");
			D.transform.parent = this.gameObject.transform;
			At = new GameObject ("At");
			At.transform.parent = this.gameObject.transform;
			Bt = new GameObject ("Bt");
			Bt.transform.parent = this.gameObject.transform;
			Ct = new GameObject ("Ct");
			Ct.transform.parent = this.gameObject.transform;
			Dt = new GameObject ("Dt");
			Dt.transform.parent = this.gameObject.transform;
			AB = new GameObject ("AB");
			AB.transform.parent = this.gameObject.transform;
			BC = new GameObject ("BC");
			BC.transform.parent = this.gameObject.transform;
			CD = new GameObject ("CD");
			CD.transform.parent = this.gameObject.transform;
			front = new GameObject ("f");
			front.transform.parent = this.gameObject.transform;
			center = new GameObject ("c");
			center.transform.parent = this.gameObject.transform;
			back = new GameObject ("b");
			back.transform.parent = this.gameObject.transform;
			A.transform.position = this.transform.position;
			B.transform.position = this.transform.position;
			C.transform.position = this.transform.position;
			D.transform.position = this.transform.position;
			At.transform.position = this.transform.position;
			Bt.transform.position = this.transform.position;
			Ct.transform.position = this.transform.position;
			Dt.transform.position = this.transform.position;
			AB.transform.position = this.transform.position;
			BC.transform.position = this.transform.position;
			CD.transform.position = this.transform.position;

			if (_snakeBones != null) {
				_snakeBones.initialize ();
			}

			A.transform.position = getHeigthAtPoint (A.transform.position);
			B.transform.position = getHeigthAtPoint (B.transform.position);
			C.transform.position = getHeigthAtPoint (C.transform.position);
			D.transform.position = getHeigthAtPoint (D.transform.position);
		}
		isInitialized = true;
	}

	/// <summary>
	/// Only id 1 writes to the log; the default id 0 prints nothing.
	/// </summary>
	void mDebug(string txt,int id = 0)
	{
		if (id == 0) {
		}
		if (id == 1) {
			Debug.Log (txt);
		}
	}

	/// <summary>
	/// Keeps only yaw, rounded to the nearest multiple of 90 degrees. For example 130° gives 130/90
	/// ≈ 1.44, rounds to 1 and returns 90°, while 350° rounds to 4 and returns 360°.
	/// </summary>
	Quaternion limit90Degree(Transform orig)
	{
		if (!only90planarMovement) {
			return orig.rotation;
		}
		Vector3 rot = orig.rotation.eulerAngles;
		rot /= 90;
		rot.x = 0;
		rot.y = Mathf.RoundToInt (rot.y);
		rot.z = 0;
		rot *= 90;
		return Quaternion.Euler (rot);
	}

	/// <summary>
	/// Recurses to the end of the chain first and returns the last element, which is untagged but
	/// neither flagged nor destroyed. Every element before it loses its link, is flagged destroyed,
	/// plays its destroy trigger or flies off randomly, and is removed after timeToDestroy seconds.
	/// </summary>
	public moveBody destroyFollowingBodies (bool randomDesintegration = false)
	{
		if (col != null) {
			col.gameObject.tag = "Untagged";
		}
		if (nextBodyElement == null) {
			return this;
		}
		wasDestroyed = true;
		moveBody returnMB = nextBodyElement.destroyFollowingBodies (randomDesintegration);
		// Cleared after the recursive call so the returned last element can still be found through
		// the link.
		nextBodyElement = null; 
		if (anim != null && !randomDesintegration) {
			if (anim.isInitialized) {
				anim.SetTrigger (triggerOnDestroy);
			}
		}
		if (randomDesintegration) {
			randomBodyDesintegration ();
		}
		Destroy (this.gameObject, timeToDestroy);
		return returnMB;
	}

	/// <summary>
	/// Makes tail follow this element directly: its control points take this element's B, C and D,
	/// with D repeated, so it starts one slot behind. Everything after this element is destroyed
	/// first, and the tail is then relinked, unstalled and posed at the current percentage.
	/// Elements already flagged destroyed do nothing.
	/// </summary>
	public void resetTail(bool randomDesintegration = false)
	{
		if (wasDestroyed) {
			return;
		}
		
		tail.A.transform.position = B.transform.position;
		tail.B.transform.position = C.transform.position;
		tail.C.transform.position = D.transform.position;
		tail.D.transform.position = D.transform.position;
		if (nextBodyElement != null) {
			nextBodyElement.destroyFollowingBodies (randomDesintegration);
		}
		nextBodyElement = tail;
		// -1 rather than 0, so a later stall(n) call produces n-1 skipped cycles, as with every
		// element unstalled at -1.
		tail.cyclesToStall = -1;

		nextBodyElement.recalcKeyPoints ();
		nextBodyElement.setInMovementPosition (actMovementPercentage,true,false);
		nextBodyElement.calcInterpolatedBones (actMovementPercentage);
		// Puts the tail's bones at the height of this element's back bone, then snaps each bone to
		// the ground.
		tail.setBoneY (_snakeBones.back.transform.position.y);
	}

	/// <summary>
	/// Returns actualCount plus the number of elements after this one. For a chain this→x→y called
	/// with 0, x adds 1, y adds 1, and y returns 2.
	/// </summary>
	public int countElements(int actualCount)
	{
		if (nextBodyElement == null) {
			return actualCount;
		}
		actualCount++;
		return nextBodyElement.countElements (actualCount);
	}

	/// <summary>
	/// Negative counters are clamped to -1 before adding, so an element at -3 given stall(2) ends
	/// at 1. The same amount is added to every following element.
	/// </summary>
	public void stall(int stallcount)
	{
		if (cyclesToStall < 0) {
			cyclesToStall = -1;
		}
		cyclesToStall += stallcount;
		if (nextBodyElement != null) {
			nextBodyElement.stall (stallcount);
		}
	}

	/// <summary>
	/// Activates the element if needed and starts its birth countdown; the collider is enabled when
	/// the countdown hits zero.
	/// </summary>
	public void getBorn(int bornCycles)
	{
		if (!this.gameObject.activeSelf) {
			this.gameObject.SetActive (true);
		}
		this.cyclesToBorn = bornCycles;
	}

	/// <summary>
	/// Returns the distance from this position plus rayCastOffset down to the first hit, or 0 when
	/// nothing is hit.
	/// </summary>
	public float heightByRaycast()
	{
		RaycastHit rh;
		float ret = 0f;
		if (Physics.Raycast (this.transform.position + rayCastOffset, -Vector3.up, out rh)) {
			Debug.DrawLine (this.transform.position + rayCastOffset, rh.point);
			ret = rh.distance;
		}
		return ret;
	}

	public void moveToCollider ()
	{
		float distanceToColl = heightByRaycast ();
		// Subtracting the ray distance and adding back rayCastOffset.y lands exactly on the hit
		// point. Example: y 2, offset y 5, ground at y 0 gives distance 7 and 2 − 7 + 5 = 0.
		this.transform.position = new Vector3 (this.transform.position.x, this.transform.position.y - distanceToColl + rayCastOffset.y, this.transform.position.z);
	}

	/// <summary>
	/// Snaps the front, center and back bones to ground height plus heigthOffset. When smashed, the
	/// center bone's grandparent is first lowered by heigthOffset × (1 − smashScale), so with 1 and
	/// 0.2 it sits 0.8 below the center's snapped height.
	/// </summary>
	public void setBoneY(float y, bool smashed = false)
	{
		Vector3 rayOrig;
		if (smashed) {
			float zyOffset = heigthOffset - (heigthOffset * smashScale);
			Vector3 centerPos = getHeigthAtPoint (_snakeBones.center.position);
			Vector3 parentPos = _snakeBones.center.transform.parent.parent.position;
			_snakeBones.center.transform.parent.parent.position = new Vector3 (parentPos.x, centerPos.y - zyOffset, parentPos.z);
		}
		rayOrig = getHeigthAtPoint (_snakeBones.front.position);
		_snakeBones.front.position = new Vector3 (_snakeBones.front.position.x, rayOrig.y, _snakeBones.front.position.z);

		rayOrig = getHeigthAtPoint (_snakeBones.center.position);
		_snakeBones.center.position = new Vector3 (_snakeBones.center.position.x, rayOrig.y, _snakeBones.center.position.z);

		rayOrig = getHeigthAtPoint (_snakeBones.back.position);
		_snakeBones.back.position = new Vector3 (_snakeBones.back.position.x, rayOrig.y, _snakeBones.back.position.z);
	}

	/// <summary>
	/// Casts down from point + rayCastOffset and returns the hit height plus heigthOffset, or the
	/// hit height alone with noOffset. Example: point y 0, offset y 5, ground at y −1 gives
	/// distance 6 and 0 − 6 + 5 + 1 = 0. With no hit, the distance is 0 and the result is point.y +
	/// rayCastOffset.y, plus heigthOffset unless noOffset.
	/// </summary>
	public Vector3 getHeigthAtPoint(Vector3 point, bool noOffset = false)
	{
		RaycastHit rh;
		float md = 0f;
		if (Physics.Raycast (point + rayCastOffset, -Vector3.up, out rh)) {
			Debug.DrawLine (point + rayCastOffset, rh.point);
			md = rh.distance;
		}
		if (!noOffset) {
			return new Vector3 (point.x, point.y - md + rayCastOffset.y + heigthOffset, point.z);
		}else {
			return new Vector3 (point.x, point.y - md + rayCastOffset.y, point.z);
		}
	}

	void OnDrawGizmosSelected()
	{
		if (A != null && B != null && C != null && D != null) {
			Gizmos.color = Color.gray;
			Gizmos.DrawLine (A.transform.position,At.transform.position);
			Gizmos.DrawLine (B.transform.position,Bt.transform.position);
			Gizmos.DrawLine (C.transform.position,Ct.transform.position);
			Gizmos.DrawLine (D.transform.position,Dt.transform.position);
			Gizmos.DrawWireSphere (A.transform.position,1f);
			Gizmos.DrawWireSphere (B.transform.position,1f);
			Gizmos.DrawWireSphere (C.transform.position,1f);
			Gizmos.DrawWireSphere (D.transform.position,1f);

			Gizmos.color = Color.blue;
			Gizmos.DrawWireSphere (AB.transform.position,1f);
			Gizmos.DrawWireSphere (BC.transform.position,1f);
			Gizmos.DrawWireSphere (CD.transform.position,1f);
		}
	}

	public void enableParticleSystem()
	{
		if (_particleSystem != null) {
			_particleSystem.Play ();
		}
	}

	/// <summary>
	/// The key points are recalculated even when the control points do not exist yet;
	/// recalcKeyPoints then does nothing.
	/// </summary>
	public void setABCD (Vector3 _A, Vector3 _B, Vector3 _C, Vector3 _D)
	{
		if (A != null && B != null && C != null && D != null) {
			A.transform.position = _A;
			B.transform.position = _B;
			C.transform.position = _C;
			D.transform.position = _D;
		}
		recalcKeyPoints ();
	}
		
	/// <summary>
	/// Turns B, C and D to face the point ahead of them, snaps those turns when
	/// only90planarMovement is set, and rebuilds the tangent helpers and the AB, BC and CD
	/// midpoints the bone curves are sampled from.
	/// </summary>
	public void recalcKeyPoints()
	{
		if (A != null && B != null && C != null && D != null) {
			B.transform.LookAt (A.transform.position);
			C.transform.LookAt (B.transform.position);
			D.transform.LookAt (C.transform.position);
			B.transform.rotation = limit90Degree (B.transform);
			C.transform.rotation = limit90Degree (C.transform);
			D.transform.rotation = limit90Degree (D.transform);
			At.transform.position = A.transform.position + A.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
			Bt.transform.position = B.transform.position + B.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
			Ct.transform.position = C.transform.position + C.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
			Dt.transform.position = D.transform.position + D.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
			AB.transform.position = (A.transform.position + B.transform.position) / 2;
			BC.transform.position = (B.transform.position + C.transform.position) / 2;
			CD.transform.position = (C.transform.position + D.transform.position) / 2;
		}
	}

	/// <summary>
	/// One movement step. The next element is moved before oldPosition is overwritten, so it
	/// receives this element's previous position and uses the new position as its parent. D and C
	/// must be shifted before A and B are overwritten, or the previous points would be lost.
	/// Stalled or destroyed elements only count their stall down.
	/// </summary>
	public void setPostion(Vector3 position, Vector3 parentPosition)			//predictedMV = posiiton, affordedpos = parentPosition
	{
		if (cyclesToStall <= 0 && wasDestroyed == false) {
			if (isTail) {
				// The tail's percentage is reset, so the new segment starts at 0, matching the
				// calcInterpolatedBones(0f) below.
				movementPercentage = 0f;
				actMovementPercentage = 0f;
			}
			if (!this.gameObject.activeSelf) {
				this.gameObject.SetActive (true);
			}
			if (useBones) {
				_snakeBones.gameObject.transform.position = position;
				if (nextBodyElement != null) {
					if (!newInstantiated) {
						nextBodyElement.setPostion (oldPosition, position);
					}
				}else {
					if (positionMap.Instance != null) {
						// The last element gives up the grid position it leaves behind.
						positionMap.Instance.freePosition (oldPosition);
					}
				}
				if (A != null && B != null && C != null && D != null) {
					D.transform.position = C.transform.position;
					D.transform.rotation = C.transform.rotation;
					C.transform.position = B.transform.position;
					C.transform.rotation = B.transform.rotation;
					A.transform.position = getHeigthAtPoint(parentPosition);
					B.transform.position = getHeigthAtPoint(position);
					B.transform.LookAt (A.transform.position);
					C.transform.LookAt (B.transform.position);
					D.transform.LookAt (C.transform.position);
					B.transform.rotation = limit90Degree (B.transform);
					C.transform.rotation = limit90Degree (C.transform);
					D.transform.rotation = limit90Degree (D.transform);
					At.transform.position = A.transform.position + A.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
					Bt.transform.position = B.transform.position + B.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
					Ct.transform.position = C.transform.position + C.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
					Dt.transform.position = D.transform.position + D.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
					AB.transform.position = (A.transform.position + B.transform.position) / 2;
					BC.transform.position = (B.transform.position + C.transform.position) / 2;
					CD.transform.position = (C.transform.position + D.transform.position) / 2;
					calcInterpolatedBones (0f);
				}
			}
			oldPosition = position;
			newInstantiated = false;
		}else {
			cyclesToStall--;
		}
		// Runs whether or not the element was stalled, so the birth countdown keeps going during a
		// stall.
		cyclesToBorn--;
		if (cyclesToBorn == 0) {
			enableCollider ();
		}
	}

	/// <summary>
	/// Sets A and B and rebuilds the key points like setPostion, but without shifting C and D,
	/// chaining, stalling or counting cycles.
	/// </summary>
	public void setPostionRAW(Vector3 position,Vector3 parentPosition, bool oldPositionOverwrite)			//predictedMV = posiiton, affordedpos = parentPosition
	{
		if (A != null && B != null && C != null && D != null) {
			A.transform.position = getHeigthAtPoint(parentPosition);
			B.transform.position = getHeigthAtPoint(position);
			B.transform.LookAt (A.transform.position);
			C.transform.LookAt (B.transform.position);
			D.transform.LookAt (C.transform.position);
			B.transform.rotation = limit90Degree (B.transform);
			C.transform.rotation = limit90Degree (C.transform);
			D.transform.rotation = limit90Degree (D.transform);
			At.transform.position = A.transform.position + A.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
			Bt.transform.position = B.transform.position + B.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
			Ct.transform.position = C.transform.position + C.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
			Dt.transform.position = D.transform.position + D.transform.TransformVector (new Vector3 (0, 0, tangentLegth));
			AB.transform.position = (A.transform.position + B.transform.position) / 2;
			BC.transform.position = (B.transform.position + C.transform.position) / 2;
			CD.transform.position = (C.transform.position + D.transform.position) / 2;
		}
		if (oldPositionOverwrite) {
			oldPosition = position;
		}
	}

	/// <summary>
	/// Samples the front bone at percentage on the curve through BC, B and AB, and the back bone on
	/// the curve through CD, C and BC. The center trails by half a segment: at 0.3 it uses the back
	/// curve at 0.8, and at 0.7 the front curve at 0.2. Disintegrating elements keep their bones.
	/// </summary>
	public void calcInterpolatedBones(float percentage)
	{
		actMovementPercentage = percentage;
		if (A != null && B != null && C != null && D != null  && isInitialized && !isDesintegrating)
		{
			if (this.cyclesToBorn <= 0) {
				front.transform.position = Bezier.q_GetPoint(BC.transform.position,B.transform.position,AB.transform.position,percentage);
				front.transform.rotation = Bezier.q_getOrientation3D (BC.transform.position,B.transform.position,AB.transform.position,percentage,Vector3.up);
				float otherPerc;
				if (percentage <= 0.5f) {
					otherPerc = percentage + 0.5f;
					center.transform.position = Bezier.q_GetPoint(CD.transform.position,C.transform.position,BC.transform.position,otherPerc);
					center.transform.rotation = Bezier.q_getOrientation3D (CD.transform.position,C.transform.position,BC.transform.position,otherPerc,Vector3.up);
				}else {
					otherPerc = percentage - 0.5f;
					center.transform.position = Bezier.q_GetPoint(BC.transform.position,B.transform.position,AB.transform.position,otherPerc);
					center.transform.rotation = Bezier.q_getOrientation3D (BC.transform.position,B.transform.position,AB.transform.position,otherPerc,Vector3.up);
				}
				back.transform.position = Bezier.q_GetPoint (CD.transform.position,C.transform.position,BC.transform.position,percentage);
				back.transform.rotation = Bezier.q_getOrientation3D (CD.transform.position,C.transform.position,BC.transform.position,percentage,Vector3.up);

				// A real last element has no following segment, so its center hangs off the front
				// bone at TailOffset instead.
				if (nextBodyElement == null && !isDummyElement) {
					center.transform.position = front.transform.TransformPoint (TailOffset);
					center.transform.rotation = front.transform.rotation;
				}

			}else {
				front.transform.position = Bezier.q_GetPoint (BC.transform.position,B.transform.position,AB.transform.position,percentage);
				front.transform.rotation = Bezier.q_getOrientation3D  (BC.transform.position,B.transform.position,AB.transform.position,percentage,Vector3.up);

				back.transform.position = nextBodyElement._snakeBones.front.transform.position;
				back.transform.rotation = nextBodyElement._snakeBones.front.transform.rotation;
				center.transform.position = (front.transform.position + back.transform.position) / 2;
				Vector3 centerUnt;
				centerUnt.y = (back.transform.position.y + front.transform.position.y) / 2;
				centerUnt.x = front.transform.position.x;
				centerUnt.z = back.transform.position.z;
				center.transform.LookAt (front.transform.position);
			}

			_snakeBones.front.position = front.transform.position;
			_snakeBones.front.rotation = front.transform.rotation;
			_snakeBones.center.position = center.transform.position;
			_snakeBones.center.rotation = center.transform.rotation;
			_snakeBones.back.position = back.transform.position;
			_snakeBones.back.rotation = back.transform.rotation;
			_snakeBones.center.rotation = limit90Degree (_snakeBones.center);
			// The collider follows the center bone, so the element collides where its middle is
			// drawn.
			if (col != null) {
				col.gameObject.transform.position = center.transform.position;
				col.gameObject.transform.rotation = center.transform.rotation;
			}
			if (modifyScales) {
				// The scaling curve is read at p, p − 0.5 and p − 1. With p = 0.5, the front,
				// center and back bones get scaling(0.5), scaling(0) and scaling(−0.5).
				float ampl1 = scaling.Evaluate(percentage);
				float ampl2 = scaling.Evaluate(percentage - 0.5f);
				float ampl3 = scaling.Evaluate(percentage - 1f);
				_snakeBones.front.localScale = new Vector3(ampl1,ampl1,ampl1);
				_snakeBones.center.localScale = new Vector3(ampl2,ampl2,ampl2);
				_snakeBones.back.localScale = new Vector3(ampl3,ampl3,ampl3);
			}
		}
	}

	/// <summary>
	/// Poses this element, and with chain set every following one, at percentage. A stalled element
	/// keeps its bones and counts down unless dontDecrement is set. Following elements are always
	/// called with decrementing on, and destroyed elements stop the walk.
	/// </summary>
	public void setInMovementPosition(float percentage, bool chain = true, bool dontDecrement = false)
	{
		actMovementPercentage = percentage;
		if (isTail) {
		}
		if (wasDestroyed) {
			return;
		}
		if (cyclesToStall <= 0) {
			calcInterpolatedBones (percentage);
			if (nextBodyElement != null && chain) {
				nextBodyElement.setInMovementPosition (percentage, true, false);
			}
			movementPercentage = percentage;
		}else {
			if (!dontDecrement) {
				cyclesToStall--;
			}
			if (nextBodyElement != null && chain) {
				nextBodyElement.setInMovementPosition (percentage, true, false);
			}
			movementPercentage = percentage;
		}

		cyclesToBorn--;
		if (cyclesToBorn == 0) {
			enableCollider ();
		}
	}

	void Update ()
	{
		float distanceToColl = heightByRaycast ();
	}

	/// <summary>
	/// Releases the last accepted position in positionMap when the element is removed.
	/// </summary>
	void OnDestroy()
	{
		if (positionMap.Instance != null) {
			positionMap.Instance.freePosition (oldPosition);
		}
	}

	/// <summary>
	/// Needs col to be assigned; it is reached when the birth countdown hits zero.
	/// </summary>
	void enableCollider ()
	{
		col.enabled = true;
	}

	/// <summary>
	/// Stops the bone updates and lets physics throw the body. The linear speed is random in x from
	/// −10 to 10 and y from 5 to 10, with z fixed at 10 because its bounds match, plus a random
	/// spin of up to 5 on each axis.
	/// </summary>
	void randomBodyDesintegration()
	{
		isDesintegrating = true;
		if (mainRigid != null) {
			Vector3 flySpeed;
			Vector3 minSpeed = new Vector3 (-10f, 5f, 10f);
			Vector3 maxSpeed = new Vector3 (10f, 10f, 10f);
			flySpeed.x = Random.Range (minSpeed.x, maxSpeed.x);
			flySpeed.y = Random.Range (minSpeed.y, maxSpeed.y);
			flySpeed.z = Random.Range (minSpeed.z, maxSpeed.z);
			// Uses the offset from this transform to the center bone as the rigidbody's center of
			// mass.
			mainRigid.centerOfMass = _snakeBones.center.position - transform.position;
			mainRigid.constraints = RigidbodyConstraints.None;
			mainRigid.isKinematic = false;
			mainRigid.useGravity = true;
			mainRigid.velocity = flySpeed;
			flySpeed.x = Random.Range (-5f, 5f);
			flySpeed.y = Random.Range (-5f, 5f);
			flySpeed.z = Random.Range (-5f, 5f);
			mainRigid.angularVelocity = flySpeed;
		}
	}

	/// <summary>
	/// Prepares a newly inserted next element. Every element from it on is stalled for one slot's
	/// interpolations, then the new one is unstalled. It gets a birth countdown one cycle longer,
	/// and its control points are copied from the element after it so it starts on top of that
	/// element. Finally, it is posed at the current percentage without chaining.
	/// </summary>
	public void informForBodyElement()
	{
		// Falls back to 0 without a head instance, so nothing is stalled and the birth countdown
		// is 1.
		int ptsPerQuad;
		if (moveHead.instance != null) {
			ptsPerQuad = moveHead.instance.automated_InterpolationsPerSlot;
		}else {
			ptsPerQuad = 0;
		}

		if (nextBodyElement != null) {
			nextBodyElement.stall (ptsPerQuad);
			nextBodyElement.cyclesToStall = 0;
			// Born first: the new element is inactive until then, and its collider wouldn't be found.
			nextBodyElement.getBorn (ptsPerQuad + 1);	//+1 because the second body element will be one cycle late
			Collider nextCol = nextBodyElement.gameObject.GetComponentInChildren<BoxCollider>();
			// The new element's box collider starts at this element's C point.
			nextCol.gameObject.transform.position = C.transform.position;
			nextCol.gameObject.transform.rotation = C.transform.rotation;

			nextBodyElement.initialize ();
			nextBodyElement.tail = tail;
			if (nextBodyElement.nextBodyElement != null) {
				nextBodyElement.A.transform.position = nextBodyElement.nextBodyElement.A.transform.position;
				nextBodyElement.B.transform.position = nextBodyElement.nextBodyElement.B.transform.position;
				nextBodyElement.C.transform.position = nextBodyElement.nextBodyElement.C.transform.position;
				nextBodyElement.D.transform.position = nextBodyElement.nextBodyElement.D.transform.position;
			}
			nextBodyElement.recalcKeyPoints ();
			if (moveHead.instance != null) {
				actMovementPercentage = moveHead.instance.getActualPercentage ();
			}
			// chain is false, so only the new element is posed; the elements after it are already
			// stalled.
			nextBodyElement.setInMovementPosition (actMovementPercentage,false,false);
		}
	}
}
