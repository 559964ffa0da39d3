/*
 * Declares two incremental-achievement identifiers, valued zero and one by declaration order.
 */
using UnityEngine;

public enum GlobalIdentifiersForIncrementalAchievements
{
    UNLOCK_SPIKE_WARIOR,
    UNLOCK_AXE_WARIOR,
}
