/*
 * Turns on seasonal decorations during the winter holiday window, from the start of December to
 * the end of January. Every Awake computes the window into static fields, and each instance
 * then activates its gos and swaps each image to the sprite at the same index.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HolidayUIChanger : MonoBehaviour
{
    [Header("GameObjects")]
    public GameObject[] gos;
    [Header("Images")]
    public Image[] images;
    [Header("Sprites")]
    public Sprite[] sprites;

    private static bool isChecked;
    public static bool isHoliday = false;
   
    public static DateTime startDate;
    public static DateTime endDate;

    private static void Check()
    {
        int year = DateTime.Now.Year;
        // January and February belong to the season that began the previous December, so the year
        // steps back by one; from March through November the window lies ahead and isHoliday is
        // false.
        if (DateTime.Now.Month <= 2)
        {
            year -= 1;
        }

        startDate = new DateTime(year, 12, 1);
        endDate = new DateTime(year + 1, 1, 31);
        isHoliday = DateTime.Now >= startDate && DateTime.Now.Date <= endDate;
    }

    void Awake()
    {
        if (!isChecked)
        {
            Check();
        }

        // Unity calls Awake even on a disabled component, so enabled is checked here by hand.
        if (!enabled || !isHoliday)
        {
            return;
        }

        foreach (GameObject go in gos)
        {
            go.SetActive(true);
        }

        // Pairs images[i] with sprites[i], so sprites must be at least as long as images.
        for (int i = 0; i < images.Length; i++)
        {
            images[i].sprite = sprites[i];
        }
    }

    void Update()
    {
    }
}
