/*
 * Shows a sound-on or sound-off sprite that matches GameController's sound flag. On click it
 * toggles the flag through GameController and refreshes the sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {

    public Image btn;
    public Sprite soundOn, soundOff;
    // Use this for initialization
    void Start () {
        btn = GetComponent<Image>();
        btn.sprite = GameController.instance.sound ? soundOn:soundOff;
        GetComponent<Button>().onClick.AddListener(() => ChangeSound());
    }
	
	public void ChangeSound ()
    {
        GameController.instance.ChangeSound();
        btn.sprite = GameController.instance.sound ? soundOn : soundOff;
    }
}
