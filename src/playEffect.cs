/*
 * Three buttons, all labelled play, drive the assigned AudioSource: the first pauses it, the
 * second plays it, and the third stops it and restarts it from the beginning.
 */
using UnityEngine;

public class playEffect : MonoBehaviour {

    public ParticleSystem effect;

    public AudioSource audiosource;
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
        if (GUI.Button(new Rect(0, 50, 50, 50), "play"))
        {
            audiosource.Pause();
        }

        if (GUI.Button(new Rect(0, 100, 50, 50), "play"))
        {
            audiosource.Play();
        }

        if (GUI.Button(new Rect(0, 150, 50, 50), "play"))
        {
            audiosource.Stop();
            audiosource.Play();
        }
    }
}
