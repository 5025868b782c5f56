/*
 * Chooses one control scheme from the integer stored under the PlayerPrefs key "ControlSheme" and
 * routes direction input from the control components to moveHead and swipeToPlay. Start links each
 * assigned control back to this manager. setControls then clears all schemes and turns on the
 * flag, canvas and hint of the chosen one. Controls call the updateControl_ methods, and each
 * forwards only when its scheme flag is set. When Gameovermanager.gameover turns true, rstShemes
 * switches off every scheme except keyboard control.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class controlManager : MonoBehaviour
{
	public bool useCrossControl;
	public bool useSwipeControl = true;
	/// <summary>
	/// Set true in setControls and never cleared by rstShemes, so keyboard input stays enabled in
	/// every scheme.
	/// </summary>
	public bool usePlayerControl = true;
	public bool useLRControl;
	public bool use37Control;


	public crossControl _crossControl;
	public SwipeControl _swipeControl;
	public playerControl _playerControl;
	public leftRightControl _lrControl;
	public Control37 _37Control;

	public GameObject crossCanvas;
	public GameObject LR_Canvas;

	//ControlHints
	public GameObject crossControlHint;
	public GameObject swipeControlHint;
	public GameObject LR_ControlHint;
	public GameObject _37_Canvas;
	public GameObject _37_ControlHint;

	public moveHead __mH;
	public swipeToPlay stp;

	private bool go;
	private bool go_old;


	void Update ()
	{
		// Resets only on the frame gameover changes from false to true.
		go  = Gameovermanager.gameover;

		if(go && go_old == false)
		{
			rstShemes();
		}

		go_old = go;

	}


	// Use this for initialization
	void Start ()
	{
		if(_crossControl != null)
		{
			_crossControl._controlManager = this;
		}

		if(_swipeControl != null)
		{
			_swipeControl._controlManager = this;
		}
		if(_playerControl != null)
		{
			_playerControl._controlManager = this;
		}
		if(_lrControl != null)
		{
			_lrControl._controlManager = this;
		}
		if(_37Control != null)
		{
			_37Control._controlManager = this;
		}

			// GetInt returns 0 for a missing key, so a fresh install gets swipe control with
			// break.
			int controlSheme = PlayerPrefs.GetInt("ControlSheme");

		setControls(controlSheme);
	
	}
	

	void setControls(int controlSheme)
	{
		//default
		usePlayerControl = true;


		// Clearing first leaves only the chosen scheme active.
		rstShemes();


		switch(controlSheme)
		{
			case 0:
			useSwipeControl = true;
					if(swipeControlHint != null)
					{
						swipeControlHint.SetActive(true);
					}
			// Schemes 0 and 4 differ only in this flag: 0 needs a new press per swipe, 4 allows
			// several turns in one drag.
			_swipeControl.swipeWithBreak = true;
				break;

			case 1:
			useLRControl = true;

			LR_Canvas.SetActive(true);
					if(LR_ControlHint != null)
					{
						LR_ControlHint.SetActive(true);
					}
				break;
			case 2:
			useCrossControl = true;

			crossCanvas.SetActive(true);
					if(crossControlHint != null)
					{
						crossControlHint.SetActive(true);
					}
				break;
			case 3:
			use37Control = true;

			_37_Canvas.SetActive(true);
					if(_37_ControlHint != null)
					{
						_37_ControlHint.SetActive(true);
					}
				break;

			case 4:
			useSwipeControl = true;
					if(swipeControlHint != null)
					{
						swipeControlHint.SetActive(true);
					}
			_swipeControl.swipeWithBreak = false;
				break;



			// An unknown value leaves every scheme off except keyboard control.
			default:
				break;
		}
	}

	void rstShemes()
	{
		// These three canvases are used without null checks, so they must be assigned.
		LR_Canvas.SetActive(false);

		crossCanvas.SetActive(false);

		_37_Canvas.SetActive(false);

			useSwipeControl = false;
			useCrossControl = false;
			useLRControl = false;
			use37Control = false;

			if(LR_ControlHint != null)
			{
				LR_ControlHint.SetActive(false);
			}
			if(swipeControlHint != null)
			{
				swipeControlHint.SetActive(false);
			}
			if(crossControlHint != null)
			{
				crossControlHint.SetActive(false);
			}
			if(_37_ControlHint != null)
			{
				_37_ControlHint.SetActive(false);
			}

	}



	public void updateControl_PlayerControl(int targetXDirection, int targetZDirection)
	{		
		if(usePlayerControl)
		{
			__mH.setTargetDirection(targetXDirection, targetZDirection);
			stp.swipeOccured();
		}
	}

	public void updateControl_SwipeControl(int targetXDirection, int targetZDirection)
	{		
		if(useSwipeControl)
		{
			__mH.setTargetDirection(targetXDirection, targetZDirection);
			stp.swipeOccured();
		}
	}
	public void updateControl_CrossControl(int targetXDirection, int targetZDirection)
	{		
		if(useCrossControl)
		{
			__mH.setTargetDirection(targetXDirection, targetZDirection);
			stp.swipeOccured();
		}
	}

	/// <summary>
	/// Notifies stp without changing the direction.
	/// </summary>
	public void startGame()
	{
		stp.swipeOccured();
	}

	/// <summary>
	/// Left and right are relative to the head's next direction; for example nextDir (0,0,1) with
	/// goLeft gives (-1,0), while nextDir (0,0,-1) with goLeft gives (1,0). Nothing happens while
	/// MiniGameController.miniGameSzene is true.
	/// </summary>
	public void updateControl_LeftRightControl(bool goLeft)
	{		
		if(MiniGameController.miniGameSzene == false)
		{
			int xDir = 0;
			int zDir = 0;
			if(useLRControl)
			{
				iVector3 nextDir = __mH.getNextDirection();

				//weg von dir: links,rechts
				if(nextDir.x == 0 && nextDir.z == -1)
				{
					if(goLeft)
					{
						xDir = 1;
						zDir = 0;
					}
					else
					{
						xDir = -1;
						zDir = 0;
					}
				}
				//weg von dir: links,rechts
				if(nextDir.x == 0 && nextDir.z == 1)
				{
					if(goLeft)
					{
						xDir = -1;
						zDir = 0;
					}
					else
					{
						xDir = 1;
						zDir = 0;
					}
				}
				//weg von dir: links,rechts
				if(nextDir.x == -1 && nextDir.z == 0)
				{
					if(goLeft)
					{
						xDir = 0;
						zDir = -1;
					}
					else
					{
						xDir = 0;
						zDir = 1;
					}
				}
				//weg von dir: links,rechts
				if(nextDir.x == 1 && nextDir.z == 0)
				{
					if(goLeft)
					{
						xDir = 0;
						zDir = 1;
					}
					else
					{
						xDir = 0;
						zDir = -1;
					}
				}

				// If nextDir matches none of the four cases, (0,0) is still sent.
				__mH.setTargetDirection(xDir, zDir);
				stp.swipeOccured();

			}
		}
	}


	/// <summary>
	/// Unlike the left-right mapping, the result depends only on the axis of nextDir: when moving
	/// along z, goThree gives +x and otherwise -x; when moving along x, goThree gives +z and
	/// otherwise -z. It is not blocked during the mini game.
	/// </summary>
	public void updateControl_threesevenControl(bool goThree)
	{		
		int xDir = 0;
		int zDir = 0;
		if(use37Control)
		{
			iVector3 nextDir = __mH.getNextDirection();




			//weg von dir: links,rechts
			if(nextDir.x == 0 && nextDir.z == -1)
			{
				if(goThree)
				{
					xDir = 1;
					zDir = 0;
				}
				else
				{
					xDir = -1;
					zDir = 0;
				}
			}
			//weg von dir: links,rechts
			if(nextDir.x == 0 && nextDir.z == 1)
			{
				if(goThree)
				{
					xDir = 1;
					zDir = 0;
				}
				else
				{
					xDir = -1;
					zDir = 0;
				}
			}
			//weg von dir: links,rechts
			if(nextDir.x == -1 && nextDir.z == 0)
			{
				if(goThree)
				{
					xDir = 0;
					zDir = 1;
				}
				else
				{
					xDir = 0;
					zDir = -1;
				}
			}
			//weg von dir: links,rechts
			if(nextDir.x == 1 && nextDir.z == 0)
			{
				if(goThree)
				{
					xDir = 0;
					zDir = 1;
				}
				else
				{
					xDir = 0;
					zDir = -1;
				}
			}

			__mH.setTargetDirection(xDir, zDir);
			stp.swipeOccured();

		}
	}


}
