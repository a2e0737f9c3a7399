/*
 * Keeps a running date and time taken from the game server. GetDate posts the device ID to the
 * server and retries every two seconds until it gets a reply that does not contain "error". Parse
 * then turns that reply into t and arms a one-second timer. Update counts the timer down in
 * unscaled time and adds one second to t each time it runs out, so t keeps advancing without new
 * requests. Until a Parse succeeds, timer stays at zero and t keeps its default value.
 */
using UnityEngine;
using System.Collections;
using System;

// Новый класс времени/даты. Обращится к серверу и получить данные о текущем времени и дате.
public class Date : MonoBehaviour {

    // Экземпляр класса.
    static Date _inst;
    public static Date inst {
        get {
            if (_inst == null) {
                // The scene search runs only while _inst is null; after the first hit the cached
                // instance is returned.
                _inst = FindObjectOfType<Date>();
            }
            return _inst;
        }
    }

    // Год, месяц, день, час, минута, секунда.
    private int year, month, day, hour, minute, second;

    // Дата и время в DateTime.
    public DateTime t;



	void Start () {
    }

    // Метод обращается к серверу и получает время и дату.
    public IEnumerator GetDate() {

        WWWForm form = new WWWForm();
        form.AddField("DEVICE_ID", BaseProfile.deviceID);   // строка DeviceID.

        // The address is BaseProfile.IP plus a path, and passing a form makes WWW send a POST.
        WWW www = new WWW(BaseProfile.IP+"/Get_Date", form); // Связь с сервером.

        // Ждем, пока придет ответ.
        while (!www.isDone) {
            yield return null;
        }
        // Если данные пришли верно.
        Debug.Log("GetDate " + www.text);
        // A null error only means the transfer worked; the body can still report a server-side
        // error, which is checked next.
        if (www.error == null) {

            // Если ответ содержит ошибку.
            if (www.text.Contains("error")) {

                Debug.Log("error: " + www.text);
                www.Dispose();
                yield return new WaitForSeconds(2f);
                // The retry starts a new coroutine and yield break ends this one, so only one
                // request chain stays alive.
                StartCoroutine(GetDate());
                yield break;
            }

            // Проверяем ответ, парсим его и освобождаем память.
            Parse(www.text);
            www.Dispose();
        }
        else {
            www.Dispose();
            // Если произошла ошибка получения данных, вызываем метод еще раз, через две секунды.
            yield return new WaitForSeconds(2f);
            StartCoroutine(GetDate());
        }
    }

    // Парсинг данных даты и времени.
    void Parse(string str) {
        
        // Очищаем строку данных.
        string dateTimeText = str.Substring("{\"DateTime\":\"".Length);
        // The reply is expected to be the fixed prefix, then day:month:year-hour:minute:second,
        // then a closing quote and brace; skipping the prefix and dropping the last two characters
        // leaves just the date-time text.
        dateTimeText = dateTimeText.Substring(0, dateTimeText.Length - 2);
        
        // Разделяем дату и время.
        string[] dateAndTime = dateTimeText.Split('-');

        // Разделяем дату на день, месяц и год.
        string[] date  = dateAndTime[0].Split(':');
        day = int.Parse(date[0]);
        // DateTime throws if any parsed part is out of range, for example a server month of 12,
        // which the increment turns into 13.
        month = int.Parse(date[1]) + 1;         // В ответе сервера месяц отображается в диапазоне 0-11, поэтому добавляем 1.
        year = int.Parse(date[2]);

        // Разделяем время и час, минуту и секунду.
        string[] time = dateAndTime[1].Split(':');
        hour = int.Parse(time[0]);
        minute = int.Parse(time[1]);
        second = int.Parse(time[2]);

        // Переводим данные в DateTime.
        t = new DateTime(year, month, day, hour, minute, second);
        // Устанавливаем таймер.
        timer = 1f;
    }

    // Таймер даты/времени.
    private float timer;

    // Каждую секунду обновляем таймер, и добавляем секунду в описании времени.
    void Update() {

        // Before the first successful Parse, timer is zero, so t is not advanced.
        if (timer <= 0) return;

        // Обратный отсчет таймера.
        timer -= Time.unscaledDeltaTime;

        // Если таймер закончился, то добавляем секунду в переменную времени.
        if(timer <= 0) {
            // The timer is reset to exactly one second rather than carrying over the overshoot, so
            // at most one second is added per frame.
            t = t.AddSeconds(1);
            timer = 1f;
        }
    }
}
