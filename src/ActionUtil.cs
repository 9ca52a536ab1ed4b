/*
 * Tweens and helpers for Unity objects, each driven by a coroutine started on the MonoBehaviour
 * the caller passes in. That host owns every animation, so stopping or disabling it stops them
 * too. Fades, moves and scales lerp by elapsed time divided by duration once per frame. Unity's
 * Lerp clamps its factor to 1, so the last frame lands exactly on the target. Some helpers also
 * walk the whole child hierarchy, acting on every Graphic found there.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public static class ActionUtil
{
    public static void FadeInOutSprite(MonoBehaviour ctrl, GameObject obj, float duration, float delayIn = 0, float delayOut = 0, bool forever = false)
    {
        ctrl.StartCoroutine(CoroutineFadeInOut(obj, duration, delayIn, delayOut, forever));
    }
    /// <summary>
    /// The first pass raises alpha from 0 to 0.8 and then waits delayIn. Without forever, the
    /// coroutine stops there, so the sprite only fades in. With forever, the endpoints and delays
    /// swap after each pass, so it alternates 0→0.8 (then waits delayIn) and 0.8→0 (then waits
    /// delayOut).
    /// </summary>
    static IEnumerator CoroutineFadeInOut(GameObject obj, float duration, float delayIn = 0, float delayOut = 0, bool forever = false)
    {
        SpriteRenderer render = obj.GetComponent<SpriteRenderer>();
        Color color = render.color;
        // The color is read once, so the RGB stays as it was at the start and only alpha is
        // rewritten each frame.
        float a1 = 0f, a2 = 0.8f, delay1 = delayIn, delay2 = delayOut;

        float t;
        while (true)
        {
            t = 0f;
            while (t < duration)
            {
                t += Time.deltaTime;
                color.a = Mathf.Lerp(a1, a2, t / duration);
                render.color = color;
                yield return null;
            }
            yield return new WaitForSeconds(delay1);
            MathUtil.Swap(ref delay1, ref delay2);
            MathUtil.Swap(ref a1, ref a2);

            if (!forever)
            {
                yield break;
            }
        }
    }
    /// <summary>
    /// Only direct children with a PoolEntityCtrl are released; grandchildren are not searched.
    /// </summary>
    public static void SafeReleaseChildInPool(GameObject parent)
    {
        // Children are gathered first and released in a second loop, so the index-based walk is
        // not disturbed if a release changes the parent's children.
        var toRelease = new List<GameObject>();
        for (int i = 0; i < parent.transform.childCount; i++)
        {
            if (parent.transform.GetChild(i).GetComponent<PoolEntityCtrl>() != null)
            {
                toRelease.Add(parent.transform.GetChild(i).gameObject);
            }
        }
        for (int i = 0; i < toRelease.Count; i++)
        {
            PoolCtrl.Instance.ReleaseObject(toRelease[i]);
        }
    }
    public static void RunAction(MonoBehaviour ctrl, float delayTime, UnityAction action)
    {
        ctrl.StartCoroutine(StartRunAction(delayTime, action));
    }
    static IEnumerator StartRunAction(float delayTime, UnityAction action)
    {
        yield return new WaitForSeconds(delayTime);
        action();
    }
    /// <summary>
    /// Builds a pointer event at the current mouse position and raycasts it through every
    /// registered raycaster. Any hit at all returns true.
    /// </summary>
    public static bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
    /// <summary>
    /// Fades the subtree to alpha 0. When activeAfterFade is false, it also deactivates the object
    /// once the fade should be done, e.g. delay 1 and duration 0.5 deactivate at 1.5 s.
    /// </summary>
    public static void FadeOutUI(MonoBehaviour ctrl,GameObject obj, float duration, float delay = 0, bool activeAfterFade = true)
    {
        FadeUI(ctrl,obj, duration, 0, delay);
        if (activeAfterFade == false)
        {
            ActionUtil.RunAction(ctrl,duration + delay, () =>
            {
                obj.SetActive(false);
            });
        }
    }
    /// <summary>
    /// With a positive delay, the hierarchy is walked only when the delay ends, so children added
    /// during the wait are faded too.
    /// </summary>
    public static void FadeUI(MonoBehaviour ctrl, GameObject obj, float duration, float toAlpha, float delay = 0)
    {
        if (delay > 0)
        {
            ActionUtil.RunAction(ctrl,delay, () =>
            {
                FadeRecursive(ctrl, obj, duration, toAlpha);
            });
        }
        else
        {
            FadeRecursive(ctrl, obj, duration, toAlpha);
        }
    }
    /// <summary>
    /// Starts one independent coroutine for each GameObject in the subtree that has a Graphic. Each
    /// one fades from that Graphic's own current alpha to toAlpha.
    /// </summary>
    static void FadeRecursive(MonoBehaviour ctrl, GameObject obj, float duration, float toAlpha)
    {
        if (obj.GetComponent<Graphic>() != null)
        {
            ctrl.StartCoroutine(StartFadeOnly(obj, duration, toAlpha));
        }
        for (int i = 0; i < obj.transform.childCount; i++)
        {

            FadeRecursive(ctrl, obj.transform.GetChild(i).gameObject, duration, toAlpha);
        }
    }
    static IEnumerator StartFadeOnly(GameObject obj, float duration, float toAlpha)
    {
        Graphic graphic = obj.GetComponent<Graphic>();
        Color color = graphic.color;
        float _fromAlpha = color.a;
        graphic.color = new Color(color.r, color.g, color.b, _fromAlpha);
        float t = 0;
        // With <=, the body runs at least once. A zero duration then makes t / duration positive
        // infinity, which Lerp clamps, so the target is set at once.
        while (t <= duration)
        {
            t += Time.deltaTime;
            color.a = Mathf.Lerp(_fromAlpha, toAlpha, t / duration);
            graphic.color = color;
            yield return null;
        }
    }
    /// <summary>
    /// Keeps the current anchored y and replaces only x before delegating to MoveUI.
    /// </summary>
    public static void MoveXUI(MonoBehaviour ctrl,GameObject obj,float toX, float duration)
    {
        var toPos = obj.GetComponent<RectTransform>().anchoredPosition;
        toPos.x = toX;
        MoveUI(ctrl, obj, toPos, duration);
    }
    public static void MoveUI(MonoBehaviour ctrl, GameObject obj, Vector2 toPos, float duration)
    {
        ctrl.StartCoroutine(StartMoveUI(ctrl, obj, duration, toPos));
    }
    static IEnumerator StartMoveUI(MonoBehaviour ctrl, GameObject obj, float duration, Vector2 toPos)
    {
        float t = 0;
        // The start position is taken when the coroutine first runs, and the RectTransform is
        // fetched again on every frame.
        var _fromPos = obj.GetComponent<RectTransform>().anchoredPosition;
        while (t <= duration)
        {
            t += Time.deltaTime;
            obj.GetComponent<RectTransform>().anchoredPosition = Vector2.Lerp(_fromPos, toPos, t / duration);
            yield return null;
        }
    }

    /// <summary>
    /// Sets the same alpha on every Graphic in the subtree at once, keeping each Graphic's own RGB.
    /// </summary>
    public static void SetUIOpacity(GameObject obj, float opacity)
    {
        if (obj.GetComponent<Graphic>() != null)
        {
            Color color = obj.GetComponent<Graphic>().color;
            obj.GetComponent<Graphic>().color = new Color(color.r, color.g, color.b, opacity);
        }
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            SetUIOpacity(obj.transform.GetChild(i).gameObject, opacity);
        }
    }
    /// <summary>
    /// Unlike SetUIOpacity, this replaces the whole color, alpha included, on every Graphic in the
    /// subtree.
    /// </summary>
    public static void SetUIColor(GameObject obj, Color color)
    {
        if (obj.GetComponent<Graphic>() != null)
        {
            obj.GetComponent<Graphic>().color = color;
        }
        for (int i = 0; i < obj.transform.childCount; i++)
        {
            SetUIColor(obj.transform.GetChild(i).gameObject, color);
        }
    }
    /// <summary>
    /// Scales the event system's drag threshold by dpi relative to 160, e.g. 10 px at 480 dpi
    /// becomes 30. Max keeps the threshold from dropping below the current value on low-dpi
    /// screens, or when Screen.dpi reports 0.
    /// </summary>
    public static void FixDragThreshold()
    {
        var default_ = EventSystem.current.pixelDragThreshold;
        EventSystem.current.pixelDragThreshold = Mathf.Max(default_, (int)((float)default_ * Screen.dpi / 160f));
    }
    static IEnumerator CoroutineMoveGameObject(GameObject obj, Vector3 toPos, float duration, float delay)
    {

        if (delay > 0)
            yield return new WaitForSeconds(delay);

        // The start position is read after the delay, so any movement during the wait becomes the
        // new starting point. With a zero duration the loop is skipped and the object does not
        // move.
        Vector3 _fromPos = obj.transform.position;
        float _t = 0;


        while (_t < duration)
        {
            _t += Time.deltaTime;
            obj.transform.position = Vector3.Lerp(_fromPos, toPos, _t / duration);
            yield return null;
        }
    }
    public static void MoveGameObject(MonoBehaviour ctrl, GameObject obj, Vector3 toPos, float duration, float delay = 0)
    {
        ctrl.StartCoroutine(CoroutineMoveGameObject( obj, toPos, duration, delay));
    }
    static IEnumerator CoroutineScale(GameObject obj, Vector3 toScale, float duration, UnityAction postAction)
    {
        Vector3 _fromScale = obj.transform.localScale;

        float _t = 0;
        while (_t < duration)
        {
            _t += Time.deltaTime;
            obj.transform.localScale = Vector3.Lerp(_fromScale, toScale, _t / duration);
            yield return null;
        }
        // postAction runs only if the scale loop finishes; a coroutine stopped early never calls
        // it.
        if(postAction!=null)postAction();
    }
    public static void Scale(MonoBehaviour ctrl, GameObject obj, Vector3 toScale, float duration, UnityAction postAction = null)
    {
        ctrl.StartCoroutine(CoroutineScale(obj, toScale, duration, postAction));
    }





    static IEnumerator CoroutineFadeSpriteRender(SpriteRenderer spriteRender, float toAlpha, float duration, UnityAction postAction)
    {
        float _t = 0;
        Color _color = spriteRender.color;
        // Fades from the renderer's alpha at start time. RGB changes made by others during the
        // fade are overwritten by the color captured here.
        float _fromAlpha = _color.a;
        while(_t< duration)
        {

            _t += Time.deltaTime;
            _color.a = Mathf.Lerp(_fromAlpha, toAlpha, _t / duration);
            spriteRender.color = _color;
            yield return null;
        }
        if(postAction!=null)postAction();
    }
    public static void FadeSpriteRender(MonoBehaviour ctrl, SpriteRenderer spriteRender, float toAlpha, float duration, UnityAction postAction = null) 
    {
        ctrl.StartCoroutine(CoroutineFadeSpriteRender(spriteRender,toAlpha,duration,postAction));
    }



    /// <summary>
    /// Plays a chain of scale steps that pair ss[i] with dd[i], so dd needs at least as many
    /// entries as ss. Each step starts from whatever scale the previous one left, e.g. ss [2,1]
    /// with dd [0.2,0.3] grows to 2 over 0.2 s and then returns to 1 over 0.3 s.
    /// </summary>
    static IEnumerator CoroutineScaleGameObject(GameObject obj, List<Vector3> ss, List<float> dd)
    {
        for (int i = 0; i < ss.Count; i++)
        {
            float _duration = dd[i];
            float _t = 0;
            Vector3 _fromScale = obj.transform.localScale;
            Vector3 _toScale = ss[i];
            while (_t < _duration)
            {
                _t += Time.deltaTime;
                obj.transform.localScale = Vector3.Lerp(_fromScale, _toScale, _t / _duration);
                yield return null;
            }
        }
        
    }
    public static void ScaleGameObject(MonoBehaviour ctrl, GameObject obj, List<Vector3> ss, List<float> dd)
    {
        ctrl.StartCoroutine(CoroutineScaleGameObject(obj, ss, dd));
    }
    public static void ScaleUI(MonoBehaviour ctrl, GameObject obj, Vector3 toScale, float duration, int count = 1)
    {
        ctrl.StartCoroutine(StartScaleUI(obj, toScale, duration, count));
    }
    /// <summary>
    /// Ping-pongs between the starting scale and toScale count times, swapping ends after each
    /// pass. An odd count ends at toScale; an even count returns to the original scale. A count of
    /// 0 or less does nothing.
    /// </summary>
    static IEnumerator StartScaleUI(GameObject obj, Vector3 toScale, float duration, int count)
    {

        var _fromScale = obj.transform.localScale;
        for (int i = 0; i < count; ++i)
        {
            float elapsed = 0f;
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                obj.transform.localScale = Vector3.Lerp(_fromScale, toScale, elapsed / duration);
                yield return null;
            }
            // The swap touches only the coroutine's local copies; the caller's toScale is
            // unchanged.
            MathUtil.Swap(ref _fromScale, ref toScale);
        }

    }
}
