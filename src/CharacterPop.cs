/*
 * Shrinks a group of transforms to zero scale while pulling them toward this object's position,
 * starting startTime seconds after the level loads. Two editor context-menu commands gather the
 * group from siblings, and the start scales are captured on the first active frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterPop : MonoBehaviour {

    public Transform[] transforms;
    public Vector3[] startScales;
    public Vector3[] startPositions;
    public float startTime;
    public float popLength;
    float timer;
    public Vector3 startPosition;
    public int numberOfLettersToCompare;

    // Use this for initialization
    void Start () {
    }
    [ContextMenu("PickupParentsChildren")]
    void PickupParentsChildren()
    {
        transforms = new Transform[transform.parent.childCount];
        for(int i = 0; i < transform.parent.childCount; i++)
        {
            // This includes this object itself, since it is one of the parent's children.
            transforms[i] = transform.parent.GetChild(i);
        }
    }

    [ContextMenu("PickupParentsChildrenWithSameNameStart")]
    void PickupParentsChildrenWithSameNameStart()
    {
        char[] bakedNameLetters = transform.name.ToCharArray();
        // The key is the name up to the first occurrence of the character at index
        // numberOfLettersToCompare. For "Leaf_03" with index 4 the character is '_' and the key is
        // "Leaf"; an earlier occurrence of that character ends the key sooner.
        string[] chunks = transform.name.Split(bakedNameLetters[numberOfLettersToCompare]);

        string searchKey = chunks[0];
        List<Transform> newTransforms = new List<Transform>();
        for(int i = 0; i < transform.parent.childCount; i++)
        {
            Transform sibling = transform.parent.GetChild(i);

            if(sibling.name.StartsWith(searchKey))
            {
                newTransforms.Add(sibling);
            }
        }
        transforms = newTransforms.ToArray();
    }

    void PickupStartScales() {
        startScales = new Vector3[transforms.Length];
        startPositions = new Vector3[transforms.Length];

        for(int i = 0; i< transforms.Length; i++)
        {
            startScales[i] = transforms[i].localScale;
            startPositions[i] = transforms[i].position;
        }
    }


    void LateUpdate()
    {
        if(Time.timeSinceLevelLoad > startTime)
        {
            // Capture runs only while the array is empty, so the scales are read once, when the
            // pop begins.
            if(startScales.Length == 0)
                PickupStartScales();

            timer += Time.deltaTime;
            float actualLerp = Mathf.Clamp01(timer / popLength);

            for(int i = 0; i < transforms.Length; i++)
            {
                transforms[i].localScale = Vector3.Lerp(startScales[i], Vector3.zero, actualLerp);
                // Each frame lerps from the current position rather than a stored start, so the
                // pull compounds frame by frame and lands exactly on the target once actualLerp
                // reaches 1.
                transforms[i].position = Vector3.Lerp(transforms[i].position, transform.position, actualLerp);
            }
        }
    }
}
