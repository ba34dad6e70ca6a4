/*
 * Moves a shot forward along local X each physics step; on trigger contact it ignores its
 * shooter's layer, sends OnHit up the enemy's hierarchy, and destroys itself on anything else.
 */
using UnityEngine;

public class Projectile : MonoBehaviour
{
	public int enemyLayer;
	public int parentLayer;
    public float speed;
    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        transform.Translate(speed, 0, 0);
    }
    void OnTriggerEnter(Collider other)
    {
		Debug.Log("Collison! layer:"+other.gameObject.layer,other.gameObject);
			if (other.gameObject.layer == parentLayer)
			{
				return;
			}
		else if (other.gameObject.layer == enemyLayer)
			{
				// Enemy hits do not destroy the projectile here.
				other.gameObject.SendMessageUpwards("OnHit", this);
			}
			else
			{
				FizzleOut();
			}
    }
    void FizzleOut()
    {
        Destroy(gameObject);
    }

	public void SetParent(GridMovement parent)
	{
		enemyLayer = parent.enemyLayer;
		parentLayer = parent.gameObject.layer;
	}
}
