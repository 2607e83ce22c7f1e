/*
 * Acts as a trigger volume that keeps a list of the Card colliders overlapping it, and that list
 * is the selection the editor commands act on. The commands include grid moves, mirror flips,
 * rotation, depth changes, obstacle toggles, duplication from the deck and return to the deck.
 * Most commands reach the list through the static instance set in Awake. Presets are JSON files in
 * the presets folder of the persistent data path, named by a two-digit number. UpdatePresetButtons
 * rebuilds a grid of buttons from those files and sets TotalPresets to the highest number, so that
 * SaveNewPreset writes to the next number.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using TMPro;

public class SelectionArea : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last SelectionArea to wake is the one the other callers use.
    /// </summary>
    public static SelectionArea instance;
    public List<Card> CardsInSelection = new List<Card>();
    /// <summary>
    /// Highest preset number found on disk; SaveNewPreset increments it before building the file
    /// name.
    /// </summary>
    public int TotalPresets = 0;
    public GameObject PresetButtons;

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        UpdatePresetButtons();
    }

    private void Update()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only objects with a Card component are tracked; each exit removes one occurrence from
        // the list.
        if (other.GetComponent<Card>() != null)
        {
            CardsInSelection.Add(other.GetComponent<Card>());
        }
    }
    private void OnTriggerExit(Collider other)
    {
        if (other.GetComponent<Card>() != null)
        {
            CardsInSelection.Remove(other.GetComponent<Card>());
        }
    }

    public void MoveRight()
    {
        foreach (Card _selected in SelectionArea.instance.CardsInSelection)
        {
            // Moves one grid step of LevelEditor's GridSize along world x; the other three moves
            // work the same way on their axes.
            _selected.transform.Translate(LevelEditor.instance.GridSize.x, 0, 0, Space.World);
        }
    }
    public void MoveLeft()
    {
        foreach (Card _selected in SelectionArea.instance.CardsInSelection)
        {
            _selected.transform.Translate(-LevelEditor.instance.GridSize.x, 0, 0, Space.World);
        }
    }
    public void MoveUp()
    {
        foreach (Card _selected in SelectionArea.instance.CardsInSelection)
        {
            _selected.transform.Translate(0, LevelEditor.instance.GridSize.y, 0, Space.World);
        }
    }
    public void MoveDown()
    {
        foreach (Card _selected in SelectionArea.instance.CardsInSelection)
        {
            _selected.transform.Translate(0, -LevelEditor.instance.GridSize.y, 0, Space.World);
        }
    }

    /// <summary>
    /// Mirrors the x positions within the selection's own span, new x = min + (max − x): with min 0
    /// and max 100, a card at 30 moves to 70 and the two ends swap. Each z angle becomes 360 − z,
    /// so 30° turns into 330°.
    /// </summary>
    public void FlipX()
    {
        // With fewer than two cards there is no span to mirror, so the method returns without
        // showing a message.
        if (CardsInSelection.Count < 2) return;
        // value tracks the smallest x and maxvalue the largest, both seeded from the first card.
        float value = CardsInSelection[0].transform.localPosition.x;
        float maxvalue = CardsInSelection[0].transform.localPosition.x;
        for (int i = 1; i < CardsInSelection.Count; i++)
        {
            Card _card = CardsInSelection[i];
            if (_card.transform.localPosition.x < value)
            {
                value = _card.transform.localPosition.x;
            }
            if (_card.transform.localPosition.x > maxvalue)
            {
                maxvalue = _card.transform.localPosition.x;
            }
        }
        foreach (Card _selected in SelectionArea.instance.CardsInSelection)
        {
            _selected.transform.localPosition = new Vector3(value + (maxvalue - _selected.transform.localPosition.x),
                _selected.transform.localPosition.y, _selected.transform.localPosition.z);
            _selected.transform.localEulerAngles = new Vector3(_selected.transform.localEulerAngles.x, _selected.transform.localEulerAngles.y, (360-_selected.transform.localEulerAngles.z));
        }
        LevelEditor.instance.ShowMessage("X Flipped");
    }
 
    /// <summary>
    /// Same mirroring as FlipX, on y instead of x.
    /// </summary>
    public void FlipY()
    {
        if (CardsInSelection.Count < 2) return;
        float value = CardsInSelection[0].transform.localPosition.y;
        float maxvalue = CardsInSelection[0].transform.localPosition.y;
        for (int i = 1; i < CardsInSelection.Count; i++)
        {
            Card _card = CardsInSelection[i];
            if (_card.transform.localPosition.y < value)
            {
                value = _card.transform.localPosition.y;
            }
            if (_card.transform.localPosition.y > maxvalue)
            {
                maxvalue = _card.transform.localPosition.y;
            }
        }
        foreach (Card _selected in SelectionArea.instance.CardsInSelection)
        {
            _selected.transform.localPosition = new Vector3(_selected.transform.localPosition.x, value + (maxvalue - _selected.transform.localPosition.y),
                _selected.transform.localPosition.z);
            _selected.transform.localEulerAngles = new Vector3(_selected.transform.localEulerAngles.x, _selected.transform.localEulerAngles.y, (360 - _selected.transform.localEulerAngles.z));
        }
        LevelEditor.instance.ShowMessage("Y Flipped");
    }
 
    public void Duplicate()
    {
        // For each selected card, the last card of the deck is moved onto the Mesa and given the
        // same position, flip state and rotation. The original is then passed through
        // Utils.Translate with an offset of 100 on x. The shift happens even when the deck is
        // empty and no copy is made.
        foreach (Card card in SelectionArea.instance.CardsInSelection)
        {
            if (CardBoard.instance.Deck.Count > 0)
            {
                Card newcard = CardBoard.instance.Deck[CardBoard.instance.Deck.Count - 1];
                CardBoard.instance.Deck.Remove(newcard);
                CardBoard.instance.Mesa.Add(newcard);
                newcard.transform.position = card.transform.position;
                newcard.Info.Flipped = card.Info.Flipped;
                newcard.AdjustCardSprite();
                newcard.CardPosition = CardPosition.Mesa;
                newcard.transform.localEulerAngles = card.transform.localEulerAngles;
            }
            card.transform.localPosition = Utils.Translate(card.transform.localPosition, 100, 0, 0);
        }
        LevelEditor.instance.ShowMessage("<color=#FFFFFF>" + CardsInSelection.Count.ToString() + "</color> cards duplicated");
    } 

    /// <summary>
    /// Moves the given card, or every selected card when none is given, by one unit of z in the
    /// card's local space; ChangeZUp does the same in the opposite direction.
    /// </summary>
    public void ChangeZDown(Card _card = null)
    {
        if (_card != null) _card.transform.Translate(0, 0, -1.0f);
        else
        {
            foreach (Card single in CardsInSelection)
            {
                single.transform.Translate(0, 0, -1.0f);
            }
        }
    }
    public void ChangeZUp(Card _card = null)
    {
        if (_card != null) _card.transform.Translate(0, 0, 1.0f);
        else
        {
            foreach (Card single in CardsInSelection)
            {
                single.transform.Translate(0, 0, 1.0f);
            }
        }
    }

    /// <summary>
    /// Turns by 5 degrees about z; RotateRight uses −5, so one call of each cancels out.
    /// </summary>
    public void RotateLeft(Card _card = null)
    {
        Vector3 _angles = new Vector3(0, 0, 5);
        if (_card != null) _card.transform.Rotate(_angles);
        else
        {
            foreach (Card _single in CardsInSelection)
            {
                _single.transform.Rotate(_angles);
            }
        }
    }
    public void RotateRight(Card _card = null)
    {
        Vector3 _angles = new Vector3(0, 0, -5);
        if (_card != null) _card.transform.Rotate(_angles);
        else
        {
            foreach (Card _single in CardsInSelection)
            {
                _single.transform.Rotate(_angles);
            }
        }
    }

    public void ModeBackToDeck()
    {
        // The loop runs backwards because the else branch removes entries from CardsInSelection,
        // and counting down keeps the remaining indices valid.
        for (int i=CardsInSelection.Count-1; i>=0; i--)
        {
            Card _single = CardsInSelection[i];
            // Cards of type Card lose their obstacle and return to the deck; all other types are
            // taken off the Mesa and destroyed.
            if (_single.Info.CardType == CardType.Card)
            {
                _single.Obstacle = string.Empty;
                _single.MoveBackToDeck();
            }
            else
            {
                CardBoard.instance.Mesa.Remove(_single);
                GameObject.Destroy(_single.gameObject);
                CardsInSelection.Remove(_single);
            }
        }
    }

    public void SaveNewPreset()
    {
        // A preset needs at least two selected cards.
        if (CardsInSelection.Count <= 1) return;
        TotalPresets++;
        CardBoardSave cb = new CardBoardSave();
        cb.GetPresetData();
        // Numbers below 10 are padded with one zero: 7 gives 07.txt and 12 gives 12.txt.
        string _path = Application.persistentDataPath + "/presets/" + (TotalPresets < 10 ? "0" + TotalPresets.ToString() : TotalPresets.ToString()) + ".txt";

        string _seraliazed = JsonConvert.SerializeObject(cb);
        var bytes = Encoding.UTF8.GetBytes(_seraliazed);
        File.WriteAllBytes(_path, bytes);
        // Rebuilding the buttons also reads TotalPresets again from the files on disk.
        UpdatePresetButtons();
    }

    void UpdatePresetButtons()
    {
        // Every transform found at any depth under PresetButtons is destroyed, except those named
        // Buttons.
        foreach (Transform child in PresetButtons.transform.GetComponentsInChildren<Transform>())
        {
            if (child.name == "Buttons") continue;
            Destroy(child.gameObject);
        }
        string _path = Application.persistentDataPath + "/presets/";
        // Creating the folder here also gives SaveNewPreset a directory to write into.
        if (!Directory.Exists(_path)) Directory.CreateDirectory(_path);
 
        DirectoryInfo dir = new DirectoryInfo(_path);
        FileInfo[] info = dir.GetFiles("*.txt");
        int x=0;
        int y=0;
        TotalPresets = 0;
        foreach (FileInfo f in info)
        {
            GameObject btn = (GameObject)Instantiate(Resources.Load("Prefabs/Editor/PresetButton"));
            btn.transform.parent = PresetButtons.transform;
            btn.transform.localPosition = new Vector3(x, y, 0);
            string _buttonname = System.IO.Path.GetFileNameWithoutExtension(f.Name);
            btn.name = _buttonname;
            btn.GetComponentInChildren<TextMeshPro>().text =  _buttonname;
            // Presets numbered up to 21 show a sprite named after the file, such as 05; higher
            // numbers show their text instead. A file name that is not an integer makes int.Parse
            // throw and ends the rebuild.
            btn.GetComponentInChildren<TextMeshPro>().gameObject.SetActive( (int.Parse(_buttonname) > 21));
            if (int.Parse(_buttonname) <= 21)
            {
                btn.GetComponentInChildren<tk2dSprite>().SetSprite(_buttonname);
            }
            TotalPresets = System.Math.Max(TotalPresets, int.Parse(_buttonname));
            // Buttons are laid out three per row, at x 0, 50 and 100. When x reaches 150 it passes
            // 130, so x resets and the next row starts 49 lower.
            x += 50;
            if (x > 130)
            {
                x = 0;
                y -= 49;
            }

        }
    }
    /// <summary>
    /// Toggles between water and no obstacle; any other obstacle is replaced by water.
    /// </summary>
    public void ChangeWater(Card _card = null)
    {
        if (_card != null)
        {
            if (_card.Obstacle == "water") _card.Obstacle = string.Empty;
                else _card.Obstacle = "water";
        }
        else
        {
            foreach (Card _single in CardsInSelection)
            {
                if (_single.Obstacle == "water") _single.Obstacle = string.Empty;
                else _single.Obstacle = "water";
            }
        }
    }
    /// <summary>
    /// Cycles rock_2 → rock_1 → none; an empty or any other obstacle becomes rock_2.
    /// </summary>
    public void ChangeRock(Card _card = null)
    {
        if (_card != null)
        {
            if (_card.Obstacle == "rock_2") _card.Obstacle = "rock_1";
            else if (_card.Obstacle == "rock_1") _card.Obstacle = string.Empty;
                else _card.Obstacle = "rock_2";
        }
        else
        {
            foreach (Card _single in CardsInSelection)
            {
                if (_single.Obstacle == "rock_2") _single.Obstacle = "rock_1";
                else if (_single.Obstacle == "rock_1") _single.Obstacle = string.Empty;
                    else _single.Obstacle = "rock_2";
            }
        }
    }

    /// <summary>
    /// Reverses the depth order of the selection: after sorting a copy by z from highest to lowest,
    /// the ends swap z pairwise. Depths 3, 2, 1 become 1, 2, 3, and with an odd count the middle
    /// card keeps its z.
    /// </summary>
    public void InvertZ()
    {
        List<Card> _invert = new List<Card>(CardsInSelection);
        _invert.Sort((a, b) => b.transform.position.z.CompareTo(a.transform.position.z));
        for (int i = 0; i < _invert.Count/2; i ++)
        {
            Card _card_change = _invert[i];
            Card _card_change2 = _invert[_invert.Count - 1 - i];
            float next_z = _card_change.transform.position.z;
            _card_change.transform.position = new Vector3(_card_change.transform.position.x, _card_change.transform.position.y, _card_change2.transform.position.z);
            _card_change2.transform.position = new Vector3(_card_change2.transform.position.x, _card_change2.transform.position.y, next_z);
        }

    }
 
    /// <summary>
    /// Toggles between fire and no obstacle; any other obstacle is replaced by fire.
    /// </summary>
    public void ChangeFire(Card _card = null)
    {
        if (_card != null)
        {
            if (_card.Obstacle == "fire") _card.Obstacle = string.Empty;
                else _card.Obstacle = "fire";
        }
        else
        {
            foreach (Card _single in CardsInSelection)
            {
                if (_single.Obstacle == "fire") _single.Obstacle = string.Empty;
                else _single.Obstacle = "fire";
            }
        }
    }

    public void MoveTo(Vector3 pos)
    {
        // The target is snapped before use. The first selected card moves to it in x and y, and
        // the others shift by the same offset: first card at (10,20) and target (50,20) gives an
        // offset of (40,0). Depth is left unchanged.
        pos = tk2dUIDragItemGrid.SnapCalculate(pos);
        if (SelectionArea.instance.CardsInSelection.Count <= 0) return;

        Vector3 diff = pos - SelectionArea.instance.CardsInSelection[0].transform.position;
        SelectionArea.instance.CardsInSelection[0].transform.position = new Vector3(pos.x, pos.y, SelectionArea.instance.CardsInSelection[0].transform.position.z);
        for (int i = 1; i < SelectionArea.instance.CardsInSelection.Count; i++)
        {
            Card _single = SelectionArea.instance.CardsInSelection[i];
            _single.transform.position = new Vector3(_single.transform.position.x + diff.x, _single.transform.position.y + diff.y, _single.transform.position.z);
        }
        
    }

    public void RandomPos()
    {
        for (int i = 0; i<= SelectionArea.instance.CardsInSelection.Count-1 ; i++)
        {
            Card _single = SelectionArea.instance.CardsInSelection[i];
            // With int arguments, Random.Range excludes the upper bound, so each axis moves by −30
            // to 29 units.
            _single.transform.position = new Vector3(_single.transform.position.x + Random.Range(-30,30),
                _single.transform.position.y + Random.Range(-30, 30),
                _single.transform.position.z );
        }

    }
    public void RandomRotation()
    {
        for (int i = 0; i <= SelectionArea.instance.CardsInSelection.Count - 1; i++)
        {
            Card _single = SelectionArea.instance.CardsInSelection[i];
            // Random.Range gives −6 to 5, so the added angle is one of −30 to 25 degrees in steps
            // of 5.
            int value = Random.Range(-6, 6);
            value = value * 5;
            _single.transform.localEulerAngles = new Vector3(_single.transform.localEulerAngles.x,
                _single.transform.localEulerAngles.y,
                _single.transform.localEulerAngles.z+value);
        }

    }

    public void ChangeFixedCard()
    {
        for (int i = 0; i <= SelectionArea.instance.CardsInSelection.Count - 1; i++)
        {
            Card _single = SelectionArea.instance.CardsInSelection[i];
            // Each card's flag is flipped on its own, so a mixed selection stays mixed, only
            // inverted.
            _single.Info.FixedCard = !_single.Info.FixedCard;
        }
    }
    public void ChangeLocked()
    {
        for (int i = 0; i <= SelectionArea.instance.CardsInSelection.Count - 1; i++)
        {
            Card _single = SelectionArea.instance.CardsInSelection[i];
            // Toggles lock for every selected card; any other obstacle is replaced by lock.
            if (_single.Obstacle == "lock") _single.Obstacle = string.Empty;
            else _single.Obstacle = "lock";
        }
    }
 
    public void ChangeRoot(Card _card = null)
    {
        // The Unity object bool test also treats a destroyed card as absent, which sends the call
        // to the selection branch.
        if (_card)
        {
            _card.Obstacle = _card.Obstacle == "root" ? string.Empty : "root";
        }
        else
        {
            for (int i = 0; i <= SelectionArea.instance.CardsInSelection.Count - 1; i++)
            {
                Card _single = SelectionArea.instance.CardsInSelection[i];
                if (_single.Obstacle == "root") _single.Obstacle = string.Empty;
                    else
                        _single.Obstacle = "root";
            }
        }
    }
}
