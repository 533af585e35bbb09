/*
 * ShakeCamera passes shakeAmount to the scene's CameraController, which Start finds, so Start must
 * run first.
 */
using UnityEngine;

public class ShakeCameraController : MonoBehaviour
{
    public float shakeAmount;

    private CameraController theCamera;

    void Start()
    {
        theCamera = FindObjectOfType<CameraController>();
    }

    public void ShakeCamera()
    {
        theCamera.Screenshake(shakeAmount);
    }
}
