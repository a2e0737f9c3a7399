/*
 * A popup of any scene. OpenPanel activates the object, pushes a back action that closes it, and
 * fades it in over tweenTime in real time (or at once); ClosePanel takes the back action off,
 * fades it out and deactivates it. A panel marked pauseGame stops time while it shows. The four
 * events report the start and the end of opening and of closing.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class PopupPanel : MonoBehaviour {
    [Header ( "Popup" )]
    public Button closeButton;
    [Tooltip ( "The shade behind the popup" )]
    public Button fade;
    public bool closeOnFadeClick = true;
    public bool pauseGame;
    public float tweenTime = 0.25f;

    [Header ( "Events" )]
    public UnityEvent onOpenPanel = new UnityEvent();
    public UnityEvent onPanelOpened = new UnityEvent();
    public UnityEvent onClosePanel = new UnityEvent();
    public UnityEvent onPanelClosed = new UnityEvent();

    private bool closing;
    private Action backAction;
    private LTDescr fadeTween;

    /// <summary>
    /// True from the moment it opens (or while it stands active) until it starts closing.
    /// </summary>
    public bool isShowing {
        get { return gameObject.activeSelf && !closing; }
    }

    protected virtual void Awake () {
        if (closeButton != null) {
            closeButton.onClick.AddListener(ClosePanel);
        }
        if (fade != null) {
            fade.onClick.AddListener(() => { if (closeOnFadeClick) ClosePanel(); });
        }
    }

    public void InvokeOpenPanel () {
        OpenPanel(false);
    }

    public void OpenPanel (bool immediately = false) {
        if (isShowing && backAction != null) {
            return;
        }
        closing = false;
        StopFade();
        if (!gameObject.activeSelf) {
            gameObject.SetActive(true);
            Group.alpha = 0;
        }
        if (pauseGame) {
            Time.timeScale = 0;
        }
        if (backAction == null) {
            backAction = ClosePanel;
            Main.AddBackAction(backAction);
        }
        onOpenPanel.Invoke();
        Fade(1f, immediately, onPanelOpened.Invoke);
    }

    public void ClosePanel () {
        if (!isShowing) {
            return;
        }
        closing = true;
        if (backAction != null) {
            Main.RemoveBackAction(backAction);
            backAction = null;
        }
        if (pauseGame) {
            Time.timeScale = 1;
        }
        onClosePanel.Invoke();
        StopFade();
        Fade(0f, false, () => {
            closing = false;
            gameObject.SetActive(false);
            onPanelClosed.Invoke();
        });
    }

    public Button GetButton (string name) {
        foreach (Button b in GetComponentsInChildren<Button>(true)) {
            if (b.name == name) {
                return b;
            }
        }
        return null;
    }

    private CanvasGroup Group {
        get { return GetComponent<CanvasGroup>(); }
    }

    private void StopFade () {
        if (fadeTween != null) {
            fadeTween.cancel();
            fadeTween = null;
        }
    }

    private void Fade (float to, bool immediately, Action done) {
        if (immediately || tweenTime <= 0) {
            Group.alpha = to;
            done();
            return;
        }
        fadeTween = LeanTween.value(gameObject, a => { Group.alpha = a; }, Group.alpha, to, tweenTime)
            .setIgnoreTimeScale(true)
            .setOnComplete(() => { fadeTween = null; if (this) done(); });
    }
}
