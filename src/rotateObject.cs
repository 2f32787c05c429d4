using UnityEngine;

public class rotateObject : MonoBehaviour
{
    public Vector3 rotationVector = new Vector3(0,0,0);
    public float rotationSpeed;

    float deltaTime;

    //Execution at program start
    void Start () 
    {

    }

    //Execution every frame
    void Update () 
    {
        // Turns rotationVector times rotationSpeed degrees per second; the default zero vector
        // keeps it still.
        transform.Rotate(rotationVector * rotationSpeed * Time.deltaTime);
    }
}
