/*
 * Runs one fighter. Action names arrive as messages from ButtonTrigger or MoveAI, play an
 * animation and tween the fighter along z. When the move completes it fires "EndOfTurn". Being on
 * guard decides whether DIE kills. The static isGameOverTriggered is shared by both players, so
 * "PlayerDied" fires only once until restart clears it.
 */
using UnityEngine;
using System;
using DG.Tweening;


public class Player : MonoBehaviour {
    static bool isGameOverTriggered = false;

	void Start () {
        
        // The sign of stepLength sets the direction: player 1 moves toward +z and the other player
        // toward −z, so the same offsets serve both.
        if (isPlayer1)
            stepLength = 1;
        else
            stepLength = -1;

        lastPosition = gameObject.transform.position.z;
        gameObject.GetComponent<Animator>().CrossFade("Idle",.3f);
        StepsParticleSystem.Stop();
        SwordFireParticleSystem.Stop();
        ShieldParticleGameObject.SetActive(false);
        
        rb = GetComponent<Rigidbody>();

        SwordColider.enabled = false;


    }

    void OnEnable() {
        Debug.Log("OnEnable" + GetInstanceID().ToString());
        EventManager.StartListening("Restart", restart);
    }

    void OnDisable() {
        Debug.Log("OnDisable" + GetInstanceID().ToString());
        EventManager.StopListening("Restart", restart);

    }

    void SingleAttack() {

        if (isPlayerAlive) {
            // The sword collider stays on from the start of the attack until endOfTurn turns it
            // off.
            SwordColider.enabled = true;
            Debug.Log("signleAttack Triggered" + GetInstanceID().ToString());

            // lastPosition is taken now so the delayed step is measured from where the move
            // started.
            lastPosition = gameObject.transform.position.z;
            gameObject.GetComponent<Animator>().CrossFade("Single", .3f);
            Invoke("movePlayerHalfStep", .35f);
            StepsParticleSystem.Play();
            ShieldParticleGameObject.SetActive(false);
            isGuarding = false;

            LastUsedWeapon = "SINGLE";


        }
    }

    void DoubleAttack() {
        if (isPlayerAlive) {
            SwordColider.enabled = true;
            Debug.Log("doubleAttack Triggered" + GetInstanceID().ToString());

            lastPosition = gameObject.transform.position.z;
            gameObject.GetComponent<Animator>().CrossFade("Double", .2f);
            Invoke("movePlayerFullStep", .2f);
            StepsParticleSystem.Play();
            ShieldParticleGameObject.SetActive(false);
            isGuarding = false;

            LastUsedWeapon = "DOUBLE";


        }
    }

    void Special() {
        if (isPlayerAlive) {
            SwordColider.enabled = true;
            Debug.Log("specialAttack Triggered" + GetInstanceID().ToString());

            lastPosition = gameObject.transform.position.z;
            gameObject.GetComponent<Animator>().CrossFade("Special", .2f);
            Invoke("movePlayerSpecial", .2f);
            StepsParticleSystem.Play();

            ShieldParticleGameObject.SetActive(false);
            isGuarding = false;

            LastUsedWeapon = "SPECIAL";


        }
    }

    /// <summary>
    /// A block turns the sword off, doesn't move, and ends the turn after 0.5 s through
    /// endOfMovements.
    /// </summary>
    void BlockAttack() {
        if (isPlayerAlive) {
            SwordColider.enabled = false;
            Debug.Log("block Triggered" + GetInstanceID().ToString());

            gameObject.GetComponent<Animator>().CrossFade("Block", .2f);
            Invoke("endOfMovements", .5f);

            ShieldParticleGameObject.SetActive(true);
            isGuarding = true;

            LastUsedWeapon = "BLOCK";
            // In realtime mode a block lapses after 5 s unless a later move has already cleared
            // isGuarding; an earlier block's timer is dropped.
            CancelInvoke("unGuard");
            if (gameLoop.isRealtime)
                Invoke("unGuard", 5);
        }
    }

    /// <summary>
    /// Acts only while still guarding, so an attack made after the block isn't reset to idle.
    /// </summary>
    void unGuard() {
        if (isGuarding) {
            isGuarding = false;
            ShieldParticleGameObject.SetActive(false);
            gameObject.GetComponent<Animator>().CrossFade("Idle", .2f);
        }

    }


    void movePlayerSpecial() {
        // Special moves two steps; for example, player 1 starting at z = 0 reaches z = 2 in 0.4 s.
        transform.DOMoveZ(lastPosition + (stepLength * 2), .4f).OnComplete(endOfMovements);

    }

    void movePlayerHalfStep() {
        // Example: the other player at z = 3 moves to z = 2.5.
        transform.DOMoveZ(lastPosition + (stepLength * .5f), .4f).OnComplete(endOfMovements);

    }


    void movePlayerFullStep() {
        transform.DOMoveZ(lastPosition + (stepLength * 1), .5f).OnComplete(endOfMovements);

    }


    void endOfMovements() {
       

        StepsParticleSystem.Stop();
        
        endOfTurn();
    }

    void restart() {

        gameObject.GetComponent<Animator>().CrossFade("Idle", .3f);
        lastPosition = gameObject.transform.position.z;
        // Moves 2 to 3 units in this player's step direction; for example, the other player at z =
        // 4 ends between z = 1 and z = 2.
        float offset = stepLength * UnityEngine.Random.Range(2f, 3f);
        transform.DOMoveZ(lastPosition + offset, 1f);
        gameObject.GetComponent<Animator>().CrossFade("Double", .1f);

        isPlayerAlive = true;
        // Clears the shared static flag so the next death can fire "PlayerDied" again.
        isGameOverTriggered = false;
        isDeathSoundPlayed = false;
    }

    /// <summary>
    /// EndOfTurn fires only while this player is alive, so a death partway through a move doesn't
    /// end the turn.
    /// </summary>
    void endOfTurn() {
        if (isPlayerAlive) {

            Debug.Log("endOfTurn" + GetInstanceID().ToString());
            SwordColider.enabled = false;

            EventManager.TriggerEvent("EndOfTurn");

        }
    }

    bool isItMyTurn {
        get {
            // True only while alive and when this player's side matches gameLoop.Player1sTurn.
            return isPlayerAlive && isPlayer1 == gameLoop.Player1sTurn;
        }
    }

    public void PlaySwordSwingSound() {
        SoundManager.instance.RandomizeSfx(SwordSwing1, SwordSwing2,SwordSwing3);

    }

    public void PlayDeathSound() {
        // The death sound plays once per life; restart resets the flag.
        if (!isDeathSoundPlayed) {
            SoundManager.instance.RandomizeSfx(Aah1, Aah2, Aah3);
            isDeathSoundPlayed=true;
        }
            
    }

    void DIE(DeadParameters param) {
        Debug.Log("is2Player:" + gameLoop.is2Player);
        Debug.Log("isPlayer1:" + isPlayer1);

        // A guarded hit plays the blocked sound; a killer named "PlayerKiller" kills even through
        // a guard, and any other hit leaves a guarding player alive.
        if (isGuarding) {
            SoundManager.instance.RandomizeSfx(hitToGuarded1, hitToGuarded2);
        }
        if (!isGuarding || param.KillerName=="PlayerKiller") {
            gameObject.GetComponent<Animator>().CrossFade("Die", .8f);
            SwordColider.enabled = false;
            isPlayerAlive = false;
            ShieldParticleGameObject.SetActive(false);
            SoundManager.instance.RandomizeSfx(hit1, hit2);
            if (!isGameOverTriggered) {
                EventManager.TriggerEvent("PlayerDied");
                isGameOverTriggered = true;
                // Progress is reported to ScoreKeeper only in a one-player game when the side that
                // died is not player 1.
                if (!gameLoop.is2Player && !isPlayer1)
                PersistantSingleton<ScoreKeeper>.instance.ReportProgressForKillStyle(param);
            }
        }
    }

    void YOU_WIN() {
        SwordFireParticleSystem.Play();
    }

    void NEW_GAME() {
        SwordFireParticleSystem.Stop();
    }


    public bool isPlayer1;
    public ParticleSystem StepsParticleSystem;
    public ParticleSystem SwordFireParticleSystem;
    public GameObject ShieldParticleGameObject;
    public BoxCollider SwordColider;
    /// <summary>
    /// z at the start of the current move; every step tween targets lastPosition plus a multiple of
    /// stepLength.
    /// </summary>
    float lastPosition;
    float stepLength;
    Rigidbody rb;
    bool isGuarding=false;




    public AudioClip hit1;
    public AudioClip hit2;
    public AudioClip miss1;
    public AudioClip miss2;
    public AudioClip hitToGuarded1;
    public AudioClip hitToGuarded2;

    public AudioClip SwordSwing1;
    public AudioClip SwordSwing2;
    public AudioClip SwordSwing3;

    public AudioClip Aah1;
    public AudioClip Aah2;
    public AudioClip Aah3;
    bool isDeathSoundPlayed=false;
    public bool isPlayerAlive = true;

    /// <summary>
    /// Set by each action to SINGLE, DOUBLE, SPECIAL or BLOCK; it stays "non" until the first
    /// action.
    /// </summary>
    public string LastUsedWeapon = "non";
}
