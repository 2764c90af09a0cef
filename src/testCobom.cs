using UnityEngine;

public class testCobom : MonoBehaviour {

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        int num = 0;
        // Counts the direct children whose GameObject is active, and logs the count as an error
        // every frame.
        foreach (Transform t in transform)
        {
            if (t.gameObject.active)
            {
                ++num;
            }
        }
        Debug.LogError(num);
    }
}
