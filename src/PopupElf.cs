using UnityEngine;
using RenteNor;

public class PopupElf : Singleton<PopupElf>
{
    [SerializeField]
    private GameObject m_Elf;

    public void Show()
    {
        m_Elf.SetActive(true);
    }
}
