/*
 * Builds and navigates a paged ingredient book from the player's saved BookItems. CreatePages
 * walks the saved list in order and hands each item to BookPage.AddItem. It opens a page from a
 * prefab when one fills, or when a chapter change cannot start on the current page's right side.
 * UpdateBook places only the newest item. ActivePage is 1-based and mirrored in
 * SaveData.BookActivePage, and ControlPages turns it into the visible page and arrow buttons.
 */
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Saved record of one book entry. AllFound is -1 until FoundItem sets 0 on completion, and
/// BookIngredient sets 1 after playing the completion text. Qtde -1 means no target count and hides
/// the counter.
/// </summary>
[System.Serializable]
public class BookItem {
    public int Chapter = 1;
    public int AllFound = -1;
    public string Name = string.Empty;
    public int Qtde;


    public int PageNumber = -1;
    public int QtdeFound;
    public bool NeedShowAnimation = true;

    public BookItem() {
    }

    public BookItem(string _Name, int _Qtde, bool _NeedShowAnimation, int _Chapter=-1) {
        Name = _Name;
        Qtde = _Qtde;
        NeedShowAnimation = _NeedShowAnimation;
        Chapter = _Chapter;
    }
}

public class Book : MonoBehaviour {

    public GameObject btLeft;
    public GameObject btRight;
    public List<BookPage> Pages = new List<BookPage>();

    public BookPage PriorPage;
    public BookPage NextPage;
    public BookPage CurrentPage;
    public int TotalItems;

    public int ActivePage = 1;

    public bool NeedShowBookAnimation;


    private void Start() {
    }

    /// <summary>
    /// Needs ActivePage in 1..Pages.Count, since CurrentPage is Pages[ActivePage - 1]. With three
    /// pages and ActivePage 3, NextPage is null (3 &lt;= 2 fails) and PriorPage is Pages[1], so
    /// only the left arrow shows.
    /// </summary>
    public void ControlPages() {

        if (Main.main.player.SaveData.ActiveLevel==1 && Map.instance.BookEye.activeSelf) {
            ActivePage = 1;
        }

        Main.main.player.SaveData.BookActivePage = ActivePage;

        NextPage = ActivePage <= Pages.Count - 1 ? Pages[ActivePage] : null;
        PriorPage = ActivePage - 2 >= 0 ? Pages[ActivePage - 2] : null;
        CurrentPage = Pages[ActivePage - 1];

        btLeft.gameObject.SetActive(PriorPage != null);
        btRight.gameObject.SetActive(NextPage != null);

        foreach (var page in Pages) {
            page.gameObject.SetActive(page == CurrentPage);
        }
    }


    public void OnDisable() {
        Main.main.Save();
    }

    public void CreatePages() {

        TotalItems = 0;

        var pageCount = 1;
        var newPage = NewPage();
        BookItem LastItem = null;

        foreach (var item in Main.main.player.SaveData.BookItems) {

            // On a chapter change, if the left side has room its cap shrinks to the current count,
            // so the new chapter goes to the right side. Otherwise a fresh page starts.
            if (LastItem!=null && LastItem.Chapter!=item.Chapter) {

                if (newPage.LeftIngredients.Count < newPage.MaxIngredientLeft) {
                    newPage.MaxIngredientLeft = newPage.LeftIngredients.Count;
                }
                else {
                    pageCount++;
                    newPage = NewPage();
                }
            }
            

            // AddItem returns false once the right side is full, so the next page is opened in
            // advance and may stay empty.
            if (!newPage.AddItem(item, pageCount)) {
                pageCount++;
                newPage = NewPage();
            }

            TotalItems++;
            LastItem = item;
        }

        // AddItem stores each item's page in BookActivePage, so when there are any items this is
        // the last item's page.
        ActivePage = Main.main.player.SaveData.BookActivePage;

        NeedShowBookAnimation = false;

        // Only the first item still awaiting its animation counts; from level 2 on, the book opens
        // on that item's page.
        foreach (var item in Main.main.player.SaveData.BookItems) {
            if (item.NeedShowAnimation) {
                if (Main.main.player.SaveData.ActiveLevel>1) {
                    ActivePage = item.PageNumber;
                    Main.main.player.SaveData.BookActivePage = ActivePage;
                }
                
                NeedShowBookAnimation = true;
                break;
            }
        }

        if (NeedShowBookAnimation) {
            MasterAudio.PlaySound("sfx_glow", 1f, null, 0f, null);
        }

        // Removes a page that was opened in advance but received nothing, while keeping at least
        // one page for ControlPages.
        if (newPage.LeftIngredients.Count == 0 && Pages.Count > 1) {
            Pages.Remove(newPage);
            Destroy(newPage.gameObject);
        }

        ControlPages();
    }


    /// <summary>
    /// Each page sits 10 units further along z than the one before; the third page gets -200 + 3 *
    /// 10 = -170.
    /// </summary>
    public BookPage NewPage() {

        var newPage = ((GameObject) Instantiate(Resources.Load("Prefabs/Map/BookPage"))).GetComponent<BookPage>();

        newPage.transform.parent = this.transform;
        Pages.Add(newPage);

        newPage.transform.localPosition = new Vector3(newPage.transform.localPosition.x, newPage.transform.localPosition.y,
            -200 + (Pages.Count * 10));

        newPage.name = "Page" + Pages.Count;
        newPage.PageNumber = Pages.Count;

        return newPage;

    }


    private void Update() {
    }

    public void OnEnable() {
        ActivePage = Main.main.player.SaveData.BookActivePage;

        NeedShowBookAnimation = false;
        ControlPages();
    }

    public void PageMinus1(){
        ActivePage--;
        if (ActivePage <= 0) {
            ActivePage = 1;
        }

        ControlPages();
    }

    public void PagePlus1(){
        ActivePage++;

        if (ActivePage > Pages.Count) {
            ActivePage = Pages.Count;
        }

        ControlPages();
    }

    /// <summary>
    /// Adds only the newest BookItems entry to the last page, using the same chapter rules as
    /// CreatePages. Needs one item, or two when the newest chapter is not 1, because the previous
    /// item's chapter is then read. Sets ActivePage but does not call ControlPages.
    /// </summary>
    public void UpdateBook() {
        MasterAudio.PlaySound("sfx_glow", 1f, null, 0f, null);

        var lastPage = Pages[Pages.Count - 1];

        if (lastPage.LeftIngredients.Count>0 && lastPage.LeftIngredients[lastPage.LeftIngredients.Count - 1].BookItem.Chapter !=
            Main.main.player.SaveData.BookItems[Main.main.player.SaveData.BookItems.Count - 1].Chapter)
        {
            if (lastPage.LeftIngredients.Count < lastPage.MaxIngredientLeft) {
                lastPage.MaxIngredientLeft = lastPage.LeftIngredients.Count;
            }
        }
        else {

            BookIngredient LastIngredient=null;
            if (lastPage.RightIngredients.Count > 0) {
                LastIngredient = lastPage.RightIngredients[lastPage.RightIngredients.Count - 1];
            }
            else {
                if (lastPage.LeftIngredients.Count > 0) {
                    LastIngredient = lastPage.LeftIngredients[lastPage.LeftIngredients.Count - 1];
                }
            }

            // Otherwise a new page opens when the right side is over its cap or the last placed
            // entry is from another chapter.
            if (lastPage.RightIngredients.Count > lastPage.MaxIngredientRight || LastIngredient != null && LastIngredient.BookItem.Chapter !=
                Main.main.player.SaveData.BookItems[Main.main.player.SaveData.BookItems.Count - 1].Chapter) {
                lastPage = NewPage();
            }
        }

        if (Main.main.player.SaveData.BookItems[Main.main.player.SaveData.BookItems.Count - 1].Chapter!=1 && Main.main.player.SaveData.BookItems[Main.main.player.SaveData.BookItems.Count - 1].Chapter!=Main.main.player.SaveData.BookItems[Main.main.player.SaveData.BookItems.Count - 2].Chapter && lastPage.RightIngredients.Count > 0) {
            lastPage = NewPage();
            lastPage.PageNumber = Pages.Count;
        }

        lastPage.AddItem(Main.main.player.SaveData.BookItems[Main.main.player.SaveData.BookItems.Count - 1], lastPage.PageNumber);
        
        ActivePage = Pages.Count;
        NeedShowBookAnimation = true;
    }


    /// <summary>
    /// Notifica se um item foi encontrado.
    /// </summary>
    /// <param name="_ItemName">Nome do item a ser notificado.</param>
    public void FoundItem(string _ItemName) 
    {
        // Only the first matching name counts. With Qtde -1 one find already exceeds it, so
        // AllFound becomes 0 at once; with Qtde 3 it becomes 0 when QtdeFound reaches 3.
        foreach (var b in Main.main.player.SaveData.BookItems) {
            if (b.Name == _ItemName) {
                b.QtdeFound += 1;
                if (b.Qtde != -1 || b.QtdeFound > b.Qtde) {
                    NeedShowBookAnimation = true;
                }

                if (b.Qtde == -1 && b.QtdeFound > b.Qtde) {
                    b.AllFound = 0;
                }
                else if (b.QtdeFound >= b.Qtde) {
                    b.AllFound = 0;
                }

                b.NeedShowAnimation = true;
                ActivePage = b.PageNumber;
                Main.main.player.SaveData.BookActivePage = ActivePage;
                break;
            }
        }
    }
}
