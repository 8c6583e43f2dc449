/*
 * Tints a place group: the background sprite takes the primary color and every content sprite
 * takes the content color.
 */
using UnityEngine;

public class PlaceGroupController : MonoBehaviour
{
    [SerializeField] public SpriteRenderer bkgRenderer;

    [SerializeField] public SpriteRenderer[] contentRenderers;

    public void Setup(Color primaryColor, Color contentColor)
    {
        bkgRenderer.color = primaryColor;

        foreach (var renderer in contentRenderers) renderer.color = contentColor;
    }
}
