/*
 * Holds only a reference to a GameObject in ObjHidden and has no behaviour of its own.
 */
using UnityEngine;

public class ReturnKey : MonoBehaviour {

    public GameObject ObjHidden;
}
