/*
 * Copies known fields from an AMJSONObject into a new JsonData. Each field is copied only when
 * present; absent fields keep JsonData's defaults and are reported only when LogField is true.
 * Numeric fields arrive as strings and go through int.Parse, so non-numeric text throws and stops
 * the whole conversion. CARDS is read from each element's numeric value. The method is static and
 * uses no component state.
 */
using UnityEngine;

public class JsonParseToJsonData : MonoBehaviour {

    /// <summary>
    /// Because this is false, missing fields are skipped silently.
    /// </summary>
    static bool LogField = false;
    public static JsonData ParseToJsonData(AMUtils.AMJSONObject dataA) {

        JsonData data = new JsonData();

        if(dataA.HasField("UID")) {
            data.UID = dataA.GetField("UID").str;
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"UID\"");
        }

        if(dataA.HasField("VERSION")) {
            data.VERSION = dataA.GetField("VERSION").str;
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"VERSION\"");
        }

        if(dataA.HasField("EXIST")) {
            data.EXIST = dataA.GetField("EXIST").b;
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"EXIST\"");
        }

        if(dataA.HasField("NAME")) {
            data.NAME = dataA.GetField("NAME").str;
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"NAME\"");
        }

        if(dataA.HasField("COUNT_SCORE")) {
            // The value is read through str, so COUNT_SCORE and the other counts must arrive as
            // text; a non-numeric string throws FormatException.
            data.COUNT_SCORE = int.Parse(dataA.GetField("COUNT_SCORE").str);
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"COUNT_SCORE\"");
        }

        if(dataA.HasField("COUNT_SCORE_MONTH")) {
            data.COUNT_SCORE_MONTH = int.Parse(dataA.GetField("COUNT_SCORE_MONTH").str);
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"COUNT_SCORE_MONTH\"");
        }

        if(dataA.HasField("COUNT_SCORE_ALLTIME")) {
            data.COUNT_SCORE_ALLTIME = int.Parse(dataA.GetField("COUNT_SCORE_ALLTIME").str);
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"COUNT_SCORE_ALLTIME\"");
        }

        if(dataA.HasField("TIME_SPENDED")) {
            data.TIME_SPENDED = int.Parse(dataA.GetField("TIME_SPENDED").str);
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"TIME_SPENDED\"");
        }

        if(dataA.HasField("PREW_SCORE")) {
            data.PREW_SCORE = int.Parse(dataA.GetField("PREW_SCORE").str);
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"PREW_SCORE\"");
        }

        if(dataA.HasField("PREW_TIME_SPENDED")) {
            data.PREW_TIME_SPENDED = int.Parse(dataA.GetField("PREW_TIME_SPENDED").str);
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"PREW_TIME_SPENDED\"");
        }

        if(dataA.HasField("TILES")) {
            data.TILES = int.Parse(dataA.GetField("TILES").str);
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"TILES\"");
        }

        if(dataA.HasField("CARDS")) {

            AMUtils.AMJSONObject cardsJson = dataA.GetField("CARDS");
            // The array length follows the JSON array, so an empty CARDS array gives a zero-length
            // array, not null.
            data.CARDS = new int[cardsJson.Count];
            for(int t = 0; t < cardsJson.Count; t++) {
                // The cast truncates toward zero, so 3.9 becomes 3.
                data.CARDS[t] = (int)cardsJson[t].n;
            }

        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"CARDS\"");
        }

        if(dataA.HasField("ALREADY_ENTRY")) {
            // bool.Parse accepts "true" or "false" in any case and throws on any other text.
            data.ALREADY_ENTRY = bool.Parse(dataA.GetField("ALREADY_ENTRY").str);
        }
        else if(LogField) {
            Debug.LogError("ERROR! ParseToJsonData() Not set field \"ALREADY_ENTRY\"");
        }

        return data;
    }
}
