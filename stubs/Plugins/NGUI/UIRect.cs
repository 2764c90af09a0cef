// Stand-in for NGUI's UIRect (the NGUI plug-in is not available here): the base of widgets and
// panels, with the alpha the game fades.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    /// <summary>Own transparency (0..1).</summary>
    public abstract float alpha { get; set; }

    /// <summary>Own alpha times the alpha of the panels above it.</summary>
    public virtual float finalAlpha
    {
        get
        {
            float a = alpha;
            Transform t = transform.parent;
            while (t != null)
            {
                UIPanel p = t.GetComponent<UIPanel>();
                if (p != null) return a * p.finalAlpha;
                t = t.parent;
            }
            return a;
        }
    }
}
