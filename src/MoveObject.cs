/*
 * Moves and rotates transforms over time as coroutines that other scripts yield on. The first
 * instance's Awake stores itself in the static use field, so callers run these through
 * MoveObject.use. The Translation overloads all end in the three-point version, which eases the
 * position from start to end; Rotation turns a transform by Euler degrees over a fixed time.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Moves the object that this script is attached to towards a target.
/// </summary>
public class MoveObject : MonoBehaviour
{
    //********************************************************* Singelton-Adaption To normal MoveTowardsTarget class

    public static MoveObject use = null;
    private void Awake()
    {
        // A second instance logs a warning and leaves use pointing at the first.
        if (use)
        {
            Debug.LogWarning("Only one instance of the MoveObject script in a scene is allowed");
            return;
        }
        use = this;
    }
    public enum MoveType
    {
        Time,
        Speed
    }

    /// <summary>
    /// TranslateTo goes to an absolute point; the next overload treats endPos as an offset from the
    /// current position.
    /// </summary>
    public IEnumerator TranslateTo(Transform thisTransform,Vector3 endPos, float value, MoveType moveType)
    {
        yield return Translation(thisTransform,thisTransform.position,endPos, value, moveType);
    }
    public IEnumerator Translation(Transform thisTransform,Vector3 endPos, float value, MoveType moveType)
    {
        yield return Translation(thisTransform, thisTransform.position, thisTransform.position + endPos, value, moveType);
    }
    public IEnumerator Translation(Transform thisTransform, Vector3 startPos,Vector3 endPos, float value, MoveType moveType)
    {
        // Time mode makes value the duration in seconds; Speed mode makes it units per second, so
        // 5 units at speed 100 take 0.05 s.
        float rate = (moveType == MoveType.Time) ? 1.0f / value : 1.0f / Vector3.Distance(startPos, endPos) * value;
        float t = 0.0f;

        // t may pass 1 on the last frame; SmoothStep clamps it, so the object ends exactly on
        // endPos after easing in and out.
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            thisTransform.position = Vector3.Lerp(startPos, endPos, Mathf.SmoothStep(0.0f, 1.0f, t));
           
            yield return null;
        }      
    }
    public IEnumerator Rotation(Transform thisTransform,Vector3 degrees, float time)
    {
        Quaternion startRotation = thisTransform.rotation;
        // Multiplying on the right applies the degrees about the object's local axes.
        Quaternion endRotation = thisTransform.rotation * Quaternion.Euler(degrees);
        float rate = 1.0f / time;
        float t = 0.0f;
        while (t < 1.0f)
        {
            t += Time.deltaTime * rate;
            // Slerp clamps t, so the last frame lands exactly on the end rotation.
            thisTransform.rotation = Quaternion.Slerp(startRotation, endRotation, t);
            yield return null;
        }
    }
}
