/*
 * Makes a snake-head button selectable only while PlayerPrefs holds a key named after its head
 * object, and swaps the button sprite to match. On click, it hands that head object to
 * preGameManager.selectedObject. The __unlock and __lock inspector flags write or delete the key
 * once each. Availability is re-read every frame, so unlocks made elsewhere show up.
 */
using UnityEngine;
using UnityEngine.UI;

public class snakeSelectButton : MonoBehaviour
{
    private Button but;

    public bool __unlock;
    public bool __lock;

    public snakeHead _snakeHead;

    [System.Serializable]
    public class snakeHead
    {
        public GameObject headObject;
        public Sprite selectableSprite;
        public Sprite notSelectableSprite;
    }

    // Use this for initialization
    void Start()
    {
        but = gameObject.GetComponent<Button>();
        but.interactable = false; 

        loadAvailability();
    }

    public void activateSelection()
    {
        preGameManager.selectedObject = _snakeHead.headObject;
    }

    void Update()
    {
        if (__unlock)
        {
            __unlock = false;
            // Only the key's presence matters; the stored 1 is never read.
            PlayerPrefs.SetInt(_snakeHead.headObject.name, 1);
        }

        if (__lock)
        {
            __lock = false;
            if (PlayerPrefs.HasKey(_snakeHead.headObject.name))
            {
                PlayerPrefs.DeleteKey(_snakeHead.headObject.name);        
            }
        }

        loadAvailability();
    }

    private void loadAvailability()
    {
        if (PlayerPrefs.HasKey(_snakeHead.headObject.name))
        {
            but.image.sprite = _snakeHead.selectableSprite;
            but.interactable = true;
        }
        else
        {
            but.image.sprite = _snakeHead.notSelectableSprite;
            but.interactable = false;
        }
    }

}
