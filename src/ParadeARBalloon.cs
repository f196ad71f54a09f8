/*
 * A capturable balloon. A tap records it in DataStorage once, plays the capture effect and then
 * destroys the balloon, while browser panel show and hide events toggle its visibility.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Kudan.AR;

public class ParadeARBalloon : MonoBehaviour ,IPointerClickHandler {
    public string id;
    public ParticleSystem CaptureEffect{get;set;}
    private bool captured;
    
    void Start()
    {
        BalloonBrowserPanel.instance.OnShow+= BalloonBrowserToggled;
        BalloonBrowserPanel.instance.OnHide +=BalloonBrowserToggled;
    }

    void OnDestroy()
    {
        BalloonBrowserPanel.instance.OnShow -= BalloonBrowserToggled;
        BalloonBrowserPanel.instance.OnHide -=BalloonBrowserToggled;
    }

    /// <summary>
    /// Both overloads flip the active state rather than setting it, so visibility stays correct
    /// only while show and hide alternate, starting from visible.
    /// </summary>
    void BalloonBrowserToggled(string details)
    {
        Debug.Log("HIDE/SHOW BALLOON!");
        gameObject.SetActive(!gameObject.activeSelf);
    }

    void BalloonBrowserToggled()
    {
        Debug.Log("HIDE/SHOW BALLOON!");
        gameObject.SetActive(!gameObject.activeSelf);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if(captured){
            return;
        }
        // Set before any other work, so repeated taps during the 0.33 second effect collect the
        // balloon only once.
        captured = true;
        Debug.Log("BALLOON COLLECTED!");
        DataStorage.instance.AddNewPlayerBalloon(id);
        DataStorage.LastBalloonCollected = DateTime.Now;
        StartCoroutine(CoCaptureEffect());
    }

    IEnumerator CoCaptureEffect()
    {
        
        ParticleSystem obj = Instantiate(CaptureEffect, gameObject.transform.position, Quaternion.identity);
        // Parented to the balloon's parent with its world pose kept, so the effect outlives the
        // balloon destroyed below.
        obj.transform.SetParent(gameObject.transform.parent, true);
        yield return new WaitForSeconds(0.33f);
        Destroy(gameObject);
    }
}
