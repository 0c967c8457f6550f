/*
 * Places trigger objects along a PathCreator path at set distances, each handing a camera angle to
 * its EventTrigger. OnValidate spawns a trigger from the prefab for each entry that lacks one, and
 * moves existing ones onto the path at their distance with the path's rotation. Awake copies the
 * angles onto the triggers again, so a changed angle reaches its trigger even after the trigger
 * exists.
 */
using UnityEngine;
using PathCreation;

public class PathEvents : MonoBehaviour
{
    [SerializeField] PathCreator path;
    [SerializeField] GameObject evenTriggerPrefab;

    [System.Serializable]
    public class PathEvent
    {
        public float distance;
        [HideInInspector]public GameObject eventTrigger;
        public CameraController.CameraAngle cameraAngle;
    }

    public PathEvent[] pathEvents;

    private void Awake()
    {
        foreach (PathEvent item in pathEvents)
        {
            item.eventTrigger.GetComponent<EventTrigger>().cameraAngle = item.cameraAngle;
        }
    }

    private void OnValidate()
    {
        foreach (PathEvent item in pathEvents)
        {
            if (item.eventTrigger == null)
            {
                item.eventTrigger = Instantiate(evenTriggerPrefab, transform);
                item.eventTrigger.GetComponent<EventTrigger>().cameraAngle = item.cameraAngle;
            }
            else
            {
                item.eventTrigger.transform.position = path.path.GetPointAtDistance(item.distance);
                item.eventTrigger.transform.rotation = path.path.GetRotationAtDistance(item.distance);
            }
        }
    }
}
