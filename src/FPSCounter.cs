/*
 * Holds two unrelated helpers. FPSCounter smooths frame time in Update and draws it as
 * milliseconds and frames per second in OnGUI. AnimationHelper adds a coroutine extension that
 * plays a legacy Animation clip either normally or driven by real time, so it keeps moving when
 * Time.timeScale is zero, then invokes an optional callback.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // Exponential moving average that moves 10% toward the latest frame time: an average of
        // 0.020 and a frame of 0.030 give 0.021.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
    }

    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;

        GUIStyle style = new GUIStyle();

        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        // Integer arithmetic, so a 1080 pixel tall screen gives 1080 * 2 / 100 = 21 pixels.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.5f, 1.0f);
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        GUI.Label(rect, text, style);
    }
}

public static class AnimationHelper
{
    /// <summary>
    /// Play an animation ignoring any reliance on Time.Scale
    /// </summary>
    public static System.Collections.IEnumerator Play(this Animation animation, string clipName, bool useTimeScale, System.Action onComplete)
    {
        Debug.Log(" Overwritten Play animation, useTimeScale ? " + useTimeScale);
        if (!useTimeScale)
        {
            Debug.Log(" Started this animation!(" + clipName + " ) ");
            AnimationState _currState = animation[clipName];
            bool isPlaying = true;
            float _startTime = 0f;
            float _progressTime = 0f;
            float _timeAtLastFrame = 0f;
            float _timeAtCurrentFrame = 0f;
            float deltaTime = 0f;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;

            while (isPlaying)
            {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // Progress is set by hand from real elapsed time: a 2 second clip 0.5 s in gets
                // normalizedTime 0.25.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();
                yield return new WaitForEndOfFrame();
                if (_progressTime >= _currState.length)
                {
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }
                    else
                    {
                        // Looping clips reset progress and stay in this loop. Only non-looping
                        // clips finish and reach onComplete, which the useTimeScale path never
                        // calls.
                        _progressTime = 0f;
                    }
                }
            }

            yield return null;
            if (onComplete!=null)
            {
                Debug.Log(" Start onComplete");
                onComplete();
            }

        }
        else animation.Play(clipName);

    }


}
