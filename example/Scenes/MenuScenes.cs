// The host's part: the menu scenes (publisher splash, logo splash, main menu, intro, credits, ending), built in code.
using UnityEngine;
using TMPro;

public static class MenuScenes
{
    public static void Register()
    {
        EngineHost.RegisterScene(Host.FirstScene, Publisher);
        EngineHost.RegisterScene("splash", Splash);
        EngineHost.RegisterScene("mainmenu", MainMenu);
        EngineHost.RegisterScene("intro", Intro);
        EngineHost.RegisterScene("credits", Credits);
        EngineHost.RegisterScene("ending", Ending);
    }

    // The publisher's splash images (none ship) behind a black fade; it loads "splash".
    static void Publisher()
    {
        Scenes.Common();
        PublisherSplash splash = Build.Obj<PublisherSplash>("PublisherSplash");
        splash.Black = Fade(splash.gameObject);
    }

    // A black sprite over the screen that fades in and out.
    static SpriteFadeInOut Fade(GameObject parent)
    {
        GameObject black = Build.Obj("Black", parent, 0, 0, -100);
        tk2dSprite sprite = black.AddComponent<tk2dSprite>();
        sprite.SetSprite("black");
        sprite.color = Color.black;
        SpriteFadeInOut fade = black.AddComponent<SpriteFadeInOut>();
        fade._sprite = sprite;
        return fade;
    }

    // The studio's logo fading in and out, the game's logo with its four cards; it loads "mainmenu".
    static void Splash()
    {
        Scenes.Common();
        Build.Obj<Splash>("Splash");
        Logo logo = Build.Obj<Logo>("Logo", null, 0, 100);
        logo.Card1 = Build.Obj("Card1", logo.gameObject, -225, -200, -1);
        logo.Card2 = Build.Obj("Card2", logo.gameObject, -75, -200, -2);
        logo.Card3 = Build.Obj("Card3", logo.gameObject, 75, -200, -3);
        logo.Card4 = Build.Obj("Card4", logo.gameObject, 225, -200, -4);
    }

    static void MainMenu()
    {
        Scenes.Common();
        MainMenu menu = Build.Obj<MainMenu>("MainMenu");
        GameObject m = menu.gameObject;
        menu.framePlay = Build.Obj("framePlay", m, 0, -50);
        Build.Button(Build.Obj("btPlay", menu.framePlay), m, "Play");
        Build.Button(Build.Obj("btPlayers", menu.framePlay, 0, -80), m, "ChangePlayer");

        menu.frameOptions = Build.Obj("frameOptions", m, -350, -50);
        Build.Button(Build.Obj("btOptions", menu.frameOptions), m, "Options");
        Build.Button(Build.Obj("btCredits", menu.frameOptions, 0, -80), m, "Credits");
        menu.btLevelEditor = Build.Button(Build.Obj("btLevelEditor", menu.frameOptions, 0, -160), m, "LevelEditor").gameObject;

        menu.frameQuit = Build.Obj("frameQuit", m, 350, -50);
        menu.btQuitFrame = Build.Obj("btQuitFrame", menu.frameQuit);
        Build.Button(Build.Obj("btQuit", menu.btQuitFrame), m, "Quit");
        menu.btExtrasFrame = Build.Obj("btExtrasFrame", menu.frameQuit);
        Build.Button(Build.Obj("btExtrasMobile", menu.btExtrasFrame), m, "Extras");

        menu.btExtras = Build.Button(Build.Obj("btExtras", m, 550, 300), m, "Extras").gameObject;
        menu.edWelcome = Build.Obj<TextMeshPro>("edWelcome", m, 0, 150);

        // The create-player form (shown on a first run and from the players list).
        formCreatePlayer create = Build.Obj<formCreatePlayer>("formCreatePlayer", null, 0, 0, -200);
        GameObject c = create.gameObject;
        create.labelName = Build.Obj<TextMeshPro>("labelName", c, 0, 20);
        Build.Button(Build.Obj("btOk", c, -100, -100), c, "Ok");
        Build.Button(Build.Obj("btCancel", c, 100, -100), c, "Cancel");
        c.SetActive(false);
        menu.formCreatePlayer = c;

        formError error = Build.Obj<formError>("formError", null, 0, 0, -300);
        error.label = Build.Obj<TextMeshPro>("label", error.gameObject, 0, 20);
        Build.Button(Build.Obj("btOk", error.gameObject, 0, -100), error.gameObject, "Close");
        error.gameObject.SetActive(false);
        menu.formError = error;

        // The players list: Player1..Player5 toggle buttons, new, delete (asks first), ok.
        MainMenu_Players players = Build.Obj<MainMenu_Players>("formPlayers", null, 0, 0, -200);
        GameObject p = players.gameObject;
        tk2dUIToggleButtonGroup list = p.AddComponent<tk2dUIToggleButtonGroup>();
        list.toggleBtns = new tk2dUIToggleButton[5];
        for (int i = 1; i <= 5; i++)
        {
            GameObject player = Build.Obj("Player" + i, p, 0, 180 - i * 50);
            player.AddComponent<TextMeshPro>();
            player.AddComponent<MeshRenderer>();
            Build.Box(player, 300, 40);
            player.AddComponent<tk2dUIItem>();
            list.toggleBtns[i - 1] = player.AddComponent<tk2dUIToggleButton>();
        }
        players.listPlayers = list;
        players.btNew = Build.Button(Build.Obj("btNew", p, -200, -150), p, "New").gameObject.AddComponent<tk2dUIHoverDisabledItem>();
        players.btDelete = Build.Button(Build.Obj("btDelete", p, 0, -150), p, "Delete").gameObject.AddComponent<tk2dUIHoverDisabledItem>();
        Build.Button(Build.Obj("btOk", p, 200, -150), p, "Ok");
        p.SetActive(false);
        menu.formPlayers = p;

        formDeletePlayer delete = Build.Obj<formDeletePlayer>("dialogDeletePlayer", null, 0, 0, -300);
        GameObject d = delete.gameObject;
        players.deleteplayertext = Build.Obj<TextMeshPro>("deleteplayertext", d, 0, 20);
        Build.Button(Build.Obj("btYes", d, -100, -100), d, "Yes");
        Build.Button(Build.Obj("btNo", d, 100, -100), d, "No");
        d.SetActive(false);
        players.dialogDeletePlayer = d;
    }

    // Four panels with their texts one after the other, a skip button; then the map.
    static void Intro()
    {
        Scenes.Common();
        Intro intro = Build.Obj<Intro>("Intro");
        intro.btSkip = Build.Button(Build.Obj("btSkip", intro.gameObject, 550, -320), intro.gameObject, "Skip").gameObject;
    }

    // The credits scroll up with the version below; a click or their end goes back.
    static void Credits()
    {
        Scenes.Common();
        Credits credits = Build.Obj<Credits>("Credits");
        credits.MinY = -900;
        credits.MaxY = 900;
        credits.CreditsTime = 30;
        credits.LabelVersion = Build.Obj<TextMeshPro>("LabelVersion", credits.gameObject, 500, -330);
    }

    // The ending picture and its text; then the credits, and back to the map.
    static void Ending()
    {
        Scenes.Common();
        Build.Obj<Ending>("Ending");
    }
}
