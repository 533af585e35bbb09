using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class DestroyOverTime : MonoBehaviour
{
    public float lifeTime;

    // Start is called before the first frame update
    void Start()
    {
        // The object is removed lifeTime seconds after Start.
        StartCoroutine(DestroyCo());
    }

    IEnumerator DestroyCo()
    {
        yield return new WaitForSeconds(lifeTime);
        Destroy(gameObject);
    }

}
