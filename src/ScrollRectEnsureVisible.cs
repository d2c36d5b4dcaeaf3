/*
 * Scrolls a vertical ScrollRect once, at Start, so that Target's centre lines up with the centre
 * of _MaskTransform. Awake caches the ScrollRect, its RectTransform and content; both centres are
 * taken to world space and then into the scroll rect's local space, and the vertical gap becomes a
 * normalized scroll change. The result is applied only when _Snap is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ScrollRect))]
public class ScrollRectEnsureVisible : MonoBehaviour
{
    public bool _Snap;
    public RectTransform _MaskTransform;

    public float _AnimTime = 0.15f;
    ScrollRect mScrollRect;
    RectTransform mScrollTransform;
    RectTransform mContent;

    [SerializeField]
    RectTransform target;

    public RectTransform Target
    {
        get { return target; }
        set { target = value; }
    }

    void Awake()
    {
        mScrollRect = GetComponent<ScrollRect>();

        mScrollTransform = mScrollRect.transform as RectTransform;
        mContent = mScrollRect.content;
    }

    public void Start()
    {
        // get worldspace widget center
        Vector3 targetCenter = GetWidgetWorldPoint(target);

        // convert to content space 
        targetCenter = GetWorldPointInWidget(mScrollTransform, targetCenter);


        Vector3 maskCenter = GetWidgetWorldPoint(_MaskTransform);
        maskCenter = GetWorldPointInWidget(mScrollTransform, maskCenter);

        Vector3 offset = maskCenter - targetCenter;
        offset.z = 0f;

        // Divides by the scrollable height: content 2000 high in a 500-high view leaves 1500, so a
        // 300 gap shifts the position by 0.2; x stays unchanged.
        Vector2 normalizedOffset = new Vector2(0, offset.y / (mContent.rect.size.y - mScrollTransform.rect.size.y));

        Vector2 newScroll = mScrollRect.normalizedPosition - normalizedOffset;

        // Clamping keeps the view within the content unless movement is unrestricted.
        if (mScrollRect.movementType != ScrollRect.MovementType.Unrestricted)
        {
            newScroll.x = Mathf.Clamp01(newScroll.x);
            newScroll.y = Mathf.Clamp01(newScroll.y);
        }


        if (_Snap)
        {
            mScrollRect.normalizedPosition = newScroll;
        }        
    }

    Vector3 GetWidgetWorldPoint(RectTransform target)
    {
        // pivot position + item size has to be included
        Vector3 pivotOffset = new Vector3(
            (0.5f - target.pivot.x) * target.rect.size.x,
            (0.5f - target.pivot.y) * target.rect.size.y,
            0f
        );
        Vector3 localPosition = target.localPosition + pivotOffset;
        // localPosition is in the parent's space, so the parent converts it to world space.
        return target.parent.TransformPoint(localPosition);
    }

    Vector3 GetWorldPointInWidget(RectTransform target, Vector3 worldPoint)
    {
        return target.InverseTransformPoint(worldPoint);
    }
}
