using UnityEngine;
 
/// <summary>
/// Rigidbodies are collected once, so any created after Start are never pushed.
/// </summary>
public class ExplotionAtMouseclick : MonoBehaviour {
    private Rigidbody[] rigidbodies;
    public float force;
    public float radius;
 
    void Start() {
        // Get all rigidbodies in current scene.
        rigidbodies = FindObjectsOfType(typeof(Rigidbody)) as Rigidbody[];
    }
 
    void Update() {
        if(Input.GetMouseButtonDown(0)) {
            // Get mouse position in world space.
            Vector3 mousePos = Input.mousePosition;
            // ScreenToWorldPoint needs a depth; this is one unit in front of the main camera.
            mousePos.z = 1f;
            Vector3 worldPos = Camera.main.ScreenToWorldPoint(mousePos);
            // Apply an explosion force to each rigidbody
            foreach(Rigidbody rb in rigidbodies) {
                rb.AddExplosionForce(force, worldPos, radius);
                
            }
        }
    }
}
