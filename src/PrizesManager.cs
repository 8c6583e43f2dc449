/*
 * Builds the wheel's prize layout. Setup counts how many characters are still locked and decides
 * how many sections get each prize type. FillPrizes then hands those prizes out over a shuffled
 * copy of the section array, so their positions change each time. Characters, then the skull, then
 * any spin and finally coins take the shuffled slots in that order, so coins fill whatever the
 * other types leave. ManageRotation keeps this object's angle matched to the wheel.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrizesManager : MonoBehaviour {
    public PrizeSectionManager[] prizeSectionManagers;

    public void Setup() {
        // There are at most three character prizes, fewer when fewer characters are locked, plus
        // one skull and no spin. Example with six sections and two locked characters: 2 character,
        // 1 skull, 0 spin and 6 - 2 - 1 - 0 = 3 coin sections.
        int numLockedCharacters = PlayerInfoController.Controller.GetTotalCharacters() - PlayerInfoController.Controller.GetTotalUnlockedCharacters();

        int numCharacters = 3;
        numCharacters = (numLockedCharacters < numCharacters) ? numLockedCharacters : numCharacters;

        int numSkull = 1;
        int numSpin = 0;
        int numCoins = prizeSectionManagers.Length - numCharacters - numSkull - numSpin;

        FillPrizes(numCharacters, numSkull, numSpin, numCoins);
    }

    /// <summary>
    /// Fisher–Yates shuffle on a copy. The public array keeps its order, so section i still pairs
    /// with wheel piece i, and only the prize each section receives changes.
    /// </summary>
    PrizeSectionManager[] ShufflePrizes(PrizeSectionManager[] prizeSectionManagers) {
        PrizeSectionManager[] copy = new PrizeSectionManager[prizeSectionManagers.Length];
        prizeSectionManagers.CopyTo(copy, 0);

        for (int i = 0; i < copy.Length; i++)
        {
            var temp = copy[i];
            int randomIndex = UnityEngine.Random.Range(i, copy.Length);
            copy[i] = copy[randomIndex];
            copy[randomIndex] = temp;
        }

        return copy;
    }

    private void FillPrizes(int numCharacters, int numSkull, int numSpin, int numCoins) {
        int count = 0;
        PrizeSectionManager[] managers = ShufflePrizes(prizeSectionManagers);

        // assign character 
        List<int> lockedCharacters = PlayerInfoController.Controller.GetLockedCharacters();

        List<int> chosenCharacters = new List<int>();

        for (int i = 0; i < numCharacters; ++i) {
            // The -1 start forces at least one draw. Redrawing while the index is already in
            // chosenCharacters keeps the character prizes distinct.
            int characterIndex = -1;
            while (chosenCharacters.IndexOf(characterIndex) != -1  || characterIndex == -1) {
                characterIndex = lockedCharacters[UnityEngine.Random.Range(0, lockedCharacters.Count)];
            }

            managers[i].Setup(PrizeType.Character, characterIndex);
            chosenCharacters.Add(characterIndex);
        }

        count = numCharacters;
        if (numSkull > 0) {
            managers[count].Setup(PrizeType.Skull, 0);
        }

        count = numCharacters + numSkull;
        if (numSpin > 0) {
            managers[count].Setup(PrizeType.Spin, 0);
        }

        count = numCharacters + numSkull + numSpin;
        if (numCoins > 0) {
            for (int i = count; i < (numCoins + count); i++)
            {
                // Unity's integer Random.Range excludes the max, so with the fallback limits a
                // coin prize is worth 150 to 239.
                int value = UnityEngine.Random.Range(PrizeCoinsValueMin(), PrizeCoinsValueMax());
                managers[i].Setup(PrizeType.Coins, value);
            }
        }
    }

    public void ManageRotation(float value) {
        transform.eulerAngles = new Vector3(0, 0, value);
    }

    /// <summary>
    /// A remote setting of zero or below falls back to the built-in limit; the max works the same
    /// way.
    /// </summary>
    private static int PrizeCoinsValueMin() {
        int value = UnityEngine.RemoteSettings.GetInt("prizeCoinsValueMin");
        return value <= 0 ? 150 : value;
    }

    private static int PrizeCoinsValueMax() {
        int value = UnityEngine.RemoteSettings.GetInt("prizeCoinsValueMax");
        return value <= 0 ? 240 : value;
    }
}
