/*
 * Gives a guide page its displayed name and the main page number that GuideUI matches it against.
 */
using UnityEngine;

public class GuidePage : MonoBehaviour
{
    public string pageName;
    public int bindingNumber;
}
