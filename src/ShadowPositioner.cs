/*
 * Each LateUpdate casts a ray 1 unit down from the parent against mask. On a hit it places this
 * object 0.01 above the surface, oriented along the surface normal.
 */
using UnityEngine;

public class ShadowPositioner : MonoBehaviour {
    public LayerMask mask;
    Transform parent;
    public bool scale = true;

	// Use this for initialization
	void Start () {
        parent = this.transform.parent;
        if (!scale) {
            gameObject.GetComponent<MeshRenderer>().material.renderQueue = gameObject.GetComponent<MeshRenderer>().material.renderQueue + 100;
        }
    }
	
	void LateUpdate () {
        RaycastHit hit;
        if (Physics.Raycast(parent.position, Vector3.up * -1f, out hit, 1f, mask)) {
            transform.position = hit.point + hit.normal*0.01f;
            transform.rotation = Quaternion.LookRotation(Vector3.forward, hit.normal);
            if (scale) {
                Vector3 s = transform.lossyScale;
                if (s.x > 0) {
                    // Multiplying by 0.45 / lossy x brings the world x scale to 0.45; for example,
                    // a lossy x of 0.9 gives a factor of 0.5.
                    float scalefactor = 0.3f / s.x;

                    transform.localScale = transform.localScale * scalefactor*1.5f;
                }
            }
        }
	}
}
