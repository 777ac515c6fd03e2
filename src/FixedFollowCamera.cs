/*
 * Makes this camera follow a target in LateUpdate once isStartGame is set, smoothing each axis on
 * its own and keeping the followed height between a floor and a ceiling taken from the current
 * level's last map piece. DoShake pauses following and jitters the camera around the last followed
 * position until its timer runs out. ShowTween shows a black background sprite, runs its color
 * tween forward and back twice, then hides the sprite and invokes the supplied callback. The
 * static instance is the last camera to run Awake, and Start needs target assigned to capture the
 * follow offset.
 */
using System.Collections;
using UnityEngine;

public class FixedFollowCamera : MonoBehaviour
{
    public float smoothTime = .3f;
    public static FixedFollowCamera instance;
    public float minYPosOff = -0.02f;
    public SpriteRenderer bg;
    public TweenColor tweenColor;
    public Transform target;
    public bool freazeX = false;
    public bool freazeY = false;
    public bool freazeZ = false;
    public float maxYPosOff = 0.284787f;
    private float xVelocity = 0F;
    private float yVelocity = 0F;
    private float zVelocity = 0F;
    /// <summary>
    /// Camera position minus target position at Start, added back to each frame's goal so the
    /// camera keeps the same framing relative to the target.
    /// </summary>
    private Vector3 offset;
    /// <summary>
    /// Position written by the last following step; the shake jitters around it.
    /// </summary>
    private Vector3 oldPosition;
    private Vector3 startPosition;
    private Vector3 targetPos;
    public bool isStartGame = false;
    public float shake = 0f;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1.0f;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        startPosition = transform.position;
        offset = transform.position - target.position;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Until isStartGame is set, the camera neither follows nor shakes.
        if (!isStartGame)
            return;
        if (shake > 0)
        {
            // While shaking, following stops and each frame jitters by up to shakeAmount around
            // the last followed position. The timer drops by deltaTime times decreaseFactor, so
            // DoShake(0.1) lasts 0.1 s at factor 1.
            transform.localPosition = oldPosition + Random.insideUnitSphere * shakeAmount;
            shake -= Time.deltaTime * decreaseFactor;
        }
        else
        {
            // Clears any negative remainder left by the final shake step.
            shake = 0f;

            oldPosition = transform.position;
            targetPos = target.position;

            if (MapControl.Instance.GetCurrLevelData != null && MapControl.Instance.GetCurrLevelData.listMap.Count > 0)
            {
                // Ceiling is the last listMap entry's y plus maxYPosOff, e.g. an entry at y 20
                // with the default offset caps the followed y at 20.284787.
                float maxPos = MapControl.Instance.GetCurrLevelData.listMap[MapControl.Instance.GetCurrLevelData.listMap.Count - 1].transform.position.y + maxYPosOff;
                if (target.position.y > maxPos)
                {
                    targetPos = new Vector3(target.position.x, maxPos, target.position.z);
                }
            }
            // The floor is applied after the ceiling, so if the ceiling falls below minYPosOff the
            // floor wins.
            if (targetPos.y < minYPosOff)
            {
                //设置不低于开始的地方
                targetPos.y = minYPosOff;
            }
            if (!freazeX)
                oldPosition.x = Mathf.SmoothDamp(transform.position.x, targetPos.x + offset.x, ref xVelocity, smoothTime);
            else
                oldPosition.x = 0;
            if (!freazeY)
                oldPosition.y = Mathf.SmoothDamp(transform.position.y, targetPos.y + offset.y, ref yVelocity, smoothTime);
            if (!freazeZ)
                oldPosition.z = Mathf.SmoothDamp(transform.position.z, targetPos.z + offset.z, ref zVelocity, smoothTime);
            else
                oldPosition.z = 0;
            transform.position = oldPosition;
        }
    }

    public void ResetPosition()
    {
        transform.position = startPosition;
    }

    public void DoShake(float time= .1f)
    {
        shake = time;
    }

    System.Action callback;
    /// <summary>
    /// A second call before the sequence ends replaces the stored callback, so only the latest one
    /// runs.
    /// </summary>
    public void ShowTween(System.Action callback)
    {
        this.callback = callback;
        bg.color = Color.black;
        bg.gameObject.SetActive(true);
        TaskManager.CreateTask(YieldPlay(), true);
    }

    IEnumerator YieldPlay()
    {
        tweenColor.ResetToBeginning(false);
        tweenColor.PlayForward();
        // Each wait covers the tween's delay plus duration, so the next direction starts only
        // after the previous pass has finished.
        yield return new WaitForSeconds(tweenColor.delay + tweenColor.duration);
        tweenColor.PlayReverse();

        yield return new WaitForSeconds(tweenColor.delay + tweenColor.duration);
        tweenColor.PlayForward();
        yield return new WaitForSeconds(tweenColor.delay + tweenColor.duration);
        tweenColor.PlayReverse();
        yield return new WaitForSeconds(tweenColor.delay + tweenColor.duration);

        bg.gameObject.SetActive(false);
        if (callback != null)
        {
            callback();
            // Cleared after use so each ShowTween triggers its callback once.
            callback = null;
        }
    }
}
