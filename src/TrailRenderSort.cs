/*
 * On start, puts this object's TrailRenderer on the "particle" sorting layer at order 1.
 */
using UnityEngine;

/// <summary>
/// 刀光特效的层级
/// </summary>
public class TrailRenderSort : MonoBehaviour
{
    TrailRenderer trail;
    void Start()
    {
        trail = transform.GetComponent<TrailRenderer>();
        trail.sortingLayerName = "particle";
        trail.sortingOrder = 1;
    }
}
