using UnityEngine;

public class ButtonsPanel : MonoBehaviour {

    /// <summary>
    /// In three-button mode the attack buttons send their penalty up here, so they share one
    /// cooldown; the guard keeps its own.
    /// </summary>
    void actionButtonIsPressed(float penalty) {
        foreach (ButtonTrigger button in GetComponentsInChildren<ButtonTrigger>()) {
            if (!button.isItGuard)
                button.waitForPenalty(penalty);
        }
    }
}
