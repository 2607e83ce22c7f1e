/*
 * Spawns a pooled "CoinBonusText" that shows a gold amount and adds that amount to the saved gold
 * immediately. On each spawn the text fades in and fades out after a second. It also moves to
 * world y 200 and then despawns itself.
 */
using DG.Tweening;
using PathologicalGames;
using TMPro;
using UnityEngine;

public class CoinBonusText : MonoBehaviour
{
    public TextMeshPro text;
    public int Gold;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    // Spawn a Coin
    public static void Spawn(int _gold, Vector3 _position)
    {
        PoolManager.Pools["level"].Spawn("CoinBonusText", _position, Quaternion.identity).GetComponent<CoinBonusText>().PlayAnim(_gold);
    }

    void PlayAnim(int _gold)
    {
        text.text = _gold.ToString();

        Gold = _gold;
        Main.main.player.SaveData.Gold += Gold;
     }

    public void OnSpawned()
    {
        // Alpha is reset to 0 so the fade-in always starts from invisible when the pooled object
        // is reused.
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);

        DOTween.ToAlpha(() => text.color, x => text.color = x, 1, 0.3f);
        DOTween.ToAlpha(() => text.color, x => text.color = x, 0, 0.3f).SetDelay(1);

        // DOMoveY targets the absolute world y of 200 with snapping to whole numbers, and despawns
        // when the move ends.
        transform.DOMoveY(200, 1.6f, true).OnComplete(() => PoolManager.Pools["level"].Despawn(transform));
    }

}
