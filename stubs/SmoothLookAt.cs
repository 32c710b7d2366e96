// Stand-in for the SmoothLookAt camera script of Unity's standard assets, which Nave enables: while
// enabled it turns its object toward the target, smoothly by damping per second.
using UnityEngine;

public class SmoothLookAt : MonoBehaviour
{
    public Transform target;
    public float damping = 6;
    public bool smooth = true;

    void LateUpdate()
    {
        if (!target) return;
        var wanted = Quaternion.LookRotation(target.position - transform.position);
        transform.rotation = smooth ? Quaternion.Slerp(transform.rotation, wanted, Time.deltaTime * damping) : wanted;
    }
}
