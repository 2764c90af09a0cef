using UnityEngine;

public class EnergyPanelTest : MonoBehaviour {

    public GameObject energypanel;

    public UIPlayTween[] tweens;
    // Use this for initialization
    void Start()
    {
        // Replaces any tweens assigned in the inspector with those found on the panel itself.
        tweens = energypanel.GetComponents<UIPlayTween>();

    }

    // Update is called once per frame
    void Update()
    {

    }

}
