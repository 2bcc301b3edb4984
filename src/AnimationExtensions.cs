/*
 * Coroutine that plays a named clip and, when useTimeScale is false, drives it by real time so it
 * keeps moving while Time.timeScale is zero. Run it with StartCoroutine, since nothing in the body
 * executes until the enumerator is first advanced.
 */
using UnityEngine;
using System.Collections;
public static class AnimationExtensions {
    public static IEnumerator Play(this Animation animation, string clipName,  bool useTimeScale, System.Action onComplete)
    {
        if (!useTimeScale)
        {
            AnimationState _currState = animation[clipName];
            bool isPlaying = true;
            float _progressTime = 0.0f;
            float _timeAtLastFrame = 0.0f;
            float _timeAtCurrentFrame = 0.0f;
            float deltaTime = 0.0f;

            animation.Play(clipName);
            _timeAtLastFrame = Time.realtimeSinceStartup;
            while ( isPlaying ) {
                _timeAtCurrentFrame = Time.realtimeSinceStartup;
                deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
                _timeAtLastFrame = _timeAtCurrentFrame;

                _progressTime += deltaTime;
                // Progress is set by hand from real elapsed time, so 0.5 s into a 2 s clip gives
                // normalizedTime 0.25, and Sample then applies that pose.
                _currState.normalizedTime = _progressTime / _currState.length;
                animation.Sample();
                if (_progressTime >= _currState.length)
                {
                    if (_currState.wrapMode != WrapMode.Loop)
                    {
                        isPlaying = false;
                    }

                    else {
                        _progressTime = 0.0f;
                    }
                   
                }
                yield return new WaitForEndOfFrame();
            }
            yield return null;
            if(onComplete != null)
                onComplete();
        } else
            animation.Play(clipName);


    }
}
