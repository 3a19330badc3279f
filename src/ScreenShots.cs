/*
 * Captures screen or camera pixels into the screenShot texture, held by a singleton that is
 * instantiated from the ScreenShots prefab in Resources on first access. There are two capture
 * paths. One is a coroutine that reads the screen at the end of the frame. The other renders a
 * camera directly into a temporary render texture and reads from that.
 */
using UnityEngine;
using System.Collections;

public class ScreenShots : MonoBehaviour
{
    private static ScreenShots _instance = null;
    public static ScreenShots Instance
    {
        get
        {
            if (_instance == null)
            {
                var prefab = Resources.Load<GameObject>("ScreenShots");
                var obj = GameObject.Instantiate(prefab);
                _instance = obj.GetComponent<ScreenShots>();
            }
            return _instance;
        }
    }

	public Texture2D screenShot;

	public IEnumerator CaptureScreenshot2(Rect rect)
	{
		// Reading the screen needs the frame to be fully rendered, so the read waits for the end
		// of the frame; callers must run this through StartCoroutine.
		yield return new WaitForEndOfFrame();

		screenShot = new Texture2D((int)rect.width, (int)rect.height, TextureFormat.RGB24, false);
        screenShot.ReadPixels(rect, 0, 0);
		screenShot.Apply();

		var bytes = screenShot.EncodeToJPG();
		string filename = Application.persistentDataPath + "/ScreenshotDefend.jpg";
	}

	public void CaptureByCamera(Camera mCamera, Rect mRect)
	{
		RenderTexture mSSTexture = new RenderTexture((int)mRect.width, (int)mRect.height, 0);
		mCamera.targetTexture = mSSTexture;
		mCamera.Render();
		// ReadPixels reads from RenderTexture.active, so the render texture is made active before
		// the read. Both it and the camera target are reset afterwards.
		RenderTexture.active = mSSTexture;
		
        screenShot = new Texture2D((int)mRect.width, (int)mRect.height, TextureFormat.RGB24, false);
		screenShot.ReadPixels(mRect, 0, 0);
		screenShot.Apply();
		
		mCamera.targetTexture = null;
		RenderTexture.active = null;
        GameObject.Destroy(mSSTexture);
		
		var bytes = screenShot.EncodeToPNG();
        string filename = Application.persistentDataPath + "/ScreenshotDefend.png";
	}

	public void CaptureScreenshot()
	{
		Application.CaptureScreenshot("ScreenshotDefend.jpg");
	}
}
