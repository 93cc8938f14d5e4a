/*
 * A save-menu slot that holds its textures, screen position and button rectangle, and answers
 * whether a point lies inside that rectangle; focus changes swap the shown texture only while the
 * slot is unselected.
 */
using UnityEngine;

public class SaveItem : MonoBehaviour {

	private bool focus = false;

	public bool Focus {
		get { return this.focus; }
		// While the slot is selected, focus changes leave itemTexture as it is.
		set { 
			this.focus = value;
			if(!selected && this.focus) itemTexture = this.focusTexture;
			else if(!this.focus && !selected) itemTexture = null ;
		}
	}

	private bool selected = false;

	public bool Selected {
		get { return selected; }
		set { selected = value; }
	}

	public Texture2D selectedTexture;

	public Texture2D focusTexture;

	[HideInInspector]
	public Texture2D itemTexture;
	
	public int posX;
	
	public int posY;
	
	[HideInInspector]
	public Rect btnRect;
	
	public string identity =  "item";

	[HideInInspector]
	public GUIStyle btnStyle = new GUIStyle();
	
		// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool MouseOver(Vector2 pos) {
		if(btnRect.Contains(pos))
			return true;

		return false;
	}
}
