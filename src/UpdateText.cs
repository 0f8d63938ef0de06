/*
 * Copies whatever string UpdateString receives into the assigned UI Text component, replacing its
 * previous contents.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateText : MonoBehaviour
{
    public Text textField;
    public InputField inputField;

    void Start()
    {
        
    }

    public void UpdateString(string value)
    {
        textField.text = value;
    }
}
