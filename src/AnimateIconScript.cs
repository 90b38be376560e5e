/*
 * Pulses the explosion image through scales 0.7, 0.8 and 1 in turn, one step every frameRate
 * seconds after a one-second delay.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class AnimateIconScript : MonoBehaviour {
	public Sprite frame;
	public Image explosion;
	public float frameRate;
	private int currentImage;

	void Awake () {
		currentImage = 0;
		InvokeRepeating ("ChangeImage", 1, frameRate);
	}

	private void ChangeImage(){
		// Wrapping at 3 keeps the counter cycling 0, 1, 2.
		if (currentImage == 3) {
			currentImage = 0;
		}
		switch (currentImage) {
		case 0:
			explosion.transform.localScale = new Vector3 (0.7f, 0.7f, 0.7f);
			break;
		case 1:
			explosion.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			break;
		default:
			explosion.transform.localScale = new Vector3 (1f, 1f, 1f);
			break;
		}
		currentImage++;
	}
		
}
