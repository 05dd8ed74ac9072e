/*
 * Builds a MovementOrbit from this object's direct children. Their world positions become the path
 * nodes, and each child's NodeController pauseTime becomes that node's pause. The orbit always
 * uses speed 3, starts at index 0, loops back to the first node and runs forward. Positions and
 * pauses come from the same filtered child list, so entry i of each array belongs to the same
 * child.
 */
using UnityEngine;

public class NodeCollectionManager : MonoBehaviour
{
    public MovementOrbit GetMovementOrbit()
    {
        Vector3[] positionNodes = GetFirstChildrenPositions(transform);
        float[] nodePauseTimes = GetNodePauseTimes(transform);

        MovementOrbit movementOrbit = new MovementOrbit(
            3.0f, positionNodes, 0, nodePauseTimes, true, false);

        return movementOrbit;
    }

    private Transform[] GetFirstChildrenTransforms(Transform parent)
    {
        // This returns every descendant, inactive ones too, and the parent itself, so only direct
        // children are kept below.
        Transform[] nodesTransforms = parent.GetComponentsInChildren<Transform>(true);
        // Sized by childCount, which counts only direct children, so the filter below fills every
        // slot.
        Transform[] result = new Transform[parent.childCount];
        int j =0;
        foreach (Transform t in nodesTransforms)
        {
            if (t.parent == parent)
            {
                result[j] = t;
                j++;
            }
        }
        return result;
    }

    /// <summary>
    /// These public wrappers give out the same node data on their own, without building an orbit.
    /// </summary>
    public Vector3[] GetMyFirstChildrenPositions()
    {
        return GetFirstChildrenPositions(gameObject.transform);
    }

    public float[] GetMyNodePauseTimes()
    {
        return GetNodePauseTimes(gameObject.transform);
    }

    private Vector3[] GetFirstChildrenPositions(Transform parent)
    {
        Transform[] nodesTransforms = GetFirstChildrenTransforms(parent);
        Vector3[] result = new Vector3[nodesTransforms.Length];
        for (int i = 0; i < nodesTransforms.Length; i++)
        {
            result[i] = nodesTransforms[i].position;
        }
        return result;
    }

    private GameObject[] GetFirstChildren(Transform parent)
    {
        Transform[] nodesTransforms = GetFirstChildrenTransforms(parent);
        GameObject[] result = new GameObject[nodesTransforms.Length];
        for (int i = 0; i < nodesTransforms.Length; i++)
        {
            result[i] = nodesTransforms[i].gameObject;
        }
        return result;
    }

    private float[] GetNodePauseTimes(Transform parent)
    {
        GameObject[] nodes = GetFirstChildren(parent);
        float[] result = new float[nodes.Length];
        for (int i = 0; i < nodes.Length; i++)
        {
            // Every direct child needs a NodeController. Otherwise GetComponent returns null and
            // reading pauseTime throws.
            result[i] = nodes[i].GetComponent<NodeController>().pauseTime;
        } 
        return result;
    }
}
