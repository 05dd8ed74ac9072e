/*
 * Event payload carrying the dialogue asset that a trigger wants played.
 */
using UnityEngine;
using System;

public class DialogueTriggerEventArguments : EventArgs
{
    public DialogueScriptableObject dialogue;
}
