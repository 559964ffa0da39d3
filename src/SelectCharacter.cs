/*
 * Drives the character-select toggles. Start restores the saved choice from "SELECTED_PLAYER" and
 * unlocks characters from ScoreKeeper's flags, and each "SyncWithGameServer" event received while
 * enabled repeats the unlock check. Choosing a character saves the index to PlayerPrefs and to
 * gameLoop.SelectedChrIndex.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectCharacter : MonoBehaviour
{
    public GameObject chr1;
    public GameObject chr2;
    public GameObject chr3;

    /// <summary>
    /// Ranges from 1 to 3, matching chr1 to chr3; it is 1 when nothing is saved.
    /// </summary>
    int selectedChrIndex = 1;
    // Use this for initialization
    void Start()
    {
        loadLastSelectionValue();
        loadLastUnlockStatus();
    }

	void OnEnable()
	{
		EventManager.StartListening ("SyncWithGameServer", SyncWithGameServer);
	}

	void OnDisable()
	{
		EventManager.StopListening ("SyncWithGameServer", SyncWithGameServer);
	}

	public void SyncWithGameServer()
	{
		loadLastUnlockStatus ();
	}

    /// <summary>
    /// A missing key writes the default 1. A stored value outside 1 to 3 leaves every toggle as it
    /// was.
    /// </summary>
    void loadLastSelectionValue()
    {
        if (PlayerPrefs.HasKey("SELECTED_PLAYER"))
        {
            selectedChrIndex = PlayerPrefs.GetInt("SELECTED_PLAYER");
        }
        else
        {
            PlayerPrefs.SetInt("SELECTED_PLAYER", 1);

        }
        Debug.Log("selectedChrIndex"+ selectedChrIndex);
        switch (selectedChrIndex)
        {
            case 1:
                chr1.GetComponentInChildren<Toggle>().isOn = true;

                break;
            case 2:
                chr2.GetComponentInChildren<Toggle>().isOn = true;
                break;
            case 3:
                chr3.GetComponentInChildren<Toggle>().isOn = true;
                break;
        }
    }
    void loadLastUnlockStatus()
    {
		if (ScoreKeeper.instance.IsSpikeUnlocked)
        {
            UnlockSpike();
        }
		if (ScoreKeeper.instance.IsAxeUnlocked)
        {
            UnlockAxe();
        }
    }
    /// <summary>
    /// Makes chr2 selectable and hides its child named "lock"; UnlockAxe does the same for chr3.
    /// </summary>
    public void UnlockSpike()
    {
        chr2.GetComponentInChildren<Toggle>().interactable = true;
        chr2.transform.FindChild("lock").gameObject.SetActive(false);
    }
    public void UnlockAxe()
    {
        chr3.GetComponentInChildren<Toggle>().interactable = true;
        chr3.transform.FindChild("lock").gameObject.SetActive(false);
    }

    /// <summary>
    /// Updates the field, the gameLoop static and the saved key together.
    /// </summary>
    public void selectChr(int chrIndex)
    {
        selectedChrIndex = chrIndex;
        gameLoop.SelectedChrIndex = selectedChrIndex;
        PlayerPrefs.SetInt("SELECTED_PLAYER", selectedChrIndex);
    }
}
