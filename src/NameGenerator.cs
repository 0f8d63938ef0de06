using UnityEngine;

/// <summary>
/// First names for new customers. Entries shorter than two letters are never returned, so at
/// least one entry per list must be longer.
/// </summary>
public class NameGenerator : dalreno.Singleton<NameGenerator>
{
    public string[] maleNames = {
        "James", "Mike", "Tony", "Chris", "Dave", "Eddie", "Frank", "Gary", "Hank", "Jake",
        "Kevin", "Larry", "Marcus", "Nick", "Oscar", "Pete", "Ray", "Steve", "Tyrone", "Vince"
    };
    public string[] femaleNames = {
        "Anna", "Becky", "Carla", "Diana", "Emma", "Fiona", "Grace", "Holly", "Irene", "Jade",
        "Kate", "Linda", "Maria", "Nina", "Olivia", "Paula", "Rosa", "Sara", "Tina", "Vicky"
    };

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
