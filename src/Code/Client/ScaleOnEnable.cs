using UnityEngine;

/// <summary>Grows its object from StartScale to EndScale when enabled; "mInvertGrow" shrinks it back.</summary>
public class ScaleOnEnable : MonoBehaviour
{
    public Vector3 StartScale = Vector3.zero;
    public Vector3 EndScale = Vector3.one;
    public float Seconds = 0.5f;

    void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(UTILS.CoScale(transform, StartScale, EndScale, Seconds));
    }

    void mInvertGrow()
    {
        StopAllCoroutines();
        StartCoroutine(UTILS.CoScale(transform, transform.localScale, StartScale, Seconds));
    }
}
