// The host's part: the map scene (level stones, story dialogs, the ingredient book) and the book's prefabs, built in code.
using UnityEngine;
using TMPro;

public static class MapScene
{
    public const int Levels = 101; // the story runs to level 101, whose dialog leads to the ending

    public static void Register()
    {
        EngineHost.RegisterScene("map", Map);
        EngineHost.RegisterPrefab("Prefabs/Map/BookPage", BookPage);
        EngineHost.RegisterPrefab("Prefabs/Map/BookIngredient", BookIngredient);
    }

    static void Map()
    {
        Scenes.Common();
        Map map = Build.Obj<Map>("Map");
        GameObject m = map.gameObject;

        // The map's path: chapter titles and a stone for each level (clicked: select, clicked again: play).
        map.ScrollArea = Build.Obj<tk2dUIScrollableArea>("ScrollArea", m);
        GameObject path = Build.Obj("Levels", map.ScrollArea.gameObject);
        for (int n = 1; n <= 10; n++)
            Build.Obj<Chapter>("Chapter" + n, path, -585 + 130 * (n - 1), 200).ChapterNumber = n;
        for (int level = 1; level <= Levels; level++)
            Stone(path, level, -640 + ((level - 1) % 17) * 80, 90 - ((level - 1) / 17) * 40);

        // The book on the map (its eye shows when there is news) and the book form.
        GameObject book = Build.Obj("btBook", m, -560, -300, -10);
        book.AddComponent<ScaleUpDown>();
        Build.Button(book, m, "Book");
        map.BookEye = Build.Obj("BookEye", book, 30, 30, -1);
        map.BookFinalEye = Build.Obj("BookFinalEye", book, 30, 30, -2);
        map.BookFinalEye.SetActive(false);

        map.formBook = Build.Obj("formBook", null, 0, 0, -500);
        map.MapBook = Build.Obj<Book>("Book", map.formBook);
        map.MapBook.btLeft = Build.Button(Build.Obj("btLeft", map.MapBook.gameObject, -550, -250), map.MapBook.gameObject, "PageMinus1").gameObject;
        map.MapBook.btRight = Build.Button(Build.Obj("btRight", map.MapBook.gameObject, 550, -250), map.MapBook.gameObject, "PagePlus1").gameObject;
        Build.Button(Build.Obj("btClose", map.formBook, 560, 300), m, "CloseBook");
        map.formBook.SetActive(false);

        map.btPlay = Build.Button(Build.Obj("btPlay", m, 560, -300, -10), m, "Play").gameObject;
        Build.Button(Build.Obj("btMenu", m, 560, 320, -10), m, "Menu");

        map.formMenu = Build.Obj("formMenu", null, 0, 0, -600);
        Build.Button(Build.Obj("btResume", map.formMenu, 0, 120), m, "CloseMenu");
        Build.Button(Build.Obj("btOptions", map.formMenu, 0, 40), m, "Options");
        Build.Button(Build.Obj("btBack", map.formMenu, 0, -40), m, "Back");
        Build.Button(Build.Obj("btQuit", map.formMenu, 0, -120), m, "MapQuit");
        map.formMenu.SetActive(false);

        // The demo's end (past level 10 when MainConfig.Demo).
        map.formDemo = Build.Obj("formDemo", null, 0, 0, -600);
        Build.Button(Build.Obj("btOk", map.formDemo, 0, -100), m, "CloseFormDemo");
        map.formDemo.SetActive(false);

        // The item that flies to the book or to a character.
        map.MapSprite = Build.Obj<MapSprite>("MapSprite", null, 0, 0, -700);
        map.MapSprite.gameObject.SetActive(false);

        // The story dialogs and the map's help.
        MapDialogs dialogs = Build.Obj<MapDialogs>("MapDialogs");
        dialogs.Book = book;

        dialogs.MapDialog = Build.Obj<MapDialog>("MapDialog", null, 0, 0, -550);
        GameObject d = dialogs.MapDialog.gameObject;
        dialogs.MapDialog.Char1 = Build.Obj<tk2dSprite>("Char1", d, -400, 0);
        dialogs.MapDialog.Char2 = Build.Obj<tk2dSprite>("Char2", d, 400, 0);
        dialogs.MapDialog.btOk = Build.Button(Build.Obj("btOk", d, 300, -250, -1), d, "Close").gameObject;
        d.SetActive(false);

        dialogs.formMapHelp = Build.Obj<formMapHelp>("formMapHelp", null, 0, 0, -500);
        GameObject h = dialogs.formMapHelp.gameObject;
        Build.Button(Build.Obj("Black", h, 0, 0, 1), h, "Close");
        h.SetActive(false);
    }

    // A level's stone: locked, breaking open (unlock animation), or broken with its skulls (stars).
    static void Stone(GameObject parent, int level, float x, float y)
    {
        LevelButton stone = Build.Obj<LevelButton>("Level" + level, parent, x, y);
        stone.Level = level;
        Build.Button(stone.gameObject, null, "PlayLevel");
        stone.Glow = Build.Obj<Glow>("Glow", stone.gameObject, 0, 0, 1).gameObject;
        stone.Glow.AddComponent<tk2dSprite>().SetSprite("glow");
        stone.Glow.AddComponent<MeshRenderer>();
        stone.Glow.SetActive(false);
    }

    // A double page of the book; ingredients go under LeftPage and RightPage.
    static GameObject BookPage()
    {
        BookPage page = Build.Obj<BookPage>("BookPage");
        page.LeftPage = Build.Obj("LeftPage", page.gameObject);
        page.RightPage = Build.Obj("RightPage", page.gameObject);
        return page.gameObject;
    }

    // An ingredient's line in the book: name, found/needed, "all found".
    static GameObject BookIngredient()
    {
        BookIngredient item = Build.Obj<BookIngredient>("BookIngredient");
        GameObject go = item.gameObject;
        item.labelName = Build.Obj<TextMeshPro>("labelName", go, 100, 0);
        item.labelName.gameObject.AddComponent<TextContainer>().width = 200;
        item.labelQtde = Build.Obj<TextMeshPro>("labelQtde", go, 260, 0);
        TextMeshPro allFound = Build.Obj<TextMeshPro>("allFound", go, 150, 0);
        allFound.text = "All found!";
        item.allFound = allFound.gameObject;
        item.allFound.SetActive(false);
        item.Glow = Build.Obj<tk2dSlicedSprite>("Glow", go, 150, 0, 1);
        item.Glow.gameObject.SetActive(false);
        item.GlowEye = Build.Obj("GlowEye", go, -20, 0, -1);
        item.GlowEye.SetActive(false);
        return go;
    }
}
