/*
 * Plays a dialogue asset line by line in a UI panel. Each line gets a bold speaker label, a
 * speaker icon and an audio clip. It then waits for the clip length plus 0.2 seconds, or for the
 * line's duration when it has no clip. Start, finish and interruption are announced through
 * MyEventManager as the generic messages DialogueHasStarted, DialogueHasFinished and
 * DialogueWasInterrupted. Every public method first stops all coroutines and both audio sources,
 * so only one PlayDialogue runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogueDisplayController : MonoBehaviour
{
    [Header("Self-References")]
    public GameObject dialogueDisplayTextGameObject;
    public Text dialogueDisplayText;
    public GameObject dialogueDisplayBackGroundImageGameObject;
    public Image dialogueDisplayBackGroundImage;
    public GameObject dialogueDisplaySpeakerIconBackGroundGameObject;
    public GameObject dialogueDisplaySpeakerIconGameObject;
    public Image dialogueDisplaySpeakerIcon;
    public AudioSource playerAudioSource;
    public AudioSource scientistAudioSource;

    [Header("External-References")]
    public Sprite speakerIcon_Player;
    public Sprite speakerIcon_Unknown;
    public Sprite speakerIcon_Matt_NoFace;
    public Sprite speakerIcon_Matt_Face;
    public Sprite speakerIcon_Description;

    /// <summary>
    /// Set true when PlayDialogue begins and false when it ends or a public method stops it.
    /// </summary>
    private bool _dialogueIsPlaying;
    /// <summary>
    /// Kept after the dialogue ends, so CurrentDialogue returns the last dialogue started, not only
    /// one still playing.
    /// </summary>
    private DialogueScriptableObject _currentDialogue;

    public bool DialogueIsPlaying
    {
        get { return _dialogueIsPlaying; }
    }

    public DialogueScriptableObject CurrentDialogue { get { return _currentDialogue; } }

    /// <summary>
    /// Unlike DisplayDialogue, this raises DialogueWasInterrupted, even when nothing was playing,
    /// and the stopped dialogue never raises DialogueHasFinished.
    /// </summary>
    public void SkipDialogue()
    {
        StopAllCoroutines();
        playerAudioSource.Stop();
        scientistAudioSource.Stop();
        _dialogueIsPlaying = false;
        
        //raise dialog was interrupted event
        GenericMessageEventArgs args = new GenericMessageEventArgs();
        args.mainMessage = "DialogueWasInterrupted";
        MyEventManager.instance.RaiseGenericMessageEvent(this, args);

        HideDialogueDisplayPanel();
    }

    public void DisplayDialogue(DialogueScriptableObject dialogue)
    {
        // This stops any running PlayDialogue and clears _dialogueIsPlaying, so a dialogue that
        // was playing is dropped without a message and the new one starts in its place.
        StopAllCoroutines();
        playerAudioSource.Stop();
        scientistAudioSource.Stop();
        _dialogueIsPlaying = false;
        _currentDialogue = dialogue;
        if (!_dialogueIsPlaying)
        {
            StartCoroutine(PlayDialogue(_currentDialogue));
        }
    }

    /// <summary>
    /// PrepareLevel, EnterLevel and ResetLevel all do the same thing: stop playback with no
    /// interruption message and hide the panel.
    /// </summary>
    public void PrepareLevel()
    {
        StopAllCoroutines();
        playerAudioSource.Stop();
        scientistAudioSource.Stop();
        _dialogueIsPlaying = false;
        HideDialogueDisplayPanel();
    }

    public void EnterLevel()
    {
        StopAllCoroutines();
        playerAudioSource.Stop();
        scientistAudioSource.Stop();
        _dialogueIsPlaying = false;
        HideDialogueDisplayPanel();
    }

    public void ResetLevel()
    {
        StopAllCoroutines();
        playerAudioSource.Stop();
        scientistAudioSource.Stop();
        _dialogueIsPlaying = false;
        HideDialogueDisplayPanel();
    }

    IEnumerator PlayDialogue(DialogueScriptableObject dialogue)
    {
        // StartCoroutine runs this up to its first yield right away, so DialogueHasStarted is
        // raised within the DisplayDialogue call.
        _dialogueIsPlaying = true;
        GenericMessageEventArgs args = new GenericMessageEventArgs();
        args.mainMessage = "DialogueHasStarted";
        MyEventManager.instance.RaiseGenericMessageEvent(this, args);
        ShowDialogueDisplayPanel();

        // With an empty dialogueLines list nothing yields: the panel is shown and hidden again,
        // and start and finish are raised in the same call.
        foreach (DialogueLineScriptableObject dialogueLine in dialogue.dialogueLines)
        {
            string displayText = string.Empty;
            // A person value that matches none of these branches keeps the previous icon, plays no
            // audio and shows the text with no label.
            if (dialogueLine.person == DialoguePerson.player)
            {
                displayText += "<b>Jim:</b> ";
                dialogueDisplaySpeakerIcon.sprite = speakerIcon_Player;
                // Only player lines use playerAudioSource; every other speaker uses
                // scientistAudioSource, so stopping both silences any line.
                playerAudioSource.PlayOneShot(dialogueLine.audioFile);
                
            }
            else if (dialogueLine.person == DialoguePerson.unknown)
            {
                displayText += "<b>Unknown:</b> ";
                dialogueDisplaySpeakerIcon.sprite = speakerIcon_Unknown;
                scientistAudioSource.PlayOneShot(dialogueLine.audioFile);
            }
            else if (dialogueLine.person == DialoguePerson.matt_nf)
            {
                displayText += "<b>Matt:</b> ";
                dialogueDisplaySpeakerIcon.sprite = speakerIcon_Matt_NoFace;
                scientistAudioSource.PlayOneShot(dialogueLine.audioFile);
            }
            else if (dialogueLine.person == DialoguePerson.matt_f)
            {
                displayText += "<b>Matt:</b> ";
                dialogueDisplaySpeakerIcon.sprite = speakerIcon_Matt_Face;
                scientistAudioSource.PlayOneShot(dialogueLine.audioFile);
            }
            else if (dialogueLine.person == DialoguePerson.description)
            {
                displayText += "<b>System:</b> ";
                dialogueDisplaySpeakerIcon.sprite = speakerIcon_Description;
                scientistAudioSource.PlayOneShot(dialogueLine.audioFile);
            }
            
            displayText += dialogueLine.text;
            dialogueDisplayText.text = displayText;
            
            // For example, a 3-second clip holds the line for 3.2 seconds; with no clip, the
            // asset's duration is used unchanged.
            if (dialogueLine.audioFile != null)
            {
                //just a little extra time
                yield return new WaitForSeconds(dialogueLine.audioFile.length + 0.2f);
            } else
            {
                yield return new WaitForSeconds(dialogueLine.duration);
            }
        }
        dialogueDisplayText.text = string.Empty;
        HideDialogueDisplayPanel();

        args = new GenericMessageEventArgs();
        args.mainMessage = "DialogueHasFinished";
        MyEventManager.instance.RaiseGenericMessageEvent(this, args);
        // Cleared only after DialogueHasFinished is raised, so a listener reading
        // DialogueIsPlaying during that message still sees true.
        _dialogueIsPlaying = false;
    }

    /// <summary>
    /// Deactivates the four panel parts but leaves the text as it is.
    /// </summary>
    private void HideDialogueDisplayPanel()
    {
        dialogueDisplayTextGameObject.SetActive(false);
        dialogueDisplayBackGroundImageGameObject.SetActive(false);
        dialogueDisplaySpeakerIconBackGroundGameObject.SetActive(false);
        dialogueDisplaySpeakerIconGameObject.SetActive(false);
    }

    private void ShowDialogueDisplayPanel()
    {
        dialogueDisplayTextGameObject.SetActive(true);
        dialogueDisplayText.text = string.Empty;
        dialogueDisplayBackGroundImageGameObject.SetActive(true);
        dialogueDisplaySpeakerIconBackGroundGameObject.SetActive(true);
        dialogueDisplaySpeakerIconGameObject.SetActive(true);
    }
}
