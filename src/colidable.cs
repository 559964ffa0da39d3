/*
 * On trigger entry, when both colliders share a tag or this object is tagged "PlayerKiller", sends
 * "DIE" with DeadParameters to the other object and its children.
 */
using UnityEngine;

public class colidable : MonoBehaviour
{

    void OnTriggerEnter(Collider other)
    {
        if (this.tag== other.tag || this.tag== "PlayerKiller")
        {
            print("HIT!!!!! ");
            DeadParameters _deadParameters = new DeadParameters();
            _deadParameters.KillerName = this.name;
            // Objects without Player report "SPIKE", which matches a case in ScoreKeeper's
            // kill-style switch.
            if (this.gameObject.GetComponent<Player>() != null)
            {
                _deadParameters.KillerUsedWeapon = this.gameObject.GetComponent<Player>().LastUsedWeapon;
            }
            else
            {
                _deadParameters.KillerUsedWeapon = "SPIKE";
            }
            _deadParameters.ActionPosition = this.gameObject.transform.position;
            other.BroadcastMessage("DIE", _deadParameters);
        }
    }
}
