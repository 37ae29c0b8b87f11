/*
 * Keeps a UILabel counting down to an end time set by SetTime, redrawing every frame in Update.
 * Past the end it shows 00:00:00, and IsDone turns true.
 */
using System;
using UnityEngine;

public class CityTime : MonoBehaviour
{
    public UILabel m_labelTime { get { return GetComponent<UILabel>(); } }
    private DateTime m_dtEnd = DateTime.Now;

    public void SetTime(int iSeconds)
    {
        m_dtEnd = DateTime.Now.AddSeconds(iSeconds);
        ShowTime();
    }

    public bool IsDone()
    {
        return DateTime.Now >= m_dtEnd;
    }

    void Update()
    {
        ShowTime();
    }

    void ShowTime()
    {
        TimeSpan left = IsDone() ? TimeSpan.Zero : m_dtEnd - DateTime.Now;
        // Hours come from TotalHours and do not wrap at a day, so 90000 seconds left shows
        // "25:00:00".
        m_labelTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)left.TotalHours, left.Minutes, left.Seconds);
    }
}
