/*
 * Names four states: VotedOut, HittingBall, OnTheScreen and Destroy.
 */
using UnityEngine;

public enum BaseBallStatus
{
    VotedOut,
    HittingBall,
    OnTheScreen,
    Destroy
}
