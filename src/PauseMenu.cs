/*
 * A pause overlay that records its own object, destroys it on close, and can quit the application.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{

    public GameObject thisMenu;

    private void Start()
    {
        thisMenu = gameObject;
    }

    void Update()
    {
        
    }

    public void CloseMenu()
    {
        Destroy(thisMenu);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
