using UnityEngine;
using UnityEngine.UI;

public class FireCoachController : MonoBehaviour
{
    public float timeBetweenShots;
    public bool reversing;
    public bool isAlive;
    public int myHealth;

    // heart1 first.
    public Image[] hearts;
    public Sprite heartFull;
    public Sprite heartEmpty;

    void Update()
    {
        // The fight stops once the chimney hits have taken all its health.
        if (isAlive && myHealth <= 0)
        {
            isAlive = false;
            reversing = false;
        }
    }

    /// <summary>
    /// KollesController's thresholds: heart n is full while myHealth is at least 10(n-1), the
    /// first while it is at least 1.
    /// </summary>
    public void UpdateHeartMeter()
    {
        for (int i = 0; i < hearts.Length; i++)
        {
            int threshold = i == 0 ? 1 : 10 * i;
            hearts[i].sprite = myHealth >= threshold ? heartFull : heartEmpty;
        }
    }
}
