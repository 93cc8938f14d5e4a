/*
 * A menu button kept in a screen's fields: its rectangle, style, the screen it links to or the
 * action it names, and its look. Setting Focus swaps the drawn texture between the normal and the
 * focused one, and MouseOver tells whether a point lies inside the rectangle, as in SaveItem.
 * BtnDisable adds a disabled state, which shows its own texture and takes no focus.
 */
using UnityEngine;

[System.Serializable]
public class Btn {

	public Rect btnRect;
	
	public Texture2D normalTexture;
	
	public Texture2D focusTexture;
	
	[HideInInspector]
	public Texture2D btnTexture;
	
	public GUIStyle btnStyle = new GUIStyle();
	
	// Pantalla a la que lleva el botón, o None si hace una acción
	public Scene linkScene;
	
	public string action = string.Empty;
	
	protected bool focus = false;
	
	public virtual bool Focus {
		get { return focus; }
		set {
			focus = value;
			btnTexture = focus ? focusTexture : normalTexture;
		}
	}
	
	public bool MouseOver(Vector2 pos) {
		return btnRect.Contains(pos);
	}
}

[System.Serializable]
public class BtnDisable : Btn {

	public Texture2D disableTexture;
	
	private bool disable = false;
	
	// Un botón deshabilitado no toma el foco
	public override bool Focus {
		get { return focus; }
		set {
			base.Focus = value && !disable;
			if (disable) btnTexture = disableTexture;
		}
	}
	
	public bool Disable {
		get { return disable; }
		set {
			disable = value;
			Focus = focus;
		}
	}
}
