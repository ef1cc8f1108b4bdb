/*
 * Turns the object each frame about axis, in local or world space depending on localy.
 */
using UnityEngine;

public class Rotation : MonoBehaviour {
    public Vector3 axis;
    public float speed;
    public bool localy;

    private Transform _transform;

    protected void Start() {
        _transform = transform;
    }

    protected void Update() {
        if (localy) {
            // Scaling by deltaTime makes speed a per-second rate, independent of frame rate.
            _transform.Rotate(axis, speed * Time.deltaTime);
        }
        else {
            _transform.RotateAround(axis, speed * Time.deltaTime);
        }
    }
}
