/*
 * Holds sets of menu label strings, one Define per language: Languages is an inspector-filled
 * array, and CurrentLanguage is a single static slot for one of them.
 */
using System;
using UnityEngine;

public class Language : MonoBehaviour
{

    [Serializable]
    public class Define
    {
        public string language_name;
        public string start_button;
        public string shop_button;
        public string back_button;
        public string leave_button;
        public string difficulty_easy;
        public string difficulty_middle;
        public string difficulty_hard;
        public string gamemode_classic;
        public string gamemode_arcade;
    }

    public Define[] Languages;
    /// <summary>
    /// Static, so one Define is shared by every Language instance and is reachable without a
    /// reference.
    /// </summary>
    public static Define CurrentLanguage;
}
