using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page buttons for a paged list: moves within 1 to maxPage and calls back with the new page.
/// </summary>
public class XOPageController : MonoBehaviour
{
    public Text txtPage;

    private int page;
    private int maxPage;
    private Action<int> onSelectPage;

    public void InitPage(int maxPage, Action<int> onSelectPage)
    {
        this.maxPage = maxPage;
        this.onSelectPage = onSelectPage;
        page = 1;
        ShowPage();
    }

    public void ButtonNextClickListener()
    {
        SelectPage(page + 1);
    }

    public void ButtonPrevClickListener()
    {
        SelectPage(page - 1);
    }

    private void SelectPage(int newPage)
    {
        if (newPage < 1 || newPage > maxPage)
        {
            return;
        }
        page = newPage;
        ShowPage();
        onSelectPage(page);
    }

    private void ShowPage()
    {
        txtPage.text = page + "/" + maxPage;
    }
}
