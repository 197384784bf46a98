/*
 * Shows and edits a story book in which each page is a photo with a title, story text and stickers
 * on a left and a right page. LoadData rebuilds the page list from the pages stored in User and
 * from photos no page uses yet. LoadPage puts the page at currentPage on screen. SaveBookData
 * copies the on-screen inputs and stickers back into that page, then rewrites every page to User,
 * so TurnLeft and TurnRight save before changing currentPage. Stickers report drags, additions and
 * removals through the Handle methods, and each of these saves at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class MyStoryBookSceneManager : MonoBehaviour {

    public UI2DSprite picSprite;
    public GameObject linePrefab;
    public UIGrid linesGrid;
    public UIInput titleInput;
    public UIInput storyInput;
    public GameObject stickersPicker;
    public GameObject bin;
    public Transform leftStickersContainer;
    public Transform rightStickersContainer;
    public UIGrid stickersGrid;
    public GameObject stickerPrefab;
    public List<Sprite> stickerSprites;
    public List<Sprite> trophySprites;
    public UILabel pageNumLeft;
    public UILabel pageNumRight;
    public GameObject buttonTurnLeft;
    public GameObject buttonTurnRight;
    public GameObject deleteButton;
    public AudioClip pageturnSFX;
    public UIPlayTween leftPageTween, rightPageTween;

    private List<BookPageData> bookData;
    private int currentPage;
    private List<StoryStickerDragNDropItem> onScreenStickers = new List<StoryStickerDragNDropItem>();
    /// <summary>
    /// The photo sprite now on screen, kept so that LoadPage can destroy it and its texture when
    /// the page changes.
    /// </summary>
    private Sprite pagePhoto;

    private void Start() {
        LoadData();
        buttonTurnRight.SetActive(false);
        buttonTurnLeft.SetActive(false);
        // With no pages, currentPage is -1 and nothing can be loaded, so the inputs, picker and
        // bin are hidden instead.
        if (bookData.Count > 0) 
        {
            LoadPage();
            LoadStickersPicker();
        }
        else { //There are no pages yet
            NoPagesYet();
        }
        OnTextUpdate();
        deleteButton.SetActive(false);
    }

    private void NoPagesYet(){
        NGUITools.SetActive(titleInput.gameObject, false);
        NGUITools.SetActive(storyInput.gameObject, false);
        NGUITools.SetActive(stickersPicker.gameObject, false);
        NGUITools.SetActive(bin.gameObject, false);
    }

    private void LoadData() {
        bookData = new List<BookPageData>();
        int numPages = User.NumberStoryBookPages;
        List<string> paths = new List<string>();
        for (int i = 0; i < numPages; i++) {
            BookPageData pageData = new BookPageData();
            pageData.titleText = User.GetBookPageTitleText(i);
            pageData.storyText = User.GetBookPageStoryText(i);
            pageData.imagePath = User.GetBookPageImagePath(i);
            paths.Add(pageData.imagePath);
            pageData.index = i;
            int numStickers = User.GetBookPageNumberStickers(i);
            for (int j = 0; j < numStickers; j++) 
            {
                StickerData sticker = new StickerData();
                sticker.position = User.GetBookPageStickerPosition(i, j);
                sticker.spriteName = User.GetBookPageStickerSpriteName(i, j);
                sticker.LeftRight = User.GetBookPageStickerLeftRightFlag(i, j);
                pageData.stickers.Add(sticker);
            }
            // Stored pages whose photo file is gone are dropped, so list positions shift, while
            // index keeps the stored position.
            if (File.Exists(pageData.imagePath)) {
                bookData.Add(pageData);
            }
        }
        List<string> pics = new List<string>();
        // Any photo whose path, compared as an exact string, is not referenced by a stored page
        // becomes a new page with prompt text and no stickers, added after the stored pages.
        foreach (string s in Directory.GetFiles(User.PhotosDirectory)) {
            if (!paths.Contains(s)) {
                pics.Add(s);
            }
        }
        foreach (string s in pics) {
            BookPageData pageData = new BookPageData();
            pageData.imagePath = s;
            pageData.titleText = "Tap to add a title";
            pageData.storyText = "Tap to add your story!";
            bookData.Add(pageData);
        }

        // The book opens on its last page: three stored pages with one photo missing, plus two new
        // photos, give four entries and a currentPage of 3.
        currentPage = bookData.Count-1;
    }

    public void SaveBookData() {
        // The current page is refreshed from the inputs only when it exists, which is false when
        // the book is empty or currentPage is past the end.
        if (bookData.Count > 0 && currentPage < bookData.Count) {
            BookPageData pageData = bookData[currentPage];

            pageData.titleText = titleInput.value;
            pageData.storyText = storyInput.value;
            pageData.stickers = new List<StickerData>();

            foreach (StoryStickerDragNDropItem stickerItem in onScreenStickers) {
                StickerData sticker = new StickerData();
                sticker.spriteName = stickerItem.gameObject.GetComponent<UI2DSprite>().sprite2D.name;
                sticker.LeftRight = stickerItem.LeftRight;
                sticker.position = stickerItem.transform.localPosition;
                pageData.stickers.Add(sticker);
            }
        }



        // Every page is then rewritten in list order, so saved indices close up over dropped or
        // deleted pages. Old entries past the new count stay but are never read.
        User.NumberStoryBookPages = bookData.Count;

        int index = 0;
        foreach (BookPageData data in bookData) {
            User.SetBookPageTitleText(index, data.titleText);
            User.SetBookPageStoryText(index, data.storyText);
            User.SetBookPageNumberStickers(index, data.stickers.Count);
            User.SetBookPageImagePath(index, data.imagePath);
            int stickerIndex = 0;
            foreach (StickerData sticker in data.stickers) {
                User.SetBookPageStickerPosition(index, stickerIndex, sticker.position);
                User.SetBookPageStickerSpriteName(index, stickerIndex, sticker.spriteName);
                User.SetBookPageStickerLeftRightFlag(index, stickerIndex, sticker.LeftRight);
                stickerIndex++;
            }
            index++;
        }

        User.Save();
    }

    private void LoadPage() {
        // The previous page's stickers are destroyed before this page's own stickers are rebuilt
        // from its data.
        if (onScreenStickers != null) {
            foreach (StoryStickerDragNDropItem stickerItem in onScreenStickers) {
                Destroy(stickerItem.gameObject);
            }
        }
        onScreenStickers = new List<StoryStickerDragNDropItem>();

        BookPageData data = bookData[currentPage];
        // The previous page's photo was made by GetSprite, so its texture and sprite go with it.
        if (pagePhoto != null) {
            Destroy(pagePhoto.texture);
            Destroy(pagePhoto);
        }
        // GetSprite returns null when the photo file is missing. The sprite and texture it makes
        // are kept until the next LoadPage destroys them.
        picSprite.sprite2D = GetSprite(data.imagePath);
        pagePhoto = picSprite.sprite2D;
        titleInput.value = data.titleText;
        storyInput.value = data.storyText;
        Debug.Log(string.Format("Loading {0} stickers", data.stickers.Count));
        foreach (StickerData stickerData in data.stickers) {
            Debug.Log("loading sticker");
            GameObject sticker = Instantiate(stickerPrefab) as GameObject;
            // A LeftRight of 0 puts the sticker in the left page's container, and any other value
            // puts it in the right one.
            if (stickerData.LeftRight == 0)
            {
                sticker.transform.parent = leftStickersContainer;
            }
            else {
                sticker.transform.parent = rightStickersContainer;
            }
            
            sticker.transform.localPosition = stickerData.position;
            sticker.transform.localScale = Vector3.one;
            StoryStickerDragNDropItem stickerItem = sticker.GetComponent<StoryStickerDragNDropItem>();
            stickerItem.sceneManager = this;
            stickerItem.cloneOnDrag = false;
            // Placed stickers move rather than clone when dragged, don't scroll the picker, and
            // count as already in the scene, so a later drop is handled as a release rather than
            // an add.
            stickerItem.gameObject.GetComponent<UIDragScrollView>().enabled = false;
            stickerItem.inScene = true;
            stickerItem.restriction = UIDragDropItem.Restriction.None;
            stickerItem.LeftRight = stickerData.LeftRight;
            onScreenStickers.Add(stickerItem);
            UI2DSprite spr = sticker.GetComponent<UI2DSprite>();
            spr.sprite2D = FindStickerSpr(stickerData.spriteName);
            spr.MakePixelPerfect();
        }
        Debug.Log("loaded");
		
        SoundManager.PlaySFX(pageturnSFX);

        leftPageTween.Play(true);
        rightPageTween.Play(true);
        PageButtons();
    }

    private void PageButtons() {
        // The turn buttons hide at either end, which keeps TurnLeft and TurnRight inside the list;
        // with one page both stay hidden.
        if (currentPage == 0) {
            buttonTurnLeft.SetActive(false);
        } else {
            buttonTurnLeft.SetActive(true);
        }

        if (currentPage == bookData.Count-1) {
            buttonTurnRight.SetActive(false);
        } else {
            buttonTurnRight.SetActive(true);
        }
        // Each spread shows two page numbers: page 0 shows 1 and 2, and page 3 shows 7 and 8.
        pageNumLeft.text = ((currentPage * 2) + 1).ToString();
        pageNumRight.text = ((currentPage * 2) + 2).ToString();
    }

    private void LoadStickersPicker() {
        foreach (Sprite sp in stickerSprites) {

            // Picker stickers keep the prefab's settings and are not marked as in the scene, so
            // dropping one on a page goes to HandleOnAdd.
            GameObject sticker = Instantiate(stickerPrefab) as GameObject;
            sticker.transform.parent = stickersGrid.transform;
            sticker.transform.localScale = Vector3.one;
            StoryStickerDragNDropItem stickerItem = sticker.GetComponent<StoryStickerDragNDropItem>();
            stickerItem.sceneManager = this;
            UI2DSprite spr = sticker.GetComponent<UI2DSprite>();
            spr.sprite2D = sp;
            spr.MakePixelPerfect();
        }
        stickersGrid.repositionNow = true;
        // The grid is widened to fit every child: ten children with a cell width of 120 give a
        // width of 1200.
        stickersGrid.gameObject.GetComponent<UIWidget>().width = (int)(stickersGrid.cellWidth * stickersGrid.transform.childCount);
    }

    public void HandleOnRelease(StoryStickerDragNDropItem sticker) {
        foreach (StoryStickerDragNDropItem drgitem in onScreenStickers) {
            drgitem.collider2D.enabled = true;
        }
        sticker.collider2D.enabled = true;
        SaveBookData();
    }

    public void HandleOnStartDrag(StoryStickerDragNDropItem sticker) {
        // While a sticker is dragged, the other placed stickers lose their colliders, so the
        // hovered object at release can be the page container underneath rather than another
        // sticker.
        foreach (StoryStickerDragNDropItem drgitem in onScreenStickers) {
            drgitem.collider2D.enabled = false;
        }
        sticker.collider2D.enabled = true;
    }

    public void HandleOnDestroy(StoryStickerDragNDropItem sticker) {
        onScreenStickers.Remove(sticker);
        SaveBookData();
    }

    public void HandleOnAdd(StoryStickerDragNDropItem sticker) {
        // A sticker dropped from the picker joins the current page and is saved with it straight
        // away.
        onScreenStickers.Add(sticker);
        foreach (StoryStickerDragNDropItem drgitem in onScreenStickers) {
            drgitem.collider2D.enabled = true;
        }
        sticker.collider2D.enabled = true;
        SaveBookData();
    }

    private Sprite GetSprite(string filePath) {
        if (File.Exists(filePath)) {
            // LoadImage replaces the texture's size and pixels with the file's image. The sprite
            // then takes a screen-sized rectangle from the texture's bottom-left corner, which is
            // also its pivot.
            Texture2D texture = new Texture2D(Screen.width,Screen.height,TextureFormat.RGB24,false);
            texture.LoadImage(File.ReadAllBytes(filePath));
            texture.Apply();

            return Sprite.Create(texture, new Rect(0, 0, Screen.width, Screen.height), Vector2.zero);
        }
        return null;
    }

    public void OnTextUpdate() {
        int numLines = 6;
        float lineHeight = 0.647482f;
        float lineSep = 88f;
        // Line spacing is 88 divided by 0.647482, about 135.9, scaled by the font scale to give
        // the grid's cell height.
        float correctedSep = lineSep / lineHeight;

        int sizeY = (int)NGUIText.CalculatePrintedSize(storyInput.label.processedText).y;

        linesGrid.cellHeight = correctedSep * NGUIText.fontScale;
        linesGrid.repositionNow = true;

        // Lines in use are the printed height divided by the cell height, rounded up. Children up
        // to that count are shown, the first seven are always shown, and the rest are hidden. At
        // scale 1, a text 500 high gives 4 and shows children 0 to 6, while a text 1200 high gives
        // 9 and shows children 0 to 9.
        int textLines = Mathf.CeilToInt(sizeY / linesGrid.cellHeight);
        for (int i = 0; i < linesGrid.transform.childCount; i++) {
            if (i < textLines+1) {
                linesGrid.transform.GetChild(i).gameObject.GetComponent<UI2DSprite>().enabled = true;
            } else if (i > numLines) {
                linesGrid.transform.GetChild(i).gameObject.GetComponent<UI2DSprite>().enabled = false;
            } else {
                linesGrid.transform.GetChild(i).gameObject.GetComponent<UI2DSprite>().enabled = true;
            }
        }
    }

    public void ShowBin() {
        deleteButton.SetActive(true);
        // The delete button stays visible for two seconds. HideBin is invoked by name, and
        // DeletePage and OnDestroy cancel the pending call.
        Invoke("HideBin", 2.0f);
    }

    public void HideBin() {
        deleteButton.SetActive(false);
    }

    public void DeletePage() {
        BookPageData pageData = bookData[currentPage];
        bookData.Remove(pageData);
        // The photo file is deleted too, otherwise LoadData would bring it back as a new page.
        File.Delete(pageData.imagePath);
        // Past the last page, so that SaveBookData takes the deleted page's text and stickers into
        // no other page.
        currentPage = bookData.Count;
        SaveBookData();
        if (bookData.Count > 0) {
            // After a delete, the book returns to its first page, and an empty book goes back to
            // the home screen.
            currentPage = 0;
            LoadPage();
        } else { //There are no pages..
            LevelLoader.LoadLevel("HomeScreen");
        }
        CancelInvoke("HideBin");
        HideBin();
    }

    public void TurnLeft() {
        // The page is saved before currentPage moves, otherwise its edits would be lost when
        // LoadPage overwrites the inputs.
        SaveBookData();
        currentPage--;
        LoadPage();
    }

    public void TurnRight() {
        SaveBookData();
        currentPage++;
        LoadPage();
    }

    private Sprite FindStickerSpr(string itemName) {
        // Returns null, after a warning, when no sticker sprite has the stored name, and LoadPage
        // assigns it anyway.
        Sprite spr = stickerSprites.Find(x => x.name == itemName);
        if (spr == null) {
            Debug.LogWarning("~SPRITE NOT FOUND " + itemName);
        }
        return spr;
    }

    private void OnDestroy() {
        CancelInvoke("HideBin");
    }
}
