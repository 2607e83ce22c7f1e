using System.IO;
using UnityEngine;
using TMPro;

// Editor de levels (cena "editor"): novo level, listas de salvar e carregar, teste do level no jogo,
// seleção por retângulo e as teclas para a carta sob o mouse (ou a seleção quando não há nenhuma).
public class LevelEditor : MonoBehaviour
{
    public static LevelEditor instance;

    public Vector2 GridSize = new Vector2(10, 10);

    public TextMeshPro Message;
    public GameObject formSaveLevel;
    public GameObject formLoadLevel;

    // Level testado no jogo, aberto de novo ao voltar para o editor
    static int TestingLevel = -1;
    static string TestingSubLevel = string.Empty;

    bool Selecting;
    int SelectingSteps;
    bool MovingSelection;
    Vector3 SelectionStart;

    void Awake()
    {
        instance = this;
        CardBoard.TestingFromEditor = true; // o editor lê e grava os levels da pasta de dados
        Directory.CreateDirectory(Application.persistentDataPath + "/levels/");
    }

    void Start()
    {
        if (TestingLevel < 1 || !CardBoard.instance.Load(TestingLevel, TestingSubLevel))
            New();
        TestingLevel = -1;
    }

    // O retângulo de seleção vai do ponto onde a mesa foi pressionada até o mouse; no primeiro passo
    // ele fica desligado para que as cartas da seleção anterior entrem de novo
    void FixedUpdate()
    {
        if (!Selecting)
            return;
        Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        BoxCollider box = SelectionArea.instance.GetComponent<BoxCollider>();
        box.enabled = SelectingSteps++ > 0;
        SelectionArea.instance.transform.position = new Vector3((SelectionStart.x + mouse.x) / 2, (SelectionStart.y + mouse.y) / 2, SelectionArea.instance.transform.position.z);
        box.size = new Vector3(Mathf.Abs(mouse.x - SelectionStart.x), Mathf.Abs(mouse.y - SelectionStart.y), 2000);
    }

    void Update()
    {
        Vector3 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        if (MovingSelection && SelectionArea.instance.CardsInSelection.Count > 0)
        {
            Transform first = SelectionArea.instance.CardsInSelection[0].transform;
            Vector3 before = first.position;
            SelectionArea.instance.MoveTo(mouse);
            SelectionArea.instance.transform.position += first.position - before;
        }

        Card focused = CardBoard.instance.FocusedCard;
        if (Input.GetKeyDown(KeyCode.Z)) SelectionArea.instance.ChangeZUp(focused);
        if (Input.GetKeyDown(KeyCode.X)) SelectionArea.instance.ChangeZDown(focused);
        if (Input.GetKeyDown(KeyCode.Q)) SelectionArea.instance.RotateLeft(focused);
        if (Input.GetKeyDown(KeyCode.E)) SelectionArea.instance.RotateRight(focused);
        if (Input.GetKeyDown(KeyCode.W)) SelectionArea.instance.ChangeWater(focused);
        if (Input.GetKeyDown(KeyCode.R)) SelectionArea.instance.ChangeRock(focused);
        if (Input.GetKeyDown(KeyCode.F)) SelectionArea.instance.ChangeFire(focused);
        if (Input.GetKeyDown(KeyCode.T)) SelectionArea.instance.ChangeRoot(focused);
    }

    public void ShowMessage(string _message)
    {
        Message.text = _message;
    }

    // Mesa vazia: as 52 cartas voltam para o deck
    public void New()
    {
        CardBoard.instance.Level = -1;
        CardBoard.instance.SubLevel = string.Empty;
        SelectionArea.instance.CardsInSelection.Clear();
        new CardBoardSave().FinishLoading();
        ShowMessage("New level");
    }

    // Lista para escolher o número do level
    public void Save()
    {
        Utils.ShowDialog(formSaveLevel);
    }

    public void Load()
    {
        Utils.ShowDialog(formLoadLevel);
    }

    public void CloseDialog()
    {
        if (Utils.ModalDialogs.Count > 0)
            Utils.CloseDialog(Utils.ModalDialogs[Utils.ModalDialogs.Count - 1], 0f);
    }

    public void SaveOk()
    {
        if (CardBoard.instance.Level < 1)
        {
            Save();
            return;
        }
        CardBoard.instance.Save();
        ShowMessage("Level <color=#FFFFFF>" + CardBoard.instance.LevelName(CardBoard.instance.Level) + CardBoard.instance.SubLevel + "</color> saved");
    }

    // Salva e joga o level; o botão Editor ou o Mapa do level voltam para cá
    public void Test()
    {
        SaveOk();
        if (CardBoard.instance.Level < 1)
            return;
        TestingLevel = CardBoard.instance.Level;
        TestingSubLevel = CardBoard.instance.SubLevel;
        Main.main.player.SaveData.ActiveLevel = CardBoard.instance.Level;
        Application.LoadLevel("level");
    }

    // Botão da mesa: um retângulo novo de seleção a partir do mouse
    public void TableDown()
    {
        SelectionArea.instance.CardsInSelection.Clear();
        SelectionStart = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        SelectingSteps = 0;
        Selecting = true;
    }

    // Botão da seleção: as cartas selecionadas seguem o mouse
    public void SelectionDown()
    {
        MovingSelection = true;
    }

    // O retângulo some ao soltar: a seleção fica com as cartas que ele pegou, mesmo que saiam dele
    public void SelectionRelease()
    {
        Selecting = false;
        MovingSelection = false;
        SelectionArea.instance.GetComponent<BoxCollider>().enabled = false;
    }
}
