using UnityEngine;
using System.Collections;

/// <summary>
/// Moves the head from cell to cell of the positionMap in its direction and drags the body chain
/// (head, firstBodyElement, ..., tail) along, once the round runs (swipeToPlay).
/// </summary>
public class moveHead : MonoBehaviour
{
	public static moveHead instance;
	public moveBody firstBodyElement;
	public moveBody tail;
	public moveBody __preBody;
	public moveBody __dummyBody;
	public Vector3 oldPosition;
	public int automated_InterpolationsPerSlot = 10;
	/// <summary>
	/// Seconds one cell takes; speedIncrease divides it.
	/// </summary>
	public float timePerSlot = 0.3f;

	private int dirX = 0;
	private int dirZ = 1;
	private Vector3 targetPosition;
	private int slotStep;
	private float stepTimer;
	private bool killed;

	void Awake ()
	{
		instance = this;
		oldPosition = targetPosition = transform.position;
	}

	void OnDestroy ()
	{
		instance = null;
	}

	void Start ()
	{
		targetPosition = positionMap.Instance.quantisize(transform.position);
		transform.position = targetPosition;
		positionMap.Instance.blockPosition(targetPosition);
	}

	void Update ()
	{
		if (killed || !ExitScript.isRunning) return;
		stepTimer += Time.deltaTime;
		float stepTime = timePerSlot / automated_InterpolationsPerSlot;
		while (stepTimer >= stepTime)
		{
			stepTimer -= stepTime;
			moveStep();
		}
	}

	/// <summary>
	/// The first step of a cell sets off from it: the next cell is taken and the body moves up one
	/// cell. Every step moves the head and the body's bones on by one part of the cell.
	/// </summary>
	void moveStep ()
	{
		if (slotStep == 0)
		{
			oldPosition = targetPosition;
			targetPosition = oldPosition + new Vector3(dirX, 0, dirZ) * positionMap.Instance.gridSize;
			positionMap.Instance.blockPosition(targetPosition);
			transform.rotation = Quaternion.LookRotation(new Vector3(dirX, 0, dirZ));
			firstBodyElement.setPostion(oldPosition, targetPosition);
		}
		slotStep++;
		float percentage = getActualPercentage();
		transform.position = Vector3.Lerp(oldPosition, targetPosition, percentage);
		firstBodyElement.setInMovementPosition(percentage);
		if (slotStep >= automated_InterpolationsPerSlot)
		{
			slotStep = 0;
		}
	}

	/// <summary>
	/// The direction taken at the next cell; (0,0) keeps the current one.
	/// </summary>
	public void setTargetDirection (int x, int z)
	{
		if (x == 0 && z == 0) return;
		dirX = x;
		dirZ = z;
	}

	public iVector3 getNextDirection ()
	{
		return new iVector3 { x = dirX, z = dirZ };
	}

	public float getActualPercentage ()
	{
		return (float)slotStep / automated_InterpolationsPerSlot;
	}

	public void speedIncrease (float f)
	{
		timePerSlot /= f;
	}

	/// <summary>
	/// Stops the head for good.
	/// </summary>
	public void kill ()
	{
		killed = true;
	}

	/// <summary>
	/// Puts __preBody right behind the head, in front of the body so far.
	/// </summary>
	public void informForPreBody ()
	{
		__preBody.transform.position = transform.position;
		__preBody.initialize();
		__preBody.head = this;
		__preBody.tail = tail;
		__preBody.nextBodyElement = firstBodyElement;
		if (firstBodyElement != null)
		{
			firstBodyElement.prevBodyElement = __preBody;
		}
		firstBodyElement = __preBody;
	}

	/// <summary>
	/// Prepares a new front element as moveBody.informForBodyElement does for its next one: the
	/// elements behind it stall for one cell, and it grows out of the key points of the one behind.
	/// </summary>
	public void informForBodyElement ()
	{
		int ptsPerQuad = automated_InterpolationsPerSlot;
		firstBodyElement.stall(ptsPerQuad);
		firstBodyElement.cyclesToStall = 0;
		// Born first: the new element is inactive until then, and its collider wouldn't be found.
		firstBodyElement.getBorn(ptsPerQuad + 1);
		Collider nextCol = firstBodyElement.gameObject.GetComponentInChildren<BoxCollider>();
		nextCol.gameObject.transform.position = oldPosition;
		firstBodyElement.initialize();
		firstBodyElement.tail = tail;
		moveBody next = firstBodyElement.nextBodyElement;
		if (next != null)
		{
			firstBodyElement.setABCD(next.A.transform.position, next.B.transform.position, next.C.transform.position, next.D.transform.position);
		}
		firstBodyElement.recalcKeyPoints();
		firstBodyElement.setInMovementPosition(getActualPercentage(), false, false);
	}

	public int countElements ()
	{
		if (firstBodyElement == null) return 0;
		return firstBodyElement.countElements(1);
	}

	/// <summary>
	/// Destroys the body up to the tail and returns the tail; resetTail then puts the tail behind
	/// the head.
	/// </summary>
	public moveBody destroyFollowingBodies (bool randomDesintegration)
	{
		return firstBodyElement.destroyFollowingBodies(randomDesintegration);
	}

	/// <summary>
	/// The tail takes the first element's place right behind the head, and the body between them
	/// is destroyed.
	/// </summary>
	public void resetTail (bool randomDesintegration, bool smashed)
	{
		if (firstBodyElement != tail)
		{
			tail.setABCD(firstBodyElement.A.transform.position, firstBodyElement.B.transform.position, firstBodyElement.C.transform.position, firstBodyElement.D.transform.position);
			firstBodyElement.destroyFollowingBodies(randomDesintegration);
			firstBodyElement = tail;
			tail.prevBodyElement = null;
			tail.head = this;
			tail.cyclesToStall = -1;
			tail.setInMovementPosition(getActualPercentage(), true, false);
			tail.calcInterpolatedBones(getActualPercentage());
		}
		tail.setBoneY(transform.position.y, smashed);
	}
}
