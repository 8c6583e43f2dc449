/*
 * Toggles a select button and a selected marker so that exactly one of the two is active.
 */
using UnityEngine;
using UnityEngine.UI;


public class SelectPlayerButtonManager : MonoBehaviour
{
	public GameObject selectButton;
	public GameObject selectedImage;


	public void ShowSelectStyle()
	{
		selectButton.SetActive (true);
		selectedImage.SetActive (false);
	}


	public void ShowSelectedStyle()
	{
		selectButton.SetActive (false);
		selectedImage.SetActive (true);
	}
}
