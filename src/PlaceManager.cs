/*
 * Recolours a scene's sprites from three colours: the background takes the primary colour, the
 * border and background border take the secondary colour, and each entry in contentRenders takes
 * the content colour.
 */
using UnityEngine;

public class PlaceManager : MonoBehaviour
{
    public SpriteRenderer backgroundRender;
    public SpriteRenderer borderRender;
    public SpriteRenderer bkgBorderRender;
    public SpriteRenderer bkgTopBorderRender;

    public SpriteRenderer[] contentRenders;

    public void Setup(Color primaryColor, Color secondaryColor, Color contentColor)
    {
	    backgroundRender.color = primaryColor;
	    borderRender.color = secondaryColor;
	    bkgBorderRender.color = secondaryColor;

	    foreach (SpriteRenderer render in contentRenders)
	    {
	       render.color = contentColor;
	    }
    }
}
