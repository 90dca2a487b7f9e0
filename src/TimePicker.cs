/*
 * Edits a date and time through six text fields and converts them to and from DateTime ticks. The
 * Check methods clamp and zero-pad each field and keep the day valid for the chosen month, so
 * TimeTick's getter can build a DateTime. They parse with int.Parse, so non-numeric text throws
 * FormatException. Setting TimeTick before Start stores the value, so Start shows it instead of
 * today's date.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class TimePicker : MonoBehaviour
{
    public InputField inputHour, inputMin, inputSec, inputDay, inputMonth, inputYear;
    /// <summary>
    /// Zero means no value has been given through TimeTick yet.
    /// </summary>
    private long dateTimeInput;
    private void Start()
    {

        // With no stored value the fields show today's date at 00:00:00; otherwise the stored
        // ticks are applied again through the setter.
        if (dateTimeInput == 0)
        {
            System.DateTime time = System.DateTime.Now;

            inputDay.text = time.Day.ToString();
            inputMonth.text = time.Month.ToString();
            inputYear.text = time.Year.ToString();
            inputSec.text = "00";
            inputMin.text = "00";
            inputHour.text = "00";
        }
        else
        {
            TimeTick = dateTimeInput;
        }
    }

    /// <summary>
    /// Clamps to 0..59 and pads to two digits: empty becomes "00", "75" becomes "59", "-3" becomes
    /// "00" and "7" becomes "07".
    /// </summary>
    public void CheckInputSec()
    {
        if (inputSec.text == string.Empty) inputSec.text = "0";
        if (int.Parse(inputSec.text) >= 60)
        {
            inputSec.text = "59";
        }
        if (int.Parse(inputSec.text) < 0)
        {
            inputSec.text = "00";
        }
        if (int.Parse(inputSec.text) < 10)
        {
            inputSec.text = "0" + int.Parse(inputSec.text);
        }
    }
    public void CheckInputMin()
    {
        if (inputMin.text == string.Empty) inputMin.text = "0";
        if (int.Parse(inputMin.text) >= 60)
        {
            inputMin.text = "59";
        }
        if (int.Parse(inputMin.text) < 0)
        {
            inputMin.text = "00";
        }
        if (int.Parse(inputMin.text) < 10)
        {
            inputMin.text = "0" + int.Parse(inputMin.text);
        }
    }
    /// <summary>
    /// Same pattern as seconds with a 0..23 range, so "30" becomes "23".
    /// </summary>
    public void CheckInputHour()
    {
        if (inputHour.text == string.Empty) inputHour.text = "0";
        if (int.Parse(inputHour.text) >= 24)
        {
            inputHour.text = "23";
        }
        if (int.Parse(inputHour.text) < 0)
        {
            inputHour.text = "00";
        }
        if (int.Parse(inputHour.text) < 10)
        {
            inputHour.text = "0" + int.Parse(inputHour.text);
        }
    }
    /// <summary>
    /// Clamps to 1..31 and pads, then caps the day by month when a month is filled in. The cap is
    /// 28 in February of a year not divisible by 4, 29 in other Februaries, and 30 in April, June,
    /// September and November.
    /// </summary>
    public void CheckInputDay()
    {
        if (inputDay.text == string.Empty) inputDay.text = "0";
        if (int.Parse(inputDay.text) >= 31)
        {
            inputDay.text = "31";
        }
        if (int.Parse(inputDay.text) <= 0)
        {
            inputDay.text = "01";
        }
        if (int.Parse(inputDay.text) < 10)
        {
            inputDay.text = "0" + int.Parse(inputDay.text);
        }
        if (inputMonth.text != string.Empty)
        {
            int month = int.Parse(inputMonth.text);
            if (month == 2)
            {
                // A year that fails to parse leaves y at 0, which counts as divisible by 4, so
                // February then allows 29.
                int.TryParse(inputYear.text, out int y);
                if (y % 4 != 0)
                {
                    if (int.Parse(inputDay.text) > 28)
                    {
                        inputDay.text = "28";
                    }
                }
                else if (int.Parse(inputDay.text) > 29)
                {
                    inputDay.text = "29";
                }
            }
            else if (month == 4 || month == 6 || month == 9 || month == 11)
            {
                if (int.Parse(inputDay.text) >= 30)
                {
                    inputDay.text = "30";
                }
            }
        }
    }
    /// <summary>
    /// Clamps to 1..12 and pads, then applies the same per-month day cap as CheckInputDay; this
    /// part parses inputDay, so an empty day field throws here.
    /// </summary>
    public void CheckInputMonth()
    {
        if (inputMonth.text == string.Empty) inputMonth.text = "0";
        if (int.Parse(inputMonth.text) >= 12)
        {
            inputMonth.text = "12";
        }
        if (int.Parse(inputMonth.text) < 1)
        {
            inputMonth.text = "01";
        }
        if (int.Parse(inputMonth.text) < 10)
        {
            inputMonth.text = "0" + int.Parse(inputMonth.text);
        }
        //check day
        int d = int.Parse(inputDay.text);
        int m = int.Parse(inputMonth.text);
        if (m == 2)
        {
            int.TryParse(inputYear.text, out int y);
            if (y % 4 != 0)
            {
                if (int.Parse(inputDay.text) > 28)
                {
                    inputDay.text = "28";
                }
            }
            else if (int.Parse(inputDay.text) > 29)
            {
                inputDay.text = "29";
            }
        }
        else if (m == 4 || m == 6 || m == 9 || m == 11)
        {
            if (int.Parse(inputDay.text) >= 30)
            {
                inputDay.text = "30";
            }
        }
    }
    /// <summary>
    /// Keeps the year within the current year Y and Y+1: Y+5 becomes Y+1 and anything below Y
    /// becomes Y. The February 29 check then lowers the day to 28 when the resulting year is not
    /// divisible by 4.
    /// </summary>
    public void CheckInputYear()
    {
        if (inputYear.text == string.Empty) inputYear.text = "0";
        int yearCurrent = System.DateTime.Now.Year;
        if (int.Parse(inputYear.text) >= yearCurrent + 1)
        {

            inputYear.text = string.Empty + (yearCurrent + 1);

        }
        if (int.Parse(inputYear.text) < yearCurrent)
        {
            inputYear.text = string.Empty + yearCurrent;

        }
        if (int.Parse(inputYear.text) % 4 != 0 && int.Parse(inputMonth.text) == 2 && int.Parse(inputDay.text) >= 29)
        {
            inputDay.text = "28";
        }
    }
    /// <summary>
    /// The getter builds a DateTime from the fields and returns its ticks; the DateTime constructor
    /// throws if the combination is invalid. The setter stores the ticks, writes each part
    /// unpadded, then normalises minutes, hours, day and year. Month and seconds keep the unpadded
    /// text, so second 5 shows as "5".
    /// </summary>
    public long TimeTick
    {
        get
        {
            int day = int.Parse(inputDay.text);
            int month = int.Parse(inputMonth.text);
            int year = int.Parse(inputYear.text);
            int sec = int.Parse(inputSec.text);
            int min = int.Parse(inputMin.text);
            int hour = int.Parse(inputHour.text);

            return new System.DateTime(year, month, day, hour, min, sec).Ticks;
        }
        set
        {
            dateTimeInput = value;
            System.DateTime time = new System.DateTime(value);
            inputDay.text = time.Day.ToString();
            inputMonth.text = time.Month.ToString();
            inputYear.text = time.Year.ToString();
            inputSec.text = time.Second.ToString();
            inputMin.text = time.Minute.ToString();
            inputHour.text = time.Hour.ToString();
            CheckInputMin();
            CheckInputHour();
            CheckInputDay();
            CheckInputYear();
        }
    }

}
