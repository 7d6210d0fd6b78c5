/*
 * Turns each Escape press into a back action for the active scene: in MainMenu it quits from the
 * top menu or returns there from a submenu, and in Game it asks GameController to go back to the
 * menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BackControlManager : MonoBehaviour
{
    private void Awake()
    {
        // There is no instance check here, so every copy placed in a scene is kept alive across
        // loads.
        DontDestroyOnLoad(this);
    }
    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(SceneManager.GetActiveScene().name == "MainMenu")
            {
                if(MenuController.instance != null)
                {
                    if (MenuController.instance.onTheMenu)
                    {
                        Debug.Log("Quitting the game...");
                        Application.Quit();
                    }
                    else
                    {
                        MenuController.instance.ReturnToMain();
                    }
                }
            }
            if (SceneManager.GetActiveScene().name == "Game")
            {
                if (GameController.instance != null)
                {
                    GameController.instance.ReturnToMenu();
                }
            }
        }
    }
}
