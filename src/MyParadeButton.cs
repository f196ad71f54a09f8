/*
 * Toggle button for My Parade. Each press flips the image between the on and off sprites, raises
 * OnMyParadeTapped and asks the GameController to show My Parade mode. Any mode change request
 * resets it to off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MyParadeButton : MonoBehaviour {
    public event Action OnMyParadeTapped;
    [SerializeField]
    private Sprite m_OnSprite;
    [SerializeField]
    private Sprite m_OffSprite;
    [SerializeField]
    private Image m_ImageToChange;

    private bool toggle;
    /// <summary>
    /// Static handle to the most recently started button.
    /// </summary>
    public static MyParadeButton instance;
	// Use this for initialization
	void Start () {
        instance = this;
        GameController.instance.OnModeChangeRequest += Reset;
	}

    void OnDestroy(){
        GameController.instance.OnModeChangeRequest -= Reset;
    }

    void Reset(){
        m_ImageToChange.sprite = m_OffSprite;
        toggle = false;
    }
	
	public void OnPressButton(){
        toggle = !toggle;
        if(toggle){
            m_ImageToChange.sprite = m_OnSprite;
        }
        else{
            m_ImageToChange.sprite = m_OffSprite;
            
        }

        if(OnMyParadeTapped != null){
            OnMyParadeTapped();
        }


        // Runs on every press, whether the toggle just turned on or off.
        GameController.instance.ShowMyParadeMode();
    }
}
