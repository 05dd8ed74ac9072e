/*
 * Base component that connects two virtual handlers to MyEventManager's static generic-message and
 * dialogue-trigger events while enabled, and disconnects them when disabled. Subclasses override
 * only the handlers they need; the defaults do nothing.
 */
using UnityEngine;

public abstract class EventSubscriber : MonoBehaviour
{
    private void OnEnable()
    {
        SubscribeToAllEvents();
    }

    private void OnDisable()
    {
        UnsubscribeFromAllEvents();
    }

    #region subscribing and unsubscribing

    protected void SubscribeToAllEvents()
    {
        MyEventManager.GenericMessageEvt += GenericMessageEventResponse;
        MyEventManager.DialogueTriggerEvt += DialogueTriggerEventResponse;
    }

    /// <summary>
    /// Removing the same method groups undoes the adds, so a disabled component stops receiving
    /// either event.
    /// </summary>
    protected void UnsubscribeFromAllEvents()
    {
        MyEventManager.GenericMessageEvt -= GenericMessageEventResponse;
        MyEventManager.DialogueTriggerEvt -= DialogueTriggerEventResponse;
    }

    #endregion

    #region Generic event responses (overridable)

    protected virtual void GenericMessageEventResponse(object sender, GenericMessageEventArgs gmea)
    {

    }

    protected virtual void DialogueTriggerEventResponse(object sender, DialogueTriggerEventArguments dtea)
    {

    }

    #endregion

}
