/*
 * Animates a flickering beam with a LineRenderer. At short random intervals it redraws a
 * four-point line. The line starts at this object's position, and each later point lies at random
 * on the surface of a cube centred there. The cubes grow in half-width from 0.2 to 0.35 to 0.5.
 * All the cubes share one centre, so the line zigzags around the object instead of reaching out in
 * one direction.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElectricBeamController : MonoBehaviour
{
    /// <summary>
    /// Only the first interval comes from the inspector. After each redraw it becomes a random
    /// value from 0 to 0.02 seconds, so the shape changes about every frame.
    /// </summary>
    public float shapeChangeTimeInterval;

    private LineRenderer _lineRenderer;
    private float _timer;


    // Start is called before the first frame update
    void Start()
    {
        _lineRenderer = GetComponent<LineRenderer>();
        _timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        _timer += Time.deltaTime;
        if (_timer > shapeChangeTimeInterval)
        {
            _timer = 0;
            shapeChangeTimeInterval = Random.Range(0.0f, 0.02f);
            ChangeShape();
        }
    }

    private void ChangeShape()
    {
        Vector3 p0 = transform.position;
        Vector3 p1 = GetRandomPointOnCube(transform.position, 0.2f);
        Vector3 p2 = GetRandomPointOnCube(transform.position, 0.35f);
        Vector3 p3 = GetRandomPointOnCube(transform.position, 0.50f);

        List<Vector3> otherVectors = new List<Vector3>();
        otherVectors.Add(p0);
        otherVectors.Add(p1);
        otherVectors.Add(p2);
        otherVectors.Add(p3);

        // The count is set before SetPositions, so the renderer holds exactly these four points.
        _lineRenderer.positionCount = 4;
        _lineRenderer.SetPositions(otherVectors.ToArray());
    }

    private Vector3 GetRandomPointOnCube(Vector3 cubeCenter, float cubeHalfWidth)
    {
        // Integer Random.Range excludes the maximum, so i is 0 to 5, one value per face.
        int i = Random.Range(0, 6);
        Vector3 newPosition = cubeCenter;
        // For the chosen face, the coordinate on its axis is fixed at plus or minus the half-width
        // and the other two are random within that range. For example, with half-width 0.2, case 0
        // gives y = centre.y + 0.2, with x and z each within 0.2 of the centre.
        switch (i)
        {
            case 0: // top
                newPosition.x += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                newPosition.y += cubeHalfWidth;
                newPosition.z += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                break;
            case 1: // down
                newPosition.x += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                newPosition.y += -cubeHalfWidth;
                newPosition.z += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                break;
            case 2: // left
                newPosition.x += -cubeHalfWidth;
                newPosition.y += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                newPosition.z += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                break;
            case 3: // right
                newPosition.x += cubeHalfWidth;
                newPosition.y += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                newPosition.z += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                break;
            case 4: // front
                newPosition.x += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                newPosition.y += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                newPosition.z += cubeHalfWidth;
                break;
            case 5: // back
                newPosition.x += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                newPosition.y += Random.Range(-cubeHalfWidth, cubeHalfWidth);
                newPosition.z += -cubeHalfWidth;
                break;
            default:
                break;
        }
        return newPosition;
    }
}
