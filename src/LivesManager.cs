/*
 * Keeps the player's lives in PlayerPrefs: 20 on first read, unlimited after the "Remove ads"
 * purchase message, one fewer per RemoveLife and 10 more per EarnLives. When lives fall below 1, a
 * refill time one minute ahead is stored. A once-a-second check started in Awake grants 10 lives
 * after that time, and each change is broadcast as "LifeManager:lives:change".
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LivesManager : MonoBehaviour
{
	const int livesByEarning = 10;
	public static LivesManager instance;
	public bool hasInfiniteLives
	{
		get
		{
			if (!PlayerPrefs.HasKey("HasInfiniteLives"))
			{
				return false;
			}
			return PlayerPrefs.GetInt("HasInfiniteLives") == 1;
		}
		set
		{
			var val = 0;
			if (value)
			{
				val = 1;
			}
			PlayerPrefs.SetInt("HasInfiniteLives", val);
		}
	}
    
	public int livesLeft
	{
		get
		{
			// Infinite lives override the stored count, so reads return int.MaxValue whatever is
			// saved.
			if (hasInfiniteLives)
			{
				return int.MaxValue;
			}
			if(!PlayerPrefs.HasKey("LivesLeft"))
			{
        PlayerPrefs.SetInt("LivesLeft", 20);
			}
			return PlayerPrefs.GetInt("LivesLeft");
		}
		set
		{
			PlayerPrefs.SetInt("LivesLeft", value);
		}
	}

    public DateTime outOfLivesTime
    {
        get
        {
            if (PlayerPrefs.HasKey("OutOfLivesTime"))
            {
				// Stored as the DateTime binary form inside a string. DateTime.MinValue means no
				// refill time was ever set.
				var stringVal = PlayerPrefs.GetString("OutOfLivesTime");
				var longVal = long.Parse(stringVal);
				return DateTime.FromBinary(longVal);
            }
			return DateTime.MinValue;
        }
		private set
		{
			var longVal = value.ToBinary();
			PlayerPrefs.SetString("OutOfLivesTime", longVal.ToString());
		}
    }

	[SerializeField] Text earnLivesButtonText;

	void Awake()
	{
		instance = this;
		InvokeRepeating("CheckReviveTime", 0f, 1f);
		Messenger.AddListener<string>("PurchaseManager:product:bought", OnProductBought);
	}

	void OnProductBought(string productName)
	{
		if(productName == "Remove ads")
		{
			hasInfiniteLives = true;
			Messenger.Broadcast("LifeManager:lives:change", int.MaxValue);
		}
	}

	public int GetLivesLeft()
	{
		return livesLeft;
	}
    	
    public int RemoveLife() {
        var newLives = livesLeft-1;
        livesLeft = newLives;
        Messenger.Broadcast("LifeManager:lives:change", newLives);

        if(livesLeft < 1) {
            outOfLivesTime = UnbiasedTime.Instance.Now().AddMinutes(1);
        }
        return livesLeft;
	}
    
    public int EarnLives() 
    {
        StartCoroutine("CountLives", livesLeft);
        livesLeft += livesByEarning;
        return livesLeft;
	}

  /// <summary>
  /// Broadcasts each value from the old count up to the new one, 0.1 s apart: from 0 with 10
  /// earned, it sends 0 through 10, eleven broadcasts over 1.1 s.
  /// </summary>
  IEnumerator CountLives(int oldValue = 0) {
    int i = 0;
    while (oldValue + i <= livesLeft) {
      yield return new WaitForSeconds(.1f);
      Messenger.Broadcast("LifeManager:lives:change", oldValue + i);
      i++;
    }
  }
        
    void CheckReviveTime () {
        if(GetLivesLeft() < 1 && GetTimeToLivesSign() >= 0) {
            EarnLives();
        }
    }

    TimeSpan GetTimeToLivesTimeSpan() {
        return outOfLivesTime.Subtract(UnbiasedTime.Instance.Now());
    }
    
    int GetTimeToLivesSign() {
        // The result is non-negative once the current time has reached the refill time.
        return DateTime.Compare(UnbiasedTime.Instance.Now(), outOfLivesTime);
    }
    
    public string GetDisplayTimeToLives() {
        if (outOfLivesTime == DateTime.MinValue) {
            return "-1";
        } else if(GetTimeToLivesSign() < 0) {
            // Uses the Minutes component, so 1 min 40 s shows "1 MIN" and 40 s shows "40 SEC".
            if(GetTimeToLivesTimeSpan().Minutes < 1) {
                return GetTimeToLivesTimeSpan().Seconds.ToString() + " SEC";
            } else {
                return GetTimeToLivesTimeSpan().Minutes.ToString() + " MIN";
			}
		}
		return "0 SEC";
	}
}
