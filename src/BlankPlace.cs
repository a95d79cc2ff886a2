/*
 * Component that only carries a public integer id for its GameObject.
 */
using UnityEngine;

public class BlankPlace : MonoBehaviour {

	public int id;

}
