/*
 * Moves a pickup toward the hero and pays coins on contact. When there is no hero, it instead
 * flies to the point given by SetTarget, counts a collected coin and goes back to
 * BattleObjectPool. Update arms the flight from the hero's forward distance, OnTriggerEnter pays
 * only once the flight is armed, and OnEnable clears the flight state so a pooled pickup starts
 * fresh.
 */
using UnityEngine;

public class PetCoinTrigger : MonoBehaviour 
{
    public int amount = 1;
    private AudioSource coinSound;
    public float distance;

    private bool showEffect;
    private float startTime;
    private Vector3 target;

    private void Awake()
    {
        coinSound = GameObject.Find("Music/sound_coin").GetComponent<AudioSource>();
    }

    void Update () 
    {
        if (Player.self != null)
        {
            if (Player.self.CheckGamePause()) return;

            if (showEffect)
            {
                // startTime is the Lerp factor and Lerp clamps it at 1, so the pickup covers a
                // growing share of the remaining gap each frame and arrives within about one
                // second.
                startTime += Time.deltaTime;

                transform.position = Vector3.Lerp(this.transform.position, Player.self.transform.position, startTime);
            }
            else
            {
                // The dot product is the pickup's distance ahead along the hero's forward, so
                // pickups beside or behind the hero give zero or less and arm at once.
                if (Vector3.Dot(Player.self.transform.forward, this.transform.position - Player.self.transform.position) <= distance)
                {
                    showEffect = true;
                }
            }
        }
        else
        {
            startTime += Time.deltaTime;

            transform.position = Vector3.Lerp(this.transform.position, target, startTime);

            if (Vector3.Distance(transform.position, target) < 1)
            {
                BattleObjectPool.self.addObject(gameObject);

                if (GameConfig.gameInterface.IsOpenMusic())
                {
                    coinSound.Play();
                }

                GameDataManager.addVal(G_DataType.COLLECT_COIN, 1);
            }
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("playercollider") && showEffect)
        {
            // With the double-coin item in use, an amount of 3 pays 6.
            int al = ItemsFactory.factory.CheckAItemUsed(ItemType.ITEM_DOUBLECOIN) ? amount * 2 : amount;

            Player.self.attribute.AddCoin(al);

            if (GameConfig.gameInterface.IsOpenMusic())
            {
                coinSound.Play();
            }

            gameObject.SetActive(false);
        }
    }

    void OnEnable()
    {
        showEffect = false;
        startTime = 0;
    }

    public void SetTarget(Vector3 target)
    {
        this.target = target;
    }
}
