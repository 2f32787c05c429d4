/*
 * On start, sets every Renderer's material to render queue 1999, just before Unity's default
 * geometry queue of 2000.
 */
using UnityEngine;

public class mapCullingScript : MonoBehaviour
{
    void Start()
    {
        Renderer[] renderers = (Renderer[])GameObject.FindObjectsOfType(typeof(Renderer));
        foreach (var r in renderers)
        {
            r.material.renderQueue = 1999;
        }
    }

    void Update()
    {
    }
}
