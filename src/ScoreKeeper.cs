/*
 * Keeps the lasting game-services state for weapon unlocks, ad removal and achievements. Start
 * restores the unlock flags and step counts from PlayerPrefs, then asks the local user to sign in.
 * A successful sign-in loads achievements, and onAchivementsLoaded reconciles server and local
 * progress before raising "SyncWithGameServer" so listening screens refresh. Gameplay calls
 * ReportProgressForKillStyle and the unlock methods, which post progress through
 * NPBinding.GameServices using enum names as IDs. BuyNoAds grants every unlock at once, raises the
 * same event and schedules the two completion reports with Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using UnityEngine.Purchasing;

public class ScoreKeeper : PersistantSingleton<ScoreKeeper>
{
    /// <summary>
    /// Spawned at the kill position by ReportProgressForKillStyle: "SINGLE" kills use
    /// Bonusx3Prefab, "DOUBLE" uses Bonusx2Prefab and "SPECIAL" uses Bonusx1Prefab.
    /// </summary>
    public GameObject Bonusx3Prefab;
    public GameObject Bonusx2Prefab;
    public GameObject Bonusx1Prefab;
    public GameObject BonusxSpikePrefab;
    public bool IsSpikeUnlocked;
    public bool IsAxeUnlocked;
    /// <summary>
    /// Unlock progress in steps out of 25: reports send steps / 25 × 100 percent, and 25 means
    /// fully unlocked.
    /// </summary>
    public int SpikeStatus;
    public int AxeStatus;
    /// <summary>
    /// Set by BuyNoAds and restored from "IS_NOADS"; nothing in this class clears it.
    /// </summary>
    public bool isNoAds;

    /// <summary>
    /// Previous kill seen by ReportProgressForKillStyle. It is null until the first call and lives
    /// as long as this object, so a streak check can span rounds.
    /// </summary>
    DeadParameters lastKill;

    /// <summary>
    /// Protected so other classes cannot create it with new; callers reach it through
    /// ScoreKeeper.instance.
    /// </summary>
    protected ScoreKeeper()
    {
    }

    private void Start()
    {
        // Keeps lastKill and the loaded flags alive across scene loads.
        DontDestroyOnLoad(gameObject);

        // Each value is read only if its key exists, so on first run the Inspector values stay in
        // place.
        if (PlayerPrefs.HasKey("SPIKE_STATUS"))
        {
            SpikeStatus = PlayerPrefs.GetInt("SPIKE_STATUS");
        }
        if (PlayerPrefs.HasKey("IS_SPIKE_UNLOCKED"))
        {
            IsSpikeUnlocked = PlayerPrefs2.GetBool("IS_SPIKE_UNLOCKED");
        }
        if (PlayerPrefs.HasKey("AXE_STATUS"))
        {
            AxeStatus = PlayerPrefs.GetInt("AXE_STATUS");
        }
        if (PlayerPrefs.HasKey("IS_AXE_UNLOCKED"))
        {
            IsAxeUnlocked = PlayerPrefs2.GetBool("IS_AXE_UNLOCKED");
        }
        if (PlayerPrefs.HasKey("IS_NOADS"))
        {
            isNoAds = PlayerPrefs2.GetBool("IS_NOADS");
        }
        // If the user is already authenticated, no achievement load and no "SyncWithGameServer"
        // event follow from Start.
        InitGameServices();
    }


    
    public void OpenAchievementsPage()
    {
        // Sign-in is requested first if needed. The achievements UI call follows right away, and
        // its callback only logs.
        InitGameServices();
        NPBinding.GameServices.ShowAchievementsUI((_error) =>
        {
            Debug.Log("ACHIEVEMENTS UI");
        });
       
        
    }

    private void InitGameServices()
    {
        if (!IsAuthenticated())
        {
            AuthenticateUser();
        }
    }

    private void loadAchivements()
    {
        NPBinding.GameServices.LoadAchievements(onAchivementsLoaded);
    }

    /// <summary>
    /// Reconciles each weapon achievement with local state. While a weapon is still locked locally,
    /// the server's completion and percentage are copied in: 40 percent becomes 40 × 25 / 100 = 10
    /// steps. Convert.ToInt32 rounds halves to even, so 50 percent gives 12.5 → 12. If the weapon
    /// is unlocked locally but not completed on the server, PlayerPrefs are rewritten to 25 and
    /// true and a 100 percent report is sent. The closing event is raised even when the list is
    /// null.
    /// </summary>
    void onAchivementsLoaded(Achievement[] achivements, string err)
    {
        if (achivements != null)
        {
            int _totalRows = achivements.Length;
            Debug.Log(string.Format("Total loaded achievements= {0}.", _totalRows));
            for (int _iter = 0; _iter < _totalRows; _iter++)
            {
                Debug.Log(string.Format("[Index {0}]: {1}", _iter, achivements[_iter]));
                if(achivements[_iter].GlobalIdentifier == "UNLOCK_SPIKE_WARIOR")
                {
                    if (!IsSpikeUnlocked)
                    {
                        IsSpikeUnlocked = achivements[_iter].Completed;
                        SpikeStatus = System.Convert.ToInt32(achivements[_iter].PercentageCompleted * 25 / 100.0);
                        PlayerPrefs.SetInt("SPIKE_STATUS", SpikeStatus);
                        PlayerPrefs2.SetBool("IS_SPIKE_UNLOCKED", IsSpikeUnlocked);
                    }
                    else
                    {
                        // Local unlock takes priority: the server is pushed to completion, and the
                        // fields keep their current values.
                        if (!achivements[_iter].Completed)
                        {
                            PlayerPrefs.SetInt("SPIKE_STATUS", 25);
                            PlayerPrefs2.SetBool("IS_SPIKE_UNLOCKED", true);
                            reportProgressForIncrementalAchievement(GlobalIdentifiersForIncrementalAchievements.UNLOCK_SPIKE_WARIOR, true, 0);
                        }
                        

                    }
                    
                }
               
                // Same reconciliation as the spike branch, using the axe keys and fields.
                if (achivements[_iter].GlobalIdentifier == "UNLOCK_AXE_WARIOR")
                {
                    if (!IsAxeUnlocked)
                    {
                        IsAxeUnlocked = achivements[_iter].Completed;
                        AxeStatus = System.Convert.ToInt32(achivements[_iter].PercentageCompleted * 25 / 100.0);
                        PlayerPrefs.SetInt("AXE_STATUS", AxeStatus);
                        PlayerPrefs2.SetBool("IS_AXE_UNLOCKED", IsAxeUnlocked);
                        
                    }
                    else
                    {
                        if (!achivements[_iter].Completed)
                        {
                            PlayerPrefs.SetInt("AXE_STATUS", 25);
                            PlayerPrefs2.SetBool("IS_AXE_UNLOCKED", true);
                            reportProgressForIncrementalAchievement(GlobalIdentifiersForIncrementalAchievements.UNLOCK_AXE_WARIOR, true, 0);
                        }
                        

                    }
                   
                }
                if (achivements[_iter].GlobalIdentifier == "REMOVE_ADS")
                {
                }
            }
        }

        //AD STATUS INITIAL CALL
        EventManager.TriggerEvent("SyncWithGameServer");
    }

    
    /// <summary>
    /// Only logs the outcome; the unlock flags and PlayerPrefs are left unchanged.
    /// </summary>
    public void SignOut()
    {
        NPBinding.GameServices.LocalUser.SignOut((_success, _error) =>
        {
            if (_success)
            {
                Debug.Log("SIGN OUT SUCCESS");
            }
            else
            {
                Debug.Log("SIGN OUT FAIL");
            }
        });
        
    }

    private bool IsAuthenticated()
    {
        
        return NPBinding.GameServices.LocalUser.IsAuthenticated;
    }

    
    
    /// <summary>
    /// On success the achievement load starts, and it later raises "SyncWithGameServer". On failure
    /// only the error is logged.
    /// </summary>
    private void AuthenticateUser()
    {
        NPBinding.GameServices.LocalUser.Authenticate((_success, _error) =>
        {
            if (_success)
            {
                Debug.Log("GAMESERVICES CONNECTED");
                loadAchivements();
            }
            else
            {
                Debug.Log("GAMESERVICES ERROR"+_error);
            }
        });
        
    }

    /// <summary>
    /// Only logs each description; a null list logs the error and stops.
    /// </summary>
    void loadAchivementDescriptions()
    {
        NPBinding.GameServices.LoadAchievementDescriptions((_descriptions, _error) =>
        {
            // Check for null.
            if (_descriptions == null)
            {
                Debug.Log("Couldn't load achievement description list with error = " + _error);
                return;
            }

            int _totalRows = _descriptions.Length;
            Debug.Log(string.Format("Successfully loaded achievement description list. Count={0}.", _totalRows));
            for (int _iter = 0; _iter < _totalRows; _iter++)
            {
                Debug.Log(string.Format("[Index {0}]: {1}", _iter, _descriptions[_iter]));
            }
        });
    }

    /// <summary>
    /// Spawns a bonus marker at the kill position, rotated 90° about X, and reports the one-step
    /// kill achievement for the weapon string. If the previous kill used the same weapon, the
    /// matching WIN achievement is reported as well. For example, SINGLE then SINGLE reports
    /// ONESTEP_KILL and ONESTEP_WIN, while SINGLE then DOUBLE reports only TWOSTEP_KILL. An
    /// unlisted string spawns and reports nothing but still becomes lastKill.
    /// </summary>
    public void ReportProgressForKillStyle(DeadParameters param)
    {
        switch (param.KillerUsedWeapon)
        {
            case "SPECIAL":
                Instantiate(Bonusx1Prefab, param.ActionPosition, Quaternion.Euler(new Vector3(90,0,0)));
                ReportProgressForOneStepAchievement(GlobalIdentifiersForOneStepAchievements.THREESTEP_KILL);
                break;
            case "DOUBLE":
                Instantiate(Bonusx2Prefab, param.ActionPosition, Quaternion.Euler(new Vector3(90, 0, 0)));
                ReportProgressForOneStepAchievement(GlobalIdentifiersForOneStepAchievements.TWOSTEP_KILL);
                break;
            case "SINGLE":
                Instantiate(Bonusx3Prefab, param.ActionPosition, Quaternion.Euler(new Vector3(90, 0, 0)));
                ReportProgressForOneStepAchievement(GlobalIdentifiersForOneStepAchievements.ONESTEP_KILL);
                break;
            case "SPIKE":
                Instantiate(BonusxSpikePrefab, param.ActionPosition, Quaternion.Euler(new Vector3(90, 0, 0)));
                ReportProgressForOneStepAchievement(GlobalIdentifiersForOneStepAchievements.SPIKE_KILL);
                break;
        }

        if (lastKill != null)
        {
            if (lastKill.KillerUsedWeapon == param.KillerUsedWeapon)
            {
                switch (param.KillerUsedWeapon)
                {
                    case "SPECIAL":
                        ReportProgressForOneStepAchievement(GlobalIdentifiersForOneStepAchievements.THREESTEP_WIN);
                        break;
                    case "DOUBLE":
                        ReportProgressForOneStepAchievement(GlobalIdentifiersForOneStepAchievements.TWOSTEP_WIN);
                        break;
                    case "SINGLE":
                        ReportProgressForOneStepAchievement(GlobalIdentifiersForOneStepAchievements.ONESTEP_WIN);
                        break;
                    case "SPIKE":
                        ReportProgressForOneStepAchievement(GlobalIdentifiersForOneStepAchievements.SPIKE_WIN);
                        break;
                }
            }
        }
        // Stored after the comparison so that the next call compares against this kill.
        lastKill = param;
    }
    /// <summary>
    /// Adds one step, saves it and reports the running total: 10 steps → 40 percent. The count is
    /// not capped in this method.
    /// </summary>
    public void ReportProgressForUnlockSpike()
    {
        SpikeStatus += 1;
        PlayerPrefs.SetInt("SPIKE_STATUS", SpikeStatus);
        reportProgressForIncrementalAchievement(GlobalIdentifiersForIncrementalAchievements.UNLOCK_SPIKE_WARIOR, false, SpikeStatus);
    }
    public void ReportProgressForUnlockAxe()
    {
        AxeStatus += 1;
        PlayerPrefs.SetInt("AXE_STATUS", AxeStatus);
        reportProgressForIncrementalAchievement(GlobalIdentifiersForIncrementalAchievements.UNLOCK_AXE_WARIOR, false, AxeStatus);
    }

    /// <summary>
    /// The enum member's name becomes the global ID, so renaming a member changes what is reported.
    /// With _instantComplete, 100 percent is sent and _progressStep is ignored. Otherwise steps are
    /// scaled with floating division, so 1 → 4.0 and 25 → 100.0.
    /// </summary>
    void reportProgressForIncrementalAchievement(GlobalIdentifiersForIncrementalAchievements _achievementId, bool _instantComplete = false, int _progressStep = 0)
    {
        string _identifier = System.Enum.GetName(typeof(GlobalIdentifiersForIncrementalAchievements), _achievementId);
        if (_instantComplete)
        {
            NPBinding.GameServices.ReportProgressWithGlobalID(_identifier, 100.0,
                new Achievement.ReportProgressCompletion(achivementReportCompleted));
        }
        else
        {
            double progressStep = (_progressStep / 25.0) * 100.0;
            NPBinding.GameServices.ReportProgressWithGlobalID(_identifier, progressStep,
                new Achievement.ReportProgressCompletion(achivementReportCompleted));
        }
    }

    /// <summary>
    /// Sends 100 percent for the enum member's name, so each call completes that achievement
    /// outright.
    /// </summary>
    public void ReportProgressForOneStepAchievement(GlobalIdentifiersForOneStepAchievements _achievementId)
    {
        // Create identifier.
        string _identifier = System.Enum.GetName(typeof(GlobalIdentifiersForOneStepAchievements), _achievementId);
        NPBinding.GameServices.ReportProgressWithGlobalID(_identifier, 100.0,
            new Achievement.ReportProgressCompletion(achivementReportCompleted));

    }
    



    /// <summary>
    /// Shared completion callback for all reports; it only logs, so a failed report is not retried.
    /// </summary>
    private void achivementReportCompleted(bool _status, string _error)
    {
        if (_status)
        {
            Debug.Log("Achievement successfully reported");
        }
        else
        {
            Debug.Log("Failed to report progress of achievement with Error={1}."+_error);
        }
    }

    /// <summary>
    /// Grants ad removal and both weapon unlocks in memory and in PlayerPrefs, saves them and
    /// reports REMOVE_ADS. Raising "SyncWithGameServer" lets listeners such as SelectCharacter
    /// unlock their characters at once. The spike and axe completions follow 3 and 6 seconds later
    /// through Invoke, which finds the methods by their string names, so renaming either method
    /// stops its report.
    /// </summary>
    public void BuyNoAds()
    {
        isNoAds = true;
        IsSpikeUnlocked = true;
        IsAxeUnlocked = true;
        SpikeStatus = 25;
        AxeStatus = 25;
        PlayerPrefs2.SetBool("IS_NOADS", true);

        ReportProgressForOneStepAchievement(GlobalIdentifiersForOneStepAchievements.REMOVE_ADS);

        PlayerPrefs.SetInt("SPIKE_STATUS", 25);
        PlayerPrefs2.SetBool("IS_SPIKE_UNLOCKED", true);
        PlayerPrefs.SetInt("AXE_STATUS", 25);
        PlayerPrefs2.SetBool("IS_AXE_UNLOCKED", true);
        PlayerPrefs.Save();

        //AD STATUS SYNC CALL
        EventManager.TriggerEvent("SyncWithGameServer");

        Invoke("reportUnlockForInvoke1", 3);
        Invoke("reportUnlockForInvoke2", 6);

        AdManager.instance.HideBanner();
    }

    /// <summary>
    /// Reached only through the Invoke string in BuyNoAds, as is reportUnlockForInvoke2.
    /// </summary>
    void reportUnlockForInvoke1()
    {
        reportProgressForIncrementalAchievement(GlobalIdentifiersForIncrementalAchievements.UNLOCK_SPIKE_WARIOR, true, 0);
    }
    void reportUnlockForInvoke2()
    {
        reportProgressForIncrementalAchievement(GlobalIdentifiersForIncrementalAchievements.UNLOCK_AXE_WARIOR, true, 0);
    }

}
