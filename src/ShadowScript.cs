/*
 * Keeps a shadow under the bottle's x position, sized to half the bottle's width plus 0.5, and
 * removes it once the round is over.
 */
using UnityEngine;

public class ShadowScript : MonoBehaviour 
{
    public Collider2D bottle_colldier;

	void Update ()
    {
        transform.position = new Vector3(bottle_colldier.transform.position.x, transform.position.y, 0);
        transform.localScale = new Vector3(bottle_colldier.bounds.extents.x + 0.5f, 1, 1);

        if (PlayerPrefs.GetInt("gameover") == 1)
        {
            Destroy(gameObject);
        }
	}
}
