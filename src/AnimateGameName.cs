/*
 * Drops the title image to y 1.5 over one second, then shrinks it to 0.8 and grows it back to full
 * size.
 */
using UnityEngine;
using DG.Tweening;

public class AnimateGameName : MonoBehaviour {
	public GameObject gameNameImg;
	// Use this for initialization
	void Awake () {
		gameNameImg.transform.DOMoveY (1.5f,  1f).OnComplete (() => {
			gameNameImg.transform.DOScale (new Vector3(0.8f,0.8f,0.8f), 0.5f).OnComplete(() =>{
				gameNameImg.transform.DOScale (new Vector3(1f,1f,1f), 0.5f);
			});
		});
			
	}
	

}
