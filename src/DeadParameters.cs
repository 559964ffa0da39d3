/*
 * Data handed to Player.DIE: the killer's name, the weapon used and the position.
 */
using UnityEngine;

public class DeadParameters : MonoBehaviour {

    public string KillerName;
    public string KillerUsedWeapon;
    public Vector3 ActionPosition;
}
