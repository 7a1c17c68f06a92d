/*
 * Single-method callback that signals a goal has been reached.
 */
using UnityEngine;

interface IOnGoalReached
{
    void GoalReached();
}
