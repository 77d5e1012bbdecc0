using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Spins the object 3 degrees per frame around its own Y axis, so the speed follows the frame rate.
/// </summary>
public class BowAround : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(new Vector3(0, 3f, 0), Space.Self);
    }
}
