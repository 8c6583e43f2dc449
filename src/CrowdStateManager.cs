/*
 * Holds the sprite pools for crowd figures and hands out a random entry from each.
 */
using System;
using UnityEngine;

public class CrowdStateManager : MonoBehaviour {
    public Sprite[] bodySprites;
    public Sprite[] happyFaceSprites;
    public Sprite[] sadFaceSprites;

    public Sprite randomBody() {
        // The int overload of Random.Range excludes the maximum, so any index from 0 to Length - 1
        // can come back; an empty array gives index 0 and throws.
        return bodySprites[UnityEngine.Random.Range(0, bodySprites.Length)];
    }

    public Sprite randomHappyFace() {
        return happyFaceSprites[UnityEngine.Random.Range(0, happyFaceSprites.Length)];
    }

    public Sprite randomSadFace() {
        return sadFaceSprites[UnityEngine.Random.Range(0, sadFaceSprites.Length)];
    }
}
