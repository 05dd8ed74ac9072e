/*
 * Raises a dialogue trigger event carrying myDialogue the first time an object tagged Player
 * enters this trigger. Later entries are ignored until PrepareLevel, EnterLevel or ResetLevel
 * re-arms it. In the editor it draws its BoxCollider as a translucent yellow box.
 */
using UnityEngine;

public class DialogueTriggerController : MonoBehaviour, ILevelEntity
{
    public DialogueScriptableObject myDialogue;

    private bool _hasBeenTriggered;

    void Update()
    {

    }

    #region ILevelEntity

    public void PrepareLevel()
    {
        _hasBeenTriggered = false;
    }

    public void EnterLevel()
    {
        _hasBeenTriggered = false;
    }

    public void ResetLevel()
    {
        _hasBeenTriggered = false;
    }

    #endregion

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !_hasBeenTriggered)
        {
            _hasBeenTriggered = true;
            var args = new DialogueTriggerEventArguments();
            args.dialogue = myDialogue;
            MyEventManager.instance.RaiseDialogueTriggerEvent(this, args);
        }
    }

    void OnDrawGizmos()
    {
        BoxCollider boundCollider = GetComponent<BoxCollider>();
        Gizmos.color = new Color(1.0f, 1.0f, 0, 0.75f);
        // Extents are half sizes, so doubling them gives the full width, height and depth that
        // DrawCube expects.
        float w = boundCollider.extents.x * 2;
        float h = boundCollider.extents.y * 2;
        float d = boundCollider.extents.z * 2;
        Vector3 size = new Vector3(w, h, d);
        Vector3 myCenter = transform.position + boundCollider.center;
        Gizmos.DrawCube(myCenter, size);
    }
}
