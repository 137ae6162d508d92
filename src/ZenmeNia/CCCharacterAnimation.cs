using UnityEngine;
using ZenmeNia;

/// <summary>
/// Drives a role's animator. Play records the clip and enters its animator state (cross-fading
/// when enabled, with the clip's voice when sound is enabled). With auto switch on, a clip that
/// has ended is followed by the next one the scene's ISceneAnimationData picks.
/// </summary>
public class CCCharacterAnimation : MonoBehaviour
{
    public Animator animator;

    private ISceneAnimationData m_SceneAnimData;
    private CCAnimationData m_CurrAnimData;
    private bool m_AutoSwitch;
    private bool m_CrossEnable = true;
    private bool m_SoundEnable = true;
    private const float CrossFadeTime = 0.1f;

    public CCAnimationData CurrAnimData { get { return m_CurrAnimData; } }
    public ISceneAnimationData SceneAnimData { get { return m_SceneAnimData; } }

    private Animator Animator
    {
        get
        {
            if (animator == null)
            {
                animator = GetComponentInChildren<Animator>();
                if (animator == null)
                {
                    animator = gameObject.AddComponent<Animator>();
                }
            }
            return animator;
        }
    }

    public void SetAnimatorController(string controllerName)
    {
        Animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(controllerName);
    }

    public void CleanAnimatorController()
    {
        m_CurrAnimData = null;
        Animator.runtimeAnimatorController = null;
    }

    public void SetAnimationData(ISceneAnimationData data)
    {
        m_SceneAnimData = data;
    }

    public void SetAutoSwithEnable(bool enable)
    {
        m_AutoSwitch = enable;
    }

    public void SetCrossEnable(bool enable)
    {
        m_CrossEnable = enable;
    }

    public void SetSoundEnable(bool enable)
    {
        m_SoundEnable = enable;
    }

    public void Play(string animName)
    {
        Play(new CCAnimationData(animName));
    }

    public void Play(CCAnimationData data)
    {
        if (data == null)
        {
            return;
        }
        m_CurrAnimData = data;
        if (m_CrossEnable)
        {
            Animator.CrossFade(data.AnimName, CrossFadeTime);
        }
        else
        {
            Animator.Play(data.AnimName);
        }
        if (m_SoundEnable && !string.IsNullOrEmpty(data.VoicePath))
        {
            TallenorAudio.PlaySound(data.VoicePath);
        }
    }

    public void Stop()
    {
        m_CurrAnimData = null;
    }

    /// <summary>
    /// Plays the next clip the scene's animation data picks; without data nothing changes.
    /// </summary>
    public void SwitchAnimation()
    {
        if (m_SceneAnimData != null)
        {
            Play(m_SceneAnimData.GetNextAnimData());
        }
    }

    /// <summary>
    /// The clip length as the animator reports it for that state.
    /// </summary>
    public float GetAnimatinClipLength(CCAnimationData data)
    {
        return Animator.GetCurrentAnimatorStateInfo(0).length;
    }

    private void Update()
    {
        if (!m_AutoSwitch || m_CurrAnimData == null || m_CurrAnimData.IsLoop || m_SceneAnimData == null)
        {
            return;
        }
        AnimatorStateInfo info = Animator.GetCurrentAnimatorStateInfo(0);
        if (info.IsName(m_CurrAnimData.AnimName) && info.normalizedTime >= 1f)
        {
            SwitchAnimation();
        }
    }
}
