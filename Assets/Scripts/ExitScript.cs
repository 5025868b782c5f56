using UnityEngine;

// These directives are required to change the current scene.
using UnityEngine.SceneManagement;

/// <summary>
/// Handles the back key (Escape). While a game runs it pauses, or loads "directLoad" if already
/// paused or game over. Outside a game it quits the application.
/// </summary>
public class ExitScript : MonoBehaviour
{

    #region INIT

    // To access your variables from anywhere at any time, a static instance is necessary. 
    public static ExitScript instance = null;

    public static bool isRunning;
    public bool __isRunning;

    public GameObject PauseButton;
    public GameObject PausedGame;

    #endregion

    void Start()
    {
        instance = this;
        // Each scene starts as not running until setRunning is called.
        isRunning = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // This reads the copy made at the end of the previous frame, so a setRunning call
            // affects the key one frame later.
            if (__isRunning) // is running?
            {
                if (PauseScript.instance != null)
                {
                    if ((PauseScript.instance.paused) || (Gameovermanager.gameover))

                    {
                        SceneManager.LoadScene("directLoad");
                    }
                    else
                    {
                        PauseScript.instance.Pause();
                        if (PauseButton != null)
                            PauseButton.SetActive(false);
                        if (PausedGame != null)
                            PausedGame.SetActive(true);
                    }
                }//eof if instance is not null
                else
                {
                    SceneManager.LoadScene("directLoad");
                }
            }
            else
            {
                quit();
            }

        }
        __isRunning = isRunning;
    }

    public void quit()
    {
        Application.Quit();
    }

    // Clean up the static instance before the scene unloads.
    void OnDestroy()
    {
        // Set instance to null, so we do not 'carry' instances accross.
        isRunning = false;
        instance = null;
    }

    public static void setRunning()
    {
        isRunning = true;
    }




}
