/*
 * Shows a dimming overlay, either by fading layerFade's alpha or by sliding layerSlide vertically,
 * and hides each layer separately. Both Show methods tween with DOTween and end in
 * ShowAnimationDone. If a callback was given, ShowAnimationDone waits the stored delay in a
 * coroutine and then runs it. The callback and delay live in shared fields, so each Show call
 * replaces those of any earlier call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG;
using DG.Tweening;
using System;

public class DarkLayerController : MonoBehaviour
{
    public Image layerFade;
    public Image layerSlide;

    public void Init()
    {
        Debug.Log("test" + layerFade.transform.localPosition.y);
    }

    public enum AnimationType
    {
        Fade,
        Slide
    }

    /// <summary>
    /// Read only when a tween finishes, so a finishing earlier tween runs whatever callback the
    /// latest Show call stored.
    /// </summary>
    System.Action showDoneAction;
    float showCompleteActionDelay;

    public void ShowSlideY(float startY, float endY, float duration, Action showDoneAction = null, float showCompleteActionDelay = 0)
    {
        gameObject.SetActive(true);
        layerSlide.gameObject.SetActive(true);

        Vector3 transitionPos = layerSlide.transform.localPosition;
        transitionPos.y = startY;
        // The layer is snapped to startY first, so the linear move always runs from startY to
        // endY, wherever the layer was before.
        layerSlide.transform.localPosition = transitionPos;

        layerSlide.transform.DOLocalMoveY(endY, duration).OnComplete(ShowAnimationDone).SetEase(Ease.Linear);
        this.showDoneAction = showDoneAction;
        this.showCompleteActionDelay = showCompleteActionDelay;
    }

    public void ShowFade(float alpha, float transitionDuration = 0f, Action showDoneAction = null, float showCompleteActionDelay = 0)
    {
        gameObject.SetActive(true);
        layerFade.gameObject.SetActive(true);

        Color color = layerFade.color;
        color.a = alpha;

        // Only alpha changes and the RGB is kept. Example: ShowFade(0.6f, 0.3f, cb, 1f) eases to
        // alpha 0.6 over 0.3 s and runs cb about 1 s later.
        layerFade.DOColor(color, transitionDuration).SetEase(Ease.OutQuad).OnComplete(ShowAnimationDone);
        this.showDoneAction = showDoneAction;
        this.showCompleteActionDelay = showCompleteActionDelay;
    }

    void ShowAnimationDone()
    {
        if (showDoneAction != null)
        {
            StartCoroutine(DoShowCompleteActionDelay());
        }
    }

    IEnumerator DoShowCompleteActionDelay()
    {
        yield return new WaitForSeconds(showCompleteActionDelay);
        showDoneAction();
    }

    public void Hide(AnimationType animationType)
    {
        switch (animationType)
        {
            case AnimationType.Fade:
                // Only the chosen child layer is deactivated; the controller's own GameObject
                // stays active.
                layerFade.gameObject.SetActive(false);
                break;

            case AnimationType.Slide:
                layerSlide.gameObject.SetActive(false);
                break;
        }
    }
}
