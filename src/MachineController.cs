/*
 * Runs the machine opponent through a chain of MachineLevel objects. StartMachine loads the
 * current level's animator controller and music, then StartShooting waits for the animator's Ready
 * flag before setting score values, the health bar and shooting phases. StopMachine halts shooting
 * and healing and clears balls. The After... methods pick the next level, advancing along
 * nextLevel only once SetCurrentLevelToBeaten has marked the current one.
 */
using System.Collections;
using UnityEngine;

public class MachineController : MonoBehaviour
{
    [SerializeField] Animator animator;
    [SerializeField] MachineLevel startingLevel;
    [SerializeField] MachineShootingController shootingController;
    [SerializeField] MachineDamageController damageController;

    MachineLevel currentLevel;

    public static MachineController instance;

    void Awake()
    {
        instance = this;
        Messenger.AddListener("start game", OnStartGame);
        // Ready starts true so the first StartShooting does not wait. KillMachine and the exit
        // sequence clear it, and AfterMachineEnter sets it again.
        animator.SetBool("Ready", true);
    }

    void OnStartGame()
    {
        StartMachine();
    }

    public void StartMachine()
    {
        // Only the first start falls back to startingLevel; later starts keep whichever level
        // SetupLevel last chose.
        if(currentLevel == null)
        {
            currentLevel = startingLevel;
        }

        HotSwapAnimatorController(currentLevel.animatorController);
        AudioManager.instance.SetMusic(currentLevel.music);
        damageController.Reset();        
        StartCoroutine("StartShooting");
    }
        
    public string GetMachineLevelName() {
        return currentLevel.name;
    }

    IEnumerator StartShooting()
    {
        // Polls every frame, so shooting begins only once Ready is true again, for example after
        // an exit and re-entry.
        while (!animator.GetBool("Ready"))
        {
            yield return null;
        }

        SetUpScoreManager(currentLevel);

        // The level named Hellfire hides the health bar and disables the damage collider, so balls
        // cannot hurt it. Other levels take their heal time, where 0 turns healing off.
        if(currentLevel.name == "Hellfire") {
            damageController.StopHealthBar();
            damageController.TurnOffColliders();
        }
        else {
            damageController.healthLoopTime = currentLevel.machineHealTime;
            damageController.StartHealthBar();
        }

        yield return new WaitForSeconds(0.3f);
        shootingController.StartShooting(currentLevel.phases);
    }
    
    public void StopMachine()
    {
        shootingController.StopShooting();
        
        damageController.StopHealing();

        BallPool.instance.EvaporateAllActiveBalls(true);
        // A machine that is exploding, or already on the starting level, skips the exit. Otherwise
        // it exits, and its health bar returns 2.2 s later.
        if (!animator.GetBool("Explode") && currentLevel.name != startingLevel.name) {
            StartCoroutine("ExitAndEnterLevel1");
        }
    }

    IEnumerator ExitAndEnterLevel1() {
        damageController.Reset();
        animator.SetTrigger("Exit");
        animator.SetBool("Ready", false);
        yield return new WaitForSeconds(2.2f);
        damageController.StartHealthBar();
    }

    public bool ShouldPlayWinAnimation() {
        return currentLevel.playWinAnimationAfterThis;
    }
    bool hasExited() {
        return animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.ExitBroken") ||
        animator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash("Base Layer.ExitNormal");
    }

    void AfterMachineExplode() {
        animator.SetBool("YouWin", ShouldPlayWinAnimation());
    }

    void AfterMachineExitBroken() {
        // Cancels any pending swap first. Only a beaten level advances; otherwise the current
        // level stays.
        StopCoroutine("SetupLevel");
        if (currentLevel.isBeaten) {
            StartCoroutine("SetupLevel", currentLevel.nextLevel);
        }
    }

    void AfterMachineExitNormal() {
        StartCoroutine("SetupLevel", startingLevel);
        AudioManager.instance.PlayMenuMusic();
    }

    IEnumerator SetupLevel(MachineLevel level) {
        yield return null;
        currentLevel = level;
        HotSwapAnimatorController(currentLevel.animatorController);
    }

    void AfterMachineEnter()
    {
        animator.SetBool("Ready", true);
    }

    public void SetCurrentLevelToBeaten() {
        currentLevel.isBeaten = true;
    }

    IEnumerator RestartParameters() {
        yield return null;
        animator.SetBool("YouWin", false);
        animator.SetBool("Ready", true);
    }
    public void RewindMachineAnimator() {
		animator.SetBool("YouWin", false);
    }

    void SetUpScoreManager(MachineLevel level) {
        ScoreManager.instance.racketHitPoints = level.racketHitPoints;
        ScoreManager.instance.machineHitPoints = level.machineHitPoints;
        ScoreManager.instance.machineDestroyPoints = level.machineDestroyPoints;
        ScoreManager.instance.ResetHitCount();
    }

    void ResetAllLevels(MachineLevel level)
    {
        level.isBeaten = false;
        if(level.nextLevel != null) {
            ResetAllLevels(level.nextLevel);
        }
    }

    void HotSwapAnimatorController(RuntimeAnimatorController overrideController)
    {
        // Assigning a controller restarts the Animator at default states and parameters, so each
        // layer's state and time, plus Ready and YouWin, are saved and reapplied. States match by
        // name hash: a layer at 0.4 of a state resumes at 0.4 of the same-named state.
        var cachedAnimatorStates = new AnimatorStateInfo[animator.layerCount];

        for (var i = 0; i < animator.layerCount; i++) {
            cachedAnimatorStates[i] = animator.GetCurrentAnimatorStateInfo(i);
        }

        var cachedReady = animator.GetBool("Ready");
        var cachedYouWin = animator.GetBool("YouWin");

        animator.runtimeAnimatorController = null;
        animator.runtimeAnimatorController = overrideController;

        // Evaluates the new controller without advancing time, so the Play and SetBool calls below
        // act on it.
        animator.Update(0f);

        for (var i = 0; i < animator.layerCount; i++) {
            animator.Play(cachedAnimatorStates[i].nameHash, i, cachedAnimatorStates[i].normalizedTime);
        }

        animator.SetBool("Ready", cachedReady);
        animator.SetBool("YouWin", cachedYouWin);
    }
}
