/*
 * Spins the object slowly about its local Y axis, 5 degrees per second of scaled time, while
 * EnableAround(true) is set, and holds the local Z angle at 0.
 */
using UnityEngine;
public class Aroud : MonoBehaviour
{
    private bool around;

    private Transform myTransform;

    private void Start()
    {
        myTransform = transform;
    }

    private void LateUpdate()
    {
        if (around)
        {
            myTransform.localEulerAngles = new Vector3(myTransform.localEulerAngles.x, myTransform.localEulerAngles.y + 5f * Time.deltaTime, 0f);
        }
    }

    public void EnableAround(bool b)
    {
        around = b;
    }
}
