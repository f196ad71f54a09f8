/*
 * Loads a photo from the path handed to Show onto a shared material and, on save, registers a new
 * player balloon with the data store. A path that does not exist on disk loads nothing.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class BalloonCreationPanel : Popup
{

    [SerializeField]
    private Material m_Material;
    public static BalloonCreationPanel instance;

    private string m_texturePath;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        Hide(false);
    }

    void OnEnable()
    {
        // instance is set in Awake, which runs before OnEnable on the same object, so it is
        // already assigned here.
        instance.OnShow += _OnShow;
    }

    void OnDisable()
    {
        instance.OnShow -= _OnShow;
    }

    private void _OnShow(string detail)
    {
        if (File.Exists(detail))
        {
            StartCoroutine("_LoadTexture", detail);
        }
    }

    private IEnumerator _LoadTexture(string path)
    {
        m_texturePath = path;
        WWW photoTexture = new WWW("file:///" + m_texturePath);
        while (!photoTexture.isDone)
        {
            yield return 0;
        }
        // Loading the image into the texture sizes it to the image.
        Texture2D tex = new Texture2D(2, 2);
        photoTexture.LoadImageIntoTexture(tex);
        photoTexture.Dispose();
        // The material is an asset reference, so every renderer using it shows the photo.
        m_Material.mainTexture = tex;
    }

    public void GoBack()
    {
        Hide();
    }

    public void SaveBalloon()
    {
        BalloonData data = new BalloonData();
        DataStorage.instance.AddNewPlayerBalloon(data.balloonId);
        Hide();
    }
}
