/*
 * A sticker that can be dragged from the picker onto either page of the story book. On release it
 * moves under the stickers container of the page it is over, records that page in LeftRight, and
 * tells the scene manager to add or update it. A sticker dropped anywhere else is removed and
 * destroyed.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StoryStickerDragNDropItem : UIDragDropItem 
{
    public MyStoryBookSceneManager sceneManager;
    public bool inScene;
    public int LeftRight = 1; //0 left, 1 right

    protected override void OnDragDropRelease(GameObject go)
    {
        bool foundDroppable = false;

		// A drop counts only over the named containers. A drop on the story text goes to the right
		// page's stickers.
		if (UICamera.hoveredObject != null) {
			if (UICamera.hoveredObject.name == "ContainerLeft" || UICamera.hoveredObject.name == "ContainerRight" || UICamera.hoveredObject.name == "StoryText") {
				Transform t;
				
				if (UICamera.hoveredObject.name == "ContainerLeft" || UICamera.hoveredObject.name == "ContainerRight") {
					if (UICamera.hoveredObject.name == "ContainerLeft") {
						LeftRight = 0;
					} else {
						LeftRight = 1;
					}
					t = UICamera.hoveredObject.transform.FindInAllChildren("StickersContainer");
				} else {
					LeftRight = 1;
					t = GameObject.Find("ContainerRight").transform.FindInAllChildren("StickersContainer");
				}
				
				transform.parent = t;
				NGUITools.MarkParentAsChanged(gameObject);
				foundDroppable = true;
				//BIG GOTCHA - Must put NGUITools.MarkParentAsChanged after setting parent!!!	
			}
		}

        // The manager's add or release saves first. A picker sticker dropped off the pages is
        // therefore added and saved, then removed and saved again, leaving the page as it was.
        sceneManager.HandleOnStartDrag(this);
        if (!inScene) {
            sceneManager.HandleOnAdd(this);
        } else {
            sceneManager.HandleOnRelease(this);
        }
        inScene = true;
        collider2D.enabled = true;
        if (!foundDroppable) {
            sceneManager.HandleOnDestroy(this);
            Destroy(gameObject);
        }
    }

    protected override void OnDragDropStartDisabled() {
        sceneManager.HandleOnStartDrag(this);
        if (UIDragDropRoot.root != null) mTrans.parent = UIDragDropRoot.root;
        // Its own collider is turned off while it is dragged, so the sticker cannot be the hovered
        // object at the drop.
        collider2D.enabled = false;
        NGUITools.MarkParentAsChanged(gameObject);
    }

}
