using UnityEngine;

/// <summary>
/// Holds only a position array and its two methods are empty.
/// </summary>
public class MovementOrbitDefinition
{
    Vector3[] _positions;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
