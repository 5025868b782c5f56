using UnityEngine;
using System.Collections;

public class snakeBones : MonoBehaviour
{
	public Transform front;
	public Transform center;
	public Transform back;

	public void initialize () { }
}
