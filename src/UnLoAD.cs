using UnityEngine;

public class UnLoAD : MonoBehaviour {

    public GameObject root;
    public GameObject obj;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        // The button does nothing when pressed.
        if (GUI.Button(new Rect(0, 0, 50, 50), "unload"))
        {
        }
    }
}
