// Stand-in for the FennoLia analytics library: each event is printed with its data through Debug.Log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FennoLia
{
    public static class EventManager
    {
        static void Report(string name, params object[] data) { Debug.Log("analytics: " + name + "(" + string.Join(", ", data) + ")"); }

        public static void StartLevel(string nameLevel, string mode) { Report("StartLevel", nameLevel, mode); }
        public static void LevelWin(string nameLevel, string mode) { Report("LevelWin", nameLevel, mode); }
        public static void LevelLose(string nameLevel, string mode) { Report("LevelLose", nameLevel, mode); }
        public static void InappShopButtonClick() { Report("InappShopButtonClick"); }
        public static void InappItemButtonClick(string name, string inappItemID) { Report("InappItemButtonClick", name, inappItemID); }
        public static void InappPurchaseCompleted(string inappItemID) { Report("InappPurchaseCompleted", inappItemID); }
        public static void InappPurchaseFailed(string inappItemID) { Report("InappPurchaseFailed", inappItemID); }
        public static void InappPurchaseCancelled(string inappItemID) { Report("InappPurchaseCancelled", inappItemID); }
        public static void InappPurchaseRefunded(string inappItemID) { Report("InappPurchaseRefunded", inappItemID); }
        public static void InappPurchaseRestored(bool result) { Report("InappPurchaseRestored", result); }
        public static void LootAppend(string name, int volume) { Report("LootAppend", name, volume); }
        public static void LootConsume(string name, int volume, string target) { Report("LootConsume", name, volume, target); }
        public static void StartScene(int sceneID, string sceneName) { Report("StartScene", sceneID, sceneName); }
        public static void ButtonClick(string nameButton) { Report("ButtonClick", nameButton); }
        public static void GameOver(string mode) { Report("GameOver", mode); }
        public static void Custom(string customEventName, Dictionary<string, string> data)
        {
            Report("Custom", customEventName, string.Join(", ", (data ?? new Dictionary<string, string>()).Select(p => p.Key + "=" + p.Value)));
        }
    }
}
