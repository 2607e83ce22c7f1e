/*
 * The level-won dialog. Show fills the score, gold and cards-left labels from the board stats and
 * the player's save, then opens the dialog. Continue advances the player to the next level, closes
 * at once and goes to the map.
 */
using UnityEngine;
using TMPro;

public class formLevelCompleted : MonoBehaviour {
	public TextMeshPro labelScore;
	public TextMeshPro labelGold;
	public TextMeshPro labelCards;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;

	public int CardsLeft;

	public void Show(int _CardsLeft)
	{
		CardsLeft = _CardsLeft;

		labelScore.text = CardBoard.instance.Stats.Score.ToString();
		labelGold.text = Main.main.player.SaveData.Gold.ToString();
		labelCards.text = CardsLeft.ToString();

		// Each star shows once TotalStars reaches its number, so with TotalStars 2, Star1 and
		// Star2 show and Star3 hides.
		Star1.SetActive(CardBoard.instance.Stats.TotalStars >= 1);
		Star2.SetActive(CardBoard.instance.Stats.TotalStars >= 2);
		Star3.SetActive(CardBoard.instance.Stats.TotalStars >= 3);

		Utils.ShowDialog(gameObject);
	}

	public void Continue(tk2dUIItem obj)
	{
		Main.main.player.NextLevel();
		Utils.CloseDialog(gameObject, 0f);
		Level.instance.Map();
	}
}
