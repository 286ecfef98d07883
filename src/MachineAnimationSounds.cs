/*
 * Thin relays that each pass the call on to the matching AudioManager.instance sound method, so
 * callers holding this component need no audio manager reference.
 */
using UnityEngine;


public class MachineAnimationSounds : MonoBehaviour {
  public void machineEnterSound() {
    AudioManager.instance.MachineEnter();
  }

  public void machineExitNormalSound() {
    AudioManager.instance.MachineExitNormal();
  }

  public void machineExitBrokenSound() {
    AudioManager.instance.MachineExitBroken();
  }

  public void MachineExplotionSound() {
    AudioManager.instance.MachineExplotionSound();
  }

  public void MachineShootingSound() {
    AudioManager.instance.MachineHitShoot();
  }
}
