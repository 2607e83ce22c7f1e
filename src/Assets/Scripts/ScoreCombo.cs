/*
 * Each physics step this drives the combo bar, max-combo marker, score counter, score bar and
 * three star icons from CardBoard's stats. When the score passes a star threshold, the star
 * animation, coin bonus and sound play. A static instance is set in Awake.
 */
using UnityEngine;
using DG.Tweening;
using I2.Loc;

public class ScoreCombo : MonoBehaviour {
	public tk2dClippedSprite ComboFill;
	public tk2dClippedSprite ComboFillAdd;
	public tk2dSprite ComboMax;
	public TMPro.TextMeshPro ComboLabel;

	public tk2dClippedSprite ScoreFill;
	public TMPro.TextMeshPro ScoreLabel;

	public tk2dSprite Star1;
	public tk2dSprite Star2;
	public tk2dSprite Star3;

	/// <summary>
	/// Last combo seen, so the label pulses only when the combo changes.
	/// </summary>
	int ComboLabelValue = 0;
	/// <summary>
	/// Displayed score, eased toward the real score, and yVelocity carries SmoothDamp's velocity
	/// between steps.
	/// </summary>
	public float ScoreAnim = 0;
	private float yVelocity;

	public static ScoreCombo instance;

	void Awake()
	{	
		instance = this;
	}

	// Use this for initialization
	void Start () {
		ComboFillAdd.color = new Color(1f, 1f, 1f, 0.4f);

		// The overlay fades between 0.4 and 0.7 alpha forever.
		DOTween.ToAlpha (()=> ComboFillAdd.color , x=> ComboFillAdd.color = x , 0.7f, 0.3f).SetLoops(-1, LoopType.Yoyo);
	}

	public void FixedUpdate()
	{
		if(ComboLabelValue != CardBoard.instance.Stats.CardsCombo)
		{
			ComboLabelValue = CardBoard.instance.Stats.CardsCombo;
			// Finishes any running pulse first so scales don't stack.
			ComboLabel.transform.DOComplete();
			ComboLabel.transform.DOScale(new Vector3(1.1f,1.1f,1.1f), 0.15f).SetLoops(2,LoopType.Yoyo).SetEase(Ease.OutBack);
		}

		ComboLabel.SetText("{0}", CardBoard.instance.Stats.CardsCombo);


		// The marker spans x -106 to 99 for combos 0 to 25, so 10 gives -106+82 = -24.
		ComboMax.transform.localPosition = new Vector3(-106 + 205 * (CardBoard.instance.Stats.MaxCombo / 25f), 0, 1);
		ComboMax.transform.gameObject.SetActive(CardBoard.instance.Stats.MaxCombo > 0);

		ComboFill.ClipRect = new Rect(0,0, CardBoard.instance.Stats.CardsCombo / 25f, 1);
		ComboFillAdd.ClipRect = new Rect(0,0, CardBoard.instance.Stats.CardsCombo / 25f, 1);

		// The shown score only eases upward and holds if the real score falls below it.
		if(ScoreAnim <= CardBoard.instance.Stats.Score)
			ScoreAnim = Mathf.SmoothDamp(ScoreAnim, CardBoard.instance.Stats.Score, ref yVelocity, 0.2f);

		ScoreLabel.SetText("{0}", Mathf.RoundToInt(ScoreAnim));

		// The bar has three segments: 0-28% up to Score1Star, 28-60% up to Score2Star and 60-92%
		// up to Score3Star. With thresholds 100/200/300 and 150 shown, the fill is 0.5*0.32+0.28 =
		// 0.44.
		if(ScoreAnim <= CardBoard.instance.Config.Score1Star)
			ScoreFill.ClipRect = new Rect(0,0, (ScoreAnim / CardBoard.instance.Config.Score1Star) * 0.28f, 1);
		else if(ScoreAnim <= CardBoard.instance.Config.Score2Star)
			ScoreFill.ClipRect = new Rect(0,0, ((ScoreAnim - CardBoard.instance.Config.Score1Star) / (CardBoard.instance.Config.Score2Star - CardBoard.instance.Config.Score1Star)) * 0.32f + 0.28f, 1);
		else 
			ScoreFill.ClipRect = new Rect(0,0, ((ScoreAnim  - CardBoard.instance.Config.Score2Star) / (CardBoard.instance.Config.Score3Star - CardBoard.instance.Config.Score2Star)) * 0.32f + 0.6f, 1);

		CheckStar(CardBoard.instance.Config.Score1Star, Star1);
		CheckStar(CardBoard.instance.Config.Score2Star, Star2);
		CheckStar(CardBoard.instance.Config.Score3Star, Star3);
	}

	public void CheckStar(int _Score, tk2dSprite _Star)
	{
		// Skips stars already showing the enabled sprite or whose big-star child is mid-animation,
		// so each star animates once.
		if(_Star.CurrentSprite.name != "skull_star.enable" && !_Star.gameObject.transform.GetChild(0).gameObject.activeSelf)
			if(CardBoard.instance.Stats.Score > _Score)
		{
				Transform BigStar = _Star.gameObject.transform.GetChild(0);
				BigStar.gameObject.SetActive(true);
				BigStar.localScale = Vector3.zero;
				BigStar.transform.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
				BigStar.transform.DOLocalMoveY(-25, 0.3f).SetRelative();

				BigStar.transform.DOScale(new Vector3(0.3f, 0.3f, 0.3f), 0.3f).SetEase(Ease.OutBack).SetDelay(0.5f).OnComplete(()=> {
					_Star.SetSprite("skull_star.enable");
					BigStar.gameObject.SetActive(false);
				}).OnStart(()=>
					{
						CoinBonus.Spawn(100, transform.position);
					});

				BigStar.transform.DOLocalMoveY(25, 0.3f).SetRelative().SetDelay(0.5f);

				// The running count picks the 1, 2 or 3 star sound.
				CardBoard.instance.Stats.TotalStars++;

				Debug.Log(CardBoard.instance.Stats.TotalStars+" Stars");

				if(CardBoard.instance.Stats.TotalStars == 1) DarkTonic.MasterAudio.MasterAudio.PlaySound("1Star");
				if(CardBoard.instance.Stats.TotalStars == 2) DarkTonic.MasterAudio.MasterAudio.PlaySound("2Star");
				if(CardBoard.instance.Stats.TotalStars == 3) DarkTonic.MasterAudio.MasterAudio.PlaySound("3Star");
			}
	}

	void Update()
	{
						
	}
}
