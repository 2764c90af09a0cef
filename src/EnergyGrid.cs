using UnityEngine;

/// <summary>
/// Energy bar whose fill is set through a UISlider on the same object.
/// </summary>
public class EnergyGrid : MonoBehaviour
{

    UISlider foreground;
    // Use this for initialization
    void Start()
    {
        foreground = gameObject.GetComponent<UISlider>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only works after Start has found the slider.
    /// </summary>
    public void SetValue(float val)
    {
        foreground.value = val;
    }
}
