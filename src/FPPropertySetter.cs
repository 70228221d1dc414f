/*
 * When _spriteSetTransparent is set, makes this object's tk2d sprite fully transparent at start
 * and keeps its previous color in originalColor; objects without a sprite are left unchanged.
 */
using UnityEngine;

public class FPPropertySetter : MonoBehaviour {
	public bool _spriteSetTransparent;
	public Color originalColor = new Color(0, 0, 0, 0);

	public FPPropertySetter() {
		
	}
	void Start () {
		if (_spriteSetTransparent) {
			SpriteSetTransparent();
		}
	}

	// Update is called once per frame
	void Update () {
	
	}
	
	private void SpriteSetTransparent() {
		tk2dBaseSprite thisSprite = GetComponent<tk2dBaseSprite>();
		if (thisSprite != null) {
			originalColor = thisSprite.color;
			Color newColor = originalColor;
			newColor.a = 0;
			thisSprite.color = newColor;
		}
	}
}
