/*
 * Scales every particle system under this object by one factor while keeping the authored values
 * as a baseline. Awake walks the child systems once, appends each scaled quantity to a flat
 * baseline list, then applies the inspector scale. UpdateScale walks the systems again in the same
 * order and writes baseline times factor back. Because each call multiplies the stored baseline,
 * factors never compound: UpdateScale(2) then UpdateScale(3) turns a start size of 0.5 into 1.5,
 * not 3.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScaleParticles : MonoBehaviour {
    /// <summary>
    /// Flat list read back by position: per system, size and speed, then box x, y, z or sphere
    /// radius, then the shape emitter's startPositionScale and speed, then renderer length and velocity scale.
    /// </summary>
    List<float> initialSizes = new List<float>();
    public float scale = 1;

    /// <summary>
    /// Must run before any UpdateScale call, since until then the list is empty and reading it by
    /// index would throw.
    /// </summary>
    void Awake() {
        ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particleSystems) {
            initialSizes.Add(ps.startSize);
            initialSizes.Add(ps.startSpeed);

            ParticleSystem.ShapeModule shape = ps.shape;
            // Box and Sphere exclude each other, so each system adds three shape entries, one, or
            // none.
            if (shape.shapeType == ParticleSystemShapeType.Box) {
                initialSizes.Add(shape.box.x);
                initialSizes.Add(shape.box.y);
                initialSizes.Add(shape.box.z);
            }
            if (shape.shapeType == ParticleSystemShapeType.Sphere) {
                initialSizes.Add(shape.radius);
            }

            ParticleEmitShapeFromChild exactShape = ps.gameObject.GetComponent<ParticleEmitShapeFromChild>();
            if (exactShape) {
                initialSizes.Add(exactShape.startPositionScale);
                initialSizes.Add(exactShape.speed);
            }

            ParticleSystemRenderer psr = ps.GetComponent<ParticleSystemRenderer>();
            if (psr) {
                initialSizes.Add(psr.lengthScale);
                initialSizes.Add(psr.velocityScale);
            }
        }
        UpdateScale(scale);
    }

    // Use this for initialization
    public void Start () {
		
	}

    /// <summary>
    /// Reads the list with a running index, so the child systems must be the same as in Awake, in
    /// the same order, with the same shape types and optional components; otherwise values land on
    /// the wrong fields or the index runs past the end.
    /// </summary>
    public void UpdateScale(float scale) {
        int i = 0;
        ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem ps in particleSystems) {
            ps.startSize = initialSizes[i++] * scale;
            ps.startSpeed = initialSizes[i++] * scale;

            // ShapeModule is a handle onto the system, so assigning box or radius through this
            // local copy changes the system itself.
            ParticleSystem.ShapeModule shape = ps.shape;
            if (shape.shapeType == ParticleSystemShapeType.Box) {
                Vector3 box = new Vector3(initialSizes[i++] * scale, initialSizes[i++] * scale, initialSizes[i++] * scale);
                shape.box = box;
            }
            if (shape.shapeType == ParticleSystemShapeType.Sphere) {
                shape.radius = initialSizes[i++] * scale;
            }

            ParticleEmitShapeFromChild exactShape = ps.gameObject.GetComponent<ParticleEmitShapeFromChild>();
            if (exactShape) {
                exactShape.startPositionScale = initialSizes[i++] * scale;
                exactShape.speed = initialSizes[i++] * scale;
            }

            ParticleSystemRenderer psr = ps.GetComponent<ParticleSystemRenderer>();
            if (psr) {
                psr.lengthScale = initialSizes[i++] * scale;
                psr.velocityScale = initialSizes[i++] * scale;
            }
        }
    }
}
