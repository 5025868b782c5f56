using UnityEngine;
using System.Collections;

public class moveHead : MonoBehaviour
{
	public static moveHead instance;
	public moveBody firstBodyElement;
	public moveBody tail;
	public moveBody __preBody;
	public moveBody __dummyBody;
	public Vector3 oldPosition;
	public int automated_InterpolationsPerSlot = 10;

	public void setTargetDirection (int x, int z) { }
	public iVector3 getNextDirection () { return new iVector3(); }
	public float getActualPercentage () { return 0f; }
	public void speedIncrease (float f) { }
	public void kill () { }
	public void informForPreBody () { }
	public void informForBodyElement () { }
	public int countElements () { return 0; }
	public moveBody destroyFollowingBodies (bool randomDesintegration) { return null; }
	public void resetTail (bool randomDesintegration, bool smashed) { }
}
