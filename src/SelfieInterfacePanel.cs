/*
 * Captures a screenshot as a selfie, crops it to a circle and passes the saved file on to balloon
 * creation. TakeSelfie starts the capture with the button hidden. _WaitForSelfieSave waits for the
 * file to appear, loads it, cuts a 310-pixel circle from the screen centre and overwrites the file
 * with the cut. It then opens BalloonCreationPanel with that path. isSelfieInProgress blocks a
 * second capture until this finishes.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class SelfieInterfacePanel : Popup {

    [SerializeField]
    private GameObject m_SelfieButton;


    bool isSelfieInProgress = false;

    string selfieFilePath;

    public static SelfieInterfacePanel instance;

    void Awake()
    {
        instance = this;
        Hide(false);
    }

    void OnEnable()
    {
        instance.OnShow += _OnShow;
        instance.OnHide += _OnHide;
    }

    void OnDisable()
    {
        instance.OnShow -= _OnShow;
        instance.OnHide -= _OnHide;
    }

    private void _OnHide()
    {
        Debug.Log("ON HIDE INTERFACE");
    }

    private void _OnShow(string detail)
    {
        Debug.Log("ON SHOW INTERFACE");
    }

    public void TakeSelfie()
    {
        if (!isSelfieInProgress)
        {
            isSelfieInProgress = true;
            m_SelfieButton.SetActive(!isSelfieInProgress);

            // Ticks make each file name distinct; the leading slash is the separator when the
            // coroutine prepends persistentDataPath, under which Unity saves a relative-name
            // capture on mobile platforms.
            selfieFilePath = "/BalloonSelfie_" + System.DateTime.Now.Ticks.ToString() + ".png";
            // The second argument is the size multiplier; 1 keeps screen resolution.
            Application.CaptureScreenshot(selfieFilePath,1);

            StartCoroutine("_WaitForSelfieSave");
        }
    }

    private IEnumerator _WaitForSelfieSave()
    {
        selfieFilePath = Application.persistentDataPath + selfieFilePath;
        // The capture is written after this frame, so the file is polled every 0.01 s until it
        // exists.
        while (!File.Exists(selfieFilePath))
        {
            yield return new WaitForSeconds(0.01f);
        }

        Debug.Log("SELFIE SAVED AT: " + selfieFilePath);

        //load it
        WWW selfieTexture = new WWW("file:///" + selfieFilePath);
        while (!selfieTexture.isDone)
        {
            yield return selfieTexture;
        }

        Debug.Log("DONE LOADING SELFIE");
        Texture2D tex = new Texture2D(2, 2);
        selfieTexture.LoadImageIntoTexture(tex);
        selfieTexture.Dispose();

        // Circle of radius 155 around the texture centre; on a 1080 × 1920 capture it spans x 385
        // to 694 and y 805 to 1114.
        Texture2D cut_Tex = CalculateTexture(310, 310, 155, tex.width/2f, tex.height/2f, tex);

        while (cut_Tex == null)
        {
            yield return 0;
        }

        // Overwrites the full screenshot with the round crop, so the file keeps its name and path.
        File.WriteAllBytes(selfieFilePath, cut_Tex.EncodeToPNG());
        Destroy(tex);
        Destroy(cut_Tex);

        //hand the cropped selfie over to balloon creation
        isSelfieInProgress = false;
        m_SelfieButton.SetActive(true);
        BalloonCreationPanel.instance.Show(selfieFilePath);
        Hide();
    }

    /// <summary>
    /// The crop is w wide and h high; both are 310 here.
    /// </summary>
    Texture2D CalculateTexture( int w,  int h, float r, float cx, float cy, Texture2D sourceTex)
    {
        // Walks the square of side 2r around (cx, cy), copies pixels within distance r and makes
        // the rest transparent. Writes are offset from the square's corner, so output starts at 0.
        // The corner at dx = dy = -155 is about 219 from the centre and becomes clear.
        Texture2D cropTexture = new Texture2D(w, h);

        for (int x = (int)(cx - r); x < cx + r; x++)
        {
            for (int y = (int)(cy - r); y < cy + r; y++)
            {
                float dx = x - cx;
                float dy = y - cy;
                float dist = Mathf.Sqrt(dx * dx + dy * dy);
                if (dist <= r) cropTexture.SetPixel(x - (int)(cx - r), y - (int)(cy - r), sourceTex.GetPixel(x, y));
                else cropTexture.SetPixel(x - (int)(cx - r), y - (int)(cy - r), Color.clear);
            }
        }

        // Apply commits the SetPixel writes to the texture.
        cropTexture.Apply();
        return cropTexture;
    }

}
