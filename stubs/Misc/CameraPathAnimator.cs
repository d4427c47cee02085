// Stand-in for the Camera Path Animator asset: runs percentage from where it is to 1 over animationTime after Play.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
    /// <summary>Position along the path, 0 (start) to 1 (end).</summary>
    public float percentage;
    /// <summary>Seconds a whole path takes.</summary>
    public float animationTime = 5f;
    public bool isPlaying;

    public void Play()
    {
        isPlaying = true;
    }

    public void Seek(float value)
    {
        percentage = Mathf.Clamp01(value);
    }

    void Update()
    {
        if (!isPlaying)
        {
            return;
        }
        percentage += animationTime > 0f ? Time.deltaTime / animationTime : 1f;
        if (percentage >= 1f)
        {
            percentage = 1f;
            isPlaying = false;
        }
    }
}
