/*
 * Particle effect settings, with helpers for its offset vector and loop flag.
 */
using UnityEngine;


public class ParticleEffectsConfig
{
    public int id;
    public string name;
    public string description;
    public int effectsType;
    public int loop;
    public float duration;
    public float positionX;
    public float positionY;
    public float positionZ;

    public Vector3 GetEffectPosition()
    {
        return new Vector3(positionX, positionY, positionZ);
    }

    public bool IsLoop()
    {
        // Any nonzero loop value, such as 2 or -1, counts as looping; only 0 does not.
        if (this.loop == 0)
        {
            return false;
        }
        return true;
    }
}
