/*
 * Pooled floating score label. Spawn takes one from the "level" pool and sets its number, and the
 * tweens started in OnSpawned fade it in, lift it and fly it to the score display; when that 1.4 s
 * flight ends, the label is despawned and its value is added to the stats score.
 */
using DG.Tweening;
using PathologicalGames;
using TMPro;
using UnityEngine;

public class ScoreBonusText : MonoBehaviour
{
    public TextMeshPro text;
    public int Score;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public static void Spawn(int _score, Vector3 _position)
    {
        PoolManager.Pools["level"].Spawn("ScoreBonusText", Utils.Translate(_position, 0, -100, 0), Quaternion.identity)
            .GetComponent<ScoreBonusText>().PlayAnim(_score);
    }

    private void PlayAnim(int _score)
    {
        // The scale reset is needed because the final tween leaves a reused label at zero.
        transform.localScale = Vector3.one;
        text.text = _score.ToString();
        Score = _score;
    }

    public void OnSpawned()
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
        DOTween.ToAlpha(() => text.color, x => text.color = x, 1, 0.3f);
        transform.DOMoveY(100, 0.4f).SetRelative();
        transform.DOMove(Level.instance.ScoreGameObject.transform.position, 1f, true).OnComplete(() =>
        {
            PoolManager.Pools["level"].Despawn(transform);
            CardBoard.instance.Stats.Score += Score;
        }).SetDelay(0.4f).SetEase(Ease.InOutQuint);
        transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.5f).SetEase(Ease.OutBack).SetDelay(0.4f);
        transform.DOScale(Vector3.zero, 0.5f).SetDelay(0.9f);
    }
}
