// Stand-in for NGUI 2.x, the paid Unity UI kit that no registry serves: the widgets and calls that the scripts use.
using System;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1f;
}

public class UILabel : UIWidget
{
    public string text;
}

public class UISprite : UIWidget
{
    public string spriteName;
}

public class UITexture : UIWidget
{
    public Material material;
}

public class UIDraggablePanel : MonoBehaviour
{
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);

    public VoidDelegate onClick;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    void OnClick()
    {
        if (onClick != null)
        {
            onClick(gameObject);
        }
    }
}

public class UICheckbox : MonoBehaviour
{
    public Transform radioButtonRoot;
    private bool mChecked;

    /// <summary>
    /// A change sends OnActivate to this object; a check then unchecks the others under radioButtonRoot.
    /// </summary>
    public bool isChecked
    {
        get { return mChecked; }
        set
        {
            if (value == mChecked)
            {
                return;
            }
            mChecked = value;
            gameObject.SendMessage("OnActivate", value);
            if (mChecked && radioButtonRoot != null)
            {
                foreach (UICheckbox other in radioButtonRoot.GetComponentsInChildren<UICheckbox>())
                {
                    if (!ReferenceEquals(other, this))
                    {
                        other.isChecked = false;
                    }
                }
            }
        }
    }
}

/// <summary>
/// Lays the active children out in order, cellWidth apart along a row of maxPerLine (0: one row),
/// rows cellHeight apart going down.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public void Reposition()
    {
        int x = 0;
        int y = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (!t.gameObject.activeSelf)
            {
                continue;
            }
            t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, 0);
            if (++x == maxPerLine)
            {
                x = 0;
                y++;
            }
        }
    }
}

/// <summary>
/// While enabled, blends from `from` to `to` (back, when not forward) over duration, starting delay
/// after its first Update, and disables itself at the end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float delay;
    public float duration = 1f;
    private bool mForward = true;
    private float mFactor;
    private float mStartTime = -1f;

    public void Play(bool forward)
    {
        mForward = forward;
        enabled = true;
    }

    public void Reset()
    {
        mFactor = mForward ? 0f : 1f;
        mStartTime = -1f;
    }

    void Update()
    {
        if (mStartTime < 0f)
        {
            mStartTime = Time.time + delay;
        }
        if (Time.time < mStartTime)
        {
            return;
        }
        mFactor = Math.Clamp(mFactor + (mForward ? Time.deltaTime : -Time.deltaTime) / duration, 0f, 1f);
        Sample(mFactor);
        if (mFactor == (mForward ? 1f : 0f))
        {
            enabled = false;
        }
    }

    protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}

public class TweenAlpha : UITweener
{
    public float from;
    public float to;

    protected override void Sample(float factor)
    {
        GetComponent<UIWidget>().alpha = from + (to - from) * factor;
    }
}
