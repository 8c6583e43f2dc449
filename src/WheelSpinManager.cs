/*
 * Spins the prize wheel and finds the prize under the arrow. On Start it sets a random angle
 * aligned to 60° pieces, lets PrizesManager lay out the prizes and tints each piece from its
 * matching section. StartSpinningWheel turns the wheel at constant speed, and StartStoppingWheel
 * replaces that with a curve-driven slowdown. While the wheel spins, Update feeds its angle to the
 * arrow and the prize layer. After it stops, ManageStopIndex gets the index from the arrow,
 * highlights that piece and tells the canvas what was won.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class WheelSpinManager : MonoBehaviour {
    public float spinSpeed = 500;

    public UnityEngine.Events.UnityAction<PrizeType, int> WheelSpinDidStop;

    Coroutine spinCoroutine;

    public AnimationCurve spinCurve;
    public float curveTimePercent = 0.25f;

    public WheelSpinArrowManager arrowManager;
    public GameObject wheelWodden;

    private bool isSpinning = false;
    private bool isStopping = false;

    public GameObject[] pieces;
    private int currentPieceIndex;

    public PrizesManager prizesManager;
    public WheelSpinCanvasController canvasController;

    private float pieceAngle = 60f;

    /* Start/Update */
    void Start() {
        // 360 / 60 gives six positions; Range(1, 7) picks k from 1 to 6. That gives angles of 30,
        // 90, …, 330 degrees, each half a piece away from a 60° boundary.
        int count = (int)(360f / pieceAngle);
        float angle = ((Random.Range(1, count + 1)) * pieceAngle) - pieceAngle * 0.5f;
        transform.eulerAngles = new Vector3(0, 0, angle); 

        // The prize layer takes the same angle so the sections line up with the pieces.
        prizesManager.ManageRotation(angle);

        prizesManager.Setup();
        ColorizePieces(prizesManager.prizeSectionManagers);
    }

    void ColorizePieces(PrizeSectionManager []prizeSectionManagers) {
        for (int i = 0; i < pieces.Length; ++i) {
            // Piece i takes the colour of section i, so prizeSectionManagers must be at least as
            // long as pieces. Coin pieces at odd indices are darkened by 0.04, so neighbouring
            // coin pieces differ in shade.
            var color = prizeSectionManagers[i].GetColorPrize();

            if (prizeSectionManagers[i].GetPrizeType() == PrizeType.Coins && i % 2 != 0)
            {
                color = GARTEVO_Utils.ChangeColorBrightness(color, -0.04f);
            }

            pieces[i].GetComponent<Image>().color = color; 
        }
    }

    // 0 : wodden color
    // 1 : arrow color
    public void Setup(Color wheelColor, Color arrowColor)
    {
        wheelWodden.GetComponent<Image>().color = wheelColor;

        arrowManager.gameObject.GetComponent<Image>().color = arrowColor;
    }

    public void StartSpinningWheel()
    {
        if (isSpinning)
        {
            return;
        }

        isSpinning = true;

        canvasController.ShowSpinButton(false);
        canvasController.ShowStopButton(true);

        // Any earlier spin coroutine is stopped before the new one starts.
        if (spinCoroutine != null)
        {
            StopCoroutine(spinCoroutine);
        }

        arrowManager.SetupArrow(pieceAngle, transform.eulerAngles.z);
        spinCoroutine = StartCoroutine(StartSpin());
    }

    IEnumerator StartSpin() {

        float rotation = 0;

        while (true)
        {
            // Turns at a constant spinSpeed degrees per second until StartStop stops this
            // coroutine.
            rotation = spinSpeed * Time.deltaTime;

            transform.Rotate(0, 0, rotation);

            yield return null;
        }
    }

    public void StartStoppingWheel() {
        if (isStopping)
        {
            return;
        }

        isStopping = true;

        StartCoroutine(StartStop());
    }

    IEnumerator StartStop()
    {
        // Waits a random 0 to 1 second before slowing, so the stop point is not fixed by the
        // moment of the tap.
        yield return new WaitForSeconds(Random.Range(0, 1f));

        StopCoroutine(spinCoroutine);

        float curveTime = 0;
        float rotation = 0;

        while (isSpinning)
        {
            // Speed follows spinCurve sampled at curveTime × curveTimePercent; with 0.25, four
            // seconds reach a curve input of 1. The wheel stops on the first frame the curve gives
            // a negative value, and that frame's small backward step has already been applied.
            var value = spinCurve.Evaluate(curveTime * curveTimePercent);

            rotation = spinSpeed * Time.deltaTime * value;

            transform.Rotate(0, 0, rotation);

            curveTime += Time.deltaTime;

            isSpinning = (rotation >= 0);

            if (!isSpinning)
            {
                arrowManager.StopArrow();
                // Clearing isStopping allows the next stop request.
                isStopping = false;

                StartCoroutine(ManageStopIndex());
            }

            yield return null;
        }
    }

    void Update()
    {
		// The arrow and the prize layer follow the wheel only while it turns.
		if (isSpinning) {
            float wheelAngle = transform.eulerAngles.z;

            arrowManager.ManageCollision(wheelAngle);
            prizesManager.ManageRotation(wheelAngle);
        }
    }

    IEnumerator ManageStopIndex()
    {
        // Half a second after the stop, the arrow maps the final angle to an index. That index
        // selects both the prize section and the wheel piece.
        yield return new WaitForSeconds(0.5f);

        int index = arrowManager.Index(transform.eulerAngles.z);
        PrizeSectionManager prizeSectionManager = prizesManager.prizeSectionManagers[index];

        AnimatePiece(prizeSectionManager, index);

        // The event is raised only when a handler is attached; the canvas has already been told
        // the prize through AnimatePiece.
        if (WheelSpinDidStop != null) {
            WheelSpinDidStop(prizeSectionManager.GetPrizeType(), prizeSectionManager.PrizeValue());
        }
    }

    void AnimatePiece(PrizeSectionManager prizeSection, int index) {
        currentPieceIndex = index;

        GameObject piece = pieces[index];

        int wheelWoddenIndex = wheelWodden.transform.GetSiblingIndex();
        // Moves the won piece next to the wooden rim in sibling order, which changes where it
        // draws among the canvas children, before playing its highlight animation.
        piece.transform.SetSiblingIndex(wheelWoddenIndex - 1);

        piece.GetComponent<Animator>().Play("WheelSection_Anim");

        canvasController.ShowWonScreen(prizeSection.GetPrizeType(), prizeSection.PrizeValue());
    }

    public void ShowPrizes() {
        // Returns the last won piece to its default animation; HideWonScreen calls this.
        GameObject piece = pieces[currentPieceIndex];
        piece.GetComponent<Animator>().Play("WheelSection_Default_Anim");
    }
}
