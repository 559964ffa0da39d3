/*
 * Shows the round number by setting the placeholder's sprite for 1, 2 or 3 and then resizing it to
 * that sprite's native size. Any other number keeps the current sprite but still resizes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberSelector : MonoBehaviour {
    public Sprite Number1Sprite;
    public Sprite Number2Sprite;
    public Sprite Number3Sprite;
    public Image RoundNumberPlaceholder;

    public void ChangeNumber(int _number) {
        switch (_number) {
            case 1:
                RoundNumberPlaceholder.sprite = Number1Sprite;
                break;
            case 2:
                RoundNumberPlaceholder.sprite = Number2Sprite;
                break;
            case 3:
                RoundNumberPlaceholder.sprite = Number3Sprite;
                break;
        }
        RoundNumberPlaceholder.SetNativeSize();
    }
}
