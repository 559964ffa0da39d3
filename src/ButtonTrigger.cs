/*
 * Turns a UI button press into a player action. A press plays a random click sound, then either
 * starts this button's own cooldown or passes the penalty up to a parent, and finally sends the
 * action's name to the linked player object. The cooldown disables the button and fills the image
 * from 0 to 1 over the penalty time with DOTween. When the fill completes, reEnable shakes the
 * button and makes it clickable again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class ButtonTrigger : MonoBehaviour {
    private string _buttonPos;

    /// <summary>
    /// Setting "CENTER" leaves the button non-interactable for good; any other value keeps
    /// interactable as it is.
    /// </summary>
    public string ButtonPos {
        get { return _buttonPos; }
        set {
            _buttonPos = value;
            if (value == "CENTER") {
                gameObject.GetComponent<Button>().interactable = false;
            }
        }
    }

    public PlayerActions ButtonAction;
    public GameObject RelatedPlayerRef;
    private Image thisImage;
    private Button thisButton;
    public float PenaltyForPressing;
    public bool isItGuard;

    /// <summary>
    /// These are static, so each clip is loaded through Resources only once and shared by every
    /// instance; Awake loads only the clips that are still null.
    /// </summary>
    static AudioClip press1;
    static AudioClip press2;
    static AudioClip press3;
    static AudioClip press4;
    static AudioClip press5;

    void Awake() {
        thisButton = GetComponent<Button>();
        thisImage = GetComponent<Image>();

        thisButton.onClick.AddListener(buttonPressed);




        if (press1 == null) press1 = Resources.Load<AudioClip>("Sounds/dugme1");
        if (press2 == null) press2 = Resources.Load<AudioClip>("Sounds/dugme2");
        if (press3 == null) press3 = Resources.Load<AudioClip>("Sounds/dugme3");
        if (press4 == null) press4 = Resources.Load<AudioClip>("Sounds/dugme4");
        if (press5 == null) press5 = Resources.Load<AudioClip>("Sounds/dugme5");

    }

    void buttonPressed() {
        // While paused, a press does nothing: no sound, no cooldown and no action.
        if (!PauseMenu.IsPaused) {


            SoundManager.instance.RandomizeSfx(press1, press2, press3, press4, press5);

            // When is3BottonEnabled is set, guard buttons start their own cooldown and all other
            // buttons send PenaltyForPressing to a parent's actionButtonIsPressed; when it is not
            // set, every button starts its own cooldown.
            if (gameLoop.is3BottonEnabled)
                if (isItGuard) {
                    waitForPenalty(PenaltyForPressing);
                }
                else {
                    SendMessageUpwards("actionButtonIsPressed", PenaltyForPressing); 
                }
            else
                waitForPenalty(PenaltyForPressing);

            // The enum name is sent as a message, so the player needs a method with exactly that
            // name, for example SingleAttack.
            RelatedPlayerRef.BroadcastMessage(ButtonAction.ToString());
        }
    }


    void reEnable() {
        transform.DOShakeScale(.2f, 1f, 10, 90f);
        thisButton.interactable = true;
    }

    void destroyMe() {
        gameObject.SendMessageUpwards("actionButtonIsPressed", ButtonPos);



        // The fill tween is killed before the object is destroyed, so its OnComplete(reEnable)
        // never runs against a destroyed button.
        thisImage.DOKill();

        DestroyObject(gameObject);
    }

    /// <summary>
    /// Example: with waitTime 2 the button turns off, the fill goes from 0 to 1 over 2 s, and
    /// reEnable then turns the button back on.
    /// </summary>
    public void waitForPenalty(float waitTime) {

        thisButton.interactable = false;
        thisImage.fillAmount = 0;
        thisImage.DOFillAmount(1f, waitTime).OnComplete(reEnable);
    }
}
