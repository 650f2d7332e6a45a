using System.IO;
using UnityEngine;

/// <summary>
/// Same pattern as SaveItems; reads the unlocked cards from save_cards.json.
/// </summary>
public static class SaveSystem
{
    private static readonly string SAVE_FOLDER = Application.persistentDataPath + "/";
    private const string SAVE_FILENAME = "save_cards.json";

    public static string Load()
    {
        if (File.Exists(SAVE_FOLDER + SAVE_FILENAME))
        {
            return File.ReadAllText(SAVE_FOLDER + SAVE_FILENAME);
        }
        // Null means no save exists yet.
        return null;
    }
}
