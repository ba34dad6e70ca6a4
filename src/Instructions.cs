/*
 * Draws control labels for both players in the left and right thirds of the screen's middle band,
 * and quits on Escape in Windows or macOS standalone players.
 */
using UnityEngine;

public class Instructions : MonoBehaviour
{
    public Rect p1rect;
    public GUIStyle p1style;
    public Rect p2rect;
    public GUIStyle p2style;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnGUI()
    {
        GUI.Label(new Rect(0,Screen.height/3,Screen.width/3,Screen.height/3), "up\nleft, down, right", p1style);
        GUI.Label(new Rect(Screen.width*2/3,Screen.height/3,Screen.width/3,Screen.height/3), "w\na, s, d", p2style);

        if (Input.GetKeyUp("escape"))
        {
                // The platform check guards only the Quit call below it.
                if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)


                Application.Quit();
        }
    }
}
