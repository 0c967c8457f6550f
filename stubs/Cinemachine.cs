// Stand-in for Cinemachine's target group, which is not on this machine: it keeps its members.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine;

public class CinemachineTargetGroup : MonoBehaviour
{
    public List<Transform> members = new List<Transform>();

    public void AddMember(Transform t, float weight, float radius) => members.Add(t);
    public void RemoveMember(Transform t) => members.Remove(t);
}
