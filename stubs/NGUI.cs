// Stand-in for the NGUI interface kit: widgets keep their values, buttons and inputs run the
// EventDelegates that a scene (here, the host) wires to them; nothing is drawn or animated.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AnimationOrTween {
	public enum Direction { Reverse = -1, Forward = 1 }
}

public class EventDelegate {
	public MonoBehaviour target;
	public string methodName;
	public object[] parameters;
	public System.Action callback;

	public EventDelegate(MonoBehaviour target, string methodName, params object[] parameters) {
		this.target = target;
		this.methodName = methodName;
		this.parameters = parameters;
	}

	public EventDelegate(System.Action callback) {
		this.callback = callback;
	}

	public static void Execute(List<EventDelegate> list) {
		foreach (EventDelegate d in list.ToList()) {
			if (d.callback != null)
				d.callback();
			else
				Engine.Call(d.target, d.methodName, d.parameters);
		}
	}
}

public class UIWidget : MonoBehaviour {
	public int width;
}

public class UILabel : UIWidget {
	public string text = "";
	/// <summary>
	/// Returns the text as set, unlike NGUI, whose processedText is the text after the label's
	/// wrapping and processing.
	/// </summary>
	public string processedText { get { return text; } }
}

public class UI2DSprite : UIWidget {
	public Sprite sprite2D;
	/// <summary>
	/// Does nothing here, unlike NGUI, which resizes the widget to its sprite's size.
	/// </summary>
	public void MakePixelPerfect() { }
}

public class UIInput : MonoBehaviour {
	public UILabel label;
	public string defaultText;
	public List<EventDelegate> onChange = new List<EventDelegate>(), onSubmit = new List<EventDelegate>();
	string mValue = "";

	public string value {
		get { return mValue; }
		// Setting the value runs none of onChange here, unlike NGUI, where setting a changed value
		// runs it.
		set { mValue = value; label.text = value; }
	}
}

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() {
		EventDelegate.Execute(onClick);
	}
}

public class UIPanel : MonoBehaviour {
	public float alpha = 1;
}

public class UIScrollView : MonoBehaviour {
}

public class UIScrollBar : MonoBehaviour {
	public float value;
}

public class UIDragScrollView : MonoBehaviour {
}

public class TweenScale : MonoBehaviour {
}

public class UIGrid : MonoBehaviour {
	public float cellWidth = 100, cellHeight = 100;
	public bool repositionNow;

	public void AddChild(Transform t) {
		t.parent = transform;
		repositionNow = true;
	}

	public void RemoveChild(Transform t) {
		t.parent = null;
		repositionNow = true;
	}
}

public class UIPlayTween : MonoBehaviour {
	public bool resetOnPlay;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;

	// Plays no animation; keeps the direction last played.
	public void Play(bool forward) {
		playDirection = forward ? AnimationOrTween.Direction.Forward : AnimationOrTween.Direction.Reverse;
	}
}

public class UICamera : MonoBehaviour {
	public static GameObject hoveredObject;
}

public class UIDragDropRoot : MonoBehaviour {
	public static Transform root;
}

public class UIDragDropItem : MonoBehaviour {
	public enum Restriction { None }

	public bool cloneOnDrag;
	public Restriction restriction;
	protected Transform mTrans { get { return transform; } }

	// A drag starts: an item that copies on drag hands the drag to its copy.
	public UIDragDropItem StartDragging() {
		UIDragDropItem item = this;
		if (cloneOnDrag) {
			GameObject copy = NGUITools.AddChild(transform.parent.gameObject, gameObject);
			copy.transform.localPosition = transform.localPosition;
			item = copy.GetComponent<UIDragDropItem>();
			item.cloneOnDrag = false;
		}
		item.OnDragDropStartDisabled();
		return item;
	}

	public void StopDragging(GameObject surface) {
		UICamera.hoveredObject = surface;
		OnDragDropRelease(surface);
	}

	protected virtual void OnDragDropStartDisabled() { }
	protected virtual void OnDragDropRelease(GameObject surface) { }
}

public static class NGUITools {
	public static void SetActive(GameObject go, bool state) {
		go.SetActive(state);
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab) {
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localScale = Vector3.one;
		return go;
	}

	/// <summary>
	/// Does nothing here, unlike NGUI, which tells the object's widgets that their parent changed.
	/// </summary>
	public static void MarkParentAsChanged(GameObject go) { }
}

public static class NGUIText {
	public static float fontScale = 1;

	// Measures no glyphs: each line of the text is one printed line, 60 high.
	public static Vector2 CalculatePrintedSize(string text) {
		return new Vector2(0, text.Split('\n').Length * 60 * fontScale);
	}
}
