/*
 * Drives one panel of circle boxes: it fills the boxes with types for a game mode, tints them and
 * the arrow, and spawns fail-score and explosion effects at a box's position. Every index-based
 * method addresses the same circleBoxesGO list, so callers must pass an index within its count.
 * Effects that draw above the panel are parented to the Canvas on the transform root, which has to
 * exist. Arrow and circle visibility are driven only by named animator states.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CirclePanelController : MonoBehaviour {
    public List<GameObject> circleBoxesGO;
    public Animator panelAnimator;
    public Image arrowImage;

    public bool isFlip;
    public GameObject failScoreTextPrefab;
    public GameObject hitFXUIPrefab;
    public GameObject particlesUIPrefab;

    public void ManageArrowColor(Color color){
        arrowImage.color = color;
    }

    public void ManageCirclesColor(Color color){
        foreach (GameObject g in circleBoxesGO) {
            g.GetComponent<CircleBox>().Setup(color);
        }
    }

    /// <summary>
    /// Boxes past the end of the type list are emptied, and types beyond the box count are ignored;
    /// with 5 boxes and 3 types, boxes 3 and 4 become empty.
    /// </summary>
    public void FillCircleBoxes(List<CircleBoxType> circleBoxTypes, MatchGame.Mode gameMode) {
        for (var i = 0; i < circleBoxesGO.Count; i++) {
            if (i < circleBoxTypes.Count) {
                circleBoxesGO[i].GetComponent<CircleBox>().SetCircleBoxType(circleBoxTypes[i], gameMode);
            } else {
                circleBoxesGO[i].GetComponent<CircleBox>().SetEmptyCircleBoxType();
            }
        }
    }

    public void ShowWrongCircle(int index, float value, bool isFlip) {
        GameObject go = circleBoxesGO[index];
        go.GetComponent<CircleBox>().ShowWrongCircle();

        GameObject failScoreGO = Instantiate(failScoreTextPrefab);
        // SetParent keeps the world scale, so the local scale is then forced to 1 to take on the
        // canvas scale. The position is set in world space after parenting, so the text lands on
        // the box.
        failScoreGO.transform.SetParent(transform.root.GetComponent<Canvas>().transform);
        failScoreGO.transform.localScale = new Vector3(1, 1, 1);
        failScoreGO.transform.position = go.transform.position;

        failScoreGO.GetComponent<FailScoreManager>().FillValue(value, isFlip);
    }

    public void ExplodeButton(int index, CircleBoxType circleBoxType, MatchGame.Mode gameMode) {
        GameObject circleButtonPositionedGO = circleBoxesGO[index];
        circleButtonPositionedGO.GetComponent<CircleBox>().PlayExplode();

        Color color = circleBoxType.GetColor(gameMode);
        Vector3 position = circleButtonPositionedGO.transform.position;

        GameObject hitFXUIGO = Instantiate(hitFXUIPrefab);
        // The hit flash is a child of this panel, while the particles go under the root canvas.
        hitFXUIGO.transform.SetParent(this.transform);
        hitFXUIGO.GetComponent<Image>().color = color;
        hitFXUIGO.transform.position = position;

        GameObject particlesUIGO = Instantiate(particlesUIPrefab);
        CanvasFixer.SetParentAndReset(particlesUIGO, transform.root.GetComponent<Canvas>().transform);
        particlesUIGO.transform.position = position;

        // For ANY, GetColor falls through to white in most modes, so the hit flash is white while
        // the particles use all four palette colors from AllColors.
        if (circleBoxType == CircleBoxType.ANY) {
            particlesUIGO.GetComponent<ButtonExplodeManager>().StartExplode(CircleBoxTypeExtension.AllColors(gameMode));
        } else {
            particlesUIGO.GetComponent<ButtonExplodeManager>().StartExplode(color);
        }
    }

    /// <summary>
    /// Takes the same steps as ExplodeButton; only the particle call differs, using
    /// StartExplodeInvert.
    /// </summary>
    public void ExplodeButtonInvert(int index, CircleBoxType circleBoxType, MatchGame.Mode gameMode) {
        GameObject circleButtonPositionedGO = circleBoxesGO[index];
        circleButtonPositionedGO.GetComponent<CircleBox>().PlayExplode();

        Color color = circleBoxType.GetColor(gameMode);
        Vector3 position = circleButtonPositionedGO.transform.position;

        GameObject hitFXUIGO = Instantiate(hitFXUIPrefab);
        hitFXUIGO.transform.SetParent(this.transform);
        hitFXUIGO.GetComponent<Image>().color = color;
        hitFXUIGO.transform.position = position;

        GameObject particlesUIGO = Instantiate(particlesUIPrefab);
        CanvasFixer.SetParentAndReset(particlesUIGO, transform.root.GetComponent<Canvas>().transform);
        particlesUIGO.transform.position = position;

        if (circleBoxType == CircleBoxType.ANY) {
            particlesUIGO.GetComponent<ButtonExplodeManager>().StartExplodeInvert(CircleBoxTypeExtension.AllColors(gameMode));
        } else {
            particlesUIGO.GetComponent<ButtonExplodeManager>().StartExplodeInvert(color);
        }
    }



    public void MoveArrow(int index) {
        // Index 2 plays "ArrowPosition_2_Anim", so the animator needs one such state for each box
        // index.
        panelAnimator.Play("ArrowPosition_" + index + "_Anim");
    }

    public void HideArrow(){
        panelAnimator.Play("ArrowHide_Anim");
    }

    public void ShowCircles() {
        panelAnimator.Play("CirclePanel_ShowCircles");
    }

    /// <summary>
    /// Unity also calls a method named Reset in the editor when the component is added or reset;
    /// the body is empty, so nothing changes then.
    /// </summary>
    public void Reset(){
    }
}
