/*
 * Holds an assigned Sprite array; its Start and Update are empty.
 */
using UnityEngine;

public class dortetraScript : MonoBehaviour
{
    public Sprite[] sprites;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
