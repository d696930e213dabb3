// Stand-in for NGUI's ActiveAnimation: written from the game's calls. Plays an Animation's clip and calls
// onFinished once the clip's length has passed.
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
    public delegate void OnFinished(ActiveAnimation anim);

    public OnFinished onFinished;
    Animation mAnim;
    string mClip;
    float mEndTime;
    bool mPlaying;

    public static ActiveAnimation Play(Animation anim, Direction playDirection)
    {
        if (anim == null) return null;
        ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
        if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
        aa.mAnim = anim;
        aa.onFinished = null;
        aa.mClip = anim.clip != null ? anim.clip.name : null;
        float length = anim.clip != null ? anim.clip.length : 0f;
        if (aa.mClip != null && anim.Play(aa.mClip))
        {
            AnimationState state = anim[aa.mClip];
            // Direction.Toggle plays forward here; NGUI's ActiveAnimation picks the direction from
            // the clip's current state.
            state.speed = playDirection == Direction.Reverse ? -1f : 1f;
            state.time = playDirection == Direction.Reverse ? length : 0f;
        }
        aa.mEndTime = Time.time + length;
        aa.mPlaying = true;
        aa.enabled = true;
        return aa;
    }

    void Update()
    {
        if (!mPlaying || Time.time < mEndTime) return;
        mPlaying = false;
        if (mClip != null && mAnim != null)
        {
            AnimationState state = mAnim[mClip];
            if (state != null && state.speed < 0f) { mAnim.Stop(mClip); state.speed = 1f; }
        }
        OnFinished callback = onFinished;
        if (callback != null) callback(this);
    }
}
