/*
 * Shows the revenge button's badge only when hasRevenge is true.
 */
using UnityEngine;

public class RevengeButtonPanel : MonoBehaviour {

    public GameObject badge;

    public void Setup(bool hasRevenge) {
        badge.SetActive(hasRevenge);
    }
}
