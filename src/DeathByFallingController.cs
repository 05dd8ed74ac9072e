/*
 * Reports a fall through a trigger volume: when a collider tagged "Player" enters, it raises a
 * generic message event "PlayerHasFallenToDeath" through MyEventManager. In the editor it draws
 * the box collider's bounds as a translucent red cube.
 */
using UnityEngine;

public class DeathByFallingController : MonoBehaviour
{
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	private void OnTriggerEnter(Collider other)
	{

		if (other.gameObject.tag == "Player")
		{
			GenericMessageEventArgs args = new GenericMessageEventArgs();
			args.mainMessage = "PlayerHasFallenToDeath";

			MyEventManager.instance.RaiseGenericMessageEvent(this, args);
		}

	}

	private void OnDrawGizmos()
	{
		var collider = GetComponent<BoxCollider>();
		
		Gizmos.color = new Color(1f, 0f, 0f, 0.25f);
		
		var sizeX = collider.extents.x * 2f;
		
		var sizeY = collider.extents.y * 2f;
		
		var sizeZ = collider.extents.z * 2f;
		
		var size = new Vector3(sizeX, sizeY, sizeZ);
		
		var position = transform.position + collider.center;
		
		Gizmos.DrawCube(position, size);
	}
}
