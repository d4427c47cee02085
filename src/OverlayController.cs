/*
 * Fires an Animator trigger named after the animationName enum value, once in Start and again on
 * each enable. The Animator is found lazily among the children and then cached.
 */
using UnityEngine;

public class OverlayController : MonoBehaviour {

    public AnimationName animationName;

    private Animator animControl;

	// Use this for initialization
	void Start () {
        string m_animName = animationName.ToString();

        // Passing true lets the search find an Animator on an inactive child.
        if (animControl == null)
            animControl = GetComponentInChildren<Animator>(true);
        int  animationHash = UnityEngine.Animator.StringToHash(m_animName);
        animControl.SetTrigger(animationHash);
	}

    void OnEnable()
    {

        if (animControl == null)
            animControl = GetComponentInChildren<Animator>(true);


        animControl.SetTrigger(UnityEngine.Animator.StringToHash(animationName.ToString()));
    }
}
