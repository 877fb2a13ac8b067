// Stand-in for the LeanTween tweening asset: alpha alone. A tween is a component on the tweened
// object, so the stand-in engine's frames move it.
using UnityEngine;
using UnityEngine.UI;

public static class LeanTween
{
    /// <summary>Moves the alpha of the object's Image to `to` over `time` seconds; at once for 0.</summary>
    public static void alpha(RectTransform rectTrans, float to, float time)
    {
        var tween = rectTrans.GetComponent<AlphaTween>() ?? rectTrans.gameObject.AddComponent<AlphaTween>();
        tween.image = rectTrans.GetComponent<Image>();
        tween.from = tween.image.color.a;
        tween.to = to;
        tween.time = time;
        tween.elapsed = 0f;
        if (time <= 0f)
        {
            tween.Update();
        }
    }

    internal class AlphaTween : MonoBehaviour
    {
        internal Image image;
        internal float from, to, time, elapsed;

        internal void Update()
        {
            elapsed += Time.deltaTime;
            float t = time <= 0f ? 1f : System.Math.Min(elapsed / time, 1f);
            image.color.a = from + (to - from) * t;
            if (t >= 1f)
            {
                Destroy(this);
            }
        }
    }
}
