// The host's "level" scene (a level being played) and the prefabs the level's code loads or spawns.
using System.Collections.Generic;
using PathologicalGames;
using Thinksquirrel.CShake;
using TMPro;
using UnityEngine;

/// <summary>
/// Builds the level scene in code and registers the prefabs it loads. BuildScene fills the fields
/// of Level, CardBoard and their helpers with the objects it creates, and CardPrefab serves both as
/// a registered prefab and as the spawn pool's card template.
/// </summary>
public static class LevelScene
{
    // A card's collider in world units: a card covers the cards its box overlaps that have a higher z. The layouts
    // put the next row 50 aside and 60 down (covering), the same row 100 apart, two rows 120 apart (not covering).
    // In depth a card reaches the next layer (rows and stacked deck cards are 1 apart in z).
    public const float CardWidth = 90f, CardHeight = 110f, CardDepth = 1.5f;

    // The eight boosters of the bar: type, sprite (also the term of its name), prices for 1, 2 and 5.
    static readonly object[][] Boosters =
    {
        new object[] { BoosterType.Shuffle, "shuffle", 150, 280, 650 },
        new object[] { BoosterType.ExtraCards, "extracards", 200, 380, 900 },
        new object[] { BoosterType.ExtraSlot, "extraslot", 300, 550, 1300 },
        new object[] { BoosterType.Joker, "joker", 250, 450, 1100 },
        new object[] { BoosterType.Undo, "undo", 100, 180, 400 },
        new object[] { BoosterType.CrystalBall, "crystalball", 150, 280, 650 },
        new object[] { BoosterType.Sword, "sword", 200, 380, 900 },
        new object[] { BoosterType.Cannon, "cannon", 300, 550, 1300 },
    };

    /// <summary>
    /// Hands EngineHost the builder methods themselves, keyed by load path, so nothing is built
    /// here; the scene and each prefab come into being only when their builder is called.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("level", BuildScene);
        EngineHost.RegisterPrefab("prefabs/CardBoard/Card", CardPrefab);
        EngineHost.RegisterPrefab("Prefabs/Task", TaskPrefab);
        EngineHost.RegisterPrefab("Prefabs/Effects/Explode", ExplodePrefab);
        EngineHost.RegisterPrefab("Prefabs/Effects/Rocket", RocketPrefab);
        for (int i = 1; i <= 9; i++)
        {
            // The name is declared inside the loop, so each lambda captures its own copy rather
            // than the loop's last value: for i = 3 the path "Prefabs/Backgrounds/bk3" builds an
            // object named "bk3" holding a tk2dSprite.
            string name = "bk" + i;
            EngineHost.RegisterPrefab("Prefabs/Backgrounds/" + name, () => Build.Obj<tk2dSprite>(name).gameObject);
        }
    }

    static void BuildScene()
    {
        Scenes.Common();

        GameObject levelGo = Build.Obj("Level");
        // This Level component is passed on to BuildBoosters and BuildDialogs, which hang the
        // booster bar and the forms on it.
        Level level = levelGo.AddComponent<Level>();

        // The table: Mesa at the origin (cards fly to their saved local positions as world positions),
        // the deck at the bottom left, the open piles beside it, then the wild cards.
        GameObject boardGo = Build.Obj("CardBoard");
        CardBoard board = boardGo.AddComponent<CardBoard>();
        boardGo.AddComponent<CameraShake>();
        board.GameLevel = level;
        board.BackgroundGameObject = Build.Obj("Background", boardGo, 0, 0, 500);
        board.MesaGameObject = Build.Obj("Mesa", boardGo);
        // The piles sit in one row at y -270: the deck at x -500, the open piles at -370 and -250,
        // and the wild cards at -130.
        board.DeckGameObject = Build.Obj("Deck", boardGo, -500, -270);
        board.DeckViradoGameObject = Build.Obj("DeckVirado", boardGo, -370, -270);
        board.DeckVirado2GameObject = Build.Obj("DeckVirado2", boardGo, -250, -270);
        // The locked sprite takes the same x and y as DeckVirado2 at a lower z. Only its
        // GameObject is stored, so the next line fetches the tk2dSprite again to set its sprite.
        board.Deck2LockedSprite = Build.Obj<tk2dSprite>("Deck2LockedSprite", boardGo, -250, -270, -50).gameObject;
        board.Deck2LockedSprite.GetComponent<tk2dSprite>().SetSprite("deck_locked");
        board.DeckPowerUpsGameObject = Build.Obj("DeckPowerUps", boardGo, -130, -270);
        // The cannon is set up while active, with its mouth Boca 60 units above it, and is
        // switched off only at the end, so the scene starts without it.
        GameObject cannon = Build.Obj("Cannon", boardGo, 0, -300, -600);
        cannon.AddComponent<tk2dSprite>().SetSprite("cannon");
        board.Cannon = cannon.AddComponent<Cannon>();
        board.Cannon.Boca = Build.Obj("Boca", cannon, 0, 60);
        cannon.SetActive(false);

        // The HUD.
        level.hud_up = Build.Obj("hud_up", levelGo, 0, 360, -100);
        // The five anchors lie on the edges of a 1280 by 720 area centred on the origin (the top
        // centre, the two top corners, the lower left corner and the bottom centre), all at z
        // -100.
        level.hud_upleft = Build.Obj("hud_upleft", levelGo, -640, 360, -100);
        level.hud_upright = Build.Obj("hud_upright", levelGo, 640, 360, -100);
        level.hud_lowerleft = Build.Obj("hud_lowerleft", levelGo, -640, -360, -100);
        level.hud_lower = Build.Obj("hud_lower", levelGo, 0, -360, -100);

        // The combo sits 60 below the top anchor, its label 20 above the combo and its stars 30
        // below it at x -60, 0 and 60, so the middle star lands at world y 360 - 60 - 30 = 270.
        ScoreCombo combo = Build.Obj<ScoreCombo>("ScoreCombo", level.hud_up, 0, -60);
        combo.ScoreLabel = Build.Obj<TextMeshPro>("ScoreLabel", combo.gameObject, 0, 20);
        combo.Star1 = Star("Star1", combo.gameObject, -60);
        combo.Star2 = Star("Star2", combo.gameObject, 0);
        combo.Star3 = Star("Star3", combo.gameObject, 60);
        // The score label is shared: Level reaches through ScoreGameObject the same object that
        // ScoreCombo holds as ScoreLabel.
        level.ScoreGameObject = combo.ScoreLabel.gameObject;
        level.labelLevel = Build.Obj<TextMeshPro>("labelLevel", level.hud_up, -250, -30);
        level.labelRound = Build.Obj<TextMeshPro>("labelRound", level.hud_up, 250, -30);

        level.CoinGameObject = Build.Obj<tk2dSprite>("Coin", level.hud_upright, -250, -40).gameObject;
        level.labelGold = Build.Obj<TextMeshPro>("labelGold", level.hud_upright, -190, -40);
        // The name-based Button overload places the new object at its parent's origin, so each HUD
        // button is moved afterwards through the returned item's transform.
        Build.Button("btMoreGold", level.hud_upright, levelGo, "MoreGold").transform.localPosition = new Vector3(-130, -40, 0);
        Build.Button("btMenu", level.hud_upright, levelGo, "Menu").transform.localPosition = new Vector3(-60, -40, 0);
        // btEditor is kept on Level as a GameObject, unlike the two buttons above, which are not
        // stored.
        level.btEditor = Build.Button("btEditor", level.hud_upright, levelGo, "Editor").gameObject;
        level.btEditor.transform.localPosition = new Vector3(-60, -100, 0);

        GameObject deckCounter = Build.Obj("DeckCounter", level.hud_lowerleft, 140, 15);
        level.TotalCardsDeck = Build.Obj<TextMeshPro>("TotalCardsDeck", deckCounter);
        // btEndTurn stands 90 above the lower left anchor at local z -50, above the deck counter
        // at y 15.
        level.btEndTurn = Build.Button("btEndTurn", level.hud_lowerleft, levelGo, "EndTurn").gameObject;
        level.btEndTurn.transform.localPosition = new Vector3(140, 90, -50);

        level.labelRoundStart = Build.Obj<TextMeshPro>("labelRoundStart", levelGo, 0, 0, -500);
        // MapSprite is built at z -700 and then deactivated, so the scene starts without it.
        level.MapSprite = Build.Obj<MapSprite>("MapSprite", levelGo, 0, 0, -700);
        level.MapSprite.gameObject.SetActive(false);

        // The task board: opens and closes on a click; the tasks go under its Panel.
        GameObject tasksGo = Build.Obj("BoardTasks", level.hud_upleft, 123, -57, 100);
        BoardTasks tasks = tasksGo.AddComponent<BoardTasks>();
        // The board gets the sizes 150 and 320 and a 242 by 140 box of depth 1 for its clicks; its
        // button, given no target object, names OpenClose.
        tasks.MinSize = 150;
        tasks.MaxSize = 320;
        tasks.Collider = Build.Box(tasksGo, 242, 140);
        Build.Button(tasksGo, null, "OpenClose");
        tasks.Glow = Build.Obj("Glow", tasksGo);
        tasks.Glow.SetActive(false);

        LevelHelp help = Build.Obj<LevelHelp>("LevelHelp", levelGo);
        // Both help arrows sit at the helper's origin at z -550 and start inactive.
        help.ArrowHelp = Build.Obj<tk2dSprite>("ArrowHelp", help.gameObject, 0, 0, -550);
        help.ArrowHelp2 = Build.Obj<tk2dSprite>("ArrowHelp2", help.gameObject, 0, 0, -550);
        help.ArrowHelp.gameObject.SetActive(false);
        help.ArrowHelp2.gameObject.SetActive(false);

        // The three helpers run after the HUD anchors and levelGo exist, because BuildBoosters
        // hangs its bar under hud_lower and BuildDialogs sends the menu's buttons to levelGo.
        BuildBoosters(level);
        BuildDialogs(level, levelGo);
        BuildPool();
    }

    // A HUD star: its sprite shows the off star until reached; its first child is the big star that flies in.
    static tk2dSprite Star(string name, GameObject parent, float x)
    {
        // Every star is placed 30 below its parent at the given x; the returned sprite is the
        // small star, and its big child is reached only through the hierarchy.
        tk2dSprite star = Build.Obj<tk2dSprite>(name, parent, x, -30);
        star.SetSprite("skull_star.disable");
        tk2dSprite big = Build.Obj<tk2dSprite>("BigStar", star.gameObject);
        big.SetSprite("skull_star.big");
        big.gameObject.SetActive(false);
        return star;
    }

    // The booster bar (three shown, the others wait behind), its info panel and the "use" panel.
    static void BuildBoosters(Level level)
    {
        // Under hud_lower at (0, -360, -100), the bar's local (250, 90) puts it at world (250,
        // -270, -100).
        GameObject boostersGo = Build.Obj("LevelBoosters", level.hud_lower, 250, 90);
        LevelBoosters boosters = boostersGo.AddComponent<LevelBoosters>();
        boosters.BoostersDialog = Build.Obj("BoostersDialog", boostersGo);
        // The arrows sit at x -80 and 340, on either side of the booster slot at x 120, and send
        // Left and Right to the LevelBoosters object.
        Build.Button("btLeft", boosters.BoostersDialog, boostersGo, "Left").transform.localPosition = new Vector3(-80, -12, 0);
        Build.Button("btRight", boosters.BoostersDialog, boostersGo, "Right").transform.localPosition = new Vector3(340, -12, 0);

        boosters.Boosters = new List<LevelBooster>();
        // Each row of Boosters becomes one LevelBooster, all at the same local spot (120, -160,
        // 100), and they are added to the list in table order, so the list's first entry is
        // Shuffle.
        foreach (object[] b in Boosters)
        {
            string sprite = (string)b[1];
            GameObject go = Build.Obj(sprite, boosters.BoostersDialog, 120, -160, 100);
            LevelBooster booster = go.AddComponent<LevelBooster>();
            booster.Booster = (BoosterType)b[0];
            booster.sprite = sprite;
            // For the Joker row this gives the sprite "joker", the info "joker_info", the use info
            // "joker_useinfo", and the prices 250, 450 and 1100.
            booster.info = sprite + "_info";
            booster.useinfo = sprite + "_useinfo";
            // The prices are unboxed as exactly int, and the type as exactly BoosterType; a table
            // entry written as 150L or 150f would throw InvalidCastException here.
            booster.Price = (int)b[2];
            booster.Price2X = (int)b[3];
            booster.Price5X = (int)b[4];
            Build.Obj<tk2dSprite>("ItemSprite", go).SetSprite(sprite);
            booster.labelQtde = Build.Obj<TextMeshPro>("labelQtde", Build.Obj("Qtde", go, 30, -40));
            booster.labelPlus = Build.Obj<tk2dSprite>("labelPlus", Build.Obj("Plus", go, -30, -40)).gameObject;
            // Each booster has two buttons: the plus sign sends ShowInfo to the booster's object,
            // while the booster itself, given no target, names ClickBooster.
            Build.Button(booster.labelPlus, go, "ShowInfo");
            Build.Button(go, null, "ClickBooster");
            boosters.Boosters.Add(booster);
        }

        // Translated out of sight on Start: the info comes up from below, the use panel down from above.
        boosters.BoosterInfo = Build.Obj("BoosterInfo", boostersGo, 0, 0, -10);
        // The info panel's sprite sits to the left of its name and text, and its close button at
        // (250, 40) sends Close to the bar.
        boosters.BoosterSprite = Build.Obj<tk2dSprite>("BoosterSprite", boosters.BoosterInfo, -100, 0);
        boosters.BoosterNameText = Build.Obj<TextMeshPro>("BoosterNameText", boosters.BoosterInfo, 50, 40);
        boosters.BoosterInfoText = Build.Obj<TextMeshPro>("BoosterInfoText", boosters.BoosterInfo, 50, 0);
        Build.Button("btClose", boosters.BoosterInfo, boostersGo, "Close").transform.localPosition = new Vector3(250, 40, 0);
        // The use panel starts at local y 550, far above the bar, and its 400 by 100 box makes the
        // whole panel one button that sends UseBooster.
        boosters.BoosterUseInfo = Build.Obj("BoosterUseInfo", boostersGo, -250, 550, -10);
        Build.Box(boosters.BoosterUseInfo, 400, 100);
        boosters.BoosterUseInfoText = Build.Obj<TextMeshPro>("BoosterUseInfoText", boosters.BoosterUseInfo);
        Build.Button(boosters.BoosterUseInfo, boostersGo, "UseBooster");
    }

    // The level's forms: shown and closed through Utils (they start hidden, in front of the table).
    static void BuildDialogs(Level level, GameObject levelGo)
    {
        // Every form comes from Dialog, so all of them start inactive at z -600 and carry
        // UISaveOriginalPosition.
        GameObject menu = Dialog("formMenu");
        Build.Button("btOptions", menu, levelGo, "Options");
        Build.Button("btMap", menu, levelGo, "Map");
        // btHideHud sends HideHud on click and CloseMenu on release; the name-based overload
        // leaves the release name empty, so it is set on the returned item.
        Build.Button("btHideHud", menu, levelGo, "HideHud").SendMessageOnReleaseMethodName = "CloseMenu";
        Build.Button("btClose", menu, levelGo, "CloseMenu");
        level.formMenu = menu;

        GameObject buy = Dialog("formBuyBooster");
        level.BuyBooster = buy.AddComponent<BuyBooster>();
        // Each buy button returns its price label, which BuyBooster keeps as BoosterPrice1, 2 and
        // 5; Use and Close go to the form itself.
        level.BuyBooster.BoosterPrice1 = BuyButton("btBuy1", buy, "Buy1");
        level.BuyBooster.BoosterPrice2 = BuyButton("btBuy2", buy, "Buy2");
        level.BuyBooster.BoosterPrice5 = BuyButton("btBuy5", buy, "Buy5");
        Build.Button("btUse", buy, buy, "Use");
        Build.Button("btClose", buy, buy, "Close");

        GameObject helpGo = Dialog("formHelp");
        level.dialogHelp = helpGo.AddComponent<formHelp>();
        // The black box, 2000 by 2000 at z 10, reaches well past the 1280 by 720 area, so a click
        // almost anywhere on it sends Close to the help form.
        GameObject black = Build.Obj("Black", helpGo, 0, 0, 10); // the first child: LevelHelp moves its box
        Build.Box(black, 2000, 2000);
        Build.Button(black, helpGo, "Close");

        GameObject newBooster = Dialog("formNewBooster");
        level.dialogNewBooster = newBooster.AddComponent<formNewBooster>();
        Build.Button("btClose", newBooster, newBooster, "Close");

        // The try-booster form gets no buttons here.
        level.dialogTryBooster = Dialog("formTryBooster").AddComponent<formTryBooster>();

        GameObject mistake = Dialog("formMistake");
        level.dialogMistake = mistake.AddComponent<formMistake>();
        Build.Button("btRetry", mistake, mistake, "Retry");
        Build.Button("btClose", mistake, mistake, "Close");

        GameObject failed = Dialog("formLevelFailed");
        level.dialogLevelFailed = failed.AddComponent<formLevelFailed>();
        Build.Button("btRetry", failed, failed, "Retry");
        Build.Button("btMap", failed, failed, "Map");

        GameObject completed = Dialog("formLevelCompleted");
        level.dialogLevelCompleted = completed.AddComponent<formLevelCompleted>();
        Build.Button("btContinue", completed, completed, "Continue");
    }

    static GameObject Dialog(string name)
    {
        // The component is added while the object is still active, and the object is deactivated
        // afterwards, so each form starts hidden.
        GameObject go = Build.Obj(name, null, 0, 0, -600);
        go.AddComponent<UISaveOriginalPosition>();
        go.SetActive(false);
        return go;
    }

    // A buy button: SpriteCoin holds the price and the "not enough coins" label that BuyBooster swaps.
    static TextMeshPro BuyButton(string name, GameObject form, string method)
    {
        GameObject bt = Build.Button(name, form, form, method).gameObject;
        // The price and the warning label both sit under SpriteCoin; the warning is hidden by a
        // zero scale rather than by deactivation, and only the price label is returned.
        GameObject coin = Build.Obj<tk2dSprite>("SpriteCoin", bt).gameObject;
        TextMeshPro notEnough = Build.Obj<TextMeshPro>("labelNotEnoughCoins", coin);
        notEnough.text = "Not enough gold";
        notEnough.transform.localScale = Vector3.zero;
        return Build.Obj<TextMeshPro>("labelPrice", coin);
    }

    // The spawn pool "level": one inactive template a prefab.
    static void BuildPool()
    {
        // The pool's templates are built here, and CardPrefab builds a fresh card for the pool,
        // separate from any card loaded by path.
        GameObject poolGo = Build.Obj("PoolLevel");
        SpawnPool pool = poolGo.AddComponent<SpawnPool>();
        pool.poolName = "level";
        List<GameObject> templates = new List<GameObject>
        {
            CardPrefab(),
            Effect<CoinBonus>("CoinBonus", true),
            Effect<CoinBonusText>("CoinBonusText", false),
            Effect<ScoreBonusText>("ScoreBonusText", false),
            Effect<GoldUse>("GoldUse", true),
            Effect<KeyUnlock>("KeyUnlock", true),
            Effect<Hammer>("HammerUse", false),
            Effect<RootUnlock>("RootUnlock", true),
            Effect<CortaCarta>("CortaCarta", false),
            Effect<Fireball>("Fireball", false),
            Effect<CardExplode>("CardExplode", false),
        };
        // The five particle effects carry no sprite, only a ParticleSystem.
        foreach (string effect in new[] { "water_dust", "water_create", "Smoke", "rock_dust", "rock_break" })
            templates.Add(Effect<ParticleSystem>(effect, false));
        foreach (GameObject template in templates)
        {
            // Each template is parented before it is deactivated and added by its transform, so
            // every prefab of the pool lies inside PoolLevel.
            template.transform.parent = poolGo.transform;
            template.SetActive(false);
            pool.prefabs.Add(template.transform);
        }
    }

    static GameObject Effect<T>(string name, bool sprite) where T : Component
    {
        GameObject go = Build.Obj(name);
        // With sprite set, the sprite takes the object's own name (CoinBonus shows the sprite
        // "CoinBonus"), and it is added before T.
        if (sprite)
            go.AddComponent<tk2dSprite>().SetSprite(name);
        go.AddComponent<T>();
        return go;
    }

    // A card: tagged "Card", a card-sized trigger box, a button (click, down, release to itself), the editor's
    // drag control, and Base turning the front and back sprites over.
    public static GameObject CardPrefab()
    {
        GameObject go = Build.Obj("Card");
        go.tag = "Card";
        // The box is 90 by 110 by 1.5; Card is added after the box, and the button is given no
        // target object.
        Build.Box(go, CardWidth, CardHeight, CardDepth);
        Card card = go.AddComponent<Card>();
        Build.Button(go, null, "Click", "CardDown", "CardRelease");
        go.AddComponent<tk2dUIDragItemGrid>();
        // Base holds both face sprites at the same spot, and only the back gets a sprite now.
        card.Base = Build.Obj("Base", go);
        card.frontSprite = Build.Obj<tk2dSprite>("frontSprite", card.Base);
        card.backSprite = Build.Obj<tk2dSprite>("backSprite", card.Base);
        card.backSprite.SetSprite("backcard01");
        // The hidden parts get small z offsets from the card: the obstacle layers and the labels
        // at -1 to -4, the two selection marks at +1.
        card.ObstacleSprite = Hidden<tk2dSprite>("ObstacleSprite", go, -1);
        card.ObstacleSpriteFrontLayer = Hidden<tk2dSprite>("ObstacleSpriteFrontLayer", go, -2);
        card.ObstacleSpriteAnimation = Hidden<tk2dSpriteAnimator>("ObstacleSpriteAnimation", go, -1);
        card.FireAnimation = Hidden<ParticleSystem>("FireAnimation", go, -3).gameObject;
        card.Smoke = Hidden<ParticleSystem>("Smoke", go, -3).gameObject;
        card.Selection = Hidden<tk2dSprite>("Selection", go, 1).gameObject;
        card.RedSelection = Hidden<tk2dSprite>("RedSelection", go, 1).gameObject;
        card.LabelZ = Hidden<TextMeshPro>("LabelZ", go, -4);
        card.LabelFixed = Hidden<TextMeshPro>("LabelFixed", go, -4);
        return go;
    }

    static T Hidden<T>(string name, GameObject parent, float z) where T : Component
    {
        // The component is built on an active object that is then switched off, so the caller gets
        // the component of an inactive object.
        T c = Build.Obj<T>(name, parent, 0, 0, z);
        c.gameObject.SetActive(false);
        return c;
    }

    // A task line of the task board.
    static GameObject TaskPrefab()
    {
        GameObject go = Build.Obj("Task");
        go.AddComponent<BoardTask>();
        return go;
    }

    // The bomb's blast: its box reaches the cards around the bomb.
    static GameObject ExplodePrefab()
    {
        GameObject go = Build.Obj("Explode");
        // The blast box is 2.5 cards wide and high, 225 by 275, and 2000 deep, far more depth than
        // a card's 1.5.
        Build.Box(go, CardWidth * 2.5f, CardHeight * 2.5f, 2000);
        go.AddComponent<BombExplode>();
        return go;
    }

    // A rocket: a small box that burns the cards it crosses.
    static GameObject RocketPrefab()
    {
        GameObject go = Build.Obj<tk2dSprite>("Rocket").gameObject;
        go.GetComponent<tk2dSprite>().SetSprite("rocket");
        // The rocket's 40 by 40 box is smaller than a card's 90 by 110 and has the same 2000 depth
        // as the blast.
        Build.Box(go, 40, 40, 2000);
        go.AddComponent<RocketExplode>();
        return go;
    }
}
