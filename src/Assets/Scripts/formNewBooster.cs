/*
 * Shows a booster dialog for a wild card only while that card type's booster is locked. Otherwise
 * the card goes straight to its power-up slot with no dialog. Closing the dialog sends the card
 * on.
 */
using UnityEngine;

public class formNewBooster : MonoBehaviour {

	public tk2dSprite Booster;
	public TMPro.TextMeshPro labelBooster;
	public Card Card;
		
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void Show(Card card)
	{
		DarkTonic.MasterAudio.MasterAudio.PlaySound("sfx_new_booster");
		this.Card = card;

		LevelBooster booster = LevelBoosters.instance.PegaBoosterCard(Card.Info.CardType);
		if(!booster.Locked)
		{
		    // skip it
		    Card.MoveWildCardToPowerUp(false);			
		    return;
		}


		Booster.SetSprite(LevelBoosters.instance.PegaBoosterCard(card.Info.CardType).BoosterSprite);
		labelBooster.text = I2.Loc.LocalizationManager.GetTermTranslation(LevelBoosters.instance.PegaBoosterCard(card.Info.CardType).sprite);

		Utils.ShowDialog(gameObject);
	}

	public void Close()
	{
		Utils.CloseDialog(gameObject, 0f);
		// Uses the Card stored by Show, so Show must run first.
		Card.MoveWildCardToPowerUp();
	}
}
