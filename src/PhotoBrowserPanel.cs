/*
 * Grid of saved selfie photos from which the player picks one to turn into a balloon. Showing the
 * panel scans the persistent data folder for files whose names contain BalloonSelfie_, adds a cell
 * per file and loads each image into it in turn. Disabling the panel destroys the cells. A cell's
 * Select calls ItemSelected, which records the path, and StartBalloonCreation hands that path to
 * the creation panel.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;

public class PhotoBrowserPanel : Popup {

    [SerializeField]
    private GameObject m_photoGridObjectPrefab;

    [SerializeField]
    private GameObject m_gridParent;

    public static PhotoBrowserPanel instance;

    public string selectedPhotoFilePath;

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // instance is set in Awake, which runs before OnEnable on the same object.
        instance.OnShow += _OnShow;
    }

    void OnDisable()
    {
        instance.OnShow -= _OnShow;

        //delete grid items
        for (int i = 0; i < m_gridParent.transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount and the indices stay
            // valid throughout this loop.
            Destroy(m_gridParent.transform.GetChild(i).gameObject);
        }
    }

    private void _OnShow(string obj)
    {
        StartCoroutine("_SetList");
    }

    private IEnumerator _SetList()
    {
        if (!Directory.Exists(Application.persistentDataPath))
        {
            yield return 0;
            yield break;
        }

        string[] photofiles = Directory.GetFiles(Application.persistentDataPath);
        for(int i = 0; i<photofiles.Length;i++){
            Debug.Log("FOUND FILE: " +photofiles[i]);
            // Only files named like the selfies that SelfieInterfacePanel writes are listed.
            if (photofiles[i].Contains("BalloonSelfie_"))
            {
                //instantiate our grid object
                GameObject go = Instantiate(m_photoGridObjectPrefab);
                go.transform.parent = m_gridParent.transform;
                // Named by file index, so names are unique and ItemSelected can find the cell by
                // name.
                go.name = "photo_" + i;

                WWW selfieTexture = new WWW("file:///" + photofiles[i]);
                while (!selfieTexture.isDone)
                {
                    // Yielding the WWW waits until it completes, so files are loaded one at a
                    // time.
                    yield return selfieTexture;
                }
                Texture2D tex = new Texture2D(2, 2);
                selfieTexture.LoadImageIntoTexture(tex);
                selfieTexture.Dispose();

                go.GetComponent<PhotoBrowserListObject>().pathToImage = photofiles[i];
                // The sprite covers the whole texture, with its pivot at the centre.
                go.GetComponent<Image>().sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                go.transform.localScale = Vector3.one;
            }
        }
    }

    public void ItemSelected(string gridItemName)
    {
        for (int i=0; i< m_gridParent.transform.childCount; i++)
        {
            PhotoBrowserListObject go = m_gridParent.transform.GetChild(i).GetComponent<PhotoBrowserListObject>();
            // The chosen cell has already outlined itself in Select; only the others are changed
            // here.
            if(go.name != gridItemName)
            {
                go.Deselect();
            }
            else
            {
                selectedPhotoFilePath = go.pathToImage;
            }
        }
    }

    public void StartBalloonCreation()
    {
        Debug.Log("BALLOONSNSL");
        // Nothing happens until a cell has been selected and its file still exists.
        if(File.Exists(selectedPhotoFilePath))
        {
            Debug.Log("SHOW CREATION PANEL");
            BalloonCreationPanel.instance.Show(selectedPhotoFilePath);
            Hide();
        }
    }

    public void GoBack()
    {
        BalloonModeSelectPanel.instance.Show();
        Hide();
    }

    public void TakeNewPhoto()
    {
        SelfieInterfacePanel.instance.Show();
        Hide();
    }
}
