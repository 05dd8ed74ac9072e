using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LightningCubeController : MonoBehaviour
{
    public GameObject electricBeamPrefab;

    private List<GameObject> _myElectricBeams;

    // Start is called before the first frame update
    void Start()
    {
        _myElectricBeams = new List<GameObject>();

        // Eight beams are spawned at the cube's position and parented to it, so they move with it
        // and are destroyed with it.
        for (int i=0; i<8; i++)
        {
            GameObject ob = Instantiate(electricBeamPrefab, transform.position, Quaternion.identity);
            ob.transform.parent = transform;
            _myElectricBeams.Add(ob);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
