/*
 * Each time the attached camera finishes rendering, OffscreenCamera is rendered again into a
 * temporary square texture. A screen-width square centered on screenshotContent is read back and
 * written out as a PNG, and the camera's previous target texture is put back before saving.
 */
using System.IO;
using UnityEngine;

public class OffscreenRendering : MonoBehaviour {

	[Tooltip("The camera that is used for off-screen rendering.")]
	public Camera OffscreenCamera;
    public GameObject screenshotContent;
    void OnPostRender(){
        CaptureAndSaveFrame ();
    }

    void CaptureAndSaveFrame(){
        RenderTexture modifiedImage = new RenderTexture(Screen.width, Screen.width, 24);
        RenderTexture source = OffscreenCamera.targetTexture;
        OffscreenCamera.targetTexture = modifiedImage;
        OffscreenCamera.Render ();
        // ReadPixels reads the active render texture.
        RenderTexture.active = modifiedImage;
        Texture2D renderedTexture = new Texture2D (Screen.width, Screen.width, TextureFormat.RGB24, false);
        Vector3 pos = OffscreenCamera.WorldToScreenPoint (screenshotContent.transform.position);
        // The square is centered on the content's screen point: with Screen.width 1080 and pos
        // (540, 960), the rect starts at (0, 420) and spans 1080 by 1080.
        renderedTexture.ReadPixels (new Rect (pos.x-Screen.width*0.5f,pos.y-Screen.width*0.5f, Screen.width, Screen.width), 0, 0, false);
        renderedTexture.Apply ();
        OffscreenCamera.targetTexture = source;
        RenderTexture.active = null;
        byte[] bytes = renderedTexture.EncodeToPNG ();
        // The file goes one folder above the data path and is overwritten on every call.
        File.WriteAllBytes(Application.dataPath + "/../shareimage.png", bytes);
        Destroy (renderedTexture);
        Destroy (modifiedImage);
    }
}
