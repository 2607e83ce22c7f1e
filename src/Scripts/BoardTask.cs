/*
 * Builds and updates one level objective on the task board. NewTask creates a row from a prefab,
 * places it in the shared panel and adds it to the BoardTasks singleton's list. On every physics
 * step the row rebuilds its localized short and full texts from the level's configured targets and
 * the live board stats, then checks whether the stat has reached its target. Completion latches,
 * since nothing here sets it back to false, and the first false-to-true change plays a jingle and
 * makes the board glow. While completed, Update counts the seconds since completion, which
 * BoardTasks reads to choose its top label and to decide whether to wait.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;
using TMPro;

public class BoardTask : MonoBehaviour
{
    /// <summary>
    /// Set by NewTask and read by both switches. Configure and CheckTask each branch on it, so a
    /// new task type needs a case in both, plus a creation rule in BoardTasks.CreateTasks.
    /// </summary>
    public TaskType TaskType;
    /// <summary>
    /// Receives TextFull on every physics step, wrapped in TextMeshPro underline tags once the task
    /// is completed.
    /// </summary>
    public TextMeshProUGUI label;
    /// <summary>
    /// Backing field for Completed. It is public, so a direct write here, as in NewTask, skips the
    /// setter's sound and glow.
    /// </summary>
    public bool _completed;
    /// <summary>
    /// Short text, which BoardTasks shows in its top label. TextFull goes to this task's own label.
    /// </summary>
    public string Text;
    public string TextFull;
    /// <summary>
    /// Seconds since the task became completed, summed in Update. It does not change while the task
    /// is incomplete. BoardTasks keeps a completed task's text on top for its first 2 seconds and
    /// waits until every task is past 3.
    /// </summary>
    public float CompletedTickCount;
    public bool Completed
    {
        get
        {
            return _completed;
        }
        set
        {
            // Acts only on the false-to-true change, so CheckTask can assign true on every physics
            // step without replaying the jingle or the glow.
            if (value == true && _completed == false) {
                MasterAudio.PlaySound("Objective Completed Jingle");
                // The glow belongs to the shared board, so every completing task triggers the same
                // GlowNow.
                BoardTasks.instance.GlowNow();
            } 
            _completed = value;
        }
    }

    public void FadeInMusic()
    {
        // Fades every MasterAudio playlist to full volume (1) over 0.5 seconds.
        MasterAudio.FadeAllPlaylistsToVolume(1, 0.5f); 
    }
    
    // Use this for initialization
    void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		// Runs in Update, so the count grows by frame time. A task completed at time t reaches 2
		// at about t+2 seconds, whatever the frame rate.
		if (Completed == true)
        {
            CompletedTickCount += Time.deltaTime;
        }
	}
    /// <summary>
    /// Creates and registers a task row. BoardTasks.instance and its Panel must already exist.
    /// </summary>
    public static void NewTask(TaskType _task)
    {
        // Loads the task prefab from Resources and takes its BoardTask component, so the prefab
        // must carry one.
        BoardTask newTask = ((GameObject)Instantiate(Resources.Load("Prefabs/Task"))).GetComponent<BoardTask>();

        newTask.transform.parent = BoardTasks.instance.Panel.transform;
        // The row is parented first, so childCount already includes it and rows stack 40 units
        // apart starting at -25. With 3 children the new row sits at y = -25 - 40*2 = -105.
        newTask.transform.localPosition = new Vector3(0, -25 + -40 * (BoardTasks.instance.Panel.transform.childCount-1), 0);
        newTask.TaskType = _task;
        // Configure runs before _completed is cleared, so this first text uses whatever completion
        // value the prefab holds. The text is rebuilt on every physics step anyway.
        newTask.Configure();
        // Set through the field so that a new task never plays the completion jingle.
        newTask._completed = false;
        // The list keeps creation order, and BoardTasks walks it in that order to pick the top
        // label.
        BoardTasks.instance.BoardTasksList.Add(newTask);
    }
    /// <summary>
    /// Rebuilds Text and TextFull from localized format terms. For streak tasks the arguments are
    /// the target, the progress and the target again. Progress is the live stat until completion
    /// and the target afterwards, so a completed task keeps reading as full whatever the stat later
    /// becomes. For example, with a target of 5 and a stat of 3 it shows 3, and once completed it
    /// shows 5. A type with no case keeps its previous texts.
    /// </summary>
    void Configure()
    {      
        switch (TaskType)
        {
            case TaskType.ClearAllCards:
                // Objectives with no counter use their terms as they are, without formatting.
                Text = LocalizationManager.GetTermTranslation("task1");
                TextFull = LocalizationManager.GetTermTranslation("task1_full");
                break;
            case TaskType.CardsInaRow:
                // The short text here passes progress first and target second, while the full text
                // and the other cases pass target first, so the task2 and task2_full translations
                // must expect their own orders.
                Text = string.Format(LocalizationManager.GetTermTranslation("task2"), 
                    (_completed == true) ? CardBoard.instance.Config.Tasks.CardsInARow : CardBoard.instance.Stats.CardsInARow,
                    CardBoard.instance.Config.Tasks.CardsInARow,
                    CardBoard.instance.Config.Tasks.CardsInARow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task2_full"),
                    CardBoard.instance.Config.Tasks.CardsInARow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.CardsInARow : CardBoard.instance.Stats.CardsInARow, 
                    CardBoard.instance.Config.Tasks.CardsInARow);
                break;
            case TaskType.CardsInaRowAscending:
                Text = string.Format(LocalizationManager.GetTermTranslation("task3"),
                    CardBoard.instance.Config.Tasks.CardsInARowAscending,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.CardsInARowAscending : CardBoard.instance.Stats.CardsInARowAscending,
                    CardBoard.instance.Config.Tasks.CardsInARowAscending);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task3_full"),
                    CardBoard.instance.Config.Tasks.CardsInARowAscending,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.CardsInARowAscending : CardBoard.instance.Stats.CardsInARowAscending,
                    CardBoard.instance.Config.Tasks.CardsInARowAscending);
                break;
            case TaskType.CardsInaRowDescending:
                Text = string.Format(LocalizationManager.GetTermTranslation("task4"),
                    CardBoard.instance.Config.Tasks.CardsInARowDescending,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.CardsInARowDescending : CardBoard.instance.Stats.CardsInARowDescending,
                    CardBoard.instance.Config.Tasks.CardsInARowDescending);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task4_full"),
                    CardBoard.instance.Config.Tasks.CardsInARowDescending,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.CardsInARowDescending : CardBoard.instance.Stats.CardsInARowDescending,
                    CardBoard.instance.Config.Tasks.CardsInARowDescending);
                break;
            case TaskType.ClubsInaRow:
                Text = string.Format(LocalizationManager.GetTermTranslation("task5"),
                    CardBoard.instance.Config.Tasks.ClubsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.ClubsInaRow : CardBoard.instance.Stats.ClubsInaRow,
                    CardBoard.instance.Config.Tasks.ClubsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task5_full"),
                    CardBoard.instance.Config.Tasks.ClubsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.ClubsInaRow : CardBoard.instance.Stats.ClubsInaRow,
                    CardBoard.instance.Config.Tasks.ClubsInaRow);
                break;
            case TaskType.HeartsInaRow:
                Text = string.Format(LocalizationManager.GetTermTranslation("task6"),
                    CardBoard.instance.Config.Tasks.HeartsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.HeartsInaRow : CardBoard.instance.Stats.HeartsInaRow,
                    CardBoard.instance.Config.Tasks.HeartsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task6_full"),
                    CardBoard.instance.Config.Tasks.HeartsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.HeartsInaRow : CardBoard.instance.Stats.HeartsInaRow,
                    CardBoard.instance.Config.Tasks.HeartsInaRow);
                break;
            case TaskType.SpadesInaRow:
                Text = string.Format(LocalizationManager.GetTermTranslation("task7"),
                    CardBoard.instance.Config.Tasks.SpadesInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.SpadesInaRow : CardBoard.instance.Stats.SpadesInaRow,
                    CardBoard.instance.Config.Tasks.SpadesInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task7_full"),
                    CardBoard.instance.Config.Tasks.SpadesInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.SpadesInaRow : CardBoard.instance.Stats.SpadesInaRow,
                    CardBoard.instance.Config.Tasks.SpadesInaRow);
                break;
            case TaskType.DiamondsInaRow:
                Text = string.Format(LocalizationManager.GetTermTranslation("task8"),
                    CardBoard.instance.Config.Tasks.DiamondsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.DiamondsInaRow : CardBoard.instance.Stats.DiamondsInaRow,
                    CardBoard.instance.Config.Tasks.DiamondsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task8_full"),
                    CardBoard.instance.Config.Tasks.DiamondsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.DiamondsInaRow : CardBoard.instance.Stats.DiamondsInaRow,
                    CardBoard.instance.Config.Tasks.DiamondsInaRow);
                break;
            case TaskType.BlackCardsInaRow:
                Text = string.Format(LocalizationManager.GetTermTranslation("task9"),
                    CardBoard.instance.Config.Tasks.BlackCardsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.BlackCardsInaRow : CardBoard.instance.Stats.BlackCardsInaRow,
                    CardBoard.instance.Config.Tasks.BlackCardsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task9_full"),
                    CardBoard.instance.Config.Tasks.BlackCardsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.BlackCardsInaRow : CardBoard.instance.Stats.BlackCardsInaRow,
                    CardBoard.instance.Config.Tasks.BlackCardsInaRow);
                break;
            case TaskType.RedCardsInaRow:
                Text = string.Format(LocalizationManager.GetTermTranslation("task10"),
                    CardBoard.instance.Config.Tasks.RedCardsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.RedCardsInaRow : CardBoard.instance.Stats.RedCardsInaRow,
                    CardBoard.instance.Config.Tasks.RedCardsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task10_full"),
                    CardBoard.instance.Config.Tasks.RedCardsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.RedCardsInaRow : CardBoard.instance.Stats.RedCardsInaRow,
                    CardBoard.instance.Config.Tasks.RedCardsInaRow);
                break;
            case TaskType.NoMistakes:
                Text = LocalizationManager.GetTermTranslation("task11");
                TextFull = LocalizationManager.GetTermTranslation("task11_full");
                break;
            case TaskType.NoClubs:
                Text = string.Format(LocalizationManager.GetTermTranslation("task12"),
                    CardBoard.instance.Config.Tasks.NoClubsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.NoClubsInaRow : CardBoard.instance.Stats.NoClubsInaRow,
                    CardBoard.instance.Config.Tasks.NoClubsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task12_full"),
                    CardBoard.instance.Config.Tasks.NoClubsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.NoClubsInaRow : CardBoard.instance.Stats.NoClubsInaRow,
                    CardBoard.instance.Config.Tasks.NoClubsInaRow);
                break;
            case TaskType.NoHearts:
                Text = string.Format(LocalizationManager.GetTermTranslation("task13"),
                    CardBoard.instance.Config.Tasks.NoHeartsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.NoHeartsInaRow : CardBoard.instance.Stats.NoHeartsInaRow,
                    CardBoard.instance.Config.Tasks.NoHeartsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task13_full"),
                    CardBoard.instance.Config.Tasks.NoHeartsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.NoHeartsInaRow : CardBoard.instance.Stats.NoHeartsInaRow,
                    CardBoard.instance.Config.Tasks.NoHeartsInaRow);
                break;
            case TaskType.NoSpades:
                Text = string.Format(LocalizationManager.GetTermTranslation("task14"),
                    CardBoard.instance.Config.Tasks.NoSpadesInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.NoSpadesInaRow : CardBoard.instance.Stats.NoSpadesInaRow,
                    CardBoard.instance.Config.Tasks.NoSpadesInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task14_full"),
                    CardBoard.instance.Config.Tasks.NoSpadesInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.NoSpadesInaRow : CardBoard.instance.Stats.NoSpadesInaRow,
                    CardBoard.instance.Config.Tasks.NoSpadesInaRow);
                break;
            case TaskType.NoDiamonds:
                Text = string.Format(LocalizationManager.GetTermTranslation("task15"),
                    CardBoard.instance.Config.Tasks.NoDiamondsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.NoDiamondsInaRow : CardBoard.instance.Stats.NoDiamondsInaRow,
                    CardBoard.instance.Config.Tasks.NoDiamondsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task15_full"),
                    CardBoard.instance.Config.Tasks.NoDiamondsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.NoDiamondsInaRow : CardBoard.instance.Stats.NoDiamondsInaRow,
                    CardBoard.instance.Config.Tasks.NoDiamondsInaRow);
                break;
            case TaskType.NoFacedCards:
                Text = string.Format(LocalizationManager.GetTermTranslation("task16"),
                    CardBoard.instance.Config.Tasks.NoFacedCardsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.NoFacedCardsInaRow : CardBoard.instance.Stats.NoFacedCardsInaRow,
                    CardBoard.instance.Config.Tasks.NoFacedCardsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task16_full"),
                    CardBoard.instance.Config.Tasks.NoFacedCardsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.NoFacedCardsInaRow : CardBoard.instance.Stats.NoFacedCardsInaRow,
                    CardBoard.instance.Config.Tasks.NoFacedCardsInaRow);
                break;
            case TaskType.FacedCards:
                Text = string.Format(LocalizationManager.GetTermTranslation("task17"),
                    CardBoard.instance.Config.Tasks.FacedCardsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.FacedCardsInaRow : CardBoard.instance.Stats.FacedCardsInaRow,
                    CardBoard.instance.Config.Tasks.FacedCardsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task17_full"),
                    CardBoard.instance.Config.Tasks.FacedCardsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.FacedCardsInaRow : CardBoard.instance.Stats.FacedCardsInaRow,
                    CardBoard.instance.Config.Tasks.FacedCardsInaRow);
                break;
            case TaskType.MinPoints:
                // Score passes only the target and the live score, and it shows the live score
                // even after completion.
                Text = string.Format(LocalizationManager.GetTermTranslation("task18"),
                    CardBoard.instance.Config.Tasks.MinScore,
                    CardBoard.instance.Stats.Score);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task18_full"),
                    CardBoard.instance.Config.Tasks.MinScore,
                    CardBoard.instance.Stats.Score);
                break;
            case TaskType.AlternatingColors:
                Text = string.Format(LocalizationManager.GetTermTranslation("task19"),
                    CardBoard.instance.Config.Tasks.AlterningColorsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.AlterningColorsInaRow : CardBoard.instance.Stats.AlterningColorsInaRow,
                    CardBoard.instance.Config.Tasks.AlterningColorsInaRow);
                TextFull = string.Format(LocalizationManager.GetTermTranslation("task19_full"),
                    CardBoard.instance.Config.Tasks.AlterningColorsInaRow,
                    (_completed == true) ? CardBoard.instance.Config.Tasks.AlterningColorsInaRow : CardBoard.instance.Stats.AlterningColorsInaRow,
                    CardBoard.instance.Config.Tasks.AlterningColorsInaRow);
                break;
        }
        
        // This row shows TextFull, and the underline tags work only when rich text is enabled on
        // the label.
        label.text = (_completed == true) ? "<u>" + TextFull + "</u>" : TextFull;
    }
    /// <summary>
    /// Configure runs before CheckTask, so a task that completes in this step gets its underline
    /// and target-valued progress on the next step.
    /// </summary>
    public void FixedUpdate()
    {
        Configure();
        CheckTask();
    }
    /// <summary>
    /// Each streak or score case completes when the live stat reaches or passes its configured
    /// target (&gt;=). For example, a target of 4 and a stat of 4 completes. Only true is ever
    /// assigned, so a completed task stays completed even if the stat later drops. It is called
    /// here from FixedUpdate and from BoardTasks.CheckTasks.
    /// </summary>
    public void CheckTask()
    {
        switch (TaskType)
        {
            case TaskType.ClearAllCards:
                // Completes on the board's LevelCompleted flag rather than on a count.
                if (CardBoard.instance.Stats.LevelCompleted == true)
                {
                    Completed = true;
                }        
                break;
            case TaskType.CardsInaRow:
                if (CardBoard.instance.Stats.CardsInARow >= CardBoard.instance.Config.Tasks.CardsInARow)
                {
                    Completed = true;
                }             
                break;
            case TaskType.CardsInaRowAscending:
                if (CardBoard.instance.Stats.CardsInARowAscending >= CardBoard.instance.Config.Tasks.CardsInARowAscending)
                {
                    Completed = true;
                }
                break;
            case TaskType.CardsInaRowDescending:
                if (CardBoard.instance.Stats.CardsInARowDescending >= CardBoard.instance.Config.Tasks.CardsInARowDescending)
                {
                    Completed = true;
                }
                break;
            case TaskType.ClubsInaRow:
                if (CardBoard.instance.Stats.ClubsInaRow >= CardBoard.instance.Config.Tasks.ClubsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.HeartsInaRow:
                if (CardBoard.instance.Stats.HeartsInaRow >= CardBoard.instance.Config.Tasks.HeartsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.SpadesInaRow:
                if (CardBoard.instance.Stats.SpadesInaRow >= CardBoard.instance.Config.Tasks.SpadesInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.DiamondsInaRow:
                if (CardBoard.instance.Stats.DiamondsInaRow >= CardBoard.instance.Config.Tasks.DiamondsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.BlackCardsInaRow:
                if (CardBoard.instance.Stats.BlackCardsInaRow >= CardBoard.instance.Config.Tasks.BlackCardsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.RedCardsInaRow:
                if (CardBoard.instance.Stats.RedCardsInaRow >= CardBoard.instance.Config.Tasks.RedCardsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.NoClubs:
                if (CardBoard.instance.Stats.NoClubsInaRow >= CardBoard.instance.Config.Tasks.NoClubsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.NoHearts:
                if (CardBoard.instance.Stats.NoHeartsInaRow >= CardBoard.instance.Config.Tasks.NoHeartsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.NoSpades:
                if (CardBoard.instance.Stats.NoSpadesInaRow >= CardBoard.instance.Config.Tasks.NoSpadesInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.NoDiamonds:
                if (CardBoard.instance.Stats.NoDiamondsInaRow >= CardBoard.instance.Config.Tasks.NoDiamondsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.NoFacedCards:
                if (CardBoard.instance.Stats.NoFacedCardsInaRow >= CardBoard.instance.Config.Tasks.NoFacedCardsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.FacedCards:
                if (CardBoard.instance.Stats.FacedCardsInaRow >= CardBoard.instance.Config.Tasks.FacedCardsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.MinPoints:
                if (CardBoard.instance.Stats.Score >= CardBoard.instance.Config.Tasks.MinScore)
                {
                    Completed = true;
                }
                break;
            case TaskType.AlternatingColors:
                if (CardBoard.instance.Stats.AlterningColorsInaRow >= CardBoard.instance.Config.Tasks.AlterningColorsInaRow)
                {
                    Completed = true;
                }
                break;
            case TaskType.NoMistakes:
                if (CardBoard.instance.Stats.Mistakes > 0)
                {
                    CardBoard.instance.Stats.Mistakes = int.MinValue; // the form shows once, and the count never gets back to 0
                    Level.instance.dialogMistake.Show();
                } 
                // Completion comes only from the board's NoMistakes flag, and the mistake count
                // above plays no part in it.
                if (CardBoard.instance.Stats.NoMistakes)
                {
                    Completed = true;
                }
                
                break;
        }
    }
}
