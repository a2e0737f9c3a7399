/*
 * Runs the timed tournament screen. On enable it restores time and shows the player's name, then
 * either shows the tutorial or, after the first visit, removes it and closes the name-entry panel.
 * A coroutine queries the server for all users' scores and sets the status text from levelId, and
 * sortMass ranks entries by score, then by time.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Блиц
/// </summary>
public class Blitz : Main {
    /// <summary>
    /// Имя
    /// </summary>
    public Text name;

    /// <summary>
    /// Счёт
    /// </summary>
    public Text scoreText;

    /// <summary>
    /// Уровень
    /// </summary>
    public Text numberText;

    /// <summary>
    /// Страница ввода имени
    /// </summary>
    public PopupPanel enterName;

    /// <summary>
    /// Уровень
    /// </summary>
    public int levelId;

    /// <summary>
    /// Обучение
    /// </summary>
    public GameObject tutor;

    /// <summary>
    /// Старт скрипта
    /// </summary>
    void OnEnable()
    {
        // Restores normal time so tweens and time-based waits on this screen run even if time was
        // stopped.
        Time.timeScale = 1;
        name.text = GetName();
        if (BaseProfile.instance.firstLaunchBlitz)
        {
            tutor.SetActive(true);
        }
        else
        {
            // Отключить обучение
            Destroy(tutor);
            enterName.ClosePanel();
        }

        StartCheck();
        StartCoroutine(IEStartTrophy());
    }

    /// <summary>
    /// Установка начального текста блица
    /// </summary>
    public void StartCheck()
    {
        scoreText.text = Localization.GetText("winBlitzDay");
        numberText.text = string.Empty;
    }

    /// <summary>
    /// Кнопка для перехода по ссылке на ютуб
    /// </summary>
    public void BtnYouTube()
    {
        Application.OpenURL("https://youtu.be/tk1adj7Wl8M");
    }

    /// <summary>
    /// Получение имени
    /// </summary>
    /// <returns></returns>
    string GetName()
    {
        return BaseProfile.instance.name;
    }

    /// <summary>
    /// Получение счёта
    /// </summary>
    /// <returns></returns>
    string GetScore()
    {
        int coins = 123456;

        return Localization.GetText("curscore") + ": " + coins;
    }

    /// <summary>
    /// Получение номера
    /// </summary>
    /// <returns></returns>
    string GetNumber()
    {
        int number = 1;

        return number.ToString();
    }

    /// <summary>
    /// Показать коллекции
    /// </summary>
    public void ShowColletions()
    {
        // Relies on an object named ShopCanvas whose second child carries the PopupPanel;
        // reordering that hierarchy opens the wrong panel or throws.
        GameObject.Find("ShopCanvas").transform.GetChild(1).GetComponent<PopupPanel>().OpenPanel(false);
    }

    /// <summary>
    /// Запуск турнирных данных
    /// </summary>
    /// <returns></returns>
    IEnumerator IEStartTrophy()
    {
        WWWForm form = new WWWForm();
        form.AddField("DEVICE_ID", BaseProfile.deviceID);
        // Posts the device ID and polls once per frame until the request finishes; a transport
        // error ends the coroutine without changing any text.
        WWW www = new WWW(BaseProfile.IP + "/Get_AllUsersScore", form);
        while (!www.isDone)
        {
            yield return null;
        }
        if (www.error == null)
        {
            if (www.text.Contains("error"))
            {
                www.Dispose();
                // A response body containing the word error also leaves the texts as they are.
                yield break;
            }
            var json = www.text.Split(' ');
            List<JsonData> data = new List<JsonData>();
            Debug.Log(json.Length);
            // Levels above 10 get one fixed message; otherwise the key is built from the number,
            // so levelId 3 reads blitzLevel3.
            if(levelId>10)
            {
                scoreText.text = Localization.GetText("winBlitchFirst");
            }
            else
            {
                scoreText.text = Localization.GetText("StartTournament") + " " + Localization.GetText("blitzLevel" + levelId);
            }
            numberText.text = string.Empty;
            Debug.Log(data.Count);
            www.Dispose();
        }
        else
        {
            www.Dispose();
        }
    }

    /// <summary>
    /// Деактивация. Отключаем обучение в блице
    /// </summary>
    void OnDestroy()
    {
        if (BaseProfile.instance.firstLaunchBlitz)
        {
            // Clearing the flag when this object is destroyed means later sessions skip the
            // tutorial and close the name panel instead.
            BaseProfile.instance.firstLaunchBlitz = false;
        }
    }

    /// <summary>
    /// Сортировка массива
    /// </summary>
    /// <param name="a">Первое значение.</param>
    /// <param name="b">Второе значение.</param>
    int sortMass(JsonData a, JsonData b)
    {
        // Comparison for List.Sort: higher COUNT_SCORE comes first, and ties go to the smaller
        // TIME_SPENDED. Scores of 50 for a and 80 for b give 30, so b comes first; equal scores
        // with times of 40 for a and 25 for b give 15, so b again comes first.
        if (b.COUNT_SCORE - a.COUNT_SCORE == 0)
        {
            return a.TIME_SPENDED - b.TIME_SPENDED;
        }
        else
        {
            return b.COUNT_SCORE - a.COUNT_SCORE;
        }
    }
}
