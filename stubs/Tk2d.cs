// Stand-in for the 2D Toolkit sprite and camera plug-in: a plain stand-in of a renderer, with blank
// art. Sprites and texts only hold what is drawn. The camera is the screen: a native resolution of
// 1024 x 768 at 100 pixels per metre, fitted by height to the screen's pixel size.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color { get; set; } = Color.white;
	public Vector3 scale { get; set; } = new Vector3(1f, 1f, 1f);

	/// <summary>The blank sprite is one world unit square at scale 1.</summary>
	public Bounds GetBounds() {
		return new Bounds { size = new Vector3(scale.x, scale.y, 0f) };
	}
}

public class tk2dSprite : tk2dBaseSprite {
	public int SortingOrder { get; set; }

	public static GameObject CreateFromTexture(Texture2D texture, tk2dSpriteCollectionSize size, Rect region, Vector2 anchor) {
		GameObject go = new GameObject("Sprite");
		go.AddComponent<tk2dSprite>();
		return go;
	}
}

public class tk2dTiledSprite : tk2dBaseSprite {
	public Vector2 dimensions { get; set; }
}

public class tk2dTextMesh : MonoBehaviour {
	public string text { get; set; }
	public Color color { get; set; } = Color.white;
}

public class tk2dUITextInput : MonoBehaviour {
	public string Text { get; set; } = string.Empty;
}

public class tk2dSpriteCollectionSize {
	public static tk2dSpriteCollectionSize ForTk2dCamera() {
		return new tk2dSpriteCollectionSize();
	}
}

public class tk2dCamera : MonoBehaviour {
	const float pixelsPerMeter = 100f;

	public int nativeResolutionWidth = 1024;
	public int nativeResolutionHeight = 768;

	/// <summary>The scene's camera; a scene without one gets one.</summary>
	public static tk2dCamera Instance {
		get {
			tk2dCamera cam = FindObjectOfType<tk2dCamera>();
			return cam ? cam : new GameObject("tk2dCamera").AddComponent<tk2dCamera>();
		}
	}

	public Vector2 TargetResolution { get { return new Vector2(Screen.width, Screen.height); } }

	/// <summary>The screen in native pixels: its height is the native height.</summary>
	public Vector2 ScaledResolution {
		get { return new Vector2(Screen.width * (float)nativeResolutionHeight / Screen.height, nativeResolutionHeight); }
	}

	/// <summary>What the camera shows, in world units, centred on the origin.</summary>
	public Rect ScreenExtents {
		get {
			Vector2 size = ScaledResolution / pixelsPerMeter;
			return new Rect(-size.x / 2f, -size.y / 2f, size.x, size.y);
		}
	}
}
