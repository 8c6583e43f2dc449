/*
 * Randomizes one crowd figure: the body sprite and a happy or sad face come from the shared
 * CrowdStateManager, and the body, face and head are all tinted the same color, while the head
 * keeps its sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrowdCharacter : MonoBehaviour {
    public Image bodyImage;
    public Image faceImage;
    public Image headImage;

    public CrowdStateManager crowdCelebration;


    public void Setup(bool isHappy, Color color) {
        bodyImage.sprite = crowdCelebration.randomBody();
        faceImage.sprite = isHappy ? crowdCelebration.randomHappyFace() : crowdCelebration.randomSadFace();

        bodyImage.color = color;
        faceImage.color = color;
        headImage.color = color;
    }

    public void Setup(Color color) {
        // The mood is a coin flip from GARTEVO_Utils.RandomBoolean.
        bool isHappy = GARTEVO_Utils.RandomBoolean();
        Setup(isHappy, color);
    }
}
