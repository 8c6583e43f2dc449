/*
 * One level button on a level-select screen. Setup stores the level number, colours the circle and
 * label, shows either a lock or the number, and shows up to three stars. SelectLevelCircle raises
 * UserDidSelectLevel with the level number unless the circle is locked. The second Setup overload
 * only recolours and leaves level, lock state and stars as they were.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class LevelCircle : MonoBehaviour
{
	public UnityAction<int> UserDidSelectLevel;
    
	public Image backImage;
	public Image circleImage;
	public Text levelLabel;
	public Image lockImage;
	public Image selectImage;

	[Header("Colors")] public Color mainColor;
	public Color availableColor;
	public Color lockedColor;

	[Space] public bool isLocked;

	public LevelStars levelStarsManager;

	public int level;

	public void Setup(int level, int stars, bool isLocked, Color mainColor, Color availableColor, Color lockedColor, Color textColor, UnityAction<int> callback)
	{
		this.level = level;
		// += adds the callback, so calling Setup twice on the same circle subscribes it twice, and
		// a selection then invokes it twice.
		UserDidSelectLevel += callback;
        
		levelLabel.color = textColor;
		// Requires a CustomOutline component on the label; its outline takes the same colour as
		// the text.
		levelLabel.GetComponent<CustomOutline>().effectColor = textColor;
		levelLabel.text = level.ToString();

		this.mainColor = mainColor;
		this.availableColor = availableColor;
		this.lockedColor = lockedColor;
        
		backImage.color = mainColor;
		circleImage.color = availableColor;
        
        ManageLocked(isLocked);
        ManageStars(stars);
	}

    public void ManageLocked(bool locked)
    {
        isLocked = locked;
	    
        // A locked circle hides its number and inner circle and shows the lock icon; an unlocked
        // one does the reverse.
        levelLabel.gameObject.SetActive(!locked);
        circleImage.gameObject.SetActive(!locked);
        lockImage.gameObject.SetActive(locked);
    }

	public void ManageStars(int stars)
	{
        // Zero stars hides the whole star row rather than showing three empty stars.
        if (stars == 0)
        {
            levelStarsManager.gameObject.SetActive(false);
            return;
        }
        levelStarsManager.gameObject.SetActive(true);
        levelStarsManager.ManageStars(stars);
	}

	public void SelectLevelCircle()
	{
		// isLocked is set by ManageLocked, so a selection on a locked circle is ignored without
		// any notice.
		if (isLocked)
		{
			return;
		}
        UserDidSelectLevel?.Invoke(level);
	}

	public void Setup(Color mainColor, Color availableColor, Color lockedColor, Color textColor)
	{
		levelLabel.color = textColor;
		levelLabel.GetComponent<CustomOutline>().effectColor = textColor;

		this.mainColor = mainColor;
		this.availableColor = availableColor;
		this.lockedColor = lockedColor;
        
		backImage.color = mainColor;
		circleImage.color = availableColor;
	}
}
