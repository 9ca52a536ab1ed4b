using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Button of every menu: a click plays the button sound, zooms the button out and back, and invokes
/// onClick.
/// </summary>
public class ZoomButtonCtrl : MonoBehaviour, IPointerClickHandler {
    public UnityEvent onClick = new UnityEvent();

    Vector3 normalScale;

    void Awake() {
        normalScale = transform.localScale;
    }

    /// <summary>
    /// A click that hides the button stops the zoom, so the scale is put back here.
    /// </summary>
    void OnDisable() {
        transform.localScale = normalScale;
    }

    public void OnPointerClick(PointerEventData eventData) {
        AudioCtrl.Instance.PlayEffect(AudioCtrl.Instance.button);
        ActionUtil.ScaleUI(this, gameObject, normalScale * 0.9f, 0.05f, 2);
        onClick.Invoke();
    }
}
