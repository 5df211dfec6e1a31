using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shakes and nudges the camera, or any object asked for, for a short time. Each movement adds
/// only its change of offset each frame, so several can run on one object and the object's own
/// movement is kept.
/// </summary>
public class ShakeController : MonoBehaviour {
    /// <summary>
    /// Shake oscillation speed, in full swings per second.
    /// </summary>
    public float shakeFrequency = 20f;

    private readonly List<Movement> movements = new List<Movement>();

    private bool constantShaking;
    private Vector3 constantDirection;
    private float constantMagnitude;
    private float constantInterval;
    private float sinceConstantShake;

    /// <summary>
    /// Swings the target (the main camera when null) back and forth along direction by magnitude
    /// for duration seconds; with decay the swing shrinks to nothing by the end.
    /// </summary>
    public void RequestShake(Vector3 direction, float magnitude, float duration, bool decay, GameObject target = null) {
        Movement shake = new Movement();
        shake.target = (target == null) ? Camera.main.transform : target.transform;
        shake.duration = duration;
        shake.offsetAt = t => {
            float strength = decay ? magnitude * (1f - t / duration) : magnitude;
            return direction * (strength * Mathf.Cos(t * shakeFrequency * 2f * Mathf.PI + Mathf.PI / 2f));
        };
        movements.Add(shake);
    }

    /// <summary>
    /// Starts a fresh decaying camera shake every interval seconds until StopConstantShake.
    /// </summary>
    public void RequestConstantShake(Vector3 direction, float magnitude, float interval) {
        constantShaking = true;
        constantDirection = direction;
        constantMagnitude = magnitude;
        constantInterval = interval;
        sinceConstantShake = interval;
    }

    public void StopConstantShake() {
        constantShaking = false;
    }

    /// <summary>
    /// A sticky nudge of the camera: it is pushed along (dirX, dirY, dirZ) by magnitude over
    /// pushTime, held for holdTime while trembling by jitterMagnitude every jitterTime, then
    /// returned over releaseTime; it ends early once the remaining offset is under restThreshold.
    /// </summary>
    public void RequestStickyFriction(float restThreshold, float pushTime, float holdTime, float releaseTime,
                                      float dirX, float dirY, float dirZ, float magnitude,
                                      float jitterTime, float jitterMagnitude) {
        Vector3 push = new Vector3(dirX, dirY, dirZ) * magnitude;
        Movement nudge = new Movement();
        nudge.target = Camera.main.transform;
        nudge.duration = pushTime + holdTime + releaseTime;
        nudge.offsetAt = t => {
            if (t < pushTime) {
                return push * (t / pushTime);
            }
            if (t < pushTime + holdTime) {
                float tremble = Mathf.Cos((t - pushTime) / jitterTime * 2f * Mathf.PI);
                return push + new Vector3(dirX, dirY, dirZ) * (jitterMagnitude * tremble);
            }
            float remaining = 1f - (t - pushTime - holdTime) / releaseTime;
            if (Vector3.Distance(Vector3.zero, push * remaining) < restThreshold) {
                return Vector3.zero;
            }
            return push * remaining;
        };
        movements.Add(nudge);
    }

    void Update() {
        if (constantShaking) {
            sinceConstantShake += Time.deltaTime;
            if (sinceConstantShake >= constantInterval) {
                sinceConstantShake = 0f;
                RequestShake(constantDirection, constantMagnitude, constantInterval, true);
            }
        }

        for (int i = movements.Count - 1; i >= 0; i--) {
            Movement movement = movements[i];
            // A target destroyed mid-shake is simply dropped.
            if (!movement.target) {
                movements.RemoveAt(i);
                continue;
            }
            movement.elapsed += Time.deltaTime;
            bool done = movement.elapsed >= movement.duration;
            Vector3 offset = done ? Vector3.zero : movement.offsetAt(movement.elapsed);
            movement.target.position = movement.target.position + offset - movement.applied;
            movement.applied = offset;
            if (done) {
                movements.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// One running shake or nudge: the offset it wants at each time since it started.
    /// </summary>
    private class Movement {
        public Transform target;
        public float duration;
        public float elapsed;
        public Vector3 applied;
        public System.Func<float, Vector3> offsetAt;
    }
}
