/*
 * Fills this object with one prefab label per command word that ParsePath understands, listed
 * alphabetically.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ListCommands : MonoBehaviour {
    // prefab with a label
    public GameObject ListItemPrefab;

	void Start () {
        foreach (var word in ParsePath._dWordToVerb.Keys.OrderBy(s => s)) {
            var item = Instantiate<GameObject>(ListItemPrefab);
            var label = item.GetComponentInChildren<Text>();
            label.text = word;

            // The item is instantiated with no parent, so its root is the item itself, which is
            // then placed under this list.
            var root = item.transform.root;
            root.SetParent(this.transform);
        }
    }

}
