/*
 * Keeps a persisted list of used label keys, reached through static calls that forward to the
 * instance set in Awake. Awake reads the comma-joined list from PlayerPrefs. On first run it seeds
 * the list with every built-in key and saves it, so labels using those keys start hidden. Marking
 * a new key appends it and rewrites the whole stored string.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewLabelsManager : MonoBehaviour
{
    private const string prefsKey = "NewLabels";

    private static NewLabelsManager instance;

    private List<string> usedKeys;

    private string[] keys = new string[]
    {
        "kids", "achv", "puzz", "loco", "papr"
    };

    private void Awake()
    {
        instance = this;

        usedKeys = new List<string>();

        //load keys
        if (PlayerPrefs.HasKey(prefsKey))
        {
            string s = PlayerPrefs.GetString(prefsKey);
            string[] tokens = s.Split(',');

            foreach (string token in tokens)
            {
                if (token != string.Empty)
                    usedKeys.Add(token);
            }
        }
        else
        {
            foreach (string key in keys)
            {
                if (key != string.Empty)
                    usedKeys.Add(key);
            }

            Save();
        }
    }

    /// <summary>
    /// A manager's Awake must have run first; otherwise instance is null.
    /// </summary>
    public static bool CanShow(string key)
    {
        return instance._CanShow(key);
    }

    public static void SetUsed(string key)
    {
        instance._SetUsed(key);
    }

    private bool _CanShow(string key)
    {
        return !usedKeys.Contains(key);
    }

    private void _SetUsed(string key)
    {
        if (!usedKeys.Contains(key))
        {
            usedKeys.Add(key);
            Save();
        }
    }

    private void Save()
    {
        string s = string.Empty;

        // Joins with commas and no trailing comma, e.g. kids and achv become "kids,achv", which
        // Awake splits back apart.
        for (int i = 0; i < usedKeys.Count; i++)
        {
            s += usedKeys[i];

            if (i < usedKeys.Count - 1)
                s += ",";
        }

        PlayerPrefs.SetString(prefsKey, s);
    }
}
