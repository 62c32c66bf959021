using UnityEngine;

// === class CinemaRegime
public class CinemaRegime : MonoBehaviour
{
	void Start() 
	{
	}

	void Update() 
	{
	}
}
