/*
 * Runs a virtual joystick over a UI rect. A press inside the rect moves JoystickBorder to the
 * press point. While the press is held, the knob follows the pointer, clamped to JoystickRadius,
 * and axis holds the offset divided by the radius, so its length is at most 1. On release, or when
 * the pointer strays past MaxRadiusMouse or MaxRadiusMultitouch, the knob eases back to the press
 * point. Once axis is nearly zero the images hide, unless joystickPersistent is set. As in the
 * button field, touches take precedence over the mouse.
 */
using UnityEngine;
using UnityEngine.UI;

public class touchJoystickField : MonoBehaviour
{
	private Vector2 mousePosition;
	private bool mouseTouchActive;
	private bool oldMouseTouch;


	private RectTransform myRectT;

	private Rect inputRect;

	private Vector3 result;
	public bool withinBorders;	



	private Vector2 localPoint;
	private Vector2 clickPosition;
	private Vector2 deltaPosition;
	private Vector2 normalizedDeltaPosition;

	/// <summary>
	/// Knob travel in local units; Start sizes the border to twice this.
	/// </summary>
	[Range(1,200)]
	public float JoystickRadius = 1f;

	[Range(1,1000)]
	public float MaxRadiusMouse = 200f;
	[Range(1,1000)]
	public float MaxRadiusMultitouch = 500f;
	
	public Vector2 axis;

	
	/// <summary>
	/// Fraction of the knob's distance removed per frame while easing back; with 0.1, 40 becomes 36
	/// and then 32.4.
	/// </summary>
	[Range(0,1)]
	public float lerpBack = 0.1f;


	public RectTransform Joystickborder;
	public RectTransform Joystick;
	public Image JoystickBorderSprite;
	public Image JoystickSprite;
	public RectTransform[] childs;

	public bool joystickPersistent;
	private bool imagesOn;


	public bool ActiveTouch;
	public int ActiveTouchID;


	public bool __internally__MouseInput;


	// Use this for initialization
	void Start ()
	{
		myRectT = gameObject.GetComponent<RectTransform>();
		Canvas myCanvas = gameObject.GetComponent<Canvas>();
		inputRect = RectTransformUtility.PixelAdjustRect(myRectT,myCanvas);


		childs = gameObject.GetComponentsInChildren<RectTransform>();
	
		foreach(RectTransform child in childs)
		{
			if(child.name == "JoystickBorder")
			{
				Joystickborder = child;
				JoystickBorderSprite = child.GetComponent<Image>();
				JoystickBorderSprite.enabled = false;			
			}
			if(child.name == "Joystick")
			{
				Joystick = child;
				JoystickSprite = child.GetComponent<Image>();
				JoystickSprite.enabled = false;
			}
		}
		
		if(Joystick == null || Joystickborder == null || JoystickBorderSprite == null || JoystickSprite == null)
		{
			Debug.LogError("The script touchJoystickFiedl misses one of his sub-components.");
		}else
		{
			// A radius of 50 gives a 100 by 100 border.
			Joystickborder.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,JoystickRadius*2);
			Joystickborder.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,JoystickRadius*2);
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.touchCount > 0)
		{
			__internally__MouseInput = false;

			updateTouch();
		}else
		{
			__internally__MouseInput = true;

			getMouse();
		}

		updateJoystick();
	}


	void updateTouch()
	{		
		bool ActiveIDFound = false;



		for (int i = 0; i< Input.touchCount; ++i)
		{
			if(Input.GetTouch(i).fingerId == ActiveTouchID)
			{
				ActiveIDFound = true;
				if (Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled)
				{
					ActiveIDFound = false;
				}
				if (Input.GetTouch(i).phase == TouchPhase.Moved || Input.GetTouch(i).phase == TouchPhase.Stationary)
				{
					// Keeps localPoint following the finger; leaving the rect does not end the
					// press.
					Vector2InsideTransform(Input.GetTouch(i).position);
				}
			}

			// Only one finger drives the stick; a new touch must begin inside the rect while none
			// is active.
			if (Input.GetTouch(i).phase == TouchPhase.Began
				&& !ActiveTouch)
			{
				if(Vector2InsideTransform(Input.GetTouch(i).position))
				{
					ActiveTouch = true;
					ActiveTouchID = Input.GetTouch(i).fingerId;
					ActiveIDFound = true;
					doClick();
				}
			}
		}
		if(!ActiveIDFound)
		{
			ActiveTouch = false;
		}
	}
	

	
	void updateJoystick()
	{
		if(mouseTouchActive || ActiveTouch){
					
			if(imagesOn == false)
			{
				JoystickBorderSprite.enabled = true;
				JoystickSprite.enabled = true;
				imagesOn = true;
			}
			
			// localPoint is the last converted pointer position, and clickPosition the press
			// point.
			deltaPosition = localPoint - clickPosition;
			
			
			float len = deltaPosition.magnitude;
			
			// Straying too far is handled like a release for this frame only; moving back within
			// range resumes tracking.
			if(__internally__MouseInput)
			{
				if(len > MaxRadiusMouse)
				{
					onNoJoystickTouch();
					return;
				}
			}else
			{
				if(len > MaxRadiusMultitouch)
				{
					onNoJoystickTouch();
					return;
				}
			}
			
			normalizedDeltaPosition = deltaPosition.normalized;
			
			// Radius 50 with offset (60,80), length 100, gives the unit vector (0.6,0.8), so the
			// knob sits at (30,40) and axis is (0.6,0.8).
			if(deltaPosition.magnitude > JoystickRadius)
			{
				deltaPosition = normalizedDeltaPosition * JoystickRadius;
			}
			
			
			Joystick.localPosition = clickPosition + deltaPosition;			
			
			axis = deltaPosition / JoystickRadius;


			
		}else
		{
			onNoJoystickTouch();
		}
	}	
	
	void onNoJoystickTouch()
	{
		// Measures the knob's current offset from the press point, not the pointer's.
		deltaPosition.x = Joystick.localPosition.x - clickPosition.x;
		deltaPosition.y = Joystick.localPosition.y - clickPosition.y;
		
		var _magnitude = deltaPosition.magnitude;
		
		_magnitude = Mathf.Lerp(_magnitude,0,lerpBack);
		
		// Normalizing a zero vector gives zero, so a centred knob stays centred.
		deltaPosition.Normalize();
		deltaPosition *= _magnitude;
		
		Joystick.localPosition = clickPosition + deltaPosition;
		
		axis = deltaPosition / JoystickRadius;



		//small signal deadzone
		if(joystickPersistent == false)
		{
			if(imagesOn)		
			{
				// Hides the images only once the knob is effectively back at the centre.
				if(axis.magnitude < 0.0001f)
				{
					JoystickBorderSprite.enabled = false;
					JoystickSprite.enabled = false;
					imagesOn = false;
				}
			}
		}


	}




	void getMouse()
	{
		mousePosition = new Vector2(Input.mousePosition.x,Input.mousePosition.y);
		
		withinBorders = Vector2InsideTransform(mousePosition);
		
		if (Input.GetMouseButtonDown(0))
		{
			mouseTouchActive = true;
		}else if(Input.GetMouseButtonUp(0))
		{
			mouseTouchActive = false;
		}
		
		
		// A mouse press starts only inside the rect; after that the pointer may leave it.
		if(oldMouseTouch == false && mouseTouchActive == true
		   && withinBorders  == true)
		{
			doClick();
		}
		
		oldMouseTouch = mouseTouchActive;
	}
	
	
	bool Vector2InsideTransform(Vector2 pixelPosition)
	{
		
		// Null camera for the screen-to-local conversion; the result stays in localPoint for
		// doClick and updateJoystick.
		RectTransformUtility.ScreenPointToLocalPointInRectangle(myRectT, pixelPosition, null, out localPoint);		
		
		if (localPoint.x >= inputRect.xMin 
			&& localPoint.x <= inputRect.xMax 
			&& localPoint.y >= inputRect.yMin 
			&& localPoint.y <= inputRect.yMax) 
		{
			return true;
		} 
		else 
		{
			return false;
		}
	}
	
	
	void doClick()
	{
		// The border moves to the press point and becomes the centre the knob is measured from.
		Joystickborder.localPosition = new Vector3(localPoint.x, localPoint.y, 0);
		clickPosition = localPoint;
	}
}
