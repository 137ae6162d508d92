using UnityEngine;

/// <summary>
/// One clip a role can play: the animator state name, an optional voice played with it, and
/// whether it ends (Once/Default) or keeps looping.
/// </summary>
public class CCAnimationData
{
    public readonly string AnimName;
    public readonly string VoicePath;
    public readonly WrapMode WrapMode;

    public CCAnimationData(string animName, string voicePath = "", WrapMode wrapMode = WrapMode.Default)
    {
        AnimName = animName;
        VoicePath = voicePath;
        WrapMode = wrapMode;
    }

    public bool IsLoop
    {
        get { return WrapMode == WrapMode.Loop || WrapMode == WrapMode.PingPong || WrapMode == WrapMode.ClampForever; }
    }

    public override string ToString()
    {
        return AnimName;
    }
}
