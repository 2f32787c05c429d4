using UnityEngine;

public class scrollTexture : MonoBehaviour
{
    public Renderer renderer;
    public float scrollSpeed;
    public string textureName;
    public Vector2 offset;

    Vector2 texOffset;

    // Use this for initialization
    void Start () 
    {

    }
    
    // Update is called once per frame
    void Update () 
    {
        // The offset never wraps; with offset (1,0) and scrollSpeed 0.5 it grows by 0.5 per
        // second.
        texOffset += new Vector2(offset.x * scrollSpeed * Time.deltaTime, offset.y * scrollSpeed * Time.deltaTime);
        renderer.material.SetTextureOffset(textureName, texOffset);
    }
}
