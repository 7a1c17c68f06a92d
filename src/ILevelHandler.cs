/*
 * Receives experience gains and level-up calls from ExpComponent and LevelComponent.
 */
using UnityEngine;

interface ILevelHandler
{
    void OnLevelUp();
    void OnExpGain(float amount);
}
