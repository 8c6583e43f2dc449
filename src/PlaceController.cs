/*
 * Sets up the duel backdrop by activating one of several place objects and tinting the border and
 * group sprites from a character's colors. The first Setup also randomizes the weather. The
 * overload taking a place index selects that place itself and tolerates missing border renderers.
 */
using UnityEngine;

public class PlaceController : MonoBehaviour
{
    [SerializeField] public GameObject[] places;

    [SerializeField] public PlaceGroupController[] placeGroups;

    [SerializeField] public SpriteRenderer borderRender;

    [SerializeField] public SpriteRenderer bkgBorderRender;

    [SerializeField] public SpriteRenderer bkgTopBorderRender;

    [SerializeField] public WeatherManager weatherManager;

    public void RandomPlace()
    {
        // Integer Random.Range excludes its upper bound, so every place can be chosen and exactly
        // one is left active.
        var index = Random.Range(0, places.Length);

        for (var i = 0; i < places.Length; i++) places[i].SetActive(index == i);
    }

    public void Setup(Color primaryColor, Color secondaryColor, Color contentColor)
    {
        borderRender.color = secondaryColor;

        bkgBorderRender.color = secondaryColor;

        bkgTopBorderRender.color = secondaryColor;

        foreach (var group in placeGroups) group.Setup(primaryColor, contentColor);

        SetupWeather(contentColor);
    }

    private void SetupWeather(Color color)
    {
        // Each weather flag is picked at random.
        weatherManager.Setup(GARTEVO_Utils.RandomBoolean(), GARTEVO_Utils.RandomBoolean(), color);
    }

    public void Setup(Color primaryColor, Color secondaryColor, Color contentColor, int place)
    {
        for (var i = 0; i < places.Length; i++) places[i].SetActive(place == i);

        if (borderRender != null)
            borderRender.color = secondaryColor;

        if (bkgBorderRender != null)
            bkgBorderRender.color = secondaryColor;

        if (bkgTopBorderRender != null)
            bkgTopBorderRender.color = secondaryColor;

        foreach (var group in placeGroups) group.Setup(primaryColor, contentColor);
    }
}
