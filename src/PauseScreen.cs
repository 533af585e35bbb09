using UnityEngine;

public class PauseScreen : MonoBehaviour
{
    private GameManager gameManager;
    private bool actionsDestroyed;
    private float pauseStart;

    void Start()
    {
        gameManager = FindObjectOfType<GameManager>();
    }

    void Update()
    {
        if (!actionsDestroyed && Input.GetButtonDown("Cancel"))
        {
            if (Time.timeScale == 0f)
            {
                Time.timeScale = 1f;
                // SaveTime subtracts the paused time from the play time.
                gameManager.levelPauseTime += Time.unscaledTime - pauseStart;
            }
            else
            {
                Time.timeScale = 0f;
                pauseStart = Time.unscaledTime;
            }
        }
    }

    /// <summary>
    /// Ends the pause action for the rest of the scene.
    /// </summary>
    public void DestroyActions()
    {
        actionsDestroyed = true;
    }
}
