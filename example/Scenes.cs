// The host's part, in place of the Unity scene files: builds each scene from the game's real
// components, set and wired as the scene files would hold them, with blank placeholder clips and
// sprites where the scripts want art.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>
/// Each builder here runs inside Engine.Build, which wakes the new objects only after the builder
/// returns, so every field set below is in place when the components' Awake and OnEnable run.
/// </summary>
public static class Scenes {

    /// <summary>
    /// Makes the objects kept across scenes, registers the scenes and opens the main menu.
    /// </summary>
    public static void Start() {
        // The scenes are registered first because LoadScene finds builders by name, and Kept is
        // built before the menu because MainMenu binds buttons to ScoreKeeper.instance.
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Game", Game);
        // LoadScene destroys every root object that DontDestroyOnLoad has not marked, so these
        // objects outlive the menu load only if their own scripts mark them, as AdManager's Awake
        // does.
        Engine.Build(Kept);
        Engine.LoadScene("MainMenu");
    }

    public static void Kept() {
        GameObject sound = new GameObject("SoundManager");
        SoundManager soundManager = sound.AddComponent<SoundManager>();
        soundManager.musicSource = sound.AddComponent<AudioSource>();
        soundManager.musicSource.clip = new AudioClip { name = "music" };
        soundManager.musicSource.loop = true;
        // playOnAwake is read in the AudioSource's Awake, which runs only after this builder
        // returns, so setting it here still starts the music.
        soundManager.musicSource.playOnAwake = true;

        ScoreKeeper scoreKeeper = new GameObject("ScoreKeeper").AddComponent<ScoreKeeper>();
        scoreKeeper.isPersistant = true;
        // Each bonus comes back from MakePrefab, out of the engine's object list: it never wakes,
        // no scene load destroys it, and only the copies made by Instantiate come alive.
        scoreKeeper.Bonusx1Prefab = bonus("Bonusx1");
        scoreKeeper.Bonusx2Prefab = bonus("Bonusx2");
        scoreKeeper.Bonusx3Prefab = bonus("Bonusx3");
        scoreKeeper.BonusxSpikePrefab = bonus("BonusxSpike");

        new GameObject("AdManager").AddComponent<AdManager>();
    }

    public static void MainMenu() {
        SelectCharacter select = new GameObject("SelectCharacter").AddComponent<SelectCharacter>();
        select.chr1 = warrior(select, 1, false);
        select.chr2 = warrior(select, 2, true);
        select.chr3 = warrior(select, 3, true);

        button("Achievements", null, ScoreKeeper.instance.OpenAchievementsPage);
        button("SignOut", null, ScoreKeeper.instance.SignOut);
        // The button gets no click listener of its own; IAPButton's Awake, after this builder
        // returns, finds the Button added just before it and hooks the purchase to its clicks.
        IAPButton removeAds = button("RemoveAds", null, null).AddComponent<IAPButton>();
        removeAds.productId = "remove_ads";
        removeAds.onPurchaseComplete.AddListener(ScoreKeeper.instance.BuyNoAds);
    }

    /// <summary>
    /// The fighters stand apart on z, player 1 on the negative side; a spike waits past player 2.
    /// </summary>
    public static void Game() {
        GameObject player1 = fighter("Player1", -6, true);
        GameObject player2 = fighter("Player2", 6, false);

        GameObject spike = new GameObject("PlayerKiller") { tag = "PlayerKiller" };
        spike.transform.position = new Vector3(0, 0, 9);
        spike.AddComponent<colidable>();
        // The spike's box spans z 8.9 to 9.1; with player 2's body 1 deep, the overlap test needs
        // the centres under 0.6 apart on z, so player 2 touches it once its centre passes 8.4.
        box(spike, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 0.2f), true);

        GameObject canvas = new GameObject("Canvas");
        // Player 1 always gets buttons; without "2p" player 2 gets none and MoveAI drives it, with
        // RelatedPlayerRef pointing at player 2 itself.
        buttonPanel(canvas, player1, 1);
        if (gameLoop.is2Player)
            buttonPanel(canvas, player2, 2);
        else
            player2.AddComponent<MoveAI>().RelatedPlayerRef = player2;

        GameObject camera = new GameObject("Camera");
        camera.transform.position = new Vector3(12, 8, 0);
        camera.transform.eulerAngles = new Vector3(30, -90, 0);
        camera.AddComponent<cameraFollow>();

        pauseMenu(canvas);

        // The loop is made last and its prefabs are set before any frame runs: its Start, in the
        // first frame, calls startRound, which needs the tagged fighters and RoundIntroPrefab.
        gameLoop loop = new GameObject("gameLoop").AddComponent<gameLoop>();
        loop.GameOverPanelPrefab = gameOverPanel();
        loop.RoundIntroPrefab = roundIntro();
    }

    static GameObject fighter(string name, float z, bool isPlayer1) {
        GameObject go = new GameObject(name) { tag = "Player" };
        go.transform.position = new Vector3(0, 0, z);
        Player player = go.AddComponent<Player>();
        player.isPlayer1 = isPlayer1;
        placeholderClips(player);
        go.AddComponent<colidable>();
        go.AddComponent<Rigidbody>();
        box(go, new Vector3(0, 1, 0), new Vector3(1, 2, 1), false);

        // No state is set, so this Animator schedules nothing until CrossFade names one; then each
        // attack state sends PlaySwordSwingSound 0.1 s in, and Die sends PlayDeathSound 0.3 s in.
        Animator animator = go.AddComponent<Animator>();
        foreach (string attack in new[] { "Single", "Double", "Special" })
            animator.events[attack] = new[] { (0.1f, "PlaySwordSwingSound") };
        animator.events["Die"] = new[] { (0.3f, "PlayDeathSound") };

        GameObject sword = child(name + "Sword", go);
        sword.transform.localPosition = new Vector3(0, 1, isPlayer1 ? 0.9f : -0.9f);
        // The sword box is a trigger, so it raises OnTriggerEnter when it meets the other
        // fighter's body; boxes under one root, such as the fighter's own body, are never tested
        // together.
        player.SwordColider = box(sword, new Vector3(), new Vector3(0.2f, 0.2f, 1.2f), true);
        player.SwordFireParticleSystem = child(name + "SwordFire", sword).AddComponent<ParticleSystem>();
        player.StepsParticleSystem = child(name + "Steps", go).AddComponent<ParticleSystem>();
        player.ShieldParticleGameObject = child(name + "Shield", go);
        return go;
    }

    /// <summary>
    /// A player's action buttons; in three-button mode two attacks and the guard.
    /// </summary>
    static void buttonPanel(GameObject canvas, GameObject fighter, int number) {
        GameObject panel = child("Buttons" + number, canvas);
        panel.AddComponent<ButtonsPanel>();
        // Button names join the action and the player number, such as "Double2", which is the name
        // the click command takes.
        actionButton(panel, fighter, "Single" + number, PlayerActions.SingleAttack, 1f);
        actionButton(panel, fighter, "Double" + number, PlayerActions.DoubleAttack, 1.5f);
        if (!gameLoop.is3BottonEnabled)
            actionButton(panel, fighter, "Special" + number, PlayerActions.Special, 3f);
        actionButton(panel, fighter, "Block" + number, PlayerActions.BlockAttack, 2f);
    }

    static void actionButton(GameObject panel, GameObject fighter, string name, PlayerActions action, float penalty) {
        GameObject go = button(name, panel, null);
        ButtonTrigger trigger = go.AddComponent<ButtonTrigger>();
        trigger.RelatedPlayerRef = fighter;
        trigger.ButtonAction = action;
        trigger.PenaltyForPressing = penalty;
        trigger.isItGuard = action == PlayerActions.BlockAttack;
        go.AddComponent<DisableOnpress_button>();
    }

    /// <summary>
    /// Pause sits on the canvas, while Resume, ReMatch, BackToMenu, Music and SFX sit under the
    /// PauseMenu child, so that child's active state shows or hides them together.
    /// </summary>
    static void pauseMenu(GameObject canvas) {
        PauseMenu menu = canvas.AddComponent<PauseMenu>();
        menu.MusicOn = new Sprite { name = "MusicOn" };
        menu.MusicOff = new Sprite { name = "MusicOff" };
        menu.SFXOn = new Sprite { name = "SFXOn" };
        menu.SFXOff = new Sprite { name = "SFXOff" };
        button("Pause", canvas, menu.TogglePause);
        menu.PauseMenuObj = child("PauseMenu", canvas);
        button("Resume", menu.PauseMenuObj, menu.TogglePause);
        button("ReMatch", menu.PauseMenuObj, menu.ReMatch);
        button("BackToMenu", menu.PauseMenuObj, menu.BackToMenu);
        menu.MusicImage = button("Music", menu.PauseMenuObj, menu.ToggleMusic).GetComponent<Image>();
        menu.SFX = button("SFX", menu.PauseMenuObj, menu.ToggleSFX).GetComponent<Image>();
    }

    static GameObject gameOverPanel() {
        GameObject panel = new GameObject("GameOverPanel");
        button("Replay", panel, null).AddComponent<ReplayButton>();
        button("Menu", panel, null).AddComponent<GameOverBackToMenuButton>();
        return Engine.MakePrefab(panel);
    }

    /// <summary>
    /// The intro's animation plays the round's sound, then FIGHT's, then ends the intro.
    /// </summary>
    static GameObject roundIntro() {
        GameObject intro = new GameObject("RoundIntro");
        RoundManager roundManager = intro.AddComponent<RoundManager>();
        placeholderClips(roundManager);
        roundManager.numberSelector = intro.AddComponent<NumberSelector>();
        roundManager.numberSelector.Number1Sprite = new Sprite { name = "digit1" };
        roundManager.numberSelector.Number2Sprite = new Sprite { name = "digit2" };
        roundManager.numberSelector.Number3Sprite = new Sprite { name = "digit3" };
        roundManager.numberSelector.RoundNumberPlaceholder = child("RoundNumber", intro).AddComponent<Image>();
        roundManager.FightText = child("FightText", intro);
        roundManager.FightText.AddComponent<Image>().sprite = new Sprite { name = "FIGHT" };
        intro.AddComponent<RemoveMeOnGameOver>();
        // Each copy that gameLoop makes wakes and plays Intro from its Animator's OnEnable, so its
        // events fire 0.2, 1.2 and 2 seconds after the copy appears.
        animation(intro, "Intro", (0.2f, "PlayAudio_Round"), (1.2f, "PlayAudio_Fight"), (2f, "endOfAnimation"));
        return Engine.MakePrefab(intro);
    }

    /// <summary>
    /// A kill's bonus popup, gone when its animation ends.
    /// </summary>
    static GameObject bonus(string name) {
        GameObject popup = new GameObject(name);
        popup.AddComponent<SelfDestroy>();
        animation(popup, "Popup", (1f, "InitiateSelfDestruction"));
        return Engine.MakePrefab(popup);
    }

    /// <summary>
    /// State and events are set before the Animator wakes, so its OnEnable already finds them and
    /// turns each (seconds, method) pair into a timer that sends that message to the object.
    /// </summary>
    static void animation(GameObject go, string state, params (float, string)[] events) {
        Animator animator = go.AddComponent<Animator>();
        animator.state = state;
        animator.events[state] = events;
    }

    static GameObject child(string name, GameObject parent) {
        GameObject go = new GameObject(name);
        // Parenting keeps the world position, so localPosition is zeroed afterwards to put the
        // child exactly at its parent's position.
        go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3();
        return go;
    }

    static GameObject button(string name, GameObject parent, UnityAction onClick) {
        GameObject go = parent == null ? new GameObject(name) : child(name, parent);
        go.AddComponent<Image>().sprite = new Sprite { name = name };
        Button button = go.AddComponent<Button>();
        if (onClick != null) button.onClick.AddListener(onClick);
        return go;
    }

    static BoxCollider box(GameObject go, Vector3 center, Vector3 size, bool isTrigger) {
        BoxCollider collider = go.AddComponent<BoxCollider>();
        collider.center = center;
        collider.size = size;
        collider.isTrigger = isTrigger;
        return collider;
    }

    /// <summary>
    /// A blank clip, named after its field, in each of the component's clip fields.
    /// </summary>
    static void placeholderClips(Component component) {
        // GetFields gives public fields only and the type test is exact, so private clip fields
        // and fields of any other type stay empty.
        foreach (FieldInfo field in component.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
            field.SetValue(component, new AudioClip { name = field.Name });
    }

    static GameObject warrior(SelectCharacter select, int number, bool locked) {
        GameObject chr = new GameObject("chr" + number);
        Toggle toggle = child("Warrior" + number, chr).AddComponent<Toggle>();
        toggle.interactable = !locked;
        // The closure keeps this warrior's number; only a change to on calls selectChr, so turning
        // a toggle off selects nothing.
        toggle.onValueChanged.AddListener(on => { if (on) select.selectChr(number); });
        // The lock child shows only on a locked warrior, whose toggle Engine.Click then reports as
        // unable to be pressed.
        child("lock", chr).SetActive(locked);
        return chr;
    }
}
