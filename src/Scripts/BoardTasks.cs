/*
 * Holds the singleton task board that owns the level's BoardTask rows. CreateTasks adds one task
 * for each objective enabled in the level config, in a fixed order that sets row position and
 * top-label priority. On each physics step the top label shows the first task that is incomplete
 * or was completed under 2 seconds ago. OpenClose animates the board between collapsed and
 * expanded sizes with DOTween. AllCompleted and NeedWait report on the list, and completing tasks
 * call GlowNow.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using I2.Loc;
using TMPro;

public class BoardTasks : MonoBehaviour
{
    public tk2dSlicedSprite Board;
    /// <summary>
    /// Board heights for the collapsed and expanded states. The width stays 244 in both.
    /// </summary>
    public int MinSize;
    public int MaxSize;
    public bool isOpen;
    public BoxCollider Collider;
    public RectTransform Panel;

    /// <summary>
    /// Set in Awake. BoardTask reads the panel, list and glow through it, so it must be set before
    /// any task is created.
    /// </summary>
    public static BoardTasks instance;

    public List<BoardTask> BoardTasksList = new List<BoardTask>();
    public TextMeshProUGUI labelTop;

    public GameObject Glow;

    void Awake()
    {
        instance = this;
        isOpen = false;
        // isOpen starts false, so these are the same sizes as the collapse branch of OpenClose.
        Board.dimensions = new Vector2(244, MinSize);
        Collider.size = new Vector3(242, 140, 0);
        Collider.center = new Vector3(0, -10, 0);
        Panel.offsetMin = new Vector2(Panel.offsetMin.x, 175);
    }

    // Use this for initialization
    void Start ()
    {
		
	}

    void FixedUpdate ()
    {
        foreach (var item in BoardTasksList)
        {
            // A task completed under 2 seconds ago still qualifies, so it stays on top,
            // underlined, before the label moves on. If no task qualifies, the label keeps its
            // last text.
            if (item.Completed == false || item.CompletedTickCount < 2)
            {
                labelTop.text = (item.Completed == true) ? "<u>" + item.Text + "</u>" : item.Text;
                break;
            }
        }
    }
    public void CreateTasks()
    {
        // A target of 0 or below leaves the objective out. Each call adds tasks without clearing
        // the list.
        if (CardBoard.instance.Config.Tasks.CardsInARow > 0)
        {
            BoardTask.NewTask(TaskType.CardsInaRow);
        }
        if (CardBoard.instance.Config.Tasks.CardsInARowAscending > 0)
        {
            BoardTask.NewTask(TaskType.CardsInaRowAscending);
        }
        if (CardBoard.instance.Config.Tasks.CardsInARowDescending > 0)
        {
            BoardTask.NewTask(TaskType.CardsInaRowDescending);
        }
        if (CardBoard.instance.Config.Tasks.ClubsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.ClubsInaRow);
        }
        if (CardBoard.instance.Config.Tasks.HeartsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.HeartsInaRow);
        }
        if (CardBoard.instance.Config.Tasks.SpadesInaRow > 0)
        {
            BoardTask.NewTask(TaskType.SpadesInaRow);
        }
        if (CardBoard.instance.Config.Tasks.DiamondsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.DiamondsInaRow);
        }
        if (CardBoard.instance.Config.Tasks.BlackCardsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.BlackCardsInaRow);
        }
        if (CardBoard.instance.Config.Tasks.RedCardsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.RedCardsInaRow);
        }
        if (CardBoard.instance.Config.Tasks.NoErrors)
        {
            BoardTask.NewTask(TaskType.NoMistakes);
        }
        if (CardBoard.instance.Config.Tasks.NoClubsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.NoClubs);
        }
        if (CardBoard.instance.Config.Tasks.NoHeartsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.NoHearts);
        }
        if (CardBoard.instance.Config.Tasks.NoSpadesInaRow > 0)
        {
            BoardTask.NewTask(TaskType.NoSpades);
        }
        if (CardBoard.instance.Config.Tasks.NoDiamondsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.NoDiamonds);
        }
        if (CardBoard.instance.Config.Tasks.NoFacedCardsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.NoFacedCards);
        }
        if (CardBoard.instance.Config.Tasks.FacedCardsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.FacedCards);
        }
        if (CardBoard.instance.Config.Tasks.MinScore > 0)
        {
            BoardTask.NewTask(TaskType.MinPoints);
        }
        if (CardBoard.instance.Config.Tasks.AlterningColorsInaRow > 0)
        {
            BoardTask.NewTask(TaskType.AlternatingColors);
        }
        // Added last, so it is the bottom row and the last to reach the top label.
        if (CardBoard.instance.Config.Tasks.ClearAllCards)
        {
            BoardTask.NewTask(TaskType.ClearAllCards);
        }
       
    }
    public void OpenClose()
    {
        if (Level.instance.dialogHelp.gameObject.activeSelf)
        {
            Level.instance.dialogHelp.Close();
        }
        if (isOpen == true)
        {
            // The collider switches at once to the small box, while the board shrinks and the
            // panel edge rises over 0.5 seconds with InBack easing.
            transform.DOLocalMove(new Vector3(123, -57, 100), 0.5f);
            DOTween.To(() => Board.dimensions, x => Board.dimensions = x, new Vector2(244, MinSize), 0.5f).SetEase(Ease.InBack);
            isOpen = false;
            Collider.size = new Vector3(242, 140, 0);
            Collider.center = new Vector3(0, -10, 0);
            DOTween.To(() => Panel.offsetMin, x => Panel.offsetMin = x, new Vector2(Panel.offsetMin.x,175), 0.5f).SetEase(Ease.InBack);
        }
        else
        {
            // Expanding mirrors collapsing with OutBack easing, z 0, the MaxSize height, a 242×309
            // collider and the panel bottom at 25.
            transform.DOLocalMove(new Vector3(123, -57, 0), 0.5f);
            DOTween.To(() => Board.dimensions, x => Board.dimensions = x, new Vector2(244, MaxSize), 0.5f).SetEase(Ease.OutBack);
            isOpen = true;
            Collider.size = new Vector3(242, 309, 0);
            Collider.center = new Vector3(0, -95, 0);
            DOTween.To(() => Panel.offsetMin, x => Panel.offsetMin = x, new Vector2(Panel.offsetMin.x,25), 0.5f).SetEase(Ease.OutBack);
        }
        
    }

    public bool AllCompleted()
    {
        // An empty list returns true.
        foreach (var item in BoardTasksList)
        {
            if (!item.Completed)
            {
                return false;
            }
        }
        return true;
    }
    public void CheckTasks()
    {
        foreach (var item in BoardTasksList)
        {
            item.CheckTask();
        }
    }
    
    /// <summary>
    /// Shows the glow at full scale, holds it for 2 seconds, then shrinks it to zero over 0.2
    /// seconds. The 600 bonus text spawns at the glow's position when the shrink starts.
    /// </summary>
    public void GlowNow()
    {
        Glow.gameObject.SetActive(true);
        Glow.transform.localScale = Vector3.one;

        Glow.transform.DOScale(Vector3.zero, 0.2f).SetDelay(2f).OnStart(() =>
        {
            ScoreBonusText.Spawn(600, instance.Glow.transform.position);
        });
    }
    public bool NeedWait()
    {
        // An incomplete task's count does not grow, so any task still under 3 keeps this true. An
        // empty list returns false.
        foreach (var item in BoardTasksList)
        {
            if (item.CompletedTickCount < 3)
            {
                return true;
            }
        }
        return false;
    }
}
