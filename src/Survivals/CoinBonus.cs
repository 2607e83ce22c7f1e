/*
 * Animates a gold reward as coins flying to the coin counter. Spawn takes five pooled "CoinBonus"
 * objects from the "level" pool and splits the value across them. Each coin flies a curved path to
 * Level.instance.CoinGameObject, where Completed despawns it and adds its share to the saved gold.
 * TotalCoinBonus counts live coins through the pool's spawn and despawn callbacks.
 */
using DG.Tweening;
using PathologicalGames;
using UnityEngine;

public class CoinBonus : MonoBehaviour
{
    public int Value;

    public static int TotalCoinBonus = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnSpawned()
    {
        TotalCoinBonus++;
    }

    void OnDespawned()
    {
        TotalCoinBonus--;
    }

    public static void Spawn(int _value, Vector3 _pos)
    {
        float i = 0;

        for (int a = 1; a <= 5; a++)
        {
            CoinBonus _coinBonus = PoolManager.Pools["level"].Spawn("CoinBonus", _pos, Quaternion.identity).GetComponent<CoinBonus>();
            // The last coin also takes the remainder. For example, 23 gives 4, 4, 4, 4 and 4+3=7.
            // A value under 5 gives 0 to the first four coins.
            _coinBonus.Play(_value / 5 + (a == 5 ? _value % 5 : 0), i);
            // The 0.2s step is added to each coin's path duration, not its start time. Coins take
            // 1.5, 1.7, 1.9, 2.1 and 2.3s, so they arrive one after another.
            i += 0.2f;
        }
    }

    // Spawn a Coin
    void Play(int _value, float _delay)
    {
        Value = _value;

        transform.localScale = Vector3.zero;

        // The path's middle control point is the halfway point, shifted by a random integer from
        // -100 to 99 on x and y, with z set to 0.
        Vector3 _middlePoint = Vector3.Lerp(transform.position, Level.instance.CoinGameObject.transform.position, 0.5f);

        Vector3[] _path = new[] {
        			transform.position,
                    new Vector3(_middlePoint.x +  Random.Range(-100,100), _middlePoint.y + Random.Range(-100,100)),
        			Level.instance.CoinGameObject.transform.position
    			};


        transform.DOPath(_path, 1.5f + _delay, PathType.CatmullRom, PathMode.Full3D, 10).OnComplete(Completed).SetEase(Ease.InOutSine);
        transform.DOScale(Vector3.one, 0.6f).SetEase(Ease.OutBack);
        // The coin shrinks to 0.3 scale starting 0.3s before its path ends.
        transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f).SetEase(Ease.OutBack).SetDelay(1.2f + _delay);
    }

    // Animation ended
    void Completed()
    {
        PoolManager.Pools["level"].Despawn(transform);
        // Gold is credited only when the coin arrives, not when it is spawned.
        Main.main.player.SaveData.Gold += Value;
        DarkTonic.MasterAudio.MasterAudio.PlaySound("sfx-coins");
    }

}
