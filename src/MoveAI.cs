/*
 * Plays a computer opponent by sending action names to RelatedPlayerRef. Each makeMove chooses one
 * action and uses Invoke to schedule the next call, and the first call comes 4 s after Start.
 * Choices depend on the distance between the first two objects tagged Player.
 */
using UnityEngine;

public class MoveAI : MonoBehaviour {
    public GameObject RelatedPlayerRef;
    GameObject[] targetObj;
    float minDistance = 5.5f;

    void Start() {
        FindAndTargetPlayers();

        Invoke("makeMove", 4);
        Debug.Log("START AI");

    }




    void makeMove() {

        int randomMove = Random.Range(0, 10);

        // Within 5.5 units there is a 1-in-4 chance to block, with the next move after 4 s;
        // otherwise it uses Special, with the next move after 2 s.
        if (findDistance() <= minDistance) {
            if (Random.Range(0,4) == 0) {
                RelatedPlayerRef.BroadcastMessage(PlayerActions.BlockAttack.ToString());
                Invoke("makeMove", 4);
            } else
            {
                RelatedPlayerRef.BroadcastMessage(PlayerActions.Special.ToString());
                Invoke("makeMove", 2);
            }

            return;
        }

        

        // Values 0 to 6 of 0 to 9 (7 in 10) pick DoubleAttack, with the next move in 2 to 2.5 s;
        // values 7 to 9 pick SingleAttack, with the next move in 1 to 1.5 s.
        if (randomMove <= 6) {
            RelatedPlayerRef.BroadcastMessage(PlayerActions.DoubleAttack.ToString());
            Invoke("makeMove", 2 + Random.Range(0f, 0.5f));
            return;
        }
        if (randomMove > 6) {
            RelatedPlayerRef.BroadcastMessage(PlayerActions.SingleAttack.ToString());
            Invoke("makeMove", 1 + Random.Range(0f, 0.5f));

            return;
        }
    }

    void FindAndTargetPlayers() {
        targetObj = GameObject.FindGameObjectsWithTag("Player");

    }

    /// <summary>
    /// Needs at least two objects tagged Player; the array is filled once in Start and never
    /// refreshed.
    /// </summary>
    float findDistance() {
        return Vector3.Distance(targetObj[1].transform.position, targetObj[0].transform.position);
    }

}
