/*
 * Drives the bonus wheel screen. A glow keeps spinning, and in the Game scene the close button of
 * the OK page is replaced by an alpha fade. ClosePad closes the bonus and OK panels and restores
 * full opacity for the next showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Аниация доната
/// </summary>
public class AnimationBonus : MonoBehaviour
{
    /// <summary>
    /// Колесо
    /// </summary>
    public RectTransform img;

    /// <summary>
    /// Анимационное свечение
    /// </summary>
    public RectTransform light;

    /// <summary>
    /// Анимационное свечение
    /// </summary>
    public RectTransform light2;

    /// <summary>
    /// Страница OK
    /// </summary>
    public PopupPanel gasha;

    /// <summary>
    /// Страница Бонуса
    /// </summary>
    public PopupPanel bonus;

    /// <summary>
    /// Само колесо
    /// </summary>
    public GashaWheel wheel;

    /// <summary>
    /// Кнопка закрытия страницы OK
    /// </summary>
    public Button closeBtn;

    /// <summary>
    /// Страница OK
    /// </summary>
    CanvasGroup gashaC;

    void Start()
    {
        // Перездагрузка кнопки при входе в меню Game
        if (Application.loadedLevelName == "Game")
        {
            gashaC = gasha.GetComponent<CanvasGroup>();
            // Clearing first stops listeners wired in the inspector or earlier from also firing;
            // the fade only lowers alpha from 1 to 0 over 0.8 seconds and does not close the
            // panel.
            closeBtn.onClick.RemoveAllListeners();

            // Событие для закрытия страницы okPage, плавное выкл
            closeBtn.onClick.AddListener(() =>
            {
                LeanTween.value(gasha.gameObject, 1f, 0f, 0.8f).setOnUpdate((float val) =>
                {
                    gashaC.alpha = val;
                });
            });
        }
    }

    /// <summary>
    /// Закрыть страницы
    /// </summary>
    public void ClosePad()
    {
        bonus.ClosePanel();
        gasha.ClosePanel();
        // gashaC is assigned only in Start within the Game scene, so this call needs that setup to
        // have run.
        gashaC.alpha = 1;
    }

    /// <summary>
    /// Анимация кнопки
    /// </summary>
    void AnimButtons()
    {
        foreach (int num in wheel.numBtns)
        {
            ((Game.instance as MajongGame).bonusButtons[num]).animator.Play("Pressed");
        }
        (Game.instance as MajongGame).UpdateBonusButtons();
    }

    void Update()
    {
        // Unscaled time at 50 degrees per second keeps the glow turning even while Time.timeScale
        // is zero.
        light.transform.Rotate(new Vector3(0, 0, -Time.unscaledDeltaTime * 50f));
    }



}
