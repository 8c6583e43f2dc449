/*
 * Drives a row of round circles: sets their background, fills one per color, crosses out the rest
 * when finished, and plays show or hide animations.
 */
using UnityEngine;

public class RoundsPanel : MonoBehaviour 
{
    public RoundMatchCircle[] roundCircles;

    public Animator animator;

    private void Start()
    {
         animator = GetComponent<Animator>();
    }
    public void Setup(Color bkgColor) 
    {
        foreach(var item in roundCircles)
        {
            item.Setup(bkgColor);
        }
    }
    /// <summary>
    /// Circles past the color count stay unchanged unless isFinish; with 2 colors and 3 circles,
    /// the third gets a cross.
    /// </summary>
    public void Setup(System.Collections.Generic.List<Color> colors, bool isFinish)
    {
        for(int i = 0; i < roundCircles.Length; i++)
        {
            if (i < colors.Count)
            {
                roundCircles[i].Fill(colors[i]);
            }
            else if (isFinish)
            {
                roundCircles[i].ShowCross();
            }
        }
    }
    public void Show()
    {
        animator.Play("RoundsPanel_Show");
    }
    public void Hide()
    {
        animator.Play("RoundsPanel_Hide");
    }
}
