using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds a list of timed segments from node positions and pause times, then samples a position by
/// accumulated time.
/// </summary>
public class MovementOrbit
{
    private float _myTime;

    private float _movementSpeed;
    private Vector3[] _positions;
    private int _initialPositionIndex;
    private float[] _pauseTimes;
    private bool _orbitLoop;
    private bool _reverse;

    private List<MovementOrbitLine> _orbitLines;

    /// <summary>
    /// pauseTimes must have at least as many entries as positions; movementSpeed must be non-zero,
    /// since time only advances by it. A travel segment lasts its length in distance units.
    /// </summary>
    public MovementOrbit(float movementSpeed, Vector3[] positions, int initialPositionIndex, float[] pauseTimes, 
        bool orbitLoop, bool reverse)
    {
        _orbitLines = new List<MovementOrbitLine>();
        _positions = positions;
        _initialPositionIndex = initialPositionIndex;
        _pauseTimes = pauseTimes;
        _movementSpeed = movementSpeed;
        _orbitLoop = orbitLoop;
        _reverse = reverse;

        // Loop mode: each node gives a pause segment and then a move to the next node, and the
        // last node links back to node 0.
        if (_orbitLoop)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                // A pause is stored as pause times speed because GetCurrentPosition also scales
                // time by speed, so it lasts pauseTimes[i] seconds.
                float transitionTime = _pauseTimes[i] * _movementSpeed;
                MovementOrbitLine line = new MovementOrbitLine(positions[i], positions[i], transitionTime);
                _orbitLines.Add(line);
                if (i < positions.Length - 1)
                {
                    transitionTime = Vector3.Distance(positions[i], positions[i + 1]);
                    line = new MovementOrbitLine(positions[i], positions[i + 1], transitionTime);
                    _orbitLines.Add(line);
                }
                else
                {
                    transitionTime = Vector3.Distance(positions[i], positions[0]);
                    line = new MovementOrbitLine(positions[i], positions[0], transitionTime);
                    _orbitLines.Add(line);
                }
            }
        }
        else
        {
            for (int i = 0; i < positions.Length - 1; i++)
            {
                float transitionTime = _pauseTimes[i] * _movementSpeed;
                MovementOrbitLine line = new MovementOrbitLine(positions[i], positions[i], transitionTime);
                _orbitLines.Add(line);
                if (i < positions.Length - 1)
                {
                    transitionTime = Vector3.Distance(positions[i], positions[i + 1]);
                    line = new MovementOrbitLine(positions[i], positions[i + 1], transitionTime);
                    _orbitLines.Add(line);
                }
                else
                {
                    transitionTime = Vector3.Distance(positions[i], positions[0]);
                    line = new MovementOrbitLine(positions[i], positions[0], transitionTime);
                    _orbitLines.Add(line);
                }
            }
            for (int i = positions.Length - 1; i >= 0; i--)
            {
                // Node 0's pause is taken once, at the start of the next pass.
                float transitionTime = i > 0 ? _pauseTimes[i] * _movementSpeed : 0f;
                MovementOrbitLine line = new MovementOrbitLine(positions[i], positions[i], transitionTime);
                _orbitLines.Add(line);
                if (i > 0)
                {
                    transitionTime = Vector3.Distance(positions[i], positions[i - 1]);
                    line = new MovementOrbitLine(positions[i], positions[i - 1], transitionTime);
                    _orbitLines.Add(line);
                }
                else
                {
                    // At node 0 this adds a zero-length move, so its transition time is 0.
                    transitionTime = Vector3.Distance(positions[i], positions[0]);
                    line = new MovementOrbitLine(positions[i], positions[0], transitionTime);
                    _orbitLines.Add(line);
                }
            }
        }
    }

    public Vector3 GetCurrentPosition(float deltaTime)
    {
        // Time is counted in distance units, so a segment of length 6 at speed 3 takes 2 seconds;
        // in reverse it counts down.
        if (_reverse)
        {
            deltaTime = deltaTime * -1;
        }
        _myTime += deltaTime * _movementSpeed;
        
        // Recomputed every call; if every segment has time 0 the modulo below gives NaN.
        float totalTransitionTime = 0;
        foreach (MovementOrbitLine line in _orbitLines)
        {
            totalTransitionTime += line.TransitionTime;
        }

        // Wraps time so the path repeats; a negative time in reverse wraps back from the end, and
        // the second modulo turns a sum that rounds to the full length into 0.
        float newTime = _myTime % totalTransitionTime;
        if (newTime < 0)
        {
            newTime = (newTime + totalTransitionTime) % totalTransitionTime;
        }
        float accumulatedTransitionTime = 0;
        int lineIndexToUse = 0;
        for (int i = 0; i < _orbitLines.Count; i++)
        {
            MovementOrbitLine line = _orbitLines[i];
            accumulatedTransitionTime += line.TransitionTime;
            // Picks the first segment whose end time passes newTime, so never one of time 0; if
            // none does, index 0 is used.
            if (accumulatedTransitionTime > newTime)
            {
                lineIndexToUse = i;
                break;
            }
        }
        accumulatedTransitionTime -= _orbitLines[lineIndexToUse].TransitionTime;
        float timeIntoLine = newTime - accumulatedTransitionTime;
        // The segment picked above has a time above 0 unless every segment has time 0.
        float percentage = timeIntoLine / _orbitLines[lineIndexToUse].TransitionTime;
        return Vector3.Lerp(_orbitLines[lineIndexToUse].StartPoint, _orbitLines[lineIndexToUse].EndPoint, percentage);
    }

    #region ILevelEntity

    public void EnterLevel()
    {
        _myTime = 0;
    }

    public void ResetLevel()
    {
        _myTime = 0;
    }
    #endregion
}
