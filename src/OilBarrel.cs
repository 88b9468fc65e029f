using UnityEngine;

/// <summary>
/// A component with empty Start and Update methods.
/// </summary>
public class OilBarrel : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}
}
