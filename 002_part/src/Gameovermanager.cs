using UnityEngine;
using System.Collections;

public class Gameovermanager : MonoBehaviour
{
	public static Gameovermanager instance;
	public static bool gameover;
	public bool _isGameover;

	public void setGameover () { }
	public void prepareForCollectable (string name, int number, int max) { }
}
