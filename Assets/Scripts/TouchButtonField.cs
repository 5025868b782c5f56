/*
 * Acts as an on-screen button over a UI rect. Each frame Update reads the touches if there are
 * any, and otherwise the mouse, and tracks whether a press that began inside the field is still
 * held. updateButtons then sets the public pressed flag and swaps the ButtonUp and ButtonDown
 * images. A press that starts over any active rect in ignoreActiveRectTransform is not accepted.
 * Each accepted press start adds one to a counter that getClicks returns and clears. Start must
 * run first to cache the rects and child images.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class TouchButtonField : MonoBehaviour
{
	private Vector2 mousePosition;
	private bool mouseTouchActive;
	private bool oldMouseTouch;


	private RectTransform myRectT;

	/// <summary>
	/// Field rect in its own local space, computed once in Start, so later resizing is not picked
	/// up.
	/// </summary>
	private Rect inputRect;

	private Vector3 result;
	private bool withinBorders;	
	/// <summary>
	/// Written only by blockedByIgnoreCanvas, so it keeps the result of the last press test until
	/// another test runs.
	/// </summary>
	private bool blockedByCanvas;	

	private Vector2 localPoint;
	private Vector2 clickPosition;

	public bool pressed;


	/// <summary>
	/// Rects that veto presses over them while their GameObject is active in the hierarchy; the
	/// three arrays are parallel by index.
	/// </summary>
	public RectTransform[] ignoreActiveRectTransform;
	private Rect[] ignoreActiveRect;
	private GameObject[] ignoreActiveGO;

	private int lengthOfBlockedObjects;


	private RectTransform Up;
	private RectTransform Down;

	private Image UpSprite;
	private Image DownSprite;

	private RectTransform[] childs;

	private bool ActiveTouch;
	private int ActiveTouchID;




	// Use this for initialization
	void Start ()
	{
		myRectT = gameObject.GetComponent<RectTransform>();
		Canvas myCanvas = gameObject.GetComponent<Canvas>();
		// Uses a Canvas on this same object.
		inputRect = RectTransformUtility.PixelAdjustRect(myRectT,myCanvas);
		if(ignoreActiveRectTransform != null)
		{
			lengthOfBlockedObjects = ignoreActiveRectTransform.Length;
			
			ignoreActiveRect = new Rect[ignoreActiveRectTransform.Length];
			ignoreActiveRect.Initialize();
			
			ignoreActiveGO = new GameObject[ignoreActiveRectTransform.Length];
			ignoreActiveGO.Initialize();
			
			for(int i = 0 ; i < ignoreActiveRectTransform.Length; i++)
			{				
				Canvas ignoreCanvas = ignoreActiveRectTransform[i].gameObject.GetComponent<Canvas>();
				
				ignoreActiveRect[i] = RectTransformUtility.PixelAdjustRect(ignoreActiveRectTransform[i],ignoreCanvas);
				ignoreActiveGO[i] = ignoreActiveRectTransform[i].gameObject;
			}
		}


		childs = gameObject.GetComponentsInChildren<RectTransform>();

		foreach(RectTransform child in childs)
		{
			// Children are matched by exact name; if several match, the last one returned by
			// GetComponentsInChildren wins.
			if(child.name == "ButtonUp")
			{
				Up = child;
				UpSprite = child.GetComponent<Image>();
			}
			if(child.name == "ButtonDown")
			{
				Down = child;
				DownSprite = child.GetComponent<Image>();
			}
		}
			
		// A missing child is only logged; updateButtons null-checks the images, so pressed is
		// still reported.
		if(Up == null || Down == null || UpSprite == null || DownSprite == null)
		{
			Debug.LogError("The script TouchButtonField misses one of his sub-components.");
		}

	}
	
	// Update is called once per frame
	void Update ()
	{
		// While any finger is down the mouse path is skipped, so mouseTouchActive keeps its last
		// value.
		if(Input.touchCount > 0)
		{
			__internally__MouseInput = false;

			updateTouch();
		}else
		{
			__internally__MouseInput = true;

			getMouse();
		}

		updateButtons();
	}

	private bool __internally__MouseInput;

	void updateTouch()
	{

		bool ActiveIDFound = false;
		// Every touch is scanned each frame; the tracked finger keeps the button held until it
		// ends, is cancelled or is no longer reported.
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
					// Refreshes localPoint for the moving finger; the inside test result is
					// discarded, so sliding off the field keeps it pressed.
					Vector2InsideTransform(Input.GetTouch(i).position);
				}
			}
			
			// Only one finger is tracked: a new touch is considered only while none is active, and
			// it must begin inside the field and outside every ignore rect.
			if (Input.GetTouch(i).phase == TouchPhase.Began
				&& !ActiveTouch)
			{
				if(Vector2InsideTransform(Input.GetTouch(i).position))
				{
					if(!blockedByIgnoreCanvas(Input.GetTouch(i).position))
					{
						ActiveTouch = true;
						ActiveTouchID = Input.GetTouch(i).fingerId;
						ActiveIDFound = true;
						doClick();
					}
				}
			}
		}
		// The tracked finger ended or vanished this frame, so the button is released.
		if(!ActiveIDFound)
		{
			ActiveTouch = false;
		}
	}


	private int clickCnt;
	private int tmpClickCnt;


	/// <summary>
	/// Returns the presses since the previous call and resets the count; two presses between polls
	/// give 2, then 0.
	/// </summary>
	public int getClicks()
	{
		tmpClickCnt = clickCnt;

		clickCnt = 0;

		return tmpClickCnt;

	}




	void updateButtons()
	{
		// A mouse press counts only while the cursor is inside, a touch wherever it has moved;
		// both are vetoed by blockedByCanvas.
		if(((mouseTouchActive && withinBorders)
			|| ActiveTouch == true) && blockedByCanvas == false)
		{
			pressed = true;
			if(UpSprite != null)
			{
				UpSprite.enabled = false;
			}
			if(DownSprite != null)
			{
				DownSprite.enabled = true;
			}
		}else
		{
			pressed = false;

			if(UpSprite != null)
			{
				UpSprite.enabled = true;
			}
			if(DownSprite != null)
			{
				DownSprite.enabled = false;
			}
		}
	}



	void getMouse()
	{
		mousePosition = new Vector2(Input.mousePosition.x,Input.mousePosition.y);

		withinBorders = Vector2InsideTransform(mousePosition);

		// mouseTouchActive follows the down and up events, so it stays true while the button is
		// held, whether or not the cursor is inside.
		if (Input.GetMouseButtonDown(0))
		{
			mouseTouchActive = true;
		}else if(Input.GetMouseButtonUp(0))
		{
			mouseTouchActive = false;
		}


		// Because of short-circuiting, blockedByIgnoreCanvas, and so blockedByCanvas, is updated
		// only on an inside rising edge.
		if(oldMouseTouch == false && mouseTouchActive == true
			&& withinBorders  == true && blockedByIgnoreCanvas(mousePosition)==false)
		{
			doClick();
		}

		oldMouseTouch = mouseTouchActive;
	}


	/// <summary>
	/// Converts the screen point into the field's local space with a null camera and tests it
	/// against inputRect with inclusive edges. It also leaves localPoint set for doClick.
	/// </summary>
	bool Vector2InsideTransform(Vector2 pixelPosition)
	{

		RectTransformUtility.ScreenPointToLocalPointInRectangle(myRectT, pixelPosition, null, out localPoint);		

		if (localPoint.x >= inputRect.xMin && localPoint.x <= inputRect.xMax &&
			localPoint.y >= inputRect.yMin && localPoint.y <= inputRect.yMax) 
		{
			return true;
		} 
		else 
		{
			return false;
		}
	}

	/// <summary>
	/// Same test against a given rect and transform, using a local result so localPoint is left
	/// untouched.
	/// </summary>
	bool Vector2InsideTransform(Vector2 pixelPosition, Rect boundaryRect, RectTransform boundaryRectTransform)
	{				
		Vector2 boundaryLocalPoint;
		RectTransformUtility.ScreenPointToLocalPointInRectangle(boundaryRectTransform, pixelPosition, null, out boundaryLocalPoint);		
		
		if (boundaryLocalPoint.x >= boundaryRect.xMin && boundaryLocalPoint.x <= boundaryRect.xMax &&
			boundaryLocalPoint.y >= boundaryRect.yMin && boundaryLocalPoint.y <= boundaryRect.yMax) 
		{						
			return true;
		} 
		else 
		{
			return false;
		}
	}

	/// <summary>
	/// Returns true at the first active ignore rect that contains the point; inactive objects are
	/// skipped.
	/// </summary>
	bool blockedByIgnoreCanvas(Vector2 pixelPosition)
	{
		if(ignoreActiveRect != null)
		{
			for(int i = 0; i < lengthOfBlockedObjects ; i++)
			{
				if(ignoreActiveGO[i].activeInHierarchy)
				{
					if(Vector2InsideTransform(pixelPosition,ignoreActiveRect[i],ignoreActiveRectTransform[i]))
					{
						blockedByCanvas = true;
						return true;
					}
				}
			}
		}
		blockedByCanvas = false;
		return false;
	}

	void doClick()
	{
		clickPosition = localPoint;

		clickCnt++;
	}
}
