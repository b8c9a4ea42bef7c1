/*
 * Spawns a text label for a spoken word at a random point inside a randomly chosen rect from
 * IntonationLocations.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SayWords : MonoBehaviour {

    public Text IntonePrefab;
    public List<RectTransform> IntonationLocations;

	public void StartWord(string word) {
        var intone = Instantiate<Text>(IntonePrefab);
        intone.text = word;
        // The integer Random.Range excludes its maximum, so idx stays within the list, which must
        // not be empty.
        var idx = Random.Range(0, IntonationLocations.Count);
        Debug.Log(idx);
        var pt = IntonationLocations[idx];
        intone.transform.root.SetParent(pt);
        var box = pt.rect;
        // The position is local to the chosen rect, so it falls within that rect's bounds.
        intone.transform.localPosition = new Vector2(Random.Range(box.xMin, box.xMax), Random.Range(box.yMin, box.yMax));
    }
}
