/*
 * A prize wheel spun by dragging or by a button. While dragged, it follows the touch angle and
 * keeps a smoothed angular velocity, and on release a fast enough spin turns free while a slow one
 * fires weakSpin. Update slows a free spin in speed bands, and at 0.5 degrees per second or less
 * SetBonus saves bonus counts by stopping angle and onWheelStopped gets a sector index. Drag
 * handlers act only while canSpin is set and no free spin runs; StartWhell clears canSpin.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using FennoLia;

public class GashaWheel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{ // Угол вращения колеса
    /// <summary>
    /// The getter returns eulerAngles.z in 0..360 even though the setter writes -180..180, and the
    /// ranges in SetBonus rely on 0..360.
    /// </summary>
    public float wheelAngle
    {
        get { return transform.eulerAngles.z; }
        set
        {
            // The getter is 0..360 while value may be negative, so the difference can be a full
            // turn off; folding repairs it. At 350 moving to -5, the difference is -355, and
            // adding 360 gives 5.
            soundAngle += value - wheelAngle;

            if(soundAngle >= fullTurn)
                soundAngle -= fullTurn;
            while(soundAngle < -180)
                soundAngle += fullTurn;

            // The result is kept within one sector's width (36 degrees with 10 sectors), e.g. 40
            // becomes 4.
            if(Mathf.Abs(soundAngle) >= fullTurn / sectors)
                soundAngle -= fullTurn / sectors * Mathf.Sign(soundAngle);

            // Wraps into -180..180, e.g. 190 becomes -170.
            while(Mathf.Abs(value) > 180)
                value -= fullTurn * Mathf.Sign(value);

            transform.eulerAngles = Vector3.forward * value; // Здесь идет постоянное вращение
        }
    }

    /// <summary>
    /// A concrete subclass, so the inspector can serialize an int event.
    /// </summary>
    [System.Serializable]
    public class UnityIntEvent : UnityEvent<int>
    { }

    public List<int> numBtns; // Номера кнопок куб.(1-3)  бонусов(0-3) в зависимости от сектора
    public PopupPanel bonusPopup; // Попап, который выскакивает после крутки 
    public Text textBonus; // Текст бонуса
    public Image imgBonus1; // Картинка бонуса
    public Image imgBonus2;     // Картинка второго бонуса
    public Sprite[] imgs; // Массив картинок
    public GameObject closeBtn; // Кнопка закрытия

    public bool canSpin = true; // Возможность вращения
    public int sectors = 10; // Количество секторов
    bool isDragging; // Является ли колесо драгомым
    bool isFreeSpinning; // Вращается ли колесо свободно
    float angVelocity; // Угловая скорость вращения
    float soundAngle; // Для звука
    int prevSector; // Предыдуший сектор

    float startAngle; // Начальный угол
    float curAngle; // Текущий угол
    float prevAngle; // Предыдущий угол
    float deltaAngle; // Разница углов

    const float decayFactor = 0.004f;
    const float linearDecayFactor = 0.75f;
    const float minVelocity = 120; // Минимальная скорость
    const float maxVelocity = 360;  // Максимальная скорость
    const float fullTurn = 360;
    const float velCheckSmooth = 0.2f;
    /// <summary>
    /// Randomized per instance in Start between 0.0005 and 0.0015, which changes how far each wheel
    /// coasts.
    /// </summary>
    float randomDecay = 0.001f;


    public UnityEvent weakSpin; // Ивент слабой крутки

    [SerializeField]
    public UnityIntEvent onWheelStopped; // Делегат остановки колеса

    void Start()
    {
        // The wheel uses unscaled time, so its motion does not depend on timeScale.
        Time.timeScale = 1;
        randomDecay = Random.Range(0.0005f, 0.0015f);
    }

    void FixedUpdate()
    {
    

    }

    public void StartWhell()
    {
        if(canSpin && !isFreeSpinning)
        {
            // 1000 is above maxVelocity, so the strongest decay applies first.
            angVelocity = 1000;
            canSpin = false;
            isFreeSpinning = true;
        }
        
    }

    void Update()
    {
        if(isDragging)
        {
            // Wraps jumps across the touch angle's seam, e.g. 350 becomes -10.
            while(Mathf.Abs(deltaAngle) > 180)
                deltaAngle -= fullTurn * Mathf.Sign(deltaAngle);

            // New velocity is 0.8 of the old plus 0.2 of the frame rate: from 0, 6 degrees in 0.02
            // s gives 300 and then 60. Resetting to zero lets velocity decay on frames without
            // drag events.
            angVelocity = 0.8f * angVelocity + velCheckSmooth * deltaAngle / Time.unscaledDeltaTime; // Смена скорости вращения
            deltaAngle = 0;
        }

        if(isFreeSpinning)
        {
            wheelAngle += angVelocity * Time.unscaledDeltaTime;

            // Bands: at 0.5 or less the wheel stops; up to 80 it loses 0.75 per frame; up to 360
            // it is multiplied by 1-(0.004+randomDecay) per frame; above that the loss doubles,
            // e.g. ×0.98 with randomDecay 0.001.
            if(Mathf.Abs(angVelocity) <= 0.5f)
            {
                isFreeSpinning = false;
                SetBonus(wheelAngle);
                // Shifts by half a sector, then divides by sector width. With 10 sectors, 200
                // gives 218/36 = 6, and 350 gives 8/36 = 0.
                onWheelStopped.Invoke((int)(((wheelAngle + fullTurn + (180f / sectors)) % fullTurn) / fullTurn * sectors));
            }
            else if(Mathf.Abs(angVelocity) <= 80f)
            {
                angVelocity -= Mathf.Sign(angVelocity) * linearDecayFactor;
            }
            else if(Mathf.Abs(angVelocity) <= maxVelocity) // Изменение скорости вращения
            {
                angVelocity *= 1 - (decayFactor + randomDecay);
            }
            else
            {
                angVelocity *= 1 - 2 * (decayFactor + randomDecay);
            }
        }
    }

    /// <summary>
    /// Receives 0..360 and uses six unequal arcs, not the sectors sent to onWheelStopped. At 200,
    /// bonusLeft3 and bonusLeft0 each gain 2, and PlayerPrefs counts missing keys as 0.
    /// </summary>
    void SetBonus(float wheelAngle)
    {
        MajongGame game = Game.instance as MajongGame;

        if(numBtns == null)
            numBtns = new List<int>();
        else
            numBtns.Clear();

        if(wheelAngle > 337f || wheelAngle <= 23f)
        {
            PlayerPrefs.SetInt("bonusLeft2", PlayerPrefs.GetInt("bonusLeft2") + 2);
            PlayerPrefs.SetInt("bonusLeft1", PlayerPrefs.GetInt("bonusLeft1") + 2);
            imgBonus1.sprite = imgs[0];
            imgBonus2.gameObject.SetActive(true);

            numBtns.Add(1);
            numBtns.Add(2);
        }
        else if(wheelAngle > 23f && wheelAngle <= 91f)
        {
            PlayerPrefs.SetInt("bonusLeft3", PlayerPrefs.GetInt("bonusLeft3") + 1);
            imgBonus1.sprite = imgs[1];
            imgBonus2.gameObject.SetActive(false);

            numBtns.Add(3);
        }
        else if(wheelAngle > 91f && wheelAngle <= 157f)
        {
            PlayerPrefs.SetInt("bonusLeft2", PlayerPrefs.GetInt("bonusLeft2") + 1);
            imgBonus1.sprite = imgs[2];
            imgBonus2.gameObject.SetActive(false);

            numBtns.Add(2);
        }
        else if(wheelAngle > 157f && wheelAngle <= 201f)
        {
            PlayerPrefs.SetInt("bonusLeft3", PlayerPrefs.GetInt("bonusLeft3") + 2);
            PlayerPrefs.SetInt("bonusLeft0", PlayerPrefs.GetInt("bonusLeft0") + 2);
            imgBonus1.sprite = imgs[3];
            imgBonus2.gameObject.SetActive(true);

            numBtns.Add(3);
            numBtns.Add(0);
        }
        else if(wheelAngle > 201f && wheelAngle <= 270f)
        {
            PlayerPrefs.SetInt("bonusLeft1", PlayerPrefs.GetInt("bonusLeft1") + 1);
            imgBonus1.sprite = imgs[4];
            imgBonus2.gameObject.SetActive(false);

            numBtns.Add(1);
        }
        else if(wheelAngle > 270f && wheelAngle <= 337f)
        {
            PlayerPrefs.SetInt("bonusLeft0", PlayerPrefs.GetInt("bonusLeft0") + 1);
            imgBonus1.sprite = imgs[5];
            imgBonus2.gameObject.SetActive(false);

            numBtns.Add(0);
        }
        
        bonusPopup.OpenPanel(false);
    
        // Copies bonusLeft0, bonusLeft1, … into the game array, for as many entries as the array
        // holds.
        if(Application.loadedLevelName == "Game")
        {
            for(int i = 0; i < game.boughtBonusesLeft.Length; i++)
            {
                game.boughtBonusesLeft[i] = PlayerPrefs.GetInt("bonusLeft" + i);
            }
        }


    }

    public void lockWheel()
    {
        canSpin = false;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if(canSpin && !isFreeSpinning)
        {
            isDragging = true;
            // Stores touch minus wheel angle, so the wheel turns with the finger: touch 30 with
            // wheel 100 gives -70, and moving to 50 sets the wheel to 120.
            startAngle = prevAngle = GetTouchAngle(eventData);
            startAngle -= wheelAngle;
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if(canSpin && !isFreeSpinning)
        {
            curAngle = GetTouchAngle(eventData);
            wheelAngle = curAngle - startAngle;
            deltaAngle = curAngle - prevAngle;
            prevAngle = curAngle;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if(canSpin && !isFreeSpinning)
        {
            isDragging = false;

            // Compared by magnitude, so either direction counts; only swipe spins send the
            // analytics event.
            if(Mathf.Abs(angVelocity) >= minVelocity) // Если скорость больше или = 
            {
                isFreeSpinning = true;
                Dictionary<string, string> dict = new Dictionary<string, string>();
                dict.Add("wheel", "swipe");
                EventManager.Custom("SwipeWheel", dict);
            }
            else
            {
                weakSpin.Invoke(); // Слабый свинг ронды
            }
        }
    }

#region Angle

    /// <summary>
    /// Returns degrees around the wheel centre in -90..270: Atan covers -90..90, and the left half
    /// adds 180, so (-1, 1) gives 135.
    /// </summary>
    float GetTouchAngle(PointerEventData eventData)
    {
        Vector3 p = Camera.main.ScreenToWorldPoint(eventData.position) - transform.position;
        float offset = (p.x < 0) ? 180 : 0;
        return Mathf.Rad2Deg * Mathf.Atan(p.y / p.x) + offset;
    }

#endregion Angle
}
