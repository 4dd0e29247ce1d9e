/*
 * Toggles a scene between its authored size and a size multiplied by scaleFactor. Start caches the
 * baselines of the root transforms, the firework systems and their shape emitters, and the snow
 * and rain systems. ScaleUp writes each baseline times scaleFactor, ScaleDown writes the baselines
 * back, and SwapScale picks one of them from the scaled flag. Both work from the cached values, so
 * repeated calls do not compound, but Start must have run first.
 */
using UnityEngine;

public class ScaleScript : MonoBehaviour {

    public Transform[] rootTransforms;
    public ParticleSystem[] fireWorks;
    /// <summary>
    /// Each cached array matches its inspector array by index, so those arrays must not be
    /// reordered or resized after Start.
    /// </summary>
    float[] startingScale;
    float[] fireworksStartSpeed, fireworksStartSize, fireworksStartRate;

    public ParticleEmitShapeFromChild[] fireWorksParticleScripts;
    float[] particleSpeed;

    public ParticleSystem snow;
    float snowSize;
    Vector3 snowBox;

    public ParticleSystem rain;
    float rainSize;
    Vector3 rainBox;

    bool scaled;
    float scaleFactor = 2f;

    // Use this for initialization
    void Start() {
        // Getting Base Root Scale
        startingScale = new float[rootTransforms.Length];
        for (int i = 0; i < rootTransforms.Length; i++) {
            // Only the x component is kept, so a root with non-uniform scale comes out uniform;
            // for example (2, 1, 3) becomes (4, 4, 4) after ScaleUp and (2, 2, 2) after ScaleDown.
            startingScale[i] = rootTransforms[i].localScale.x;
        }
        // FireWorks
        fireworksStartSpeed = new float[fireWorks.Length];
        for (int i = 0; i < fireWorks.Length; i++) {
            fireworksStartSpeed[i] = fireWorks[i].startSpeed;

        }
        fireworksStartSize = new float[fireWorks.Length];
        for (int i = 0; i < fireWorks.Length; i++) {
            fireworksStartSize[i] = fireWorks[i].startSize;

        }
        fireworksStartRate = new float[fireWorks.Length];
        for (int i = 0; i < fireWorks.Length; i++) {
            // Only the constant of the rate curve is cached, and only Distance-type emitters use
            // it later.
            fireworksStartRate[i] = fireWorks[i].emission.rate.constant;
        }

        particleSpeed = new float[fireWorksParticleScripts.Length];
        for (int i = 0; i < fireWorksParticleScripts.Length; i++) {
            particleSpeed[i] = fireWorksParticleScripts[i].speed;
        }

        snowSize = snow.startSize;
        snowBox = snow.shape.box;

        rainSize = rain.startSize;
        rainBox = rain.shape.box;

        scaleFactor = 2;
        scaled = false;

    }

    public void SwapScale() {
        if (scaled) {
            ScaleDown();
        } else {
            ScaleUp();
        }
    }

    public void ScaleUp() {
        for (int i = 0; i < rootTransforms.Length; i++) {
            rootTransforms[i].localScale = new Vector3(startingScale[i] * scaleFactor, startingScale[i] * scaleFactor, startingScale[i] * scaleFactor);
        }

        for (int i = 0; i < fireWorks.Length; i++) {
            fireWorks[i].startSpeed = fireworksStartSpeed[i] * scaleFactor;

            fireWorks[i].startSize = fireworksStartSize[i] * scaleFactor;

            // Distance emission has its rate divided rather than multiplied: with a factor of 2, a
            // stored rate of 10 becomes 5 particles per unit of distance.
            if (fireWorks[i].emission.type == ParticleSystemEmissionType.Distance) {
                var emission = fireWorks[i].emission;
                // The emission module is a handle, so assigning a new curve to this local copy
                // updates the system; the curve is built with only constantMax set.
                emission.rate = new ParticleSystem.MinMaxCurve {
                    constantMax = fireworksStartRate[i] / scaleFactor
                };

            }
        }

        for (int i = 0; i < fireWorksParticleScripts.Length; i++) {
            fireWorksParticleScripts[i].speed = particleSpeed[i] * scaleFactor;
        }

        snow.startSize = snowSize * scaleFactor;
        ParticleSystem.ShapeModule snowShape = snow.shape;
        // The box is scaled component by component; with a factor of 2, (10, 1, 10) becomes (20,
        // 2, 20).
        snowShape.box = snowBox * scaleFactor;

        rain.startSize = rainSize * scaleFactor;
        ParticleSystem.ShapeModule rainShape = rain.shape;
        rainShape.box = rainBox * scaleFactor;


        scaled = true;
    }

    public void ScaleDown() {
        for (int i = 0; i < rootTransforms.Length; i++) {
            rootTransforms[i].localScale = new Vector3(startingScale[i], startingScale[i], startingScale[i]);
        }

        for (int i = 0; i < fireWorks.Length; i++) {
            fireWorks[i].startSpeed = fireworksStartSpeed[i];

            fireWorks[i].startSize = fireworksStartSize[i];

            if (fireWorks[i].emission.type == ParticleSystemEmissionType.Distance) {
                var emission = fireWorks[i].emission;
                emission.rate = new ParticleSystem.MinMaxCurve {
                    constantMax = fireworksStartRate[i]
                };
            }
        }

        for (int i = 0; i < fireWorksParticleScripts.Length; i++) {
            fireWorksParticleScripts[i].speed = particleSpeed[i];
        }

        snow.startSize = snowSize;
        ParticleSystem.ShapeModule snowShape = snow.shape;
        snowShape.box = snowBox;

        rain.startSize = rainSize;
        ParticleSystem.ShapeModule rainShape = rain.shape;
        rainShape.box = rainBox;

        scaled = false;
    }
}
