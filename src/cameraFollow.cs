using UnityEngine;
using DG.Tweening;

public class cameraFollow : MonoBehaviour
{
    GameObject[] targetObj;
    bool isGameOver;
    private float maxDistance = 22f;
    private float minDistance = 8f;

    private Vector3 tmpV3;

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

        startingPositionOfCamera = new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z);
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
        targetObj = GameObject.FindGameObjectsWithTag("Player");
    }

    float findDistance()
    {
        float _temp = Vector3.Distance(targetObj[1].transform.position, targetObj[0].transform.position);
        if(_temp> maxDistance)
        {
            _temp = maxDistance;
        }
        if(_temp< minDistance)
        {
            _temp = minDistance;
        }
        return _temp;
    }

    void SetCameraPos()
    {
        this.transform.position = new Vector3(this.transform.position.x, findDistance(), findMidPoint().z);
    }

    void restart()
    {
        isGameOver = false;
        this.transform.position = startingPositionOfCamera;
        this.transform.eulerAngles = startingRotationOfCamera;
    }

    Vector3 findMidPoint()
    {
        Vector3 _temp = new Vector3();

        _temp = (targetObj[0].transform.position + targetObj[1].transform.position) * 0.5f;
        return _temp;
    }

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

        Vector3 v3_2 = new Vector3(player.transform.position.x, 3, findMidPoint().z);


        Vector3 v3_3 = new Vector3(30, transform.rotation.y, transform.rotation.z);


        this.transform.DOLookAt(opponent.transform.position, 1, AxisConstraint.X);
        this.transform.DOMove(v3_2, 0.5f, false).OnComplete(()=>loo());
    }
    void loo()
    {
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
        this.transform.DOLookAt(opponent.transform.position, 1, AxisConstraint.X);
    }
}
