/*
 * Keeps its GameObject active only in the scene view modes set in its flag mask.
 */
using UnityEngine;
using RenteNor.Attributes;


public class ModeConstrainedObject : MonoBehaviour {
    [SerializeField, EnumFlags]
    SceneViewMode _sceneViewMode;

    void Start()
    {
        GameController.instance.OnModeChangeRequest += ModeChangeHandler;
        ModeChangeHandler();
    }

    void OnDestroy()
    {
        GameController.instance.OnModeChangeRequest -= ModeChangeHandler;
    }

    void ModeChangeHandler()
    {
        // Passes only when every flag of the current mode is also set in the mask. For example,
        // mask A|B with current mode B is active.
        bool validMode = ((_sceneViewMode & GameController.instance.CurrentMode) == GameController.instance.CurrentMode);
        // The subscription stays in place while the object is inactive, so a later mode change can
        // reactivate it.
        gameObject.SetActive(validMode);
    }
}
