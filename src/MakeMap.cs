/*
 * Builds a level in edit mode from a texture: setting bangMake runs Make once on the next Update,
 * which spawns a blocker or solid blocker for each pixel matching the configured colors.
 */
using UnityEngine;

[ExecuteInEditMode]
public class MakeMap : MonoBehaviour
{
    public Texture2D map;
    public Color blockerColor;
    public Color solidBlockerColor;
    public GameObject blocker;
    public GameObject solidBlocker;
    public Vector2 blockSize;

    public bool bangMake;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (bangMake)
        {
            bangMake = false;
            Make();
        }
    }
    void Make()
    {
        Color[] colors = map.GetPixels();
        for (int i = 0; i < colors.Length; i++)
        {
            Debug.Log(colors[i] + " vs " + blockerColor);
            if (colors[i] == blockerColor)
            {
                // Pixels run row by row from the texture's bottom row; e.g. width 16, i=35 gives
                // column 3, row 2, so offset (3*blockSize.x, 0, 2*blockSize.y).
                float tempX = (i % map.width) * blockSize.x;
                float tempZ = (i / map.width) * blockSize.y;
                Instantiate(blocker, transform.position + new Vector3(tempX, 0, tempZ), transform.rotation);
			}
			else if (colors [i] == solidBlockerColor)
			{
					float tempX = (i % map.width) * blockSize.x;
					float tempZ = (i / map.width) * blockSize.y;
					Instantiate(solidBlocker, transform.position + new Vector3(tempX, 0, tempZ), transform.rotation);
			}
        }
    }
}
