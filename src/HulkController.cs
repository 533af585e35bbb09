using UnityEngine;

/// <summary>
/// Boss that always faces the player; its bullets read the facing from the x scale.
/// </summary>
public class HulkController : MonoBehaviour
{
    private PlayerController thePlayer;

    void Start()
    {
        thePlayer = FindObjectOfType<PlayerController>();
    }

    void Update()
    {
        if (thePlayer.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(1f, 1f, 1f);
        }
        else
        {
            transform.localScale = new Vector3(-1f, 1f, 1f);
        }
    }
}
