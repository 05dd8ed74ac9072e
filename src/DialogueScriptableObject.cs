/*
 * Data asset holding an ordered set of dialogue lines, plus a flag that SPL_LevelManager reads to
 * disable player control while it plays.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Dialogue", menuName = "Split/Dialogue", order = 2)]
public class DialogueScriptableObject : ScriptableObject
{
    [Header("Freeze Player Movement")]
    public bool freezesPlayerMovement = false;

    [Header("Array of dialogue lines")]
    public DialogueLineScriptableObject[] dialogueLines;
}
