/*
 * Adds the Main component to its own GameObject when it starts.
 */
using UnityEngine;

internal class Starts : MonoBehaviour
{
    private GameObject cacheGameObject;

    void Awake()
    {
        this.cacheGameObject = this.gameObject;
    }

    void Start()
    {
        this.cacheGameObject.AddComponent<Main>();
    }
}
