/*
 * Data asset for one dialogue line, pairing a speaker, an audio clip, display text and a duration.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DialogueLine", menuName = "Split/DialogueLine", order = 3)]
public class DialogueLineScriptableObject : ScriptableObject
{
    public DialoguePerson person;
    public AudioClip audioFile;
    public string text;
    public float duration;
}
