/*
 * Draws a full-screen win message for the victor string and reloads scene 0 once Restart is
 * released.
 */
using UnityEngine;

public class Dead : MonoBehaviour
{
	public GUIStyle style;
	public string victor = "player 1";
    void OnGUI ()
    {
		
        GUI.Label(new Rect(0,0,Screen.width,Screen.height), victor+" has won!\n\npress SPACE to restart",style);
        if (Input.GetButtonUp("Restart"))
        {
            Application.LoadLevel(0);
        }

    }
}
