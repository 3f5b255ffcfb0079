/*
 * Fades the assigned AudioSource to silence over 0.4 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class O_MusicBox : MonoBehaviour {
    public AudioSource musicBox;

	void Start () {
	
	}

    public void OffMusic() {
        musicBox.DOFade(0, 0.4f);
    }
}
