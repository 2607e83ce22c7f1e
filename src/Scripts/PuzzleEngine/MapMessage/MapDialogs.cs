/*
 * Runs the map screen's story flow. After a short countdown, each fixed step compares the saved
 * active level with the saved list of seen tags and starts at most one event: a character dialog
 * sequence through MapDialog, or an ingredient flying into the book through ItemFoundToBook. When
 * no event applies to the level, it runs the one-time book tutorial or marks the map as having no
 * dialogs. All progress lives in Main.main.player.SaveData, and its seen-tag list is the shared
 * state that keeps events from repeating. ItemFoundToChar is a coroutine that hides the dialog's
 * OK button and label while it spawns an item at a given position, then brings them back.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;
using DarkTonic.MasterAudio;
using I2.Loc;

/// <summary>
/// Holds the data-driven level script for the map. Other code reaches it through the static
/// instance rather than through a scene lookup.
/// </summary>
public class MapDialogs : MonoBehaviour {

    /// <summary>
    /// Dialog panel that plays the sequences started in FixedUpdate. ItemFoundToChar also works
    /// directly on its OK button and label.
    /// </summary>
    public MapDialog MapDialog;

    /// <summary>
    /// Set in Awake, so any component's Start can already use it. If more than one MapDialogs
    /// exists, the last one to wake overwrites it.
    /// </summary>
    public static MapDialogs instance;

    /// <summary>
    /// Seconds left before the first event check, counted down by the fixed time step. It is never
    /// reset, so once it reaches zero the checks run on every fixed step. With the default 0.5 and
    /// a fixed step of 0.02, the first check happens on the 25th step.
    /// </summary>
    public float DialogWaitTickCount=0.5f;

    /// <summary>
    /// Tutorial form shown once, on the first step with no pending event. Its OnHelpClosed callback
    /// undoes the arrow and book changes made when it opened.
    /// </summary>
    public formMapHelp formMapHelp;

    /// <summary>
    /// Pointer placed above Book during the tutorial. It stays inactive at other times.
    /// </summary>
    public GameObject ArrowHelp;

    /// <summary>
    /// Book object on the map. The tutorial pulls it 550 units toward the camera on z and pushes it
    /// back when the help closes, so both moves must stay in pairs.
    /// </summary>
    public GameObject Book;

    /// <summary>
    /// Assigns the singleton early so that other components' Start methods can find this one.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

	// Use this for initialization
	void Start () {

        // Skipping a zero height avoids dividing by zero when the aspect ratio is computed below.
        if (Main.main.RunningResolution.y > 0)
        {
            Debug.Log("Resolution Proportion : "+ (Main.main.RunningResolution.x / Main.main.RunningResolution.y));

            // Narrow screens shrink the dialog to 90 percent: a width-to-height ratio of 1.33
            // passes this test, while 1.78 keeps full size.
            if ((Main.main.RunningResolution.x / Main.main.RunningResolution.y) <= 1.35)
                MapDialog.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }

        // Until the book tutorial has been seen, the book eye's parent is collapsed to zero scale.
        // The tutorial in FixedUpdate later grows it back to full size.
        if (!Main.main.player.SaveData.PlayerHelp.Book)
        {
            Map.instance.BookEye.transform.parent.localScale = Vector3.zero;
        }

         
	}
	
    /// <summary>
    /// Runs in fixed steps, so the countdown and the event checks follow physics time rather than
    /// the frame rate. The checks wait while Utils.ModalDialogs holds any entry, which keeps events
    /// from stacking on an open modal.
    /// </summary>
    void FixedUpdate()
    {
        // The value keeps going negative after zero, so the check below stays true on every later
        // step.
        DialogWaitTickCount -= Time.fixedDeltaTime;

        if (DialogWaitTickCount <= 0 && Utils.ModalDialogs.Count==0)
        {
            // Set only when no story event was started on this step: the final else, the level 11
            // case after its dialog, and the ending case. Any branch that leaves it false returns
            // before the tutorial logic.
            bool ContinueToHelp = false;

            // A single else-if chain picks the first match, so at most one event starts per step.
            // The dialog1 branch has no level condition and therefore wins on any level until its
            // tag is recorded. Each later branch tests a different ActiveLevel, except levels 11
            // and 101, which each have a pair of branches with opposite seen-tag tests. The first
            // argument of Show is the tag that gates that branch, and the MapDialogInfo keys are
            // separate entries. This method records no dialog tags itself, only the ingredient
            // tags.
            if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog1"))
                MapDialog.Show("dialog1", new MapDialogInfo(1, "dialog1", 1), new MapDialogInfo(1, "dialog2", 2), new MapDialogInfo(1, "dialog3", 1));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog2") && Main.main.player.SaveData.ActiveLevel == 2)
                MapDialog.Show("dialog2", new MapDialogInfo(1, "dialog4", 3), new MapDialogInfo(1, "dialog5", 2), new MapDialogInfo(1, "dialog6", 3), new MapDialogInfo(1, "dialog7", 2), new MapDialogInfo(1, "dialog8", 3), new MapDialogInfo(1, "dialog9", 2, string.Empty, string.Empty, "object_01"));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog4") && Main.main.player.SaveData.ActiveLevel == 4)
                MapDialog.Show("dialog4", new MapDialogInfo(1, "dialog10", 3, "object_01", string.Empty, string.Empty), new MapDialogInfo(1, "dialog11", 2, string.Empty, string.Empty, "object_02"));
            else if (Main.main.player.SaveData.ActiveLevel == 5 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_02_level5"))
            {
                // The tag is recorded before the item is spawned. The next fixed step runs
                // straight away, because the countdown is already below zero, and it must fall
                // past this branch instead of spawning the same ingredient again. Every ingredient
                // branch below follows this order, and each tag combines the ingredient and the
                // level, so the same ingredient can be awarded on several levels.
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_02_level5");
                // A null callback is passed here. The book update, the sound and the re-enabling
                // of animations come from the action that ItemFoundToBook builds itself.
                ItemFoundToBook("ingred_02", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog7") && Main.main.player.SaveData.ActiveLevel == 7)
                MapDialog.Show("dialog7", new MapDialogInfo(1, "dialog12", 3, "object_02", string.Empty, string.Empty), new MapDialogInfo(1, "dialog13", 2, string.Empty, string.Empty, "object_03"));
            else if (Main.main.player.SaveData.ActiveLevel == 8 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_01_level8"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_01_level8");
                ItemFoundToBook("ingred_01", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 10 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_04_level10"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_04_level10");
                ItemFoundToBook("ingred_04", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog11") && Main.main.player.SaveData.ActiveLevel == 11)
                MapDialog.Show("dialog11", new MapDialogInfo(1, "dialog14", 3, "object_03","ingred_12"));
            else if (Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog11") && Main.main.player.SaveData.ActiveLevel == 11)
            {
                // On level 11, once its dialog has been seen, a demo build shows the demo form.
                // The help step below still runs in the same fixed step because ContinueToHelp is
                // set.
                if (Main.main.MainConfig.Demo)
                    Utils.ShowDialog(Map.instance.formDemo, 0, 1, true);
                // Both demo and full builds fall through to the tutorial or NoDialogs logic here.
                ContinueToHelp = true;
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog12") && Main.main.player.SaveData.ActiveLevel == 12)
                MapDialog.Show("dialog12", new MapDialogInfo(2, "dialog15", 41), new MapDialogInfo(2, "dialog16", 2), new MapDialogInfo(2, "dialog17", 41), new MapDialogInfo(2, "dialog18", 2, string.Empty, string.Empty, "object_04"));
            else if (Main.main.player.SaveData.ActiveLevel == 13 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_06_level13"))
            {
                // The ingredient tag is recorded before the spawn, so the level 13 award happens
                // only once.
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_06_level13");
                ItemFoundToBook("ingred_06", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 14 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_08_level14"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_08_level14");
                ItemFoundToBook("ingred_08", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog15") && Main.main.player.SaveData.ActiveLevel == 15)
                MapDialog.Show("dialog15", new MapDialogInfo(2, "dialog19", 41, "object_04", string.Empty, string.Empty, 42), new MapDialogInfo(2, "dialog20", 2, string.Empty, string.Empty, "object_05", 2));
            else if (Main.main.player.SaveData.ActiveLevel == 16 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_07_level16"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_07_level16");
                ItemFoundToBook("ingred_07", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 17 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_03_level17"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_03_level17");
                ItemFoundToBook("ingred_03", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog18") && Main.main.player.SaveData.ActiveLevel == 18)
                MapDialog.Show("dialog18", new MapDialogInfo(2, "dialog21", 42, "object_05", string.Empty, string.Empty, 43), new MapDialogInfo(2, "dialog22", 2, string.Empty, string.Empty, "object_06"));
            else if (Main.main.player.SaveData.ActiveLevel == 19 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_05_level19"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_05_level19");
                ItemFoundToBook("ingred_05", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog21") && Main.main.player.SaveData.ActiveLevel == 21)
                MapDialog.Show("dialog21", new MapDialogInfo(2, "dialog23", 43, "object_06","ingred_13",string.Empty,44), new MapDialogInfo(2, "dialog24", 2));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog22") && Main.main.player.SaveData.ActiveLevel == 22)
                MapDialog.Show("dialog22", new MapDialogInfo(3, "dialog25", 51), new MapDialogInfo(3, "dialog26", 2), new MapDialogInfo(3, "dialog27", 51), new MapDialogInfo(3, "dialog28", 2, string.Empty, string.Empty, "object_07"));
            else if (Main.main.player.SaveData.ActiveLevel == 23 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_02_level23"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_02_level23");
                ItemFoundToBook("ingred_02", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog24") && Main.main.player.SaveData.ActiveLevel == 24)
                MapDialog.Show("dialog24", new MapDialogInfo(3, "dialog29", 51, "object_07"), new MapDialogInfo(3, "dialog30", 2, string.Empty, string.Empty, "object_08"));
            else if (Main.main.player.SaveData.ActiveLevel == 25 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_08_level25"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_08_level25");
                ItemFoundToBook("ingred_08", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog27") && Main.main.player.SaveData.ActiveLevel == 27)
                MapDialog.Show("dialog27", new MapDialogInfo(3, "dialog31", 51, "object_08"), new MapDialogInfo(3, "dialog32", 2, string.Empty, string.Empty, "object_09"));
            else if (Main.main.player.SaveData.ActiveLevel == 28 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_03_level28"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_03_level28");
                ItemFoundToBook("ingred_03", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 29 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_05_level29"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_05_level29");
                ItemFoundToBook("ingred_05", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 30 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_01_level30"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_01_level30");
                ItemFoundToBook("ingred_01", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog31") && Main.main.player.SaveData.ActiveLevel == 31)
                MapDialog.Show("dialog31", new MapDialogInfo(3, "dialog33", 51, "object_09", "ingred_14", string.Empty, 52));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog32") && Main.main.player.SaveData.ActiveLevel == 32)
                MapDialog.Show("dialog32", new MapDialogInfo(4, "dialog34", 61), new MapDialogInfo(4, "dialog35", 2), new MapDialogInfo(4, "dialog36", 61), new MapDialogInfo(4, "dialog37", 2), new MapDialogInfo(4, "dialog38", 61, string.Empty, string.Empty, "object_10"));
            else if (Main.main.player.SaveData.ActiveLevel == 33 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_04_level33"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_04_level33");
                ItemFoundToBook("ingred_04", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog35") && Main.main.player.SaveData.ActiveLevel == 35)
                MapDialog.Show("dialog35", new MapDialogInfo(4, "dialog39", 61, "object_10", string.Empty, string.Empty, 62), new MapDialogInfo(4, "dialog40", 2, string.Empty, string.Empty, "object_11"));
            else if (Main.main.player.SaveData.ActiveLevel == 37 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_07_level37"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_07_level37");
                ItemFoundToBook("ingred_07", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog38") && Main.main.player.SaveData.ActiveLevel == 38)
                MapDialog.Show("dialog38", new MapDialogInfo(4, "dialog41", 62, "object_11", string.Empty, string.Empty, 63), new MapDialogInfo(4, "dialog42", 2, string.Empty, string.Empty, "object_12"));
            else if (Main.main.player.SaveData.ActiveLevel == 39 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_02_level39"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_02_level39");
                ItemFoundToBook("ingred_02", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 40 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_06_level40"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_06_level40");
                ItemFoundToBook("ingred_06", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog41") && Main.main.player.SaveData.ActiveLevel == 41)
                MapDialog.Show("dialog41", new MapDialogInfo(4, "dialog43", 63, "object_12","ingred_15",string.Empty,64));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog42") && Main.main.player.SaveData.ActiveLevel == 42)
                MapDialog.Show("dialog42", new MapDialogInfo(5, "dialog44", 71), new MapDialogInfo(5, "dialog45", 2), new MapDialogInfo(5, "dialog46", 71, string.Empty, string.Empty, "object_13"));
            else if (Main.main.player.SaveData.ActiveLevel == 43 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_05_level43"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_05_level43");
                ItemFoundToBook("ingred_05", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog44") && Main.main.player.SaveData.ActiveLevel == 44)
                MapDialog.Show("dialog44", new MapDialogInfo(5, "dialog47", 2), new MapDialogInfo(5, "dialog48", 71, "object_13", string.Empty, string.Empty, 72), new MapDialogInfo(5, "dialog49", 2, string.Empty, string.Empty, "object_14"));
            else if (Main.main.player.SaveData.ActiveLevel == 46 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_03_level46"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_03_level46");
                ItemFoundToBook("ingred_03", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 47 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_04_level47"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_04_level47");
                ItemFoundToBook("ingred_04", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog48") && Main.main.player.SaveData.ActiveLevel == 48)
                MapDialog.Show("dialog48", new MapDialogInfo(5, "dialog50", 72, "object_14"), new MapDialogInfo(5, "dialog51", 2, string.Empty, string.Empty, "object_15"));
            else if (Main.main.player.SaveData.ActiveLevel == 49 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_02_level49"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_02_level49");
                ItemFoundToBook("ingred_02", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 50 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_06_level50"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_06_level50");
                ItemFoundToBook("ingred_06", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog51") && Main.main.player.SaveData.ActiveLevel == 51)
                MapDialog.Show("dialog51", new MapDialogInfo(5, "dialog52", 72, "object_15", "ingred_20"));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog52") && Main.main.player.SaveData.ActiveLevel == 52)
                MapDialog.Show("dialog52", new MapDialogInfo(6, "dialog53", 81), new MapDialogInfo(6, "dialog54", 2), new MapDialogInfo(6, "dialog55", 81), new MapDialogInfo(6, "dialog56", 2, string.Empty, string.Empty, "object_16"));
            else if (Main.main.player.SaveData.ActiveLevel == 53 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_01_level53"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_01_level53");
                ItemFoundToBook("ingred_01", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog55") && Main.main.player.SaveData.ActiveLevel == 55)
                MapDialog.Show("dialog55", new MapDialogInfo(6, "dialog57", 81, "object_16", string.Empty, string.Empty, 82), new MapDialogInfo(6, "dialog58", 2, string.Empty, string.Empty, "object_17"));
            else if (Main.main.player.SaveData.ActiveLevel == 56 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_03_level56"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_03_level56");
                ItemFoundToBook("ingred_03", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 57 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_02_level57"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_02_level57");
                ItemFoundToBook("ingred_02", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog58") && Main.main.player.SaveData.ActiveLevel == 58)
                MapDialog.Show("dialog58", new MapDialogInfo(6, "dialog59", 82, "object_17", string.Empty, string.Empty, 83), new MapDialogInfo(6, "dialog60", 2, string.Empty, string.Empty, "object_18"));
            else if (Main.main.player.SaveData.ActiveLevel == 60 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_05_level60"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_05_level60");
                ItemFoundToBook("ingred_05", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog61") && Main.main.player.SaveData.ActiveLevel == 61)
                MapDialog.Show("dialog61", new MapDialogInfo(6, "dialog61", 83, "object_18", string.Empty, string.Empty, 84), new MapDialogInfo(6, "dialog62", 2, string.Empty, "ingred_16"));
            else if (Main.main.player.SaveData.ActiveLevel == 63 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_10_level63"))
            {
                // This level 63 branch sits before the level 62 dialog branch. No two branches
                // share a level, so their order does not change which one fires.
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_10_level63");
                ItemFoundToBook("ingred_10", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog62") && Main.main.player.SaveData.ActiveLevel == 62)
                MapDialog.Show("dialog62", new MapDialogInfo(7, "dialog63", 91), new MapDialogInfo(7, "dialog64", 2), new MapDialogInfo(7, "dialog65", 91), new MapDialogInfo(7, "dialog66", 2, string.Empty, string.Empty, "object_19"));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog64") && Main.main.player.SaveData.ActiveLevel == 64)
                MapDialog.Show("dialog64", new MapDialogInfo(7, "dialog67", 91, "object_19", string.Empty, string.Empty, 92), new MapDialogInfo(7, "dialog68", 2, string.Empty, string.Empty, "object_20"));
            else if (Main.main.player.SaveData.ActiveLevel == 66 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_03_level66"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_03_level66");
                ItemFoundToBook("ingred_03", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 67 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_02_level67"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_02_level67");
                ItemFoundToBook("ingred_02", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog68") && Main.main.player.SaveData.ActiveLevel == 68)
                MapDialog.Show("dialog68", new MapDialogInfo(7, "dialog69", 92, "object_20",string.Empty,string.Empty,93), new MapDialogInfo(7, "dialog70", 2, string.Empty, string.Empty, "object_21"));
            else if (Main.main.player.SaveData.ActiveLevel == 70 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_08_level70"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_08_level70");
                ItemFoundToBook("ingred_08", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog71") && Main.main.player.SaveData.ActiveLevel == 71)
                MapDialog.Show("dialog71", new MapDialogInfo(7, "dialog71", 93, "object_21",string.Empty, string.Empty, 94), new MapDialogInfo(7, "dialog72", 2, string.Empty, "ingred_17"));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog72") && Main.main.player.SaveData.ActiveLevel == 72)
                MapDialog.Show("dialog72", new MapDialogInfo(8, "dialog73", 101), new MapDialogInfo(8, "dialog74", 2), new MapDialogInfo(8, "dialog75", 101), new MapDialogInfo(8, "dialog76", 2, string.Empty, string.Empty, "object_22"));
            else if (Main.main.player.SaveData.ActiveLevel == 73 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_04_level73"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_04_level73");
                ItemFoundToBook("ingred_04", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog75") && Main.main.player.SaveData.ActiveLevel == 75)
                MapDialog.Show("dialog75", new MapDialogInfo(8, "dialog77", 101, "object_22", string.Empty, string.Empty, 102), new MapDialogInfo(8, "dialog78", 2, string.Empty, string.Empty, "object_23"));
            else if (Main.main.player.SaveData.ActiveLevel == 76 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_11_level76"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_11_level76");
                ItemFoundToBook("ingred_11", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog77") && Main.main.player.SaveData.ActiveLevel == 77)
                MapDialog.Show("dialog77", new MapDialogInfo(8, "dialog79", 102, "object_23", string.Empty, string.Empty, 103), new MapDialogInfo(8, "dialog80", 2, string.Empty, string.Empty, "object_24"));
            else if (Main.main.player.SaveData.ActiveLevel == 78 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_02_level78"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_02_level78");
                ItemFoundToBook("ingred_02", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 79 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_05_level79"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_05_level79");
                ItemFoundToBook("ingred_05", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog81") && Main.main.player.SaveData.ActiveLevel == 81)
                MapDialog.Show("dialog81", new MapDialogInfo(8, "dialog81", 103, "object_24", "ingred_18", string.Empty, 104));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog82") && Main.main.player.SaveData.ActiveLevel == 82)
                MapDialog.Show("dialog82", new MapDialogInfo(9, "dialog82", 111), new MapDialogInfo(9, "dialog83", 2), new MapDialogInfo(9, "dialog84", 111, string.Empty, string.Empty, "object_25"));
            else if (Main.main.player.SaveData.ActiveLevel == 83 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_03_level83"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_03_level83");
                ItemFoundToBook("ingred_03", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog84") && Main.main.player.SaveData.ActiveLevel == 84)
                MapDialog.Show("dialog84", new MapDialogInfo(9, "dialog85", 2), new MapDialogInfo(9, "dialog86", 111, "object_25", string.Empty, string.Empty, 112), new MapDialogInfo(9, "dialog87", 2, string.Empty, string.Empty, "object_26"));
            else if (Main.main.player.SaveData.ActiveLevel == 86 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_06_level86"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_06_level86");
                ItemFoundToBook("ingred_06", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog87") && Main.main.player.SaveData.ActiveLevel == 87)
                MapDialog.Show("dialog87", new MapDialogInfo(9, "dialog88", 112, "object_26",string.Empty,string.Empty,113), new MapDialogInfo(9, "dialog89", 2, string.Empty, string.Empty, "object_27"));
            else if (Main.main.player.SaveData.ActiveLevel == 89 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_09_level89"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_09_level89");
                ItemFoundToBook("ingred_09", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 90 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_04_level90"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_04_level90");
                ItemFoundToBook("ingred_04", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog91") && Main.main.player.SaveData.ActiveLevel == 91)
                MapDialog.Show("dialog91", new MapDialogInfo(9, "dialog90", 113, "object_27",string.Empty,string.Empty,114), new MapDialogInfo(9, "dialog91", 2, string.Empty, "ingred_19"));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog92") && Main.main.player.SaveData.ActiveLevel == 92)
                MapDialog.Show("dialog92", new MapDialogInfo(10, "dialog92", 121), new MapDialogInfo(10, "dialog93", 2), new MapDialogInfo(10, "dialog94", 131), new MapDialogInfo(10, "dialog95", 2), new MapDialogInfo(10, "dialog96", 121), new MapDialogInfo(10, "dialog97", 2, string.Empty, string.Empty, "object_28"));
            else if (Main.main.player.SaveData.ActiveLevel == 93 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_03_level93"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_03_level93");
                ItemFoundToBook("ingred_03", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog94") && Main.main.player.SaveData.ActiveLevel == 94)
                MapDialog.Show("dialog94", new MapDialogInfo(10, "dialog98", 121, "object_28", string.Empty, string.Empty, 122), new MapDialogInfo(10, "dialog99", 131), new MapDialogInfo(10, "dialog100", 2), new MapDialogInfo(10, "dialog101", 131), new MapDialogInfo(10, "dialog102", 2, string.Empty, string.Empty, "object_29"));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog96") && Main.main.player.SaveData.ActiveLevel == 96)
                MapDialog.Show("dialog96", new MapDialogInfo(10, "dialog103", 131, "object_29", string.Empty, string.Empty, 132), new MapDialogInfo(10, "dialog104", 2, string.Empty, string.Empty, "object_30"));
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog98") && Main.main.player.SaveData.ActiveLevel == 98)
                MapDialog.Show("dialog98", new MapDialogInfo(10, "dialog105", 132, "object_30", string.Empty, string.Empty, 133), new MapDialogInfo(10, "dialog106", 2, string.Empty, string.Empty, "object_31"));
            else if (Main.main.player.SaveData.ActiveLevel == 99 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_02_level99"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_02_level99");
                ItemFoundToBook("ingred_02", null);
            }
            else if (Main.main.player.SaveData.ActiveLevel == 100 && !Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("ingred_01_level100"))
            {
                Main.main.player.SaveData.PlayerDialog.Dialogs.Add("ingred_01_level100");
                ItemFoundToBook("ingred_01", null);
            }
            else if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog101") && Main.main.player.SaveData.ActiveLevel == 101)
                MapDialog.Show("dialog101", new MapDialogInfo(10, "dialog107", 133, "object_31", string.Empty, string.Empty, 134), new MapDialogInfo(10, "dialog108", 2), new MapDialogInfo(10, "dialog109", 134), new MapDialogInfo(10, string.Empty, 122,"book"), new MapDialogInfo(10, "dialog110", 2));
            else if (Main.main.player.SaveData.PlayerDialog.Dialogs.Contains("dialog101") && Main.main.player.SaveData.ActiveLevel == 101 && !Main.main.player.SaveData.Ending)
            {
                // The level is reset to 1 and Ending is set before the ending scene loads. The
                // !Ending test on this branch then fails on later steps, so the load is requested
                // only once.
                Main.main.player.SaveData.ActiveLevel = 1;
                Main.main.player.SaveData.Ending = true;
                // Loads the "ending" level with the screen-loading style.
                Loading.instance.LoadLevel("ending", LoadingStyle.ScreenLoading);
                // Setting this lets the tutorial or NoDialogs logic also run on the step that
                // starts the ending load.
                ContinueToHelp = true;
            }
            else
                ContinueToHelp = true;

            // A dialog or item event was started on this step, so the tutorial and the no-dialogs
            // flag wait for a later step when nothing is pending.
            if (!ContinueToHelp)
                return;
            
            // The first idle step shows the book tutorial and saves the flag, so it appears once
            // per save. Every later idle step instead sets Map.instance.NoDialogs to true, and it
            // does so again on each fixed step after the countdown.
            if (!Main.main.player.SaveData.PlayerHelp.Book)
            {
                // Uses the localized "tutorial_book" term as the help text.
                formMapHelp.Show(LocalizationManager.GetTermTranslation("tutorial_book", false), false);
                // Saved before the form closes, so the tutorial does not reopen on the next step
                // even if the player leaves without closing it.
                Main.main.player.SaveData.PlayerHelp.Book = true;
                ArrowHelp.gameObject.SetActive(true);
                // The arrow is placed 100 units above the book and at z -550, the same depth the
                // book is moved to two steps later, so both sit in front of the other map layers.
                ArrowHelp.transform.position = new Vector3(Book.transform.position.x, Book.transform.position.y + 100, -550);
                // A z rotation of 270 degrees turns the arrow to point at the book below it.
                ArrowHelp.transform.localEulerAngles = new Vector3(0, 0, 270);
                // Starting from zero scale lets the next tween pop the arrow in.
                ArrowHelp.transform.localScale = Vector3.zero;
                // Grows to 0.8 over half a second, overshooting slightly because of OutBack.
                ArrowHelp.transform.DOScale(new Vector3(0.8f, 0.8f, 0.8f),0.5f).SetEase(Ease.OutBack);
                // SetRelative makes the target a 50-unit offset from the current local position.
                // The endless Yoyo loop then bobs the arrow up and down until OnHelpClosed kills
                // its tweens.
                ArrowHelp.transform.DOLocalMove(new Vector3(0, 50, 0), 0.5f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetRelative();
                // Moves the book 550 units toward the camera. The close handler moves it back by
                // the same amount.
                Book.transform.Translate(0, 0, -550);
                // Reverses the zero scale applied in Start, growing the book eye back to full
                // size.
                Map.instance.BookEye.transform.parent.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
                MasterAudio.PlaySound("sfx_show");
                // The handler is assigned only on the tutorial path. It is the only code shown
                // here that stops the arrow's endless bob and returns the book to its depth.
                formMapHelp.OnHelpClosed = () =>
                {
                    // Killing every tween on the arrow's transform stops the endless bob before
                    // the shrink starts, so the two tweens do not fight over the same transform.
                    DOTween.Kill(ArrowHelp.transform);
                    // Deactivates the arrow only after it has shrunk to zero.
                    ArrowHelp.transform.DOScale(Vector3.zero, 0.3f).SetEase(Ease.InBack).OnComplete(()=>{ArrowHelp.gameObject.SetActive(false);});
                    // Restores the book's original z depth, matching the -550 move made when the
                    // help opened.
                    Book.transform.Translate(0, 0, 550);
                    // After a half-second scale tween to one, ScaleUpDown is enabled on the eye's
                    // parent, so that component's animation starts only after the tutorial.
                    Map.instance.BookEye.transform.parent.DOScale(Vector3.one, 0.5f).OnComplete(()=> { Map.instance.BookEye.transform.parent.GetComponent<ScaleUpDown>().enabled = true; });
                };
            }
            else
                Map.instance.NoDialogs = true;
        }
    }

    /// <summary>
    /// Returns true only the first time a tag is seen, and records it in the saved list as a side
    /// effect. Repeat calls with the same tag return false. For example, Check("x") returns true
    /// and then false.
    /// </summary>
    public bool Check(string Tag)
    {
        if (!Main.main.player.SaveData.PlayerDialog.Dialogs.Contains(Tag))
        {
            Main.main.player.SaveData.PlayerDialog.Dialogs.Add(Tag);
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Starts the animation of a found item flying from the book eye into the book. The callers in
    /// this file pass null for _OnComplete, so all of the follow-up comes from the action built
    /// here.
    /// </summary>
    public void ItemFoundToBook(string _ItemFound, Action _OnComplete)
    {
        // Stops the lapide animations while the item flies. The action passed to Spawn turns them
        // back on.
        Map.instance.CanShowLapideAnimations = false;
        // Collapses the play button to zero scale. This method does not grow it back.
        Map.instance.btPlay.transform.localScale = Vector3.zero;

        // The caller's _OnComplete and a locally built action are passed in the next two slots.
        // When Spawn runs the local action, it re-enables lapide animations, hands the item to the
        // map book and plays the "sfx-item" sound.
        Map.instance.MapSprite.Spawn(Map.instance.BookEye.transform.position, _ItemFound, _OnComplete, new Action(() => {
            Map.instance.CanShowLapideAnimations = true;
            Map.instance.MapBook.FoundItem(_ItemFound);    
            MasterAudio.PlaySound("sfx-item");
        }), null);
        // Passes 4.5 to Main.main.SetBlockedUITickCount while the item animation plays.
        Main.main.SetBlockedUITickCount(4.5f);
    }

    /// <summary>
    /// A coroutine that must be started through StartCoroutine. It waits _Delay seconds, spawns the
    /// item at Position, and then brings the dialog label and OK button back about 3.5 seconds
    /// after the spawn.
    /// </summary>
    public IEnumerator ItemFoundToChar(string _ItemFound, Vector3 Position,float _Delay,int _CharAfterReceiveItem=-1)
    {
        // The OK button is hidden first, so the player cannot move on during the delay or while
        // the item is shown.
        MapDialog.btOk.gameObject.SetActive(false);

        // Waits in scaled time, so a time scale of zero would hold the coroutine here.
        yield return new WaitForSeconds(_Delay);


        // The action in the first callback slot plays "sfx-item" when Spawn invokes it.
        Map.instance.MapSprite.Spawn(Position, _ItemFound, new Action(() => { MasterAudio.PlaySound("sfx-item"); }), null, null);

        DOTween.Kill(MapDialog.label.color,true);
        // Sets the label's alpha to zero and keeps its RGB values, so the fade below restores the
        // same color.
        MapDialog.label.color = new Color(MapDialog.label.color.r, MapDialog.label.color.g, MapDialog.label.color.b, 0);
        // The fade waits 3 seconds and then takes 0.5 seconds to reach full alpha.
        DOTween.ToAlpha(() => MapDialog.label.color, x => MapDialog.label.color = x, 1, 0.5f).SetDelay(3);

        // The button tween shares the same 3-second delay and half-second length as the label
        // fade. The button is activated only in OnComplete, so it becomes clickable together with
        // the fully visible label.
        MapDialog.btOk.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetDelay(3).OnComplete(() =>
        {
            MapDialog.btOk.gameObject.SetActive(true);
        });

        yield break;
    }
    
}
