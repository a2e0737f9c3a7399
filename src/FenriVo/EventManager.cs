/*
 * Forwards level, shop, purchase, loot, scene, button, game-over and custom events, unchanged, to
 * the same-named static methods of FennoLia.EventManager, so callers in namespace FenriVo keep
 * their old entry points while the shared library does the reporting. Every forwarding method
 * carries Obsolete, so each call site compiles with a warning. None of the forwarding methods
 * returns a value or reads this class's state, so they can be called in any order. Alongside them
 * the class holds process-wide static state: one shared Instance, two flags, and debug-menu
 * position, mode, callback and method-name fields. It also declares a set of instance events
 * reached through that Instance.
 */
using UnityEngine;
using FennoLia;
using System.Collections.Generic;


namespace FenriVo
{
    /// <summary>
    /// Shares its simple name with FennoLia.EventManager; inside this class the bare name
    /// EventManager binds to this class, which is why every forwarding call below writes out the
    /// FennoLia prefix. Code that imports both the FenriVo and FennoLia namespaces must qualify
    /// the name, or the compiler reports it as ambiguous.
    /// </summary>
    public class EventManager : MonoBehaviour
    {
        /// <summary>
        /// Описывает поведение стандартного события LevelClean которое происходит на новом сцене (1)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void StartLevel(
            string nameLevel, /// название сцены (должно быть уникальным в пределах игры)
            string mode		/// режим игры
            )
        {
            // The FennoLia prefix is required: a bare EventManager.StartLevel(nameLevel, mode)
            // would bind to this same method and recurse until the stack overflows.
            FennoLia.EventManager.StartLevel(nameLevel, mode);
        }

        /// <summary>
        /// Описывает поведение стандартного события LevelWin которое происходит на сцене при выигрыше игрока (2)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void LevelWin(
            string nameLevel, /// название сцены (должно быть уникальным в пределах игры)
            string mode		/// режим игры
            )
        {
            // Arguments go through in the same order and unchanged; no null or empty check is made
            // here.
            FennoLia.EventManager.LevelWin(nameLevel, mode);
        }

        /// <summary>
        /// Описывает поведение стандартного события LevelLose которое происходит на сцене при проигрыше игрока (3)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void LevelLose(
            string nameLevel, /// название сцены (должно быть уникальным в пределах игры)
            string mode		/// режим игры
            )
        {
            // Same shape as LevelWin: one forwarded call and no return value, so the caller cannot
            // tell from here whether the event was recorded.
            FennoLia.EventManager.LevelLose(nameLevel, mode);
        }

        /// <summary>
        /// Описывает поведение стандартного события InappShopButtonClick которое происходит при нажатии на кновку перехода в магазин игры (4)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void InappShopButtonClick()
        {
            // Takes no arguments, so nothing about which shop screen was opened is passed on.
            FennoLia.EventManager.InappShopButtonClick();
        }

        /// <summary>
        /// Описывает поведение стандартного события InappItemButtonClick которое происходит при нажатии на кнопку предмета дополнительной покупки (5)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void InappItemButtonClick(
            string name, /// название предмета
            string inappItemID	/// Идентификатор покупки. В нативных иАпках используется ID который был создан при регистрации предмета покупки в сторе, например можно использовать переменную PurchasingConnectionManager.Instance.GetItem(PurchasingConnectionManager.Scenario.Normal, sku_id).id; для получения внутреннего id предмета покупки.
            )
        {
            // Both parameters are strings, so order matters: name goes first and inappItemID
            // second, and a call site that swaps them still compiles.
            FennoLia.EventManager.InappItemButtonClick(name, inappItemID);
        }

        /// <summary>
        /// Описывает поведение стандартного события InappPurchaseCompleted которое происходит через обратный вызов при успешном завершении покупки(6)
        /// процесс завершения покупки смотреть в событии EventManager.InappPurchaseCompleted
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void InappPurchaseCompleted(
            string inappItemID	/// Идентификатор покупки. В нативных иАпках используется ID который был создан при регистрации предмета покупки в сторе, например можно использовать переменную PurchasingConnectionManager.Instance.GetItem(PurchasingConnectionManager.Scenario.Normal, sku_id).id; для получения внутреннего id предмета покупки.
            )
        {
            // Only the item ID is forwarded; the display name given to InappItemButtonClick is not
            // sent again with the outcome.
            FennoLia.EventManager.InappPurchaseCompleted(inappItemID);
        }

        /// <summary>
        /// Описывает поведение стандартного события InappPurchaseFailed которое происходит через обратный вызов при неудачном завершении покупки(7)
        /// процесс завершения покупки смотреть в событии EventManager.InappPurchaseFailed
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void InappPurchaseFailed(
            string inappItemID	/// Идентификатор покупки. В нативных иАпках используется ID который был создан при регистрации предмета покупки в сторе, например можно использовать переменную PurchasingConnectionManager.Instance.GetItem(PurchasingConnectionManager.Scenario.Normal, sku_id).id; для получения внутреннего id предмета покупки.
            )
        {
            // Forwards the ID alone, like InappPurchaseCompleted; which of the completed, failed,
            // cancelled or refunded methods is called is what separates the outcomes, not any
            // field in the call.
            FennoLia.EventManager.InappPurchaseFailed(inappItemID);
        }

        /// <summary>
        /// Описывает поведение стандартного события InappPurchaseCancelled которое происходит через обратный вызов при отмене покупки во время транзакции(8)
        /// процесс завершения покупки смотреть в событии EventManager.InappPurchaseCancelled
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void InappPurchaseCancelled(
            string inappItemID	/// Идентификатор покупки. В нативных иАпках используется ID который был создан при регистрации предмета покупки в сторе, например можно использовать переменную PurchasingConnectionManager.Instance.GetItem(PurchasingConnectionManager.Scenario.Normal, sku_id).id; для получения внутреннего id предмета покупки.
            )
        {
            // Same single-argument pattern as the other purchase outcome methods, with the ID
            // passed through untouched.
            FennoLia.EventManager.InappPurchaseCancelled(inappItemID);

        }

        /// <summary>
        /// Описывает поведение стандартного события InappPurchaseRefunded которое происходит через обратный вызов при возврате покупки(9)
        /// процесс завершения покупки смотреть в событии EventManager.InappPurchaseRefunded
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void InappPurchaseRefunded(
            string inappItemID	/// Идентификатор покупки. В нативных иАпках используется ID который был создан при регистрации предмета покупки в сторе, например можно использовать переменную PurchasingConnectionManager.Instance.GetItem(PurchasingConnectionManager.Scenario.Normal, sku_id).id; для получения внутреннего id предмета покупки.
            )
        {
            FennoLia.EventManager.InappPurchaseRefunded(inappItemID);

        }

        /// <summary>
        /// Описывает поведение стандартного события InappPurchaseRestored которое происходит через обратный вызов при восстановлении покупки(10)
        /// результат восстановления покупок сообщается в событии EventManager.InappPurchaseRestored
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void InappPurchaseRestored(
            bool result			/// результат восстановления покупок
            )
        {
            // Sends one bool for the whole restore rather than an ID per item, so a partial
            // restore cannot be told apart from here.
            FennoLia.EventManager.InappPurchaseRestored(result);

        }


        /// <summary>
        /// Описывает поведение стандартного события LootAppend которое происходит при применении пользователем/игроком виртуальных предметов/click продукции/материи (11)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void LootAppend(
            string name,		/// Уникальное для вашей игры наименование виртуального предмета
            int volume		/// Количество единиц предметов
            )
        {
            // volume is passed as a raw int with no range check, so zero or a negative count goes
            // through as given.
            FennoLia.EventManager.LootAppend(name, volume);
        }

        /// <summary>
        /// Описывает поведение стандартного события LootConsume которое происходит при применении пользователем/игроком виртуальных предметов/click продукции/материи (12)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void LootConsume(
            string name,		/// Уникальное для вашей игры наименование виртуального предмета
            int volume,		/// Количество единиц предметов
            string target	/// ID of user action e.g. item_use, item_sold, bonus_round, dailybonus, raid
            )
        {
            // target is the third argument and, like name, a free string; the library receives
            // whatever text the caller chose.
            FennoLia.EventManager.LootConsume(name, volume, target);

        }

        /// <summary>
        /// Описывает поведение стандартного события StartScene которое происходит на сцене при старте запуска сцены(13)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void StartScene(
            int sceneID,			/// id запускаемой сцены
            string sceneName	/// Название запускаемой сцены
            )
        {
            // sceneID and sceneName are forwarded side by side without any check that they refer
            // to the same scene.
            FennoLia.EventManager.StartScene(sceneID, sceneName);
        }

        /// <summary>
        /// Описывает поведение стандартного события EmptyEvent которое происходит просто так(14)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void EmptyEvent()
        {
        }

        /// <summary>
        /// Описывает поведение стандартного события ButtonClick которое происходит при нажатии на кнопку(15)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void ButtonClick(
            string nameButton	/// Уникальное для вашей игры наименование кнопки/действия
            )
        {
            // nameButton is the only data sent, so different buttons need different names to be
            // told apart.
            FennoLia.EventManager.ButtonClick(nameButton);
        }


        /// <summary>
        /// Описывает поведение стандартного события GameOver которое происходит при проигрыше игрока(17)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void GameOver(
            string mode	/// Игровой режим
            )
        {
            // Unlike LevelLose, only the mode is sent, with no level name.
            FennoLia.EventManager.GameOver(mode);
        }

        /// <summary>
        /// Описывает поведение кастомного события (18)
        /// </summary>
        /// <deprecated> This method is deprecated.</deprecated>
        [System.Obsolete()]
        public static void Custom(
            string customEventName, /// Уникальное для вашей игры наименование кастомного события
            Dictionary<string, string> data    /// произвольные данные описывающие кастомное событие
            )
        {
            // Passes the caller's dictionary reference itself; this method makes no copy and no
            // null check.
            FennoLia.EventManager.Custom(customEventName, data);
        }

        /// <summary>
        /// Created once when the class is first used, with new rather than by adding a component to
        /// a GameObject; the instance events below can only be reached through this object.
        /// </summary>
        public static EventManager Instance = new EventManager();

        /// <summary>
        /// Static flag shared process-wide, true until some caller sets it false.
        /// </summary>
        public static bool permision = true;





        /// <summary>
        /// Starts false; as a static field it keeps its value across scene loads for the life of
        /// the process.
        /// </summary>
        public static bool customCodeEnable = false;

        /// <summary>
        /// Instance events, each marked Obsolete, so subscribing to one through Instance produces a
        /// compiler warning at that call site.
        /// </summary>
        [System.Obsolete()]
        public event EmptyEventHandler NewSceneEvent;
        [System.Obsolete()]
        public event EmptyEventHandler PauseEvent;
        [System.Obsolete()]
        public event EmptyEventHandler ResumeEvent;
        [System.Obsolete()]
        public event EmptyEventHandler ApplicationInactiveEvent;
        [System.Obsolete()]
        public event EmptyEventHandler OrientationChangeEvent;
        [System.Obsolete()]
        public event EmptyEventHandler StartLevelEvent;
        [System.Obsolete()]
        public event EmptyEventHandler LevelWinEvent;
        [System.Obsolete()]
        public event EmptyEventHandler LevelLoseEvent;
        [System.Obsolete()]
        public event EmptyEventHandler InappShopButtonClickEvent;
        [System.Obsolete()]
        public event EmptyEventHandler InappItemButtonClickEvent;
        [System.Obsolete()]
        public event EmptyEventHandler InappPurchaseCompletedEvent;
        [System.Obsolete()]
        public event EmptyEventHandler InappPurchaseFailedEvent;
        [System.Obsolete()]
        public event EmptyEventHandler InappPurchaseCancelledEvent;
        [System.Obsolete()]
        public event EmptyEventHandler InappPurchaseRefundedEvent;
        [System.Obsolete()]
        public event EmptyEventHandler InappPurchaseRestoredEvent;
        [System.Obsolete()]
        public event EmptyEventHandler LootAppendEvent;
        [System.Obsolete()]
        public event EmptyEventHandler LootConsumeEvent;
        [System.Obsolete()]
        public event EmptyEventHandler StartSceneEvent;
        [System.Obsolete()]
        public event EmptyEventHandler ButtonClickEvent;
        [System.Obsolete()]
        public event EmptyEventHandler InstallEvent;
        [System.Obsolete()]
        public event EmptyEventHandler StartAppEvent;
        [System.Obsolete()]
        public event EmptyEventHandler GameOverEvent;
        [System.Obsolete()]
        public event EmptyEventHandler CustomEvent;

        /// <summary>
        /// Debug button placement values, both starting at zero; they are plain static ints that
        /// any code may overwrite.
        /// </summary>
        public static int ccVerticalDebugButton = 0;
        public static int ccHorizontalDebugButton = 0;
        /// <summary>
        /// Debug mode and debug menu switches both start false.
        /// </summary>
        public static bool ccDebugMode = false;
        public static bool ccDebugMenu = false;
        /// <summary>
        /// Both delegates are null until assigned; invoking one while it is still null throws
        /// NullReferenceException, so callers need a null check or the ?. operator.
        /// </summary>
        public static System.Action ccDebugMenuCloseCallback;
        public static System.Action ccDebugMenuCallback;
        /// <summary>
        /// The method-name strings start as string.Empty rather than null, so string operations on
        /// them work before anything assigns them.
        /// </summary>
        public static string ccDebugMenuCloseCallbackMethodName = string.Empty;
        public static string ccDebugMenuCallbackMethodName = string.Empty;

    }
}
