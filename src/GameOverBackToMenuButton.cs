/*
 * On click, asks gameLoop to go back to the main menu, then destroys this button's object at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverBackToMenuButton : MonoBehaviour {

    void Awake() {
        GetComponent<Button>().onClick.AddListener(buttonPressed);

    }



    void buttonPressed() {
        gameLoop.instance.GoToMainMenu();

        destroyMe();
    }

    void destroyMe() {

        DestroyImmediate(gameObject);
    }
}
