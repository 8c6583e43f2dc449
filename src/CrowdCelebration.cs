/*
 * Colors a crowd of characters and sets their mood after a match, then plays a cheering or
 * negative clip when shown. Show picks the clip from isHappy, which only the mood-setting Setup
 * overloads assign, so one of them should run before Show.
 */
using UnityEngine;

//Controller for crowd celebration after a match is found
public class CrowdCelebration : MonoBehaviour
{
    public CrowdCharacter[] crowCharacters;
    AudioSource audioSource;
    bool isHappy;
    public AudioClip[] celebrationClips, negativeClips;
    void Start() {
        audioSource = GetComponent<AudioSource>();
    }
    public void Setup(Color playerColor, Color enemyColor)
    {
        foreach (var character in crowCharacters)
        {
            // Each character independently sides with player or enemy, and its mood is left
            // untouched.
            Color characterColor = GARTEVO_Utils.RandomBoolean() ? playerColor : enemyColor;
            character.Setup(characterColor);
        }
    }

    public void Setup(bool playerWin, Color playerColor, Color enemyColor)
    {
        isHappy = playerWin;

        foreach (var character in crowCharacters)
        {
            Color characterColor = GARTEVO_Utils.RandomBoolean() ? playerColor : enemyColor;
            // A character is happy when it sides with the winner; for example playerWin false and
            // an enemy-colored character gives happy true.
            bool happy = (characterColor == playerColor) ? playerWin : !playerWin;
            character.Setup(happy, characterColor);
        }
    }

    public void SetupHappy(Color playerColor)
    {
        Setup(true, playerColor);
    }

    public void SetupSad(Color playerColor)
    {
        Setup(false, playerColor);
    }

    public void Setup(bool isHappy, Color playerColor)
    {
        this.isHappy = isHappy;
        foreach (var crowdCharacter in crowCharacters)
        {
            crowdCharacter.Setup(isHappy, playerColor);
        }
    }

    public void Show()
    {
        ManageSound();
        GetComponent<Animator>().Play("Crowd_Show_UI");
    }

    public void Hide()
    {
        GetComponent<Animator>().Play("Crowd_Hide");
    }

    void ManageSound()
    {
        // Integer Random.Range excludes the maximum, so the index always falls within the chosen
        // array.
        audioSource.clip =  isHappy ? celebrationClips[Random.Range(0, celebrationClips.Length)] : negativeClips[Random.Range(0, negativeClips.Length)];
        audioSource.Play();
    }
}
