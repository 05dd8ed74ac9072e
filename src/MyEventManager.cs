using System;
using UnityEngine;

/// <summary>
/// The message hub: senders raise through the instance, and subscribers listen on the static
/// events. One must be in every scene, since its Awake sets the instance.
/// </summary>
public class MyEventManager : MonoBehaviour
{
    public static MyEventManager instance;

    public static event EventHandler<GenericMessageEventArgs> GenericMessageEvt;
    public static event EventHandler<DialogueTriggerEventArguments> DialogueTriggerEvt;

    private void Awake()
    {
        instance = this;
    }

    #region Raising events

    public void RaiseGenericMessageEvent(object sender, GenericMessageEventArgs args)
    {
        GenericMessageEvt?.Invoke(sender, args);
    }

    public void RaiseDialogueTriggerEvent(object sender, DialogueTriggerEventArguments args)
    {
        DialogueTriggerEvt?.Invoke(sender, args);
    }

    #endregion
}
