// Stand-in for the NGUI interface kit's widgets and scale tween: plain components that hold what
// the game sets, for the host to show.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public float alpha = 1;
}

public class UI2DSprite : MonoBehaviour
{
    public Sprite sprite2D;
}

public class UISlider : MonoBehaviour
{
    public float value;
}

/// <summary>
/// factor runs from 0 to 1 over duration, in unscaled time, once played forward.
/// </summary>
public class TweenScale : MonoBehaviour
{
    public float duration = 1;
    public float factor;
    bool playing;

    public void PlayForward() { playing = true; }
    public void ResetToBeginning() { factor = 0; }

    void Update()
    {
        if (playing) factor = Mathf.Clamp(factor + Time.unscaledDeltaTime / duration, 0, 1);
    }
}
