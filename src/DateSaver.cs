using System;

public class DateSaver
{
    private System.DateTime time;
    public DateSaver (string stime)
    {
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
        var year = time.Year;
        var month = time.Month;
        var day = time.Day;
        var hour = time.Hour;
        var minute = time.Minute;
        var second = time.Second;
        string stime = (year).ToString() + ' ' +
                        (month).ToString() + ' ' +
                        (day).ToString() + ' ' +
                        (hour).ToString() + ' ' +
                        (minute).ToString() + ' ' +
                        (second).ToString();
        return stime;
    }
}
