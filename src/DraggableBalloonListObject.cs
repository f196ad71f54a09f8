using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// An entry of the balloon browser. A tap previews its balloon; an owned entry dragged sideways moves one
/// place among its siblings for each entry width it is dragged.
/// </summary>
public class DraggableBalloonListObject : MonoBehaviour, IPointerClickHandler, IEndDragHandler
{
    public BalloonListContent m_content;

    [SerializeField]
    private Text m_PositionLabel;

    [SerializeField]
    private GameObject m_NewMark;

    public void Set(int position, BalloonData data, bool owned, bool isNew)
    {
        m_content = new BalloonListContent { m_data = data, isOwned = owned };
        m_PositionLabel.text = position.ToString();
        m_NewMark.SetActive(isNew);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        BalloonBrowserPanel.instance.SelectBalloon(m_content.m_data);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (m_content.isOwned)
        {
            float width = GetComponent<RectTransform>().sizeDelta.x;
            int places = Mathf.RoundToInt((eventData.position.x - eventData.pressPosition.x) / width);
            transform.SetSiblingIndex(System.Math.Max(0, transform.GetSiblingIndex() + places));
        }
    }
}
