/*
 * Popup that shows a saved selfie and shares it. Showing it with a file path loads that image into
 * the panel's Image, and the share buttons use the stored path.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
public class SelfieSharePanel : Popup {

    [SerializeField]
    private Image m_selfieImage;

    private string m_pathToSelfie;
    public static SelfieSharePanel instance;
    void Awake(){
        instance = this;
    }

    void OnEnable(){
        // Awake runs before OnEnable and has already set instance to this panel.
        instance.OnShow += _OnShow;
    }

    void OnDisable(){
        instance.OnShow -= _OnShow;
    }
    void _OnShow(string detail){
        // A null detail skips loading and keeps the previous sprite and path.
        if(detail != null){
            Debug.Log("ON SHOW");
            StartCoroutine("_LoadImage",detail);
        }
    }

    IEnumerator _LoadImage(string path){
        m_pathToSelfie = path;
        WWW selfieTexture = new WWW("file:///" + m_pathToSelfie);
        while(!selfieTexture.isDone){
            yield return selfieTexture;
        }

        Debug.Log("DONE LOADING SELFIE");
         // The file is read through a file URL, and LoadImageIntoTexture resizes the 2×2
         // placeholder to the image's size.
         Texture2D tex = new Texture2D(2, 2);
        selfieTexture.LoadImageIntoTexture(tex);
        selfieTexture.Dispose();
        m_selfieImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    public void ShareToFacebook(){
        if(Facebook.Unity.FB.IsLoggedIn){
            SocialMediaManager.PostPhoto(m_pathToSelfie);
            this.Hide();
        }
        else{
            // When the user is not logged in, this only starts login; they must tap share again to
            // post.
            SocialMediaManager.Login();
        }
    }

    public void ShareToTwitter(){
        this.Hide();
    }
}
