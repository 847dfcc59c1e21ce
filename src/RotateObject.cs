using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Applies rotateVector in degrees every frame, so spin speed depends on frame rate rather than
/// elapsed time.
/// </summary>
public class RotateObject : MonoBehaviour
{
    float timer;
    const float time = 1f;
    public Vector3 rotateVector;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotateVector);
        timer -= Time.deltaTime;

        if(timer < 0)
        {
            timer = time;

        }

    }
}
