using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// The wheel's won screen: the prize's icon and value over the wheel.
/// </summary>
public class WonPrizePanel : MonoBehaviour
{
	public Animator animator;
	public GameObject coinsGO;
	public Text coinsLabel;
	public GameObject characterGO;
	public Image faceImage;
	public GameObject skullGO;

	#region Show/Hide

	/// <summary>
	/// Shows only the icon of this prize: the coins with their value, or the character's face.
	/// </summary>
	public void Setup(PrizeType prizeType, int value)
	{
		coinsGO.SetActive(prizeType == PrizeType.Coins);
		characterGO.SetActive(prizeType == PrizeType.Character);
		skullGO.SetActive(prizeType == PrizeType.Skull);

		if (prizeType == PrizeType.Coins) {
			coinsLabel.text = value.ToString();
		} else if (prizeType == PrizeType.Character) {
			faceImage.sprite = FacesManager.Manager.SpriteFace(value);
		}
	}

	/// <summary>
	/// done grants the prize, so it is called for every prize type, the skull too.
	/// </summary>
	public void Show(PrizeType prizeType, UnityAction done)
	{
		animator.Play("WonPrizePanel_Show");

		if (done != null) {
			done();
		}
	}

	public void Hide()
	{
		animator.Play("WonPrizePanel_Hide");
	}

	#endregion
}
