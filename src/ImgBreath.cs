/*
 * Makes an object pulse by growing and shrinking its scale each frame, turning around at about 0.9
 * and 1.1.
 */
using UnityEngine;
using UnityEngine.UI;


public class ImgBreath : MonoBehaviour {

    Transform myTransform;
    float counter = 0;
    float direction = 1.0f;

	// Use this for initialization
	void Start () {
        myTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {

        // The step scales with frame time, so one sweep from 0.9 to 1.1 takes about 2.8 seconds.
        // The bound is checked before adding, so the scale may pass it slightly.
        float speed = 0.071f * Time.deltaTime;

        if (direction == 1)
        {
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

        myTransform.localScale += new Vector3(speed, speed, speed) * direction;
	}
}
