/*
 * Loads an ad at start; a released Escape key is passed to the wrapper first, and the app quits
 * when the wrapper returns false.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

    void Start()
    {
        StartApp.StartAppWrapper.loadAd();
    }

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            bool show = StartApp.StartAppWrapper.onBackPressed(gameObject.name);
            if (!show) 
            { 
                exit();
            }
        }
    }

    void exit()
    {
        Application.Quit();
    }
}
