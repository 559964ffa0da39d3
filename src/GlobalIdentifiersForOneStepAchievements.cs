/*
 * Declares twelve one-step achievement identifiers, numbered from zero by declaration order, so
 * reordering them changes their values.
 */
using UnityEngine;

public enum GlobalIdentifiersForOneStepAchievements
{
    REMOVE_ADS,
    LOCALMULTIPLAYER,
    ONESTEP_KILL,
    TWOSTEP_KILL,
    THREESTEP_KILL,
    SPIKE_KILL,
    ONESTEP_WIN,
    TWOSTEP_WIN,
    THREESTEP_WIN,
    SPIKE_WIN,
    SOCIAL,
    RATE
};
