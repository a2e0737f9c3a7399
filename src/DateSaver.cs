/*
 * Converts between a DateTime and text made of six space-separated integers: year, month, day,
 * hour, minute and second. The string constructor reads back what ToString writes, so a saved
 * value round-trips to the second and loses any fraction of a second.
 */
using System;

public class DateSaver
{
    private System.DateTime time;
    public DateSaver (string stime)
    {
        // Only empty text is rejected here; other malformed text fails inside Split, int.Parse or
        // the DateTime constructor.
        if (stime == string.Empty) { throw new DateExeption (); }
        var timeArray = stime.Split (' ');
        time = new System.DateTime (int.Parse (timeArray [0]), 
                                    int.Parse (timeArray [1]),
                                    int.Parse (timeArray [2]),
                                    int.Parse (timeArray [3]),
                                    int.Parse (timeArray [4]),
                                    int.Parse (timeArray [5]));
    }


    public DateSaver (DateTime _time) 
    {
        time = _time;
    }

    public System.DateTime Time {
        get {
            return time;
        }
    }

    public override string ToString ()
    {
        // Fields are not zero-padded, so a month of 3 and a minute of 7 are written as "3" and
        // "7", not "03" and "07".
        return time.Year.ToString() + ' ' +
               time.Month.ToString() + ' ' +
               time.Day.ToString() + ' ' +
               time.Hour.ToString() + ' ' +
               time.Minute.ToString() + ' ' +
               time.Second.ToString();
    }
}
