/*
 * Plays each clip on this object's Animation component once, one after another, starting after a
 * two-second delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class NmPlayAnimationAll : MonoBehaviour
{
    Animation anim;

    float m_fDelayTime;
    bool m_bStartedAnimation;
    List<AnimationClip> m_lsAnimClip = new List<AnimationClip>();
    
    public NmPlayAnimationAll()
    {
    }
   
    public void Start()
    {
        anim = gameObject.GetComponent<Animation>();

        foreach (AnimationState state in anim)
        {
            // WrapMode.Once makes each clip stop after one pass, so the queue can move on to the
            // next clip.
            state.clip.wrapMode = WrapMode.Once;
            m_lsAnimClip.Add(state.clip);
        }
    }

    public void Update()
    {
        m_fDelayTime += Time.deltaTime;

        // m_bStartedAnimation ensures the clips are queued only once, on the first frame past two
        // seconds.
        if (m_fDelayTime > 2.0f && m_bStartedAnimation == false)
        {
            for (int i = 0; i < m_lsAnimClip.Count; i++)
            {
                gameObject.GetComponent<Animation>().PlayQueued(m_lsAnimClip[i].name);
            }

            m_bStartedAnimation = true;
        }
    }

};
