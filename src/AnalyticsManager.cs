/*
 * Forwards game events received through Messenger to Unity Analytics as custom events. Each event
 * carries a small dictionary of parameters read from other singletons at the moment the event
 * arrives. Listeners are registered in Start, so events broadcast before this component's Start
 * runs are not reported. Purchase and click events pass their string argument straight through as
 * their one parameter.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Analytics;

public class AnalyticsManager : MonoBehaviour
{

	void Start()
	{
        Messenger.AddListener<string>("PurchaseManager:product:bought", OnProductBought);
        Messenger.AddListener("start game", OnStartGame);
        Messenger.AddListener<bool>("end game", OnEndGame);
        Messenger.AddListener<bool>("pause game", OnPauseGame);

        Messenger.AddListener<string>("UI:click", OnClick);
    }

	void OnStartGame()
	{
		string eventName = "Game.Started";

		Dictionary<string, object> dic = new Dictionary<string, object>();
		// Values are read when the event fires, so the lives count is the one at game start. The
		// character comes from the PlayerPrefs-backed property, which reads as Main Character if
		// nothing is stored.
		dic.Add("livesLeft", LivesManager.instance.GetLivesLeft());
		dic.Add("character", CharacterManager.instance.currentCharacter);
		dic.Add("sound", AudioManager.instance.soundSetting);
		dic.Add("music", AudioManager.instance.musicSetting);

		Analytics.CustomEvent(eventName, dic);
	}

	/// <summary>
	/// A win reports the beaten level's name, while a loss reports the score and the machine's level name.
	/// </summary>
	void OnEndGame(bool winning)
	{
		if (winning) {
			string eventName = "Game.LevelReached";

			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("level", MachineController.instance.GetMachineLevelName());
			Analytics.CustomEvent(eventName, dic);
		
		} else {
			string eventName = "Game.Over";

			Dictionary<string, object> dic = new Dictionary<string, object>();
	        dic.Add("points", ScoreManager.instance.GetCurrent());
	        dic.Add("level", MachineController.instance.GetMachineLevelName());
	        Analytics.CustomEvent(eventName, dic);
    	}
    }

	void OnPauseGame(bool shouldPause)
	{
		string eventName = "Game.Paused";
        // Sent with no parameters, so the pause flag is not part of the event.
        Analytics.CustomEvent(eventName, null);
	}

	void OnProductBought(string product)
	{
		string eventName = "Store.boughtProduct";

		Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("product", product);
        Analytics.CustomEvent(eventName, dic);
	}

	/// <summary>
	/// Public, so it can be called directly as well as through the UI:click listener.
	/// </summary>
	public void OnClick(string buttonName)
	{
		string eventName = "UI.click";

		Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("button", buttonName);
        Analytics.CustomEvent(eventName, dic);
	}

}
