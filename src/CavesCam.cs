/*
 * On load, moves the camera to this object's position and sets its horizontal offset to 0.5.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class CavesCam : MonoBehaviour {

    ProCamera2D theCamera;

	// Use this for initialization
void Awake () {
        theCamera = FindObjectOfType<ProCamera2D>();

        theCamera.transform.position = transform.position;

        theCamera.OffsetX = 0.5f;
    }
}
