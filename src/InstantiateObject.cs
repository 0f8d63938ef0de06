/*
 * In Start, spawns counts copies of go at this object's position with no rotation; a count of zero
 * or less spawns none.
 */
using UnityEngine;

public class InstantiateObject : MonoBehaviour
{
    public GameObject go;
    public int counts;

    void Start()
    {
        for(int i = 0; i < counts; i++)
        {
            Instantiate(go, transform.position, Quaternion.identity);
        }
    }

    void Update()
    {

    }
}
