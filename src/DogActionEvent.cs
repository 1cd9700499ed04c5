/*
 * Drives a tappable dog image. Each time it is enabled it picks one of several sprite sets at
 * random. Its public methods then change the shown frame, give one gold with a sound on touch,
 * show or hide a speech bubble and set its text, and deactivate the object after a short delay.
 */
using UnityEngine;

public class DogActionEvent : MonoBehaviour {

    public UnityEngine.UI.Image targetImage;
    public DogSprites[] dogs;

    public GameObject talk;
    public UnityEngine.UI.Text talkText;

    public AudioClip goldSound;
    public AudioClip jumpSound;

    private int dogIndex;

    void OnEnable() {
        // The integer overload excludes the maximum, so three dogs give 0, 1 or 2, and an empty
        // array gives 0, which ChangeDog's length check then rejects.
        dogIndex = UnityEngine.Random.Range (0, dogs.Length);
    }

    public void ChangeDog(int index){
        if (dogs != null && dogs.Length > dogIndex) {
            // A frame index beyond the chosen set is ignored and the current sprite stays.
            if (targetImage != null && dogs [dogIndex].sprites != null && dogs [dogIndex].sprites.Length > index) {
                targetImage.sprite = dogs [dogIndex].sprites [index];
            }
        }
    }

    public void TouchAction(UnityEngine.EventSystems.BaseEventData eventData) {
        if (GameManager.Instance != null) {
            GameManager.Instance.AddGold(1);
            GameManager.Instance.PlaySound (goldSound);
        }
        Debug.Log ("Touch!!");
    }

    public void JumpAction() {
        if (GameManager.Instance != null && jumpSound != null) {
            GameManager.Instance.PlaySound (jumpSound);
        }
    }

    public void TextSwitchOn() {
        if (talk != null) {
            talk.SetActive (true);
        }
        TextTapMe ();
    }

    public void TextSwitchOff() {
        if (talk != null) {
            talk.SetActive (false);
        }
    }

    public void TextTapMe() {
        if (talkText != null) {
            talkText.text = "TAP ME";
        }
    }

    public void TextBye() {
        if (talkText != null) {
            talkText.text = "Bye bye";
        }
    }

    public void Hide() {
        // Deactivation happens 0.03 seconds later through HideAction, not at once.
        Invoke ("HideAction", 0.03f);
    }

    private void HideAction(){
        gameObject.SetActive (false);
    }
}

[System.Serializable]
public class DogSprites {
    public Sprite[] sprites;
}
