/*
 * Each frame, draws a world-space line from 0.1 units above g1 to 0.1 units below g2, so the line
 * follows both objects as they move.
 */
using UnityEngine;

public class DetectorController : MonoBehaviour
{
    #region Variables

    //References
    public LineRenderer lr;
    public GameObject g1;
    public GameObject g2;

    #endregion

    #region MonoBehavior

    private void Start()
    {
        lr.useWorldSpace = true;
    }

    private void Update()
    {
        Vector3[] myPositions = new Vector3[2];
        myPositions[0] = g1.transform.position + Vector3.up * 0.1f;
        myPositions[1] = g2.transform.position + Vector3.down * 0.1f;

        lr.SetPositions(myPositions);
    }

    #endregion
}
