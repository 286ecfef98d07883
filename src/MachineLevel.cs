/*
 * Per-level machine settings, linked by nextLevel into a chain. MachineController sets isBeaten at
 * runtime, and it decides whether an exit advances to the next level.
 */
using UnityEngine;

[System.Serializable]
public class MachineLevel : MonoBehaviour
{
    public string name;
    public ShootingPhase[] phases;
    public RuntimeAnimatorController animatorController;
    public MachineLevel nextLevel;
    public int racketHitPoints;
    public int machineHitPoints;
    public int machineDestroyPoints;
    public float machineHealTime;
    public AudioClip music;
    public bool playWinAnimationAfterThis;
    public bool isBeaten;
}
