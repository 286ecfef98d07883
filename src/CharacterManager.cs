/*
 * Selects one of three character looks by swapping the animator controller, the background sprite
 * and the character-specific scene objects. The choice is stored in PlayerPrefs under "Character".
 * Awake reapplies the stored choice, and AnalyticsManager reads the same property.
 */
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
	public static CharacterManager instance;

	[SerializeField] private Animator characterAnimator;
	[SerializeField] private SpriteRenderer background;

	[SerializeField] private GameObject queenItems;
	[SerializeField] private GameObject queenBackgroundFire;
	[SerializeField] private GameObject uzziItems;

	[SerializeField] private RuntimeAnimatorController mainAnimator;
	[SerializeField] private RuntimeAnimatorController queenAnimator;
	[SerializeField] private RuntimeAnimatorController uzziAnimator;

	[SerializeField] private Sprite mainBackground;
	[SerializeField] private Sprite queenBackground;
	[SerializeField] private Sprite uzziBackground;


    /// <summary>
    /// Reading can also write: a missing or empty key is saved as "Main Character" first, so the
    /// getter never returns an empty string.
    /// </summary>
    public string currentCharacter
    {
        get
        {
            
            if (!PlayerPrefs.HasKey("Character") || PlayerPrefs.GetString("Character") == string.Empty)
            {
                PlayerPrefs.SetString("Character", "Main Character");
            }
            return PlayerPrefs.GetString("Character");
        }
        set
        {
            PlayerPrefs.SetString("Character", value);
        }
    }


	void Awake()
	{
		instance = this;

		LoadCharacterByName(currentCharacter);
	}

	/// <summary>
	/// The name is saved before the switch. An unknown name is stored but changes nothing on
	/// screen, and the next Awake reads it back with the same result.
	/// </summary>
	public void LoadCharacterByName(string characterName)
	{
		currentCharacter = characterName;
		switch (currentCharacter)
		{
			case "Main Character":
				LoadMainCharacter();
				return;
			case "Queen":
				LoadQueenCharacter();
				return;
			case "Uzzi":
				LoadUzziCharacter();
				return;
		}
	}



	/// <summary>
	/// Each loader sets all three item groups, so switching never leaves another character's items
	/// visible. It also re-saves its own name, so calling it directly persists the choice too.
	/// </summary>
	public void LoadMainCharacter()
	{
		characterAnimator.runtimeAnimatorController = mainAnimator;
		background.sprite = mainBackground;
		uzziItems.SetActive(false);
		queenItems.SetActive(false);
		queenBackgroundFire.SetActive(false);

        currentCharacter = "Main Character";
    }

	public void LoadQueenCharacter()
	{
		characterAnimator.runtimeAnimatorController = queenAnimator;
		background.sprite = queenBackground;
		uzziItems.SetActive(false);
		queenItems.SetActive(true);
		queenBackgroundFire.SetActive(true);

        currentCharacter = "Queen";
    }

	public void LoadUzziCharacter()
	{
		characterAnimator.runtimeAnimatorController = uzziAnimator;
		background.sprite = uzziBackground;
		uzziItems.SetActive(true);
		queenItems.SetActive(false);
		queenBackgroundFire.SetActive(false);

        currentCharacter = "Uzzi";
    }
}
