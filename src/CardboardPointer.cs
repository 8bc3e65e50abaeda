/*
 * Declares an empty helper class and an interface of gaze callbacks: enabling and disabling,
 * start, stay and exit on a target, and trigger start and end.
 */
using UnityEngine;


internal class EmptyHelper
{
    public EmptyHelper()
    {
    }
}

public interface ICardboardPointer
{
    void OnGazeEnabled();
    void OnGazeDisabled();
    void OnGazeStart(Camera camera, GameObject targetObject, Vector3 intersectionPosition);
    void OnGazeStay(Camera camera, GameObject targetObject, Vector3 intersectionPosition);
    void OnGazeExit(Camera camera, GameObject targetObject);
    void OnGazeTriggerStart(Camera camera);
    void OnGazeTriggerEnd(Camera camera);
}
