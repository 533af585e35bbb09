/*
 * Sets up the camera for each scene. The level select gets a fixed view that does not follow
 * anything. Every other scene follows the player, with a right-hand limit taken from the bonus
 * exit or the level end. It also maps a shake strength onto one of several named shake presets.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;
using UnityEngine.SceneManagement;

public class CameraController : MonoBehaviour {

    private PlayerController target;
    [HideInInspector]
    public ProCamera2D theCamera;
    [HideInInspector]
    public ProCamera2DNumericBoundaries theBoundaries;

    private LevelEnd theLevelEnd;

    private float leftLimit;

    [HideInInspector]
    void Awake()
    {
        // This is set in Awake so it is in place before any Start runs, including the level-select
        // override below.
        theCamera = FindObjectOfType<ProCamera2D>();
        theCamera.CenterTargetOnStart = true;
    }

    // Use this for initialization
    void Start() {
        target = FindObjectOfType<PlayerController>();
        theBoundaries = FindObjectOfType<ProCamera2DNumericBoundaries>();
        theLevelEnd = FindObjectOfType<LevelEnd>();


        // Scene names choose the mode, so renaming a scene changes which branch it takes.
        if (SceneManager.GetActiveScene().name == "LevelSelect")
        {
            theCamera.transform.position = new Vector3(0, 0, -10);
            theBoundaries.enabled = false;
            theCamera.CenterTargetOnStart = false;
            theCamera.FollowHorizontal = false;
            theCamera.FollowVertical = false;
            theCamera.OffsetX = 0;
            theCamera.OffsetY = 0;
        }
        else if(SceneManager.GetActiveScene().name.EndsWith("Bonus"))
        {
            // Bonus scenes need an object named BonusLevelExit, and their boundary sits a fixed
            // distance past it. The one exception uses a constant instead.
            theCamera.AddCameraTarget(target.transform, 1f, 1f, 0f);
            if (SceneManager.GetActiveScene().name == "Level6Bonus")
            {
                theBoundaries.RightBoundary = GameObject.Find("BonusLevelExit").transform.position.x + 10f;
            }
            else if (SceneManager.GetActiveScene().name == "LevelXBonus")
            {
                theBoundaries.RightBoundary = 23f;
            }
            else
            {
                theBoundaries.RightBoundary = GameObject.Find("BonusLevelExit").transform.position.x + 6f;
            }
        }
        else
        {
            theCamera.AddCameraTarget(target.transform, 1f, 1f, 0f);

            // Levels without a LevelEnd keep whatever right boundary the component already has.
            if (theLevelEnd != null)
            {
                theBoundaries.RightBoundary = theLevelEnd.transform.position.x + 9f;
            }
        }
    }

    public void Screenshake(float toShake)
    {
        // The comparisons are strict: 0.8 picks the big preset, exactly 0.7 gives medium and
        // exactly 0.4 gives small.
        if(toShake > 0.7f)
        {
            ProCamera2DShake.Instance.Shake("SigiBigExplosion");
        }
        else if (toShake > 0.4f)
        {
            ProCamera2DShake.Instance.Shake("SigiMediumExplosion");
        }
        else
        {
            ProCamera2DShake.Instance.Shake("SigiSmallExplosion");
        }
    }

    public void RespawnShake()
    {
        ProCamera2DShake.Instance.Shake("SigiRespawn");
    }
}
