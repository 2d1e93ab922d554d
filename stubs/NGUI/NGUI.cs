// Stand-in for the NGUI plug-in: the widgets, the atlas and the tweens that the game's scripts
// call. Nothing is drawn; a tween jumps to its end when its duration has run in engine time.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);
}

public class UISprite : UIWidget
{
    public UIAtlas atlas;
    public string spriteName = string.Empty;
}

public class UISlicedSprite : UISprite
{
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UIAtlas : MonoBehaviour
{
    public class Sprite
    {
        public string name;
        public Rect inner;
    }

    public List<Sprite> spriteList = new List<Sprite>();

    /// <summary>
    /// The sprite of that name, or null.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        return spriteList.Find((sprite) => sprite.name == name);
    }
}

public class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut
    }

    public Method method = Method.Linear;
    public float duration = 1f;

    internal virtual void finish(bool forward)
    {
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    internal override void finish(bool forward)
    {
        transform.localScale = forward ? to : from;
    }
}

public class UIButtonTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public GameObject eventReceiver;
    public string callWhenFinished;

    /// <summary>
    /// Activates the target and plays its tweens; when the longest has run, callWhenFinished is sent
    /// to eventReceiver.
    /// </summary>
    public void Play(bool forward)
    {
        GameObject target = (tweenTarget == null) ? gameObject : tweenTarget;
        target.SetActive(true);
        UITweener[] tweens = target.GetComponentsInChildren<UITweener>();
        float longest = 0f;
        foreach (UITweener tween in tweens)
        {
            if (tween.duration > longest)
            {
                longest = tween.duration;
            }
        }
        StartCoroutine(playing(tweens, forward, longest));
    }

    private IEnumerator playing(UITweener[] tweens, bool forward, float duration)
    {
        yield return new WaitForSeconds(duration);
        foreach (UITweener tween in tweens)
        {
            tween.finish(forward);
        }
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
        {
            eventReceiver.SendMessage(callWhenFinished);
        }
    }
}
