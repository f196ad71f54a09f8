/*
 * Slider controller for Make History. The slider value picks a mode that either shows the photo
 * button for balloon creation or opens the balloon browser. TakePhoto saves a screenshot and waits
 * for the file. It then crops a 310 pixel circle from the image centre, overwrites the file with
 * it and opens the balloon creation panel with its path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using System.IO;
public class SliderInterface_MakeHistory : SliderInterface {
    [SerializeField]
    private GameObject m_PhotoButton;
    private MakeHistoryMode m_CurrentMode;

    bool isPhotoInProgress = false;
    private string m_photoFilePath;

    public static SliderInterface_MakeHistory instance;

    void Start(){
        instance = this;
        // The slider value is truncated to an int and cast to the mode enum.
        m_CurrentMode = (MakeHistoryMode)((int)m_Slider.value);
        if(m_CurrentMode == MakeHistoryMode.CREATE_BALLOON){
            m_PhotoButton.SetActive(true);
        }
        else{
            m_PhotoButton.SetActive(false);
        }
    }

    void OnDisable(){
        BalloonBrowserPanel.instance.Hide();
    }

    protected override void ChangeGameMode(int mode){
        // Repeated values from the slider are ignored, so the panels only toggle on a real change.
        if((int)m_CurrentMode != mode){
            m_CurrentMode = (MakeHistoryMode)mode;
            Debug.Log("CHANGED MODE TO:" + m_CurrentMode.ToString());
            switch(m_CurrentMode){
                case MakeHistoryMode.CREATE_BALLOON:
                m_PhotoButton.SetActive(true);
                BalloonBrowserPanel.instance.Hide();
                break;

                case MakeHistoryMode.VIEW_FRIENDBALLOONS:
                m_PhotoButton.SetActive(false);
                BalloonBrowserPanel.instance.Show(null);

                break;

                case MakeHistoryMode.VIEW_MYBALLOONS:
                 m_PhotoButton.SetActive(false);
                BalloonBrowserPanel.instance.Show(null);
                

                break;


            }
        }
    }

    public void TakePhoto(){
		// Blocks a second capture until the saved file has been processed.
		if (!isPhotoInProgress) {
			isPhotoInProgress = true;
			m_photoFilePath = "/BalloonSelfie_"+ System.DateTime.Now.Ticks.ToString()+".png";
			// The file name is relative; _WaitForSave looks for it under persistentDataPath.
			Application.CaptureScreenshot(m_photoFilePath, 1);
			StartCoroutine ("_WaitForSave");
		}
    }

    IEnumerator _WaitForSave(){
		m_photoFilePath = Application.persistentDataPath + m_photoFilePath;
		// The screenshot is written later, so this polls every 0.01 seconds until the file
		// appears.
		while(!File.Exists(m_photoFilePath)){
			yield return new WaitForSeconds(0.01f);
		}


		Debug.Log("SELFIE SAVED AT: " + m_photoFilePath);
        WWW selfieTexture = new WWW("file:///" + m_photoFilePath);
        while(!selfieTexture.isDone){
            yield return selfieTexture;
        }
        Debug.Log("DONE LOADING SELFIE");
        Texture2D tex = new Texture2D(2, 2);
        selfieTexture.LoadImageIntoTexture(tex);
        selfieTexture.Dispose();
        // Crops around the image centre. On a 1080×1920 screenshot the centre is 540, 960, and the
        // square spans x 385 to 694 and y 805 to 1114.
        Texture2D cut_Tex = CalculateTexture(310,310,155f,tex.width / 2f,tex.height / 2f,tex);
        while(cut_Tex == null){
            yield return 0;
        }
        // Overwrites the screenshot with the cropped PNG, so the path passed to the creation panel
        // holds the circle.
        File.WriteAllBytes(m_photoFilePath, cut_Tex.EncodeToPNG());
        Destroy(tex);
        Destroy(cut_Tex);
        isPhotoInProgress = false;
        BalloonCreationPanel.instance.Show(m_photoFilePath);
    }

    private Texture2D CalculateTexture(int w, int h, float r, float cx, float cy, Texture2D sourceTex)
   {
       Texture2D destTex = new Texture2D(w, h);

       // Walks the 2r square around the centre, copying pixels within distance r and filling the
       // corners with transparent pixels. Destination coordinates are offset by the square's
       // lower-left corner.
       for (int x = (int)(cx-r); x < cx+r; x++) {
           for (int y = (int)(cy - r); y < cy+r; y++) {
               float dx = x - cx;
               float dy = y - cy;
               float dist = Mathf.Sqrt(dx * dx + dy * dy);

               if (dist <= r) {
                   destTex.SetPixel(x - (int)(cx - r) , y - (int)(cy - r), sourceTex.GetPixel(x,y));
               } else {
                   destTex.SetPixel(x - (int)(cx - r), y -(int)(cy - r), Color.clear);
               }
           }
       }
       destTex.Apply();

       return destTex;
   }
}
