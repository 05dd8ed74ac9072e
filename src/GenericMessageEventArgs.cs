/*
 * General event payload with two strings and two numbers; senders and receivers agree on what each
 * field means.
 */
using UnityEngine;
using System;

public class GenericMessageEventArgs : EventArgs
{
    public string mainMessage;
    public string secondaryMessage;
    public int integerNumber;
    public float floatNumber;
}
