/*
 * Its Start and Update hooks do nothing.
 */
using UnityEngine;

public class DrawPrimitives : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
