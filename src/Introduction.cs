/*
 * Drives the intro book as a state machine on the validate key: cover to open, then open to
 * turning page and back to open until five pages have shown, then the back cover, then the Cave
 * scene. Each state has its own object, and the current one is brought forward by z rather than
 * toggled. The page-turn coroutine blocks input until the animation reaches its end frame, then
 * calls turnPage itself to reopen the book on the next page.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Introduction : MonoBehaviour
{
    public SpriteRenderer[] images;
    public Text dialogueText;
    /// <summary>
    /// Counts the pages already shown. displayPage runs before the increment, so the cover step
    /// shows bookPages[0] and then sets 1.
    /// </summary>
    int pageIndex = 0;
    bookState currentBookState = bookState.COVER;
    enum bookState {COVER, TURNINGPAGE, OPEN, BACKCOVER};
    bool canTurnPage = true;

    int nbPages = 5;
    enum textType {MUSHI, KABUTO, DESCRIPTION}
    public GameObject bookTurningPage;
    public GameObject bookOpen;
    public GameObject bookBackCover;

    public GameObject[] bookPages;

    void Start()
    {
        foreach (GameObject page in bookPages)
        {
            page.SetActive(false);
        }
    }

    void Update()
    {
        if (canTurnPage && Input.GetKeyDown(Controls.validate))
        {
            turnPage();
        }
    }

    void turnPage()
    {
        if (currentBookState == bookState.COVER)
        {
            changeBookState(gameObject, bookOpen, bookState.OPEN);
            pageIndex++;
            return;
        }
        else if (currentBookState == bookState.TURNINGPAGE)
        {
            changeBookState(bookTurningPage, bookOpen, bookState.OPEN);
            pageIndex++;
            return;
        }
        else if (currentBookState == bookState.OPEN && pageIndex < nbPages)
        {
            changeBookState(bookOpen, bookTurningPage, bookState.TURNINGPAGE);
            StartCoroutine("deactivateCanTurnPageDuringAnimation");
            return;
        }
        else if (currentBookState == bookState.OPEN)
        {
            changeBookState(bookOpen, bookBackCover, bookState.BACKCOVER);
            return;
        }
        else if (currentBookState == bookState.BACKCOVER)
        {
            SceneChanger.Cave();
            return;
        }
    }


    void changeBookState(GameObject oldObj, GameObject newObj, bookState newState)
    {
        // The new state's object moves to z -1, in front of the old one at z 0.
        oldObj.transform.position = new Vector3(0, 0, 0);
        newObj.transform.position = new Vector3(0, 0, -1);
        currentBookState = newState;

        if (newState == bookState.OPEN)
        {
            displayPage();
        }
        else
        {
            removePage();
        }
    }


    IEnumerator deactivateCanTurnPageDuringAnimation()
    {
        canTurnPage = false;
        bookTurningPage.GetComponent<Animator>().Play("book turn page", -1, 0f);
        yield return new WaitForSeconds(.1f);
        SpriteRenderer turningPageSpriteRenderer = bookTurningPage.GetComponent<SpriteRenderer>();
        // Polls every 0.01 s until the named end frame is drawn; the 0.1 s wait before it lets the
        // restarted animation leave that frame first.
        while (turningPageSpriteRenderer.sprite.name != "pageTurn_5")
        {
            yield return new WaitForSeconds(.01f);
        }

        canTurnPage = true;
        turnPage();
    }

    void displayPage()
    {
        GameObject page = bookPages[pageIndex];
        page.SetActive(true);
        page.transform.GetComponentInChildren<Text>().text = Dialogues.getIntroPageText(pageIndex + 1);
    }

    void removePage()
    {
        // Hides the page shown last, whose index is one below pageIndex.
        if (bookPages.Length > pageIndex - 1)
        {
            bookPages[pageIndex - 1].SetActive(false);
        }
    }
}
