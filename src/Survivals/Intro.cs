/*
 * Plays a four-part intro. Start makes every image and label active but transparent, runs the
 * PlayIntro coroutine and slides the skip button in after three seconds. Each part fades in an
 * image, slowly scales it and moves it, and fades in a label whose tween starts that part's
 * narration sound. Each part then waits a fixed time before the next. At the end, or on Skip, the
 * game saves and loads the "map" scene with a loading screen. Skip stops the coroutine, kills the
 * pending label tween, and stops all four narration sounds.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Intro : MonoBehaviour
{
    public SpriteRenderer Intro1;
    public SpriteRenderer Intro2;
    public SpriteRenderer Intro3;
    public SpriteRenderer Intro4;

    public TMPro.TextMeshPro Intro1Label;
    public TMPro.TextMeshPro Intro2Label;
    public TMPro.TextMeshPro Intro3Label;
    public TMPro.TextMeshPro Intro4Label;

    public GameObject btSkip;

    private Tweener Narration; // the narration of the part now showing, waiting its delay (Skip kills it)

    // Use this for initialization
    void Start()
    {
        Intro1.gameObject.SetActive(true);
        Intro2.gameObject.SetActive(true);
        Intro3.gameObject.SetActive(true);
        Intro4.gameObject.SetActive(true);

        Intro1Label.gameObject.SetActive(true);
        Intro2Label.gameObject.SetActive(true);
        Intro3Label.gameObject.SetActive(true);
        Intro4Label.gameObject.SetActive(true);

        Intro1.color = new Color(1, 1, 1, 0);
        Intro2.color = new Color(1, 1, 1, 0);
        Intro3.color = new Color(1, 1, 1, 0);
        Intro4.color = new Color(1, 1, 1, 0);

        Intro1Label.color = new Color(Intro1Label.color.r, Intro1Label.color.g, Intro1Label.color.b, 0);
        Intro2Label.color = new Color(Intro2Label.color.r, Intro2Label.color.g, Intro2Label.color.b, 0);
        Intro3Label.color = new Color(Intro3Label.color.r, Intro3Label.color.g, Intro3Label.color.b, 0);
        Intro4Label.color = new Color(Intro4Label.color.r, Intro4Label.color.g, Intro4Label.color.b, 0);

        // The coroutine is started by name because StopCoroutine("PlayIntro") in Skip only stops
        // coroutines started that way.
        StartCoroutine("PlayIntro");

        // The button is pushed 200 units right, and the relative DOMoveX of -200 brings it back to
        // its place after a 3s delay.
        btSkip.transform.Translate(new Vector3(200, 0, 0));
        btSkip.transform.DOMoveX(-200, 0.5f).SetDelay(3f).SetEase(Ease.OutBack).SetRelative();
    }

    public IEnumerator PlayIntro()
    {
        float Delay = 0;

        Intro1.DOFade(1.0f, 2).SetDelay(1);
        // The label fades in at 2.8s and its OnStart plays the narration at that moment. Killing
        // this tween before then keeps the sound from starting.
        Narration = DOTween.ToAlpha(() => Intro1Label.color, x => Intro1Label.color = x, 1, 0.2f).SetDelay(2.8f).OnStart(() => MasterAudio.PlaySound("intro_01"));
        Intro1.transform.DOScale(Vector3.one, 13).SetDelay(2);

        // The parts wait 15, 11, 16 and 14 seconds, about 56s in total before the map loads. Each
        // wait is counted down with Time.deltaTime, one frame at a time.
        Delay = 15;
        while (Delay > 0)
        {
            Delay -= Time.deltaTime;
            yield return null;
        }

        // The previous label fades out as the next image fades in. The earlier images stay at full
        // alpha underneath.
        DOTween.ToAlpha(() => Intro1Label.color, x => Intro1Label.color = x, 0, 0.2f);
        Intro2.DOFade(1.0f, 1);
        Narration = DOTween.ToAlpha(() => Intro2Label.color, x => Intro2Label.color = x, 1, 0.2f).SetDelay(0.2f).OnStart(() => MasterAudio.PlaySound("intro_02"));
        Intro2.transform.DOScale(Vector3.one, 11);
        // Later images move to local z -1, -2 and -3, each one step further along z than the one
        // before.
        Intro2.transform.DOLocalMove(new Vector3(0, 0, -1), 11);

        Delay = 11;
        while (Delay > 0)
        {
            Delay -= Time.deltaTime;
            yield return null;
        }

        DOTween.ToAlpha(() => Intro2Label.color, x => Intro2Label.color = x, 0, 0.2f);
        Intro3.DOFade(1.0f, 1);
        Narration = DOTween.ToAlpha(() => Intro3Label.color, x => Intro3Label.color = x, 1, 0.2f).SetDelay(0.2f).OnStart(() => MasterAudio.PlaySound("intro_03"));
        Intro3.transform.DOScale(Vector3.one, 16);
        Intro3.transform.DOLocalMove(new Vector3(0, 0, -2), 16);

        Delay = 16;
        while (Delay > 0)
        {
            Delay -= Time.deltaTime;
            yield return null;
        }

        DOTween.ToAlpha(() => Intro3Label.color, x => Intro3Label.color = x, 0, 0.2f);
        Intro4.DOFade(1.0f, 1);
        Narration = DOTween.ToAlpha(() => Intro4Label.color, x => Intro4Label.color = x, 1, 0.2f).SetDelay(0.2f).OnStart(() => MasterAudio.PlaySound("intro_04"));
        Intro4.transform.DOScale(Vector3.one, 12);
        Intro4.transform.DOLocalMove(new Vector3(0, 0, -3), 12);

        // The wait is 2s longer than the 12s scale and move, so the last image holds still briefly
        // before the label fades.
        Delay = 14;
        while (Delay > 0)
        {
            Delay -= Time.deltaTime;
            yield return null;
        }

        DOTween.ToAlpha(() => Intro4Label.color, x => Intro4Label.color = x, 0, 0.2f);

        // The end of the intro and Skip both save before loading the map.
        Main.main.Save();
        Loading.instance.LoadLevel("map", LoadingStyle.ScreenLoading);
    }

    public void Skip()
    {
        StopCoroutine("PlayIntro");
        // Only the latest label tween is held, so killing it only affects the current part.
        // StopAllOfSound covers narration that has already started.
        Narration.Kill();
        MasterAudio.StopAllOfSound("intro_01");
        MasterAudio.StopAllOfSound("intro_02");
        MasterAudio.StopAllOfSound("intro_03");
        MasterAudio.StopAllOfSound("intro_04");

        Main.main.Save();
        Loading.instance.LoadLevel("map", LoadingStyle.ScreenLoading);
    }
}
