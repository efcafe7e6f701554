// Stand-in for LeanTween (scaleX, scaleY, scaleZ): tweens one axis of localScale over scaled game time.
using System;
using UnityEngine;

public class LeanTween
{
    /// <summary>
    /// Returns nothing, whereas LeanTween returns an LTDescr that settings can be chained onto.
    /// </summary>
    public static void scaleX(GameObject gameObject, float to, float time) => Scale(gameObject, 0, to, time);
    public static void scaleY(GameObject gameObject, float to, float time) => Scale(gameObject, 1, to, time);
    public static void scaleZ(GameObject gameObject, float to, float time) => Scale(gameObject, 2, to, time);

    static void Scale(GameObject gameObject, int axis, float to, float time)
    {
        float from = gameObject.transform.localScale[axis], done = 0;
        Engine.tickers.Add(() =>
        {
            done = Math.Min(done + Time.deltaTime, time);
            Vector3 scale = gameObject.transform.localScale;
            scale[axis] = from + (to - from) * done / time;
            gameObject.transform.localScale = scale;
            return done < time;
        });
    }
}
