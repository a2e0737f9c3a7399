using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndGamePopUp : MonoBehaviour 
{
    public Button btnNo; // Кнопка Нет
    public Button btnYes; // Кнопка Да
    public Button buy1; // Кнопка РАНТ покупок 1
    public Button buy2; // Кнопка РАНТ покупок 2
    public Text btn1; // Текс кнопки 1
    public Text btn2; // Текст копки 2

	void Start () 
    {
        btn1.text = UnityIAPShopPopup.price1;
        btn2.text = UnityIAPShopPopup.price2;

        btnYes.onClick.AddListener(() => { Main.LoadSceneS("Game", false); });
        btnNo.onClick.AddListener(() => { Main.LoadSceneS(BaseProfile.instance .isClassic? "LevelsGrid" : "Blitz", false); });

        buy1.onClick.AddListener(() => { UnityIAPShop.instance.BuyConsumable(3); }); // Покупка 1 продукта
        buy2.onClick.AddListener(() => { UnityIAPShop.instance.BuyConsumable(2); }); // Покупка 2 продукта
	}

    public string FixPriceString(string s) // Меняет рубли на р.
    {
        return s.Replace("₽","р.");
    }
}
