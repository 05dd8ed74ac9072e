/*
 * Read-only pair of a node's position and its pause time. The parameterless constructor leaves the
 * position at Vector3.zero and the pause at 0.
 */
using UnityEngine;

public class MovementOrbitNode
{
    private Vector3 _nodePosition;
    private float _nodePause;

    public MovementOrbitNode()
    {
        
    }

    public MovementOrbitNode(Vector3 nodePosition, float nodePause)
    {
        _nodePosition = nodePosition;
        _nodePause = nodePause;
    }

    public Vector3 NodePosition
    {
        get { return _nodePosition; }
    }

    public float NodePause
    {
        get { return _nodePause; }
    }
}
