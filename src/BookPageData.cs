/*
 * Plain data for one page; its sticker list starts empty rather than null.
 */
using System.Collections.Generic;

public class BookPageData {

    public int index;
    public string imagePath;
    public string titleText;
    public string storyText;

    public List<StickerData> stickers = new List<StickerData> ();
}
