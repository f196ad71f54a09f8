/*
 * One photo cell: selecting outlines it and passes its GameObject name to the photo browser, which
 * deselects the other cells and records this cell's path.
 */
using UnityEngine;

public class PhotoBrowserListObject : MonoBehaviour {


    public string pathToImage;
    private UnityEngine.UI.Outline m_outline;

    private void Start()
    {
        m_outline = GetComponent<UnityEngine.UI.Outline>();
        // Cells start unselected.
        Deselect();
    }

    public void Select()
    {
        m_outline.enabled = true;
        PhotoBrowserPanel.instance.ItemSelected(this.gameObject.name);
    }

    public void Deselect()
    {
        m_outline.enabled = false;
    }
}
