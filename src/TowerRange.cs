/*
 * Shows the range indicator at a position and grows its sprite from half to full radius over 0.1 s
 * on unscaled time; radius 4 goes from scale 2 to 4.
 */
using DG.Tweening;

using UnityEngine;

public class TowerRange : MonoBehaviour
{
    public GameObject RangeSprite;

    public void DisplayTowerRange(Vector3 position, float radius)
    {
        this.gameObject.SetActive(true);

        this.transform.position = position;
        this.RangeSprite.transform.localScale = Vector3.one * radius * 0.5f;
        this.RangeSprite.transform.DOScale(Vector3.one * radius, 0.1f).SetEase(Ease.OutQuad).SetUpdate(true);
    }
}
