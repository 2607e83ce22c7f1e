/*
 * Animates the hammer booster breaking an obstacle on a card. UseHammer spawns a pooled
 * "HammerUse" object, and Animate swings its sprite onto the target Card. SpawnRock1 plays the
 * rock_break effect and downgrades the card's Obstacle, then the hammer shrinks and despawns.
 * Awake records the sprite's starting local position so OnSpawned can restore it, along with the
 * mirrored scale, each time the pooled object is reused.
 */
using PathologicalGames;
using UnityEngine;

public class Hammer : MonoBehaviour
{
    public tk2dSprite spriteHammer;

    public Vector3 originalHammerPos;

    public Card RockCard;
    // Use this for initialization

    public void Awake()
    {
        originalHammerPos = spriteHammer.transform.localPosition;
    }

    void Start()
    {

    }

    void OnSpawned()
    {
        spriteHammer.transform.localPosition = originalHammerPos;
        spriteHammer.transform.localScale = new Vector3(-1, 1, 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void Animate(Vector3 _position, Card _card)
    {
        RockCard = _card;

        // All timings scale by _speed. With 0.5, the move takes 0.75s and the swing starts at
        // 0.5s, running 0.25s per leg with two ping-pong repeats. The shrink starts at 2s and
        // lasts 0.5s.
        float _speed = 0.5f;

        LeanTween.rotate(spriteHammer.gameObject, new Vector3(0, 0, -30), 1.5f * _speed).setEase(LeanTweenType.easeInOutBack);
        // The hammer head lands 70 units right of and 10 below the card, at z -100.
        LeanTween.move(spriteHammer.gameObject, new Vector3(RockCard.transform.position.x + 70, RockCard.transform.position.y - 10, -100), 1.5f * _speed).setEase(LeanTweenType.easeInOutSine);
        LeanTween.rotate(spriteHammer.gameObject, new Vector3(0, 0, 40), 0.5f * _speed).setEase(LeanTweenType.easeInOutBounce).setDelay(1 * _speed).setRepeat(2).setLoopPingPong();

        LeanTween.scale(spriteHammer.gameObject, Vector3.zero, 0.5f).setDelay(4 * _speed).setEase(LeanTweenType.easeInBack).setOnComplete(Despawn);

        // The rock effect and the break sound are both timed to the 0.75s moment when the move
        // ends.
        Invoke("SpawnRock1", 1.5f * _speed);
        DarkTonic.MasterAudio.MasterAudio.PlaySound("rockbreak1", 1, null, 1.5f * _speed, null);
    }

    void Despawn()
    {
        PoolManager.Pools["level"].Despawn(transform);
    }

    public void SpawnRock1()
    {
        PoolManager.Pools["level"].Spawn("rock_break", RockCard.transform.position, RockCard.transform.rotation);

        // A "rock_2" obstacle drops to "rock_1", and any other value is cleared, so a "rock_2"
        // rock needs two hammer uses.
        if (RockCard.Obstacle == "rock_2")
            RockCard.Obstacle = "rock_1";
        else
            RockCard.Obstacle = string.Empty;
    }

    public static void UseHammer(Vector3 position, Card _card)
    {
        PoolManager.Pools["level"].Spawn("HammerUse", position, Quaternion.identity).GetComponent<Hammer>().Animate(position, _card);
    }
}
