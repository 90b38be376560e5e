using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonExtension : Button, IPointerDownHandler, IPointerUpHandler
{
    public new void OnPointerDown(PointerEventData eventData)
    {
        GetComponent<RectTransform>().DOScaleX(0.7f, 0.2f);
    }

	public new void OnPointerUp(PointerEventData eventData)
	{
        // The click fires only when this 0.1s tween completes, not on release itself.
        GetComponent<RectTransform>().DOScaleX(0.8f, 0.1f).OnComplete(() => base.OnPointerClick(eventData));
    }

    // The event system's own click on release does nothing; OnPointerUp clicks once its tween ends.
    public override void OnPointerClick(PointerEventData eventData)
    {
    }
}
