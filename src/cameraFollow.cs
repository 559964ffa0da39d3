/*
 * Until game over, updates the camera each frame from the first two objects tagged "Player". It
 * keeps its own x, takes its height from their distance clamped to 8–22 and takes its z from their
 * midpoint. On "GameOver" it stops following and uses DOTween to move to a close-up at height 3
 * beside the current-turn player while turning toward the opponent. "Restart" resumes following
 * from the pose saved in Start.
 */
using UnityEngine;
using DG.Tweening;

public class cameraFollow : MonoBehaviour
{
    GameObject[] targetObj;
    bool isGameOver;
    private float maxDistance = 22f;
    private float minDistance = 8f;

    private Vector3 startingPositionOfCamera;
    private Vector3 startingRotationOfCamera;

    void OnEnable()
    {
        EventManager.StartListening("GameOver", gameOver);
        EventManager.StartListening("Restart", restart);
    }

    void OnDisable()
    {
        EventManager.StopListening("GameOver", gameOver);
        EventManager.StopListening("Restart", restart);
    }

    // Use this for initialization
    void Start()
    {
        targetObj = GameObject.FindGameObjectsWithTag("Player");
        print("LEN:" +targetObj.GetLength(0));

        startingPositionOfCamera = this.transform.position;
        startingRotationOfCamera = this.transform.eulerAngles;
    }
	// Update is called once per frame
	void Update ()
    {
        if (!isGameOver)
        {
            FindAndTargetPlayers();
            SetCameraPos();
        }
    }

    
    void FindAndTargetPlayers()
    {
        // Re-fetched every frame, so the camera follows whichever objects carry the tag now;
        // indices 0 and 1 serve as the two players.
        targetObj = GameObject.FindGameObjectsWithTag("Player");
    }

    /// <summary>
    /// The clamped value becomes the camera height: 30 apart → 22, 5 apart → 8, 15 apart → 15.
    /// </summary>
    float findDistance()
    {
        float distance = Vector3.Distance(targetObj[1].transform.position, targetObj[0].transform.position);
        if(distance> maxDistance)
        {
            distance = maxDistance;
        }
        if(distance< minDistance)
        {
            distance = minDistance;
        }
        return distance;
    }

    void SetCameraPos()
    {
        this.transform.position = new Vector3(this.transform.position.x, findDistance(), findMidPoint().z);
    }

    /// <summary>
    /// Snaps back to the saved pose at once, without tweening.
    /// </summary>
    void restart()
    {
        isGameOver = false;
        this.transform.position = startingPositionOfCamera;
        this.transform.eulerAngles = startingRotationOfCamera;
    }

    Vector3 findMidPoint()
    {
        return (targetObj[0].transform.position + targetObj[1].transform.position) * 0.5f;
    }

    /// <summary>
    /// Uses the targets from the last Update. The current turn decides which index is the close-up
    /// player. The move and a first look-at start together, and lookAtOpponent aims again from the
    /// close-up position once the move completes.
    /// </summary>
    void gameOver()
    {
        isGameOver = true;
        
        GameObject player = null;
        GameObject opponent = null;
        if (gameLoop.Player1sTurn)
        {
            player = targetObj[0];
            opponent = targetObj[1];
        }
        else
        {
            player = targetObj[1];
            opponent = targetObj[0];
        }

        Vector3 closeUpPosition = new Vector3(player.transform.position.x, 3, findMidPoint().z);

        this.transform.DOLookAt(opponent.transform.position, 1, AxisConstraint.X);
        this.transform.DOMove(closeUpPosition, 0.5f, false).OnComplete(lookAtOpponent);
    }
    void lookAtOpponent()
    {
        GameObject opponent = null;
        if (gameLoop.Player1sTurn)
        {
            opponent = targetObj[1];
        }
        else
        {
            opponent = targetObj[0];
        }
        this.transform.DOLookAt(opponent.transform.position, 1, AxisConstraint.X);
    }
}
