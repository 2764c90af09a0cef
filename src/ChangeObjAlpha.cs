using UnityEngine;

public class ChangeObjAlpha : MonoBehaviour {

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
        if (GUI.Button(new Rect(0, 0, 50, 50), "transparent"))
        {
            // Only the color alpha changes. The material's shader decides whether that shows as
            // transparency.
            renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0.1f);
        }
    }
}
