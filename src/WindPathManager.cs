/*
 * Runs one wind streak. Show parents the object, places it at a random local point, tints its
 * trail one color at alpha 0.3 and restarts the PathMagic path. Update watches the path and, once
 * it ends, notifies WindDidFinish and destroys the object.
 */
using UnityEngine;
using UnityEngine.Events;
using Jacovone;

public class WindPathManager : MonoBehaviour
{
    public PathMagic pathMagic;
    public TrailRenderer trailRenderer;
    public UnityAction WindDidFinish;
    float maxXPos = 0.9f;

    public void Show(Transform parent, float maxYPos, Color color)
    {
        gameObject.transform.SetParent(parent);
        // X stays within ±0.9 and y within ±maxYPos of the parent's origin, both in local units.
        gameObject.transform.localPosition = new Vector2(Random.Range(-maxXPos, maxXPos), Random.Range(-maxYPos, maxYPos));
        Color startColor = new Color(color.r, color.g, color.b, 0.3f);
        Gradient gradient = new Gradient();
        gradient.colorKeys = new GradientColorKey[]
        {
            new GradientColorKey(startColor, 0),
            new GradientColorKey(startColor, 1)
        };
        // The color keys carry no alpha; the alpha keys give the trail its 0.3.
        gradient.alphaKeys = new GradientAlphaKey[]
        {
            new GradientAlphaKey(startColor.a, 0),
            new GradientAlphaKey(startColor.a, 1)
        };
        trailRenderer.colorGradient = gradient;
        pathMagic.Rewind();
        pathMagic.Play();
    }


    void Update()
    {
        // A currentPos of 1 or more ends the run; the listener is optional, and the object is
        // destroyed either way.
        if (pathMagic.currentPos >= 1)
        {
            if (WindDidFinish != null)
            {
                WindDidFinish();
            }
            Destroy(gameObject);
        }
    }
}
