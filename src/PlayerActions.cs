using UnityEngine;

/// <summary>
/// Enum of all the actions a player can take
/// </summary>
public enum PlayerActions
{
    /// <summary>
    /// SingleAttack is 0, the default value of an unset PlayerActions field.
    /// </summary>
    SingleAttack,
    DoubleAttack,
    BlockAttack,
    Special
}
