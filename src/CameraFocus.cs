/*
 * Each frame, moves this object to the first masked-layer hit along its parent's forward ray,
 * staying put on a miss.
 */
using UnityEngine;

public class CameraFocus : MonoBehaviour {

    public Transform parent;
    public LayerMask mask;

    void Start() {
        parent = transform.parent;
    }

    void Update() {
        RaycastHit hit;

        if (Physics.Raycast (parent.position, parent.forward, out hit, Mathf.Infinity, mask)) {
            transform.position = hit.point;
        }
    }
}
