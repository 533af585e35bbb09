using UnityEngine;

public class Coin : MonoBehaviour
{

    private LevelManager theLevelManager;

    private Animator myAnimator;

    private GameObject CoinUI;

    private bool coinTaken;

    public float collectSpeed;

    private bool ready;

    // Start is called before the first frame update
    void Start()
    {
        theLevelManager = FindObjectOfType<LevelManager>();
        myAnimator = GetComponent<Animator>();
        CoinUI = GameObject.Find("CoinUI");
        ready = true;
    }

    // Update is called once per frame
    void Update()
    {

        if (coinTaken == true)
        {
            // Once taken, the coin flies toward the CoinUI object and is counted only when it gets
            // within 1 unit.
            transform.position = Vector3.MoveTowards(transform.position, CoinUI.transform.position, collectSpeed * Time.deltaTime);

            if (Vector2.Distance(transform.position, CoinUI.transform.position) < 1f)
            {
                theLevelManager.AddCoins();
                Destroy(gameObject);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // ready turns false on the first touch, so a coin already flying is not taken again.
        if ((ready == true) && (other.tag == "Player"))
        {
            ready = false;
            // coinTaken is still false when this runs, so it always sets NoRotation to false.
            myAnimator.SetBool("NoRotation", coinTaken);
            theLevelManager.coinSound.Play();
            coinTaken = true;
        }
    }
}
