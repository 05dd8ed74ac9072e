using UnityEngine;
using UnityEngine.UI;

public class LookAtCameraController : MonoBehaviour
{
    private Camera _cam;

    // Start is called before the first frame update
    void Start()
    {
        _cam = Camera.main;
    }

    // Update is called once per frame
    void Update()
    {
        // Faces the main camera every frame, keeping world up as up. Start needs a camera tagged
        // MainCamera to exist.
        Vector3 theCamPos = _cam.transform.position;
        transform.LookAt(theCamPos, Vector3.up);
    }
}
