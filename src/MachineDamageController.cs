/*
 * Tracks hits on the machine as a damage level from 0 to 4. Each qualifying ball collision raises
 * it, lights one more fire and lowers the health bar, and a heal loop lowers it one step every
 * healthLoopTime seconds. Reaching 4 destroys the machine, scores it and ends the round as a win.
 */
using System.Collections;
using UnityEngine;

public class MachineDamageController : MonoBehaviour
{
    [SerializeField] GameObject[] fires;
    [SerializeField] Animator machineAnimator;
    [SerializeField] HealthBarController healthBarController;
    [SerializeField] Collider2D collider;
    public float healthLoopTime;

    int damageLevel;
    int maxDamageLevel = 4;
    BallController ballCtrl;
    
    void OnCollisionEnter2D(Collision2D collision) {
        if(collision.gameObject.CompareTag("Ball")) {
            ballCtrl = collision.gameObject.GetComponent<BallController>();
            if(ballCtrl.hasTouchedRacket && !ballCtrl.hasDamagedMachine) {
                DamageMachine();
                AudioManager.instance.MachineHitSound();
            }
        }
    }

    void DamageMachine() {
        damageLevel++;
        UpdateMachineDamage();
        StartHealLoop();
    }

    void HealMachine() {
        if(damageLevel > 0) {
          machineAnimator.SetTrigger("HealUp");
            damageLevel--;
            AudioManager.instance.MachineRechargeSound();
            UpdateMachineDamage();
        }
    }
    void UpdateMachineDamage() {
        UpdateFires();
        // Integer math, then rounded: damage 1 gives 100*3/4 = 75, damage 3 gives 25, and damage 4
        // gives 0 and kills the machine.
        healthBarController.percentage = Mathf.RoundToInt(100 * (maxDamageLevel - damageLevel) / maxDamageLevel);
        if (damageLevel == maxDamageLevel) {
            KillMachine();
            // Cleared after KillMachine so the next round starts undamaged.
            damageLevel = 0;
        }
    }
    
    public void KillMachine() {
        for (int i = 0; i < fires.Length; i++)
        {
            fires[i].SetActive(false);
        }
        StopCoroutine("HealLoop");
        StartCoroutine("HideHealthBar");
        machineAnimator.SetTrigger("Explode");
        // Clearing Ready holds StartShooting until the animator flag is set again.
        machineAnimator.SetBool("Ready", false);
        AudioManager.instance.FireSounds(0);
        ScoreManager.instance.MachineDestroyed();
        GameManager.instance.EndGame(true);
    }
    
    public void Reset() {
        damageLevel = 0;
        collider.enabled = true;
        UpdateFires();
    }

    public void StartHealthBar() {
        healthBarController.ActivateHealthBar();
    }

    public void StopHealthBar() {
        StopCoroutine("HealLoop");
        StartCoroutine("HideHealthBar");
    }

    public void TurnOffColliders() {
        collider.enabled = false;
    }

    IEnumerator HideHealthBar() {
        yield return new WaitForSeconds(0.3f);
        healthBarController.DeactivateHealthBar();
    }
    
    void UpdateFires() {
        for (int i = 0; i < fires.Length; i++)
        {
            // Fire i is lit while damage exceeds i, so damage 2 lights fires 0 and 1.
            fires[i].SetActive(damageLevel > i);
            AudioManager.instance.FireSounds(damageLevel);
        }
    }

    void StartHealLoop() {
        // Stopping first means every hit restarts the heal timer.
        StopCoroutine("HealLoop");
        if(healthLoopTime == 0) {
            return;
        }
        StartCoroutine("HealLoop");
    }
    
    public void StopHealing() {
        StopCoroutine("HealLoop");
    }

    IEnumerator HealLoop() {
        yield return new WaitForSeconds(healthLoopTime);
        HealMachine();
        // Reschedules itself, so healing continues one step per interval until stopped; at damage
        // 0, HealMachine does nothing.
        StartHealLoop();
    }
}
