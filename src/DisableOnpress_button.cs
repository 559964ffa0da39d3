/*
 * Disables its button when clicked and enables it again whenever the "EnableButtons" event fires.
 * It listens only while enabled, so an event fired while the object is inactive leaves the button
 * disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DisableOnpress_button : MonoBehaviour {

    private Button thisButton;



    void Awake() {
        thisButton = GetComponent<Button>();
        thisButton.onClick.AddListener(SetInteractible_False);

    }

    void OnEnable() {
        EventManager.StartListening("EnableButtons", SetInteractible_True);
    }

    void OnDisable() {
        EventManager.StopListening("EnableButtons", SetInteractible_True);
    }


    public void SetInteractible_False() {
        Debug.Log("INTERACTIBALE FALSE");
        thisButton.interactable = false;
    }

    public void SetInteractible_True() {
        Debug.Log("INTERACTIBALE TRUE");
        thisButton.interactable = true;
    }
}
