/*
 * Pulses the object's scale uniformly each frame, growing until x reaches 1.1 and then shrinking
 * until it reaches 0.9.
 */
using UnityEngine;

public class ImageBreathParam : MonoBehaviour
{

    private Transform myTransform;
    private float counter;
    /// <summary>
    /// +1 while growing, -1 while shrinking.
    /// </summary>
    private float direction = 1;
    public float speed = 0.071f;
    // Use this for initialization
    void Start()
    {     
        myTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {
        float scale;
        // Scaled by frame time, so at 0.071 per second one 0.9-to-1.1 sweep takes about 2.8
        // seconds.
        scale = speed * Time.deltaTime;


        if (direction == 1)
        {
            // Only x is tested, and the step is added after the test, so scale may overshoot a
            // bound by one frame's step.
            if (myTransform.localScale.x >= 1.1f)
            {
                direction = -1;
            }
        }
        else
        {
            if (myTransform.localScale.x <= 0.9f)
            {
                direction = 1;
            }
        }
        myTransform.localScale += new Vector3(scale, scale, scale) * direction;

    }
}
