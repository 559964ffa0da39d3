/*
 * On click, logs a "Start" analytics event marked as coming from GameOver, fires "ReMatch", then
 * destroys the parent object and the button with it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;



public class ReplayButton : MonoBehaviour {

    void Awake() {
        GetComponent<Button>().onClick.AddListener(buttonPressed);

    }



    void buttonPressed() {

        var eventKey = "Start";
        var eventData = new Dictionary<string, object>();
        eventData.Add("StartedFrom", "GameOver");

        UnityEngine.Analytics.Analytics.CustomEvent(eventKey, eventData);

        EventManager.TriggerEvent("ReMatch");
        

        destroyMe();
    }

    void destroyMe() {

        // Needs a parent; the whole parent hierarchy is destroyed at once.
        DestroyImmediate(transform.parent.gameObject);
    }

}
