/*
 * Read-only segment of a movement path: a start point, an end point and its duration in
 * MovementOrbit's distance-based time. A pause is a segment whose start and end are the same
 * point.
 */
using UnityEngine;

public class MovementOrbitLine
{
    private Vector3 _startPoint;
    private Vector3 _endPoint;
    private float _transitionTime;

    public MovementOrbitLine(Vector3 startPoint, Vector3 endPoint, float transitionTime)
    {
        _startPoint = startPoint;
        _endPoint = endPoint;
        _transitionTime = transitionTime;
    }

    public Vector3 StartPoint
    {
        get { return _startPoint; }
    }

    public Vector3 EndPoint
    {
        get { return _endPoint; }
    }

    public float TransitionTime
    {
        get { return _transitionTime; }
    }
}
