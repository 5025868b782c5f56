/*
 * Turns a left-mouse-button drag into one of four grid directions. Update finds the press and
 * release edges, and a press records the start point. While the button is held, processSwipe
 * measures the drag from that start point. Once the drag, in screen widths, exceeds
 * swipeSensitivity, the larger axis picks the direction. setNewDirection forwards the direction
 * either straight to mH and stp or through _controlManager, and only when it differs from the last
 * one sent. With swipeWithBreak false the start point is re-anchored after each recognised swipe,
 * so one continuous drag can give several turns.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SwipeControl : MonoBehaviour
{	
	Vector3 startPosition;
	Vector3 stopPosition;
	Vector3 swipe;
	
	public int targetXDirection = 0;
	public int targetZDirection = 0;

	/// <summary>
	/// Compared with the drag length divided by Screen.width, so on a 1000-pixel-wide screen 0.05
	/// means 50 pixels.
	/// </summary>
	[Range(0.05f,1f)]
	public float swipeSensitivity = 0.05f;

	[Range(0.01f,0.1f)]
	public float swipeLerp = 0.03f;
	
	private string directionLogString = string.Empty;	
	public moveHead mH;
	public swipeToPlay stp;

	public controlManager _controlManager;

	public bool swipeWithBreak = true;

	private bool pressed;
	private bool oldPressed;
	private bool newSwipeStart;

	/// <summary>
	/// Last direction forwarded; both start at 0, so the first recognised swipe is always sent.
	/// </summary>
	private int lastX;
	private int lastZ;

	private string triggerleft = "left";
	private string triggerright = "right";
	private string triggerup = "up";
	private string triggerdown = "down";


	void OnDrawGizmosSelected()
	{
		Vector3 start = startPosition;
		start.z = 90f;		
		Vector3 p1 = Camera.main.ScreenToWorldPoint( start );		
		Vector3 end = Input.mousePosition;
		end.z = 90f;
		Vector3 p2 = Camera.main.ScreenToWorldPoint( end );		
		Gizmos.color = Color.red;		
		Gizmos.DrawLine( p2, p1 );		
	}
	

	// Update is called once per frame
	void Update ()
	{
		if(Input.GetMouseButton(0))
		{
			pressed = true;
		}else
		{
			pressed = false;
		}


		// onKlick runs only on the frame the button goes down and onRelease only on the frame it
		// goes up.
		if(oldPressed == false && pressed == true)
		{
			onKlick();
		}
		if(oldPressed == true && pressed == false)
		{
			onRelease();
		}
		oldPressed = pressed;

		if(pressed == true && newSwipeStart == true)
		{
			processSwipe();
		}
	}

	void FixedUpdate()
	{
		// During a held press stopPosition is the current pointer, so the anchor creeps after it
		// and a very slow drag may never pass the threshold.
		startPosition = Vector3.Lerp(startPosition,stopPosition,swipeLerp);
	}


	void onKlick()
	{
		startPosition = Input.mousePosition;

		newSwipeStart = true;
	}
	void onRelease()
	{
		stopPosition = Input.mousePosition;

		// Stored here as a fraction of screen size, unlike the pixel value processSwipe writes;
		// the next onKlick overwrites startPosition anyway.
		stopPosition.x = stopPosition.x / Screen.width;
		stopPosition.y = stopPosition.y / Screen.height;


		newSwipeStart = false;
	}

	

	void processSwipe()
	{
		stopPosition = Input.mousePosition;

		swipe = startPosition - stopPosition;

		// Both axes are divided by the width, so a 60-pixel drag on a 1200-pixel screen gives
		// 0.05.
		swipe = swipe / Screen.width;

		if( swipe.magnitude > swipeSensitivity && newSwipeStart == true)
		{
			// Horizontal wins only when |x| is strictly larger, so an exact diagonal counts as
			// vertical; screen y maps to world z.
			if( Mathf.Abs(swipe.x) > Mathf.Abs(swipe.y))
			{				
				// The start lying right of the current point means the pointer moved left, giving
				// x = -1.
				if( startPosition.x > stopPosition.x )
				{
					directionLogString = "<-";

					targetXDirection = -1;
					targetZDirection = 0;
				}else
				{
					directionLogString = "->";

					targetXDirection = 1;
					targetZDirection = 0;
				}
			}else
			{
				if(startPosition.y > stopPosition.y)
				{
					directionLogString = "V";

					targetXDirection = 0;
					targetZDirection = -1;
				}else
				{
					directionLogString = "A";

					targetXDirection = 0;
					targetZDirection = 1;
				}
			}

			setNewDirection();
			// Disarms processing until the next press, so one drag yields one direction.
			newSwipeStart = false;

			// Continuous mode: re-anchor at the current point and re-arm so the same drag can
			// register another turn.
			if(swipeWithBreak == false)
			{
				startPosition = stopPosition;
				onKlick();
			}
		}
	}

	void setNewDirection()
	{
		// Repeating the direction already sent does nothing.
		if(lastX != targetXDirection || lastZ != targetZDirection)
		{
			lastX = targetXDirection;
			lastZ = targetZDirection;
			
			// With a manager assigned, the manager decides whether swipe input is currently
			// enabled.
			if(_controlManager == null)
			{
				mH.setTargetDirection(targetXDirection, targetZDirection);
				stp.swipeOccured();

			}else
			{
				_controlManager.updateControl_SwipeControl(targetXDirection, targetZDirection);

			}
		}
	}
}
