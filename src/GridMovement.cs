/*
 * Moves a player in grid steps: a left or right input starts a 90-degree iTween rotation, up or
 * down a 10-unit move along local X, and the tweening flag blocks input until FinishedTweening
 * runs. Each finished turn or step fires a projectile, so moving and shooting are coupled. Being
 * hit loads the defeatScreen scene.
 */
using UnityEngine;
using System.Collections;

public class GridMovement : MonoBehaviour
{
	public string playerString = "P1";
	public int enemyLayer;
    public GameObject projectile;
    public float moveTime;
    public bool tweening;
    public iTween.EaseType ease = iTween.EaseType.easeInOutSine;
    public string defeatScreen;
    public LayerMask movementMask;
    void Start()
    {

    }
    void Update()
    {
        // Input is read only while no tween runs; iTween's oncomplete callback calls
        // FinishedTweening, which clears the flag.
        if (!tweening)
        {
            if (Input.GetButton(playerString+"Left"))
            {

                Hashtable args = new Hashtable();
                // Adds -90 degrees of yaw to the current Euler angles, e.g. facing 0 becomes -90,
                // a quarter turn left.
                args.Add("rotation", transform.rotation.eulerAngles + new Vector3(0, -90, 0));
                args.Add("time", moveTime);
                args.Add("oncomplete", "FinishedTweening");
                args.Add("easetype", ease);
                iTween.RotateTo(gameObject, args);
                tweening = true;
            }
            else if (Input.GetButton(playerString+"Right"))
            {
                Hashtable args = new Hashtable();
                args.Add("rotation", transform.rotation.eulerAngles + new Vector3(0, 90, 0));
                args.Add("time", moveTime);
                args.Add("oncomplete", "FinishedTweening");
                args.Add("easetype", ease);
                iTween.RotateTo(gameObject, args);
                tweening = true;
            }
            else if (Input.GetButton(playerString+"Up"))
            {
                // Local +X is forward; the step is refused if a 10-unit ray hits anything in
                // movementMask, so no tween starts and the flag stays false.
                if (!Physics.Raycast(transform.position, transform.TransformDirection(new Vector3(10, 0, 0)), 10, movementMask))
                {
                    Hashtable args = new Hashtable();
                    args.Add("position", transform.TransformPoint(new Vector3(10, 0, 0)));
                    args.Add("time", moveTime);
                    args.Add("oncomplete", "FinishedTweening");
                    args.Add("easetype", ease);
                    iTween.MoveTo(gameObject, args);
                    tweening = true;
                }

            }
            else if (Input.GetButton(playerString+"Down"))
            {
                if (!Physics.Raycast(transform.position, transform.TransformDirection(new Vector3(-10, 0, 0)), 10, movementMask))
                {
                    Hashtable args = new Hashtable();
                    args.Add("position", transform.TransformPoint(new Vector3(-10, 0, 0)));
                    args.Add("time", moveTime);
                    args.Add("oncomplete", "FinishedTweening");
                    args.Add("easetype", ease);
                    iTween.MoveTo(gameObject, args);
                    tweening = true;
                }
            }

        }
    }

    public void FinishedTweening()
    {
        tweening = false;
        Fire();
    }
    void Fire()
    {
        GameObject ball = (GameObject)Instantiate(projectile, transform.position, transform.rotation);
		// SetParent copies layers so the projectile ignores its shooter and reacts to the enemy
		// layer.
		ball.GetComponent<Projectile>().SetParent(this);
    }

    void OnHit(Projectile projectile)
    {
        print("Hit!");
        Application.LoadLevel(defeatScreen);
    }
    void OnDrawGizmos()
    {
        // Draws the forward probe that Update's raycast uses, 10 units along local X.
        Gizmos.DrawRay(transform.position, transform.TransformDirection(new Vector3(10, 0, 0)));
    }
}
