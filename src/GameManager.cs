/*
 * Coordinates a round. StartGame revives the character, resets score and damage, bumps a stored
 * game count and broadcasts "start game". EndGame stops the machine, broadcasts "end game" and
 * branches into reset, win or loss. After a win, StartNextLevel or YouWinAnimation restores
 * isPlaying and restarts the machine after a fixed delay.
 */
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour 
{	
	public static GameManager instance;
	public bool isPlaying { get; internal set; }
	public int gameCount {
		// Creates the stored count as 0 on first read, so StartGame's ++ always has a value to
		// increment.
		get {
			if (!PlayerPrefs.HasKey("gameCount")) {
				PlayerPrefs.SetInt("gameCount", 0);
			}
			return PlayerPrefs.GetInt("gameCount");
		}
		private set {
			PlayerPrefs.SetInt("gameCount", value);
		}
	}
  
  public CharacterController characterController;
  [SerializeField] NetColliderBehavior netColliderBehavior;
  [SerializeField] MachineDamageController machineDamageController;
  [SerializeField] MachineController machineController;
  // From a win until the next level starts; a reset in that time still ends the round.
  bool isStartingNextLevel;

  public void DebugDisableDeath(bool isDisabled) {
    characterController.DebugDisableDeath(isDisabled);
  }
  
  void Awake ()
	{
		Application.targetFrameRate = 60;
		instance = this;
    isPlaying = false;
  }
  
  public void IngameTouchInput() 
  {
    characterController.Stroke();
  }

  public void StartGame() {
    characterController.Revive();
    netColliderBehavior.TurnFireOff();
    isPlaying = true;
    ScoreManager.instance.Reset();
    machineDamageController.Reset();
    characterController.StopCelebration();

    gameCount++;
    Messenger.Broadcast("start game");
  }

  public void ResetGame() {
    Time.timeScale = 1;
    EndGame(reset: true);
  }

  public void EndGame(bool winning = false, bool reset = false)
  {
    // A call after the round has ended is ignored, except a reset during a win's wait. For
    // example, a win sets isPlaying false and isStartingNextLevel true, so a later ResetGame still
    // runs the reset branch.
    if (!isPlaying && !(reset && isStartingNextLevel)) { return; }
    isPlaying = false;
    isStartingNextLevel = false;
    
    machineController.StopMachine();
    Messenger.Broadcast("end game", winning);

    if (reset) {
      // After a win the next level must not start, and what the win show would stop is stopped; the
      // win music stops with the round's end in AudioManager.
      StopCoroutine("StartNextLevel");
      StopCoroutine("YouWinAnimation");
      FireworksController.instance.StopFireworks();
      machineController.RewindMachineAnimator();
      characterController.StopCelebration();
      UIManager.instance.GameEnded(false, true);
    } else if (winning) {
      isStartingNextLevel = true;
      characterController.Win();
      machineController.SetCurrentLevelToBeaten();
      if (!machineController.ShouldPlayWinAnimation()) {
        StartCoroutine("StartNextLevel");
      } else {
        StartCoroutine("YouWinAnimation");
      }
    } else {
      UIManager.instance.GameEnded(false);
    }
  }

  IEnumerator StartNextLevel() {
    // The next level begins 11.2 s after the win: 9 s of celebration, then 2.2 s more.
    yield return new WaitForSeconds(9);
    characterController.StopCelebration();
    yield return new WaitForSeconds(2.2f);
    isPlaying = true;
    machineController.StartMachine();
  }

  /// <summary>
  /// The machine restarts 18.1 s after the win (2 + 2 + 6 + 3 + 2 + 3.1). WaitForSeconds runs on
  /// scaled time, so pausing stretches every step.
  /// </summary>
  IEnumerator YouWinAnimation() {
    yield return new WaitForSeconds(2);
    FireworksController.instance.StartFireworks();
    AudioManager.instance.PlayWinMusic();
    yield return new WaitForSeconds(2);
    UIManager.instance.ShowWinPanel();
    yield return new WaitForSeconds(6);
    machineController.RewindMachineAnimator();
    yield return new WaitForSeconds(3);
    FireworksController.instance.StopFireworks();
    yield return new WaitForSeconds(2);
    characterController.StopCelebration();
    yield return new WaitForSeconds(3.1f);
    isPlaying = true;
    machineController.StartMachine();
  }

  public void PauseGame(bool shouldPause) {
    UIManager.instance.OpenPause(shouldPause);
    Messenger.Broadcast("pause game", shouldPause);
    // A zero time scale freezes scaled-time waits such as those above, which is why ResetGame sets
    // it back to 1.
    Time.timeScale = shouldPause ? 0 : 1;
  }
}
