using UnityEngine;

/// <summary>
/// First names for new customers. Entries shorter than two letters are never returned, so at
/// least one entry per list must be longer.
/// </summary>
public class NameGenerator : dalreno.Singleton<NameGenerator>
{
    // Set in the scene.
    public string[] maleNames;
    public string[] femaleNames;

    public string GetName(bool isMale)
    {
        string[] names = isMale ? maleNames : femaleNames;
        string name;
        do
        {
            name = names[Random.Range(0, names.Length)];
        } while (name.Length < 2);
        return name;
    }
}
