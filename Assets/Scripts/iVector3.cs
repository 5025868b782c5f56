/*
 * Integer triple; controlManager reads its x and z as a grid direction.
 */
using UnityEngine;

public class iVector3 
{
	public int x;
	public int y;
	public int z;
}
