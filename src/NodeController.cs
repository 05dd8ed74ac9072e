using UnityEngine;

/// <summary>
/// Stores per-node pause seconds that NodeCollectionManager reads.
/// </summary>
public class NodeController : MonoBehaviour
{
    public float pauseTime;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
