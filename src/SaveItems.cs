/*
 * Keeps one string as save_items.json in Unity's persistent data folder: Init creates the folder
 * if missing, Save replaces the whole file, and Load reads it back.
 */
using System.IO;
using UnityEngine;

public static class SaveItems
{
    private static readonly string SAVE_FOLDER = Application.persistentDataPath + "/";
    private const string SAVE_FILENAME = "save_items.json";

    public static void Init()
    {
        if (!Directory.Exists(SAVE_FOLDER))
            Directory.CreateDirectory(SAVE_FOLDER);
    }

    public static void Save(string saveString)
    {
        File.WriteAllText(SAVE_FOLDER + SAVE_FILENAME, saveString);
    }

    public static string Load()
    {
        if (File.Exists(SAVE_FOLDER + SAVE_FILENAME))
        {
            string saveString = File.ReadAllText(SAVE_FOLDER + SAVE_FILENAME);
            return saveString;
        }
        else
        {
            // Before the first Save there is no file, so Load gives null rather than an empty
            // string, and callers must check for it.
            return null;
        }
    }
}
