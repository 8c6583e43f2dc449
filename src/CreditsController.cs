/*
 * A credits screen that shows the app version and plays its show animation on start, then opens
 * external links from its buttons. On back, it hides itself and asks the SceneController to unload
 * its own scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsController : MonoBehaviour {
    public Text versionText;
    public Animator animator;

    void Start () {
        // Application.version is the version set in the project's player settings.
        versionText.text = "v " + Application.version;
        Show();
    }

    public void SelectMailButton () {
        Application.OpenURL("mailto:hello@studio.example?subject=DueLito");
    }

    public void SelectTwitterXButton(){
        Application.OpenURL("http://www.twitter.com/studiohandle");
    }

    public void SelectWebsiteButton(){
        Application.OpenURL("http://www.studio.example");
    }

    public void SelectAppsButton(){
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }

    public void SelectCountdownSFXButton(){
        Application.OpenURL("https://freesound.org/people/soundauthor/sounds/151268/");
    }

    public void SelectTickTockSFXButton(){
        Application.OpenURL("http://www.freesfx.co.uk/sfx/tick%20tock");
    }

    public void SelectBackButton() {
        // Hide is started first, then the unload is requested for the scene this object lives in,
        // with 0.3 passed to UnloadScene.
        Hide();
        SceneController.Controller.UnloadScene(gameObject.scene, 0.3f);
    }

    void Show(){
        animator.Play("Credits_Show");
    }

    void Hide(){
        animator.Play("Credits_Hide");
    }
}
