/*
 * A component whose Start is empty, so it adds no behaviour.
 */
using UnityEngine;

public class Movie : MonoBehaviour {
	void Start() {
	}
}
