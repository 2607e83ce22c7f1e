/*
 * Lays out up to two columns of BookIngredient entries for one spread and titles them. Book calls
 * AddItem repeatedly; it fills the left column first, then the right, and its return value tells
 * Book when to open another page.
 */
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class BookPage : MonoBehaviour{

    public int PageNumber;
    public GameObject LeftPage;
    public GameObject RightPage;
    public TMPro.TextMeshPro leftPageTile;
    public TMPro.TextMeshPro leftPageNumber;
    public TMPro.TextMeshPro rightPageTile;
    public TMPro.TextMeshPro rightPageNumber;

    public int MaxIngredientLeft = 7;
    public int MaxIngredientRight = 7;

    public List<BookIngredient> LeftIngredients = new List<BookIngredient>();
    public List<BookIngredient> RightIngredients = new List<BookIngredient>();

    private void Start() {

    }

    private void Update() {

    }

    public bool AddItem(BookItem _item, int _Page) {

        var newItem = ((GameObject)Instantiate(Resources.Load("Prefabs/Map/BookIngredient"))).GetComponent<BookIngredient>();

        newItem.BookItem = _item;

        PageNumber = _Page;

        // Titles for pages 1 and 2 are set first, and then the column that receives the item is
        // retitled below.
        if (PageNumber == 1) {
            leftPageTile.text = LocalizationManager.GetTermTranslation("ingredients");
            rightPageTile.text = LocalizationManager.GetTermTranslation("ingredients");    
        } else {

            if (PageNumber == 2) {
                leftPageTile.text = LocalizationManager.GetTermTranslation("ingredients");
                rightPageTile.SetText(LocalizationManager.GetTermTranslation("chapter"), _item.Chapter);
                rightPageTile.gameObject.SetActive(_item.Chapter > 0);
            }
        }

        // Page N shows side numbers 2N-1 and 2N, so page 3 shows 5 and 6.
        leftPageNumber.text = (1 + ((PageNumber - 1) * 2)).ToString();
        rightPageNumber.text = (2 + ((PageNumber - 1) * 2)).ToString();

        // Rows step down 48 units from y 101, so the seventh row sits at y -187. Each added item
        // retitles its column with its chapter.
        if (LeftIngredients.Count < MaxIngredientLeft) {
            newItem.transform.parent = LeftPage.transform;
            newItem.transform.localPosition = new Vector3(-358f, 101 - (48 * LeftIngredients.Count), -1);
            LeftIngredients.Add(newItem);
            leftPageTile.SetText(LocalizationManager.GetTermTranslation("chapter"), _item.Chapter);
        } else {
            newItem.transform.parent = RightPage.transform;
            newItem.transform.localPosition = new Vector3(35f, 101 - (48 * RightIngredients.Count), -1);
            RightIngredients.Add(newItem);
            rightPageTile.SetText(LocalizationManager.GetTermTranslation("chapter"), _item.Chapter);
        }


        newItem.SetBookItem(_item);
        newItem.name = _item.Name;

        // Recording the page on the item lets Book jump to it later.
        _item.PageNumber = PageNumber;

        Main.main.player.SaveData.BookActivePage = PageNumber;
        Map.instance.MapBook.ActivePage = PageNumber;

        if (RightIngredients.Count<=0) {
            rightPageTile.text=string.Empty;
        }
        // True while the right column has room; false once it holds MaxIngredientRight entries.
        return RightIngredients.Count < MaxIngredientRight;
    }
}
