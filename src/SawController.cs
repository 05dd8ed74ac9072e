using UnityEngine;

public class SawController : MonoBehaviour
{
    public GameObject rotatingGameObject;
    public float rotationSpeed;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Angle comes from absolute time, so rotationSpeed is turns per second and the spin never
        // drifts; 0.5 gives 180 degrees each second.
        float angleToRotateTo = Time.time * 360 * rotationSpeed;
        rotatingGameObject.transform.localEulerAngles = new Vector3(0, angleToRotateTo, 0);
    }
}
