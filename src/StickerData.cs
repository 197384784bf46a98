/*
 * Plain data for one sticker: its position, sprite name and LeftRight value.
 */
using UnityEngine;

public class StickerData {
    public Vector3 position;
    public string spriteName;
    public int LeftRight;
}
