using UnityEngine;
using UnityEngine.UI;

public abstract class SliderInterface : MonoBehaviour
{
    [SerializeField]
    protected Slider m_Slider;

    protected abstract void ChangeGameMode(int mode);

    /// <summary>
    /// The slider's value-changed event; each whole step is a mode.
    /// </summary>
    public void OnSliderValueChanged(float value)
    {
        ChangeGameMode((int)value);
    }
}
