using DG.Tweening;
using UnityEngine;

/// <summary>
/// Added to a reward item as it is revealed: the item pops in from nothing to full size.
/// </summary>
public class PopRewardEff : MonoBehaviour
{
    void Awake()
    {
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.2f);
    }
}
