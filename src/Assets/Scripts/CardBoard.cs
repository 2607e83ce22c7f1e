/*
 * Holds the one live card board: lists for the table, the draw deck, two face-up piles and the
 * power-up slot, plus the sword, key and hammer cursors that follow the mouse. Load reads a level
 * config and a round layout, from persistent storage when testing from the editor and from
 * Resources otherwise, and passes the layout to CardBoardSave.FinishLoading; Save writes both
 * files back. FlyCardsFromDeck starts a round by making PlayingTickCount negative, and FixedUpdate
 * then finishes the fly-in and, after a second of play with the face-up pile empty, draws a card.
 * Draws can rewrite the top deck card's number so it chains with a table card, on a cycling
 * schedule of thresholds.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using Newtonsoft.Json;
using DarkTonic.MasterAudio;
using PathologicalGames;
using Thinksquirrel.CShake;

public class CardBoard : MonoBehaviour {
	public GameObject MesaGameObject;
	public GameObject DeckGameObject;
	public GameObject DeckViradoGameObject;
	public GameObject DeckVirado2GameObject;
	public GameObject DeckPowerUpsGameObject;
	public bool NeedFinishFlyAnimation;
	public bool Deck2Unlocked;
	public GameObject Deck2LockedSprite;
	public bool UsingJusticeSword = false;
	Card _UsingKey = null;
	public Card UsingHammer = null;
	public CardBoardConfig Config;
	public Level GameLevel;
	public bool EditorMode = false;
	/// <summary>
	/// Set in Awake; this class's own methods and other scripts reach the board through it, so only
	/// one board should be awake at a time.
	/// </summary>
	public static CardBoard instance = null;
	Card _draggingCard = null;
	public Card FocusedCard = null;
	public bool Playing = false;
	public float PlayingTickCount = 0f;
	public GameObject BackgroundGameObject;
	public GameObject Sword;
	public GameObject Key;
	public GameObject Hammer;
	public Cannon Cannon;
	/// <summary>
	/// Draws since the top deck card's number was last rewritten; compared against the current
	/// entry of CartasSemUtilizadaAVerificarLista.
	/// </summary>
	public int TotalViradasSemUtilidade = 0;
	/// <summary>
	/// Index into CartasSemUtilizadaAVerificarLista; wraps to 0 after the last entry.
	/// </summary>
	private int CartasSemUtilidadeAVerificar = 0;
	public Vector3 LastCardPosition;
	public float LoadedLevelTickCount = 0f;
	public bool IgnoreNextCardClick = false;
	public bool _canUseUndowNow = true;
	public static bool TestingFromEditor = false;
	public Card UsingKey {
		get {
			return _UsingKey;
		}
		set {
			_UsingKey = value;
		}
	}
	public int ComboStartsWith() {
		int result = 1;
		return result;
	}
	/// <summary>
	/// Setting a non-null card makes it the only card in the selection area; setting null leaves
	/// the selection untouched.
	/// </summary>
	public Card DraggingCard {
		get {
			return _draggingCard;
		}
		set {
			_draggingCard = value;
			if (value) {
				SelectionArea.instance.CardsInSelection.Clear();
				SelectionArea.instance.CardsInSelection.Add(value);
			}
		}
	}
	public List<Card> Mesa = new List<Card>();
	public List<Card> Deck = new List<Card>();
	public List<Card> DeckVirado = new List<Card>();
	public List<Card> DeckVirado2 = new List<Card>();
	public List<Card> DeckPowerUps = new List<Card>();
	public int Level = -1;
	public string SubLevel = string.Empty;
	public int Background = 1;
	public CoardBoardStatistics Stats = new CoardBoardStatistics();
	/// <summary>
	/// Thresholds cycled by ViraCartaSeTiverNoDeck: with {1,2,1,3} the top deck card is rewritten
	/// on the 1st draw, then after 2 more draws, then 1, then 3, then the cycle restarts.
	/// </summary>
	public int[] CartasSemUtilizadaAVerificarLista = new int[]
	{
		1,
		2,
		1,
		3
	};
	public bool CanUseUndowNow {
		get {
			return _canUseUndowNow;
		}
		set {
			_canUseUndowNow = value;
		}
	}
	void Awake() {
		instance = this;
	}
	// Use this for initialization
	void Start() {
	}
	// Update is called once per frame
	void Update() {
		// Timers advance only while Playing; PlayingTickCount can start negative, from
		// FlyCardsFromDeck, so it reaches zero only after the fly-in delay.
		if (Playing) {
			PlayingTickCount += Time.deltaTime;
			LoadedLevelTickCount += Time.deltaTime;
		}
		if (!instance.EditorMode) {
			Sword.gameObject.SetActive(UsingJusticeSword);
			if (UsingJusticeSword) {
				Sword.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			}
			Key.gameObject.SetActive(UsingKey);
			if (UsingKey) {
				Key.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				// Grows by deltaTime on each axis every frame, capped at 1.1; the else branch
				// resets it to 1, so each new use grows in again from 1.
				Key.transform.localScale = new Vector3(Key.transform.localScale.x + Time.deltaTime, Key.transform.localScale.y + Time.deltaTime, Key.transform.localScale.z + Time.deltaTime);
				if (Key.transform.localScale.x > 1.1f) {
					Key.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
				}
			}
			else {
				Key.transform.localScale = Vector3.one;
			}
			Hammer.gameObject.SetActive(UsingHammer);
			if (UsingHammer) {
				Hammer.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				Hammer.transform.localScale = new Vector3(Hammer.transform.localScale.x + Time.deltaTime, Hammer.transform.localScale.y + Time.deltaTime, Hammer.transform.localScale.z + Time.deltaTime);
				if (Hammer.transform.localScale.x > 1.1f) {
					Hammer.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
				}
			}
			else {
				Hammer.transform.localScale = Vector3.one;
			}
		}
	}
	/// <summary>
	/// The card at index k gets DeckCardPosition(k+1): index 0 sits at x -58, z -1, and each later
	/// card is 2 units right and 1 unit lower in z, with x held at 0 from index 29 on.
	/// </summary>
	public void AlignCardsDeck() {
		int i = 0;
		for (int CardInfex = Deck.Count - 1; CardInfex >= 0; CardInfex--) {
			Card card = Deck[CardInfex];
			card.transform.localPosition = DeckCardPosition(CardInfex + 1);
			i--;
		}
	}
	/// <summary>
	/// Table cards are always destroyed; the deck, both face-up piles and power-ups only when
	/// ResetDeck is true. Lists are cleared after their loops, since changing a list inside its
	/// foreach would throw.
	/// </summary>
	public void RemoveAllCards(bool ResetDeck = true) {
		foreach (Card card in Mesa) {
			Destroy(card.gameObject);
		}
		Mesa.Clear();
		if (ResetDeck) {
			foreach (Card card in Deck) {
				Destroy(card.gameObject);
			}
			foreach (Card card in DeckVirado) {
				Destroy(card.gameObject);
			}
			foreach (Card card in DeckVirado2) {
				Destroy(card.gameObject);
			}
			foreach (Card card in DeckPowerUps) {
				Destroy(card.gameObject);
			}
			Deck.Clear();
			DeckVirado.Clear();
			DeckVirado2.Clear();
			DeckPowerUps.Clear();
		}
	}
	public void Save() {
		// A config with Level -1 adopts the current level; a config for another level is replaced
		// with a new one, so entries from two levels never end up in the same file.
		if (Config.Level==-1) {
			Config.Level = CardBoard.instance.Level;
		}
		if (Config.Level!=CardBoard.instance.Level) {
			Config = new CardBoardConfig();
			Config.Level = CardBoard.instance.Level;
		}
		// Each round's entry key is the level followed by the sublevel, e.g. 7 and "b" give "7b".
		CardBoardInfo cfgLevel = Config.GetLevel(CardBoard.instance.Level + CardBoard.instance.SubLevel);
		cfgLevel.Level = CardBoard.instance.Level + CardBoard.instance.SubLevel;
		int Cartas = 0;
		foreach (Card cardInfo in CardBoard.instance.Mesa) {
			// Only cards whose type is CardType.Card count toward the round's total.
			if (cardInfo.Info.CardType == CardType.Card) {
				Cartas++;
			}
		}
		cfgLevel.Cards = Cartas;
		// TotalCards is recomputed from scratch as the sum over every round entry.
		Config.TotalCards = 0;
		foreach (CardBoardInfo lvlInfo in Config.Levels) {
			Config.TotalCards += lvlInfo.Cards;
		}
		int i = CardBoard.instance.Level;
		// Level numbers are padded to three digits (7 gives "007", 42 gives "042", 123 stays
		// "123"). The config path has no sublevel, so all rounds of a level share one .cfg.txt,
		// while the layout path below adds it, e.g. "007b.txt".
		var directoryPath = Application.persistentDataPath
			+ "/levels/"
			+ (i < 10 ? "00" + i.ToString() : i < 100 ? "0" + i : i.ToString())
			+ ".cfg.txt";
		var json = JsonConvert.SerializeObject(Config);
		var bytes = Encoding.UTF8.GetBytes(json);
		File.WriteAllBytes(directoryPath, bytes);
		CardBoardSave cfgSave = new CardBoardSave();
		cfgSave.GetSaveData();
		directoryPath = Application.persistentDataPath
			+ "/levels/"
			+ (i < 10 ? "00" + i.ToString() : i < 100 ? "0" + i : i.ToString())
			+ CardBoard.instance.SubLevel
			+ ".txt";
		json = JsonConvert.SerializeObject(cfgSave);
		bytes = Encoding.UTF8.GetBytes(json);
		File.WriteAllBytes(directoryPath, bytes);
	}
	public string LevelName(int _level) {
		return _level < 10 ? "00" + _level.ToString() : _level < 100 ? "0" + _level.ToString() : _level.ToString();
	}
	public bool Load(int _level, string _SubLevel = "", bool ResetDeck = true) {
		// Levels below 1 are loaded as level 1.
		if (_level<1) {
			_level = 1;
		}
		LoadedLevelTickCount = 0f;
		Level = _level;
		if (ResetDeck) {
			// A load that keeps the deck also keeps the running statistics.
			Stats = new CoardBoardStatistics();
		}
		string directoryPath = string.Empty;
		byte[] bytes;
		// Editor tests read .cfg.txt files under persistentDataPath; otherwise the path is a
		// Resources path with no extension, as Resources.Load expects.
		if (TestingFromEditor) {
			directoryPath = Application.persistentDataPath + "/levels/" +
				(_level < 10 ? "00" + _level.ToString() : _level < 100 ? "0" + _level : _level.ToString())
				+ ".cfg.txt";
		} else {
			directoryPath = "Levels/"
				+ (_level < 10 ? "00" + _level.ToString() : _level < 100 ? "0" + _level : _level.ToString())
				+ ".cfg";
		}
		if (TestingFromEditor) {
			// A file with the older ".cfg" name is moved to the ".cfg.txt" name; File.Copy throws
			// if the new name already exists.
			string CfgOldDirectory = Application.persistentDataPath + "/levels/" +
				(_level < 10 ? "00" + _level.ToString() : _level < 100 ? "0" + _level : _level.ToString())
				+ ".cfg";
			if (File.Exists(CfgOldDirectory)) {
				File.Copy(CfgOldDirectory, directoryPath);
				File.Delete(CfgOldDirectory);
			}
			if (File.Exists(directoryPath)) {
				bytes = File.ReadAllBytes(directoryPath);
				string json = string.Empty;
				json = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
				Config = new CardBoardConfig();
				JsonConvert.PopulateObject(json, Config);
			} else {
				// With no config file in editor testing, an empty config for this level is used
				// instead of failing.
				Config = new CardBoardConfig();
				Config.Level = _level;
			}
		} else {
			TextAsset cfgData;
			cfgData = Resources.Load(directoryPath, typeof(TextAsset)) as TextAsset;
			bytes = cfgData.bytes;
			string json = string.Empty;
			json = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			Config = new CardBoardConfig();
			JsonConvert.PopulateObject(json, Config);
		}
		if(TestingFromEditor)
		{
			directoryPath = Application.persistentDataPath + "/levels/" + LevelName(_level) + _SubLevel+".txt";
		}
		else
		{
			directoryPath = "Levels/" + LevelName(_level) + _SubLevel;
		}
        // SubLevel and Config are both set before the layout is read, so they change even when
        // this returns false.
        SubLevel = _SubLevel;
		bytes = null;
		if (TestingFromEditor){            
            if (!File.Exists(directoryPath)){
				return false;
            }
            bytes = File.ReadAllBytes(directoryPath);
        }
		else
		{
			TextAsset data;
			data = Resources.Load(directoryPath, typeof(TextAsset)) as TextAsset;
			if (!data) {
				return false;
			}
			bytes = data.bytes;
		}
		if (bytes!=null) {
			string json = string.Empty;
			json = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			CardBoardSave cfgSave = JsonConvert.DeserializeObject<CardBoardSave>(json);
			// FinishLoading gets ResetDeck; player power-ups are recreated and the deck realigned
			// only on a full reset and outside the scene named "editor".
			cfgSave.FinishLoading(ResetDeck);
			if (!Application.loadedLevelName.Equals("editor") && ResetDeck) {
				cfgSave.RecreatePlayerPowerUps();
				this.AlignCardsDeck();
			}
			return true;
		}
		return false;
	}
	public bool LoadPreset(int _Preset) {
		string directoryPath = string.Empty;
		// Preset numbers are padded to two digits: 5 gives "05.txt".
		directoryPath = Application.persistentDataPath + "/presets/" + (_Preset < 10 ? "0" + _Preset : _Preset.ToString()) + ".txt";
		byte[] bytes;
		bytes = File.ReadAllBytes(directoryPath);
		if (bytes!=null) {
			string json = string.Empty;
			json = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
			CardBoardSave cfgSave = JsonConvert.DeserializeObject<CardBoardSave>(json);
			cfgSave.FinishLoadingPreset();
			return true;
		}
		return false;
	}
	/// <summary>
	/// In editor mode each card is a new prefab instance; otherwise it comes from the "level" pool.
	/// The card joins the list for _positon and is given that position before Init; an "ice"
	/// obstacle always forces it flipped.
	/// </summary>
	public Card AddCard(CardPosition _positon, CardType _cardtype, int cardNumber, Naipe naipe, bool _Fliped=false, string _Obstacle="",bool _Fixed=false) {
		Card newCard;
		if (instance.EditorMode) {
			newCard = ((GameObject)Instantiate(Resources.Load("prefabs/CardBoard/Card"))).GetComponent<Card>();
		}
		else {
			newCard = (PoolManager.Pools["level"].Spawn("Card")).GetComponent<Card>();
		}
		switch (_positon) {
			case CardPosition.Deck:
				Deck.Add(newCard);
				newCard.CardPosition = CardPosition.Deck;
				break;
			case CardPosition.Mesa:
				Mesa.Add(newCard);
				newCard.CardPosition = CardPosition.Mesa;
				break;
			case CardPosition.DeckVirado:
				DeckVirado.Add(newCard);
				newCard.CardPosition = CardPosition.DeckVirado;
				break;
			case CardPosition.DeckVirado2:
				DeckVirado2.Add(newCard);
				newCard.CardPosition = CardPosition.DeckVirado2;
				break;
			case CardPosition.DeckPowerUps:
				DeckPowerUps.Add(newCard);
				newCard.CardPosition = CardPosition.DeckPowerUps;
				break;
		}
		if(_Obstacle=="ice"){
			_Fliped = true;
		}
		newCard.Init(_cardtype, cardNumber, naipe, _Fliped,_Obstacle,_Fixed);
		return newCard;
	}
	/// <summary>
	/// True once the play timer has reached one second and no fly-in is still waiting to be
	/// finished.
	/// </summary>
	public bool PlayingAMaisDeUmSegundo() {
		return Playing && PlayingTickCount >= 1f && !NeedFinishFlyAnimation;
	}
	public void FixedUpdate() {
		// FlyCardsFromDeck sets this flag together with a negative timer, so every table card's
		// fly animation is finished at once when the timer reaches zero.
		if (PlayingTickCount >= 0f && NeedFinishFlyAnimation) {
			NeedFinishFlyAnimation = false;
			foreach (Card card in Mesa) {
				card.FinishFlyAnimation();
			}
		}
		// Draws automatically whenever the face-up pile is empty; undo is then switched off,
		// overriding the true set inside ViraCartaSeTiverNoDeck.
		if (PlayingAMaisDeUmSegundo() && instance.DeckVirado.Count == 0) {
			ViraCartaSeTiverNoDeck();
			instance.CanUseUndowNow = false;
		}
	}
	public void ViraCartaSeTiverNoDeck() {
		// Each draw counts toward the current threshold; on reaching it the schedule index moves
		// on (wrapping), the top deck card's number is replaced by one that fits a table card, and
		// the counter restarts.
		TotalViradasSemUtilidade++;
		instance.CanUseUndowNow = true;
		if (instance.TotalViradasSemUtilidade >= CartasSemUtilizadaAVerificarLista[CartasSemUtilidadeAVerificar]) {
			CartasSemUtilidadeAVerificar++;
			if (CartasSemUtilidadeAVerificar > (CartasSemUtilizadaAVerificarLista.Length -1)) {
				CartasSemUtilidadeAVerificar = 0;
			}
			int CardNumber = CardNumberQuePrecisa();
			if (instance.Deck.Count > 0) {
				Deck[instance.Deck.Count - 1].CardNumber = CardNumber;
			}
			instance.TotalViradasSemUtilidade = 0;
		}
		if (instance.Deck.Count > 0) {
			// The top deck card flips to pile 1; with deck 2 unlocked, whichever card is then on
			// top of Deck flips to pile 2.
			instance.Deck[instance.Deck.Count - 1].FlipToDeckVirado(1);
			if (instance.Deck2Unlocked) {
				if (instance.Deck.Count >= 1) {
					instance.Deck[instance.Deck.Count - 1].FlipToDeckVirado(2);
				}
			}
			MasterAudio.PlaySound("flip+place");
			// Combo bonus before the reset: 25 or more adds 3 cards, 20 to 24 adds 2, 16 to 19
			// adds 1; 15 adds none because that test is strict. Runs only when the deck had cards.
			if (Stats.CardsCombo >= 25) {
				PlusCardsBonus(3);
			}
			else if (Stats.CardsCombo >= 20) {
				PlusCardsBonus(2);
			}
			else if (Stats.CardsCombo > 15) {
				PlusCardsBonus(1);
			}
			Stats.CardsCombo = 0;
		}
	}
	/// <summary>
	/// Picks a random uncovered table card of type Card that PodeCombinar, then returns the rank
	/// above or below it with even odds, wrapping 13 up to 1 and 1 down to 13. With no such card it
	/// returns 1.
	/// </summary>
	private int CardNumberQuePrecisa() {
		List<Card> CardsDaMesaSemCarta = new List<Card>();
		int NewCardNumber = 1;
		foreach (Card card in instance.Mesa) {
			if (card.Info.CardType == CardType.Card && !card.ComCartaEmCima) {
				if (card.PodeCombinar()) {
					CardsDaMesaSemCarta.Add(card);
				}
			}
		}
		if (CardsDaMesaSemCarta.Count > 0) {
			Card cardCombinavel = CardsDaMesaSemCarta[UnityEngine.Random.Range(0, CardsDaMesaSemCarta.Count)];
			if (UnityEngine.Random.Range(0, 100) < 50) {
				NewCardNumber = cardCombinavel.CardNumber < 13 ? cardCombinavel.CardNumber + 1 : 1;
			}
			else {
				NewCardNumber = cardCombinavel.CardNumber > 1 ? cardCombinavel.CardNumber - 1 : 13;
			}
		}
		// A computed 0, as a card numbered -1 would give going up, is turned into 1.
		if (NewCardNumber==0) {
			NewCardNumber = 1;
		}
		return NewCardNumber;
	}
	/// <summary>
	/// Table cards launch in pairs, each pair 0.1 s after the last: with 5 cards the delays are 0,
	/// 0, 0.1, 0.1, 0.2 and endDelayTick ends at 0.2, so PlayingTickCount starts at -0.7 and the
	/// fly-in is finished 0.7 s later.
	/// </summary>
	public void FlyCardsFromDeck() {
		NeedFinishFlyAnimation = true;
		float endDelayTick = 0f;
		int ItensOnCurrentTick = 0;
		foreach (Card card in CardBoard.instance.Mesa) {
			card.FlyFromDeck(endDelayTick);
			ItensOnCurrentTick++;
			if (ItensOnCurrentTick >= 2) {
				ItensOnCurrentTick = 0;
				endDelayTick += 0.1f;
			}
		}
		PlayingTickCount = -(endDelayTick + 0.5f);
		MasterAudio.PlaySound("sfx_flycards", 1f, null, 0.1f);
		GameLevel.labelRoundStart.gameObject.SetActive(true);
		// The round label scales in over 0.5 s and out from 2 s; the UI stays blocked for 2.5 s to
		// cover it.
		GameLevel.labelRoundStart.SetText(I2.Loc.LocalizationManager.GetTermTranslation("round"), ActiveRound(), TotalRounds());
		GameLevel.labelRoundStart.transform.localScale = Vector3.zero;
		GameLevel.labelRoundStart.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
		GameLevel.labelRoundStart.transform.DOScale(Vector3.zero, 0.5f).SetDelay(2.0f).SetEase(Ease.InBack);
		Main.main.SetBlockedUITickCount(2.5f);
	}
	/// <summary>
	/// Both accessors return the top of their pile and expect it to be non-empty.
	/// </summary>
	public Card CartaDeckVirado() {
		return instance.DeckVirado[instance.DeckVirado.Count-1];
	}
	public Card CartaDeckVirado2() {
		return instance.DeckVirado2[instance.DeckVirado2.Count-1];
	}
	/// <summary>
	/// Undoes the top of pile 2 if it has cards, then the top of pile 1, which must have one.
	/// </summary>
	public void UndoCardFromDeckVirado() {
		if (instance.DeckVirado2.Count > 0) {
			instance.DeckVirado2[instance.DeckVirado2.Count - 1].Undo();
		}
		instance.DeckVirado[instance.DeckVirado.Count - 1].Undo();
		CanUseUndowNow = false;
	}
	/// <summary>
	/// Each power-up already held shifts the next free slot 30 units right and 1 unit lower in z.
	/// </summary>
	public Vector3 DeckPowerUpsFreePosition() {
		return new Vector3(instance.DeckPowerUpsGameObject.transform.position.x + instance.DeckPowerUps.Count * 30, instance.DeckPowerUpsGameObject.transform.transform.position.y, instance.DeckPowerUpsGameObject.transform.transform.position.z - instance.DeckPowerUps.Count);
	}
	public void SavePowerUps() {
		Main.main.player.SaveData.PowerUps.Clear();
		foreach (Card card in instance.DeckPowerUps) {
			card.Info.Position = card.transform.localPosition;
			card.Info.Rotation = card.transform.localEulerAngles;
			Main.main.player.SaveData.PowerUps.Add(card.Info);
		}
	}
	public Vector3 DeckCardPosition(int _position) {
		int distanciaCarta = 2;
		int DistanciaPositivo = -60 + (_position * distanciaCarta);
		if (DistanciaPositivo > 0) {
			DistanciaPositivo = 0;
		}
		return new Vector3(DistanciaPositivo, 0f, -_position);
	}
	public void UseJoker() {
		// The DOMove target is read after the card is placed in its deck slot but before it is
		// moved to a random spot off to the side, so after 0.2 s it flies back to the slot while
		// spinning three turns, then flips to pile 1.
		Card _card = CardBoard.instance.AddCard(CardPosition.Deck, CardType.Joker, -1, Naipe.Club, false, string.Empty);
		_card.transform.localPosition = instance.DeckCardPosition(instance.Deck.Count);
		_card.transform.DOMove((_card.transform.position), 0.5f).SetDelay(0.2f);
		_card.transform.DORotate(new Vector3(0f, 0f, 1080f), 0.5f, RotateMode.FastBeyond360).SetDelay(0.2f).OnComplete(() => {
			_card.FlipToDeckVirado(1);
		});
		_card.transform.position = new Vector3(UnityEngine.Random.Range(-700, 700), 500f, -991f);
	}
	/// <summary>
	/// Each bonus card gets a random suit from 1 to 4 and rank from 1 to 13 (the int Range's upper
	/// bound is exclusive), is placed in its deck slot, pushed 500 left and tweened back. Tween
	/// lengths grow: with 3 cards they are 1.5, 1.7 and 1.9 s, and _delay ends at 1.6, when the
	/// counter is cleared and the UI unblocked.
	/// </summary>
	public void PlusCardsBonus(int QtdeCartas, float _startDelay = 0) {
		instance.CanUseUndowNow = false;
		Stats.PlusCardsAnimating = QtdeCartas;
		float _delay = 1f;
		for (int i = 1; i <= QtdeCartas; i++) {
			Naipe Naipe = Naipe.Club;
			int NaipeInt = UnityEngine.Random.Range(1, 5);
			if (NaipeInt == 2) {
				Naipe = Naipe.Diamond;
			}
			if (NaipeInt == 3) {
				Naipe = Naipe.Heart;
			}
			if (NaipeInt == 4) {
				Naipe = Naipe.Spade;
			}
			Card _card = CardBoard.instance.AddCard(CardPosition.Deck, CardType.Card, UnityEngine.Random.Range(1, 14), Naipe, false, string.Empty);
			_card.transform.localPosition = instance.DeckCardPosition(instance.Deck.Count);
			_card.transform.DOMove(_card.transform.position, 0.5f + _delay).SetDelay(_startDelay);
			_card.transform.DORotate(new Vector3(0f, 0f, 1080f), 0.5f + _delay, RotateMode.FastBeyond360).SetDelay(_startDelay);
			_card.transform.position = new Vector3(_card.transform.position.x-500f, _card.transform.position.y, -990 - i);
			_delay += 0.2f;
		}
		Invoke("ZeraPlusCardsAnimating", _startDelay + _delay);
		Main.main.SetBlockedUITickCount(_startDelay + _delay);
	}
	public void ZeraPlusCardsAnimating() {
		Stats.PlusCardsAnimating = 0;
		global::Level.instance.TotalCardsDeck.transform.parent.DOScale(new Vector3(1.05f, 1.05f, 1.05f), 0.25f).SetEase(Ease.InOutBack).SetLoops(2, LoopType.Yoyo);
	}
	/// <summary>
	/// Each affected card records its rotation, position and flip state, then flies off left or
	/// right with even odds and calls ShuffleCard on arrival; the list is cleared after 2 s and the
	/// UI blocked for 2.3 s.
	/// </summary>
	public void DoShuffle() {
		foreach (Card card in LevelBoosters.instance.CardsBoosterVaiAfetar) {
			card.RotationBeforeShuffle = card.transform.localEulerAngles;
			card.PositionBeforeShuffle = card.transform.position;
			card.FlippedBeforeShuffle = card.Info.Flipped;
			card.JaFezShuffle = false;
			if (UnityEngine.Random.Range(0, 50) < 25) {
				card.transform.DOMove(new Vector3(-1000f, UnityEngine.Random.Range(-500, 500), card.transform.position.z), 1f).SetEase(Ease.InSine).OnComplete(card.ShuffleCard);
				card.transform.DORotate(new Vector3(0f, 0f, -720f), 1f, RotateMode.FastBeyond360).SetEase(Ease.InSine);
			}
			else {
				card.transform.DOMove(new Vector3(1000f, UnityEngine.Random.Range(-500, 500), card.transform.position.z), 1f).SetEase(Ease.InSine).OnComplete(card.ShuffleCard);
				card.transform.DORotate(new Vector3(0f, 0f, 720f), 1f, RotateMode.FastBeyond360).SetEase(Ease.InSine);
			}
		}
		Invoke("ShuffleOnFinish", 2f);
		Main.main.BlockedUITickCount = 2.3f;
	}
	public void ShuffleOnFinish() {
		LevelBoosters.instance.CardsBoosterVaiAfetar.Clear();
	}
	public void UnlockDeck2() {
		instance.Deck2Unlocked = true;
		// Deck 2 uses the shorter {1,2,1} schedule; the modulo below wraps an index of 3 back to 0
		// so it stays inside the new array.
		instance.CartasSemUtilizadaAVerificarLista = new int[]
		{
			1,
			2,
			1
		};
		instance.CartasSemUtilidadeAVerificar %= instance.CartasSemUtilizadaAVerificarLista.Length;
		instance.Deck2LockedSprite.transform.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack);
		// Flips the card second from the top to pile 2, but only when the deck has more than one
		// card.
		if (instance.Deck.Count > 1) {
			instance.Deck[instance.Deck.Count - 2].FlipToDeckVirado(2);
		}
	}
	/// <summary>
	/// An empty sublevel is round 1, then "b", "c" and "d" are rounds 2 to 4; any other value gives
	/// 0.
	/// </summary>
	public int ActiveRound() {
		switch (SubLevel) {
			case "":
				return 1;
			case "b":
				return 2;
			case "c":
				return 3;
			case "d":
				return 4;
			default:
				break;
		}
		return 0;
	}
	public int TotalRounds() {
		return 3;
	}
}
