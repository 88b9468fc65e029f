using UnityEngine;

public class MyMouseCursor : MonoBehaviour
{

	// Use this for initialization
	public void Start()
	{
	}

	// Update is called once per frame
	public void Update()
	{
		// Input.mousePosition is in screen pixels, so this only suits screen-space objects.
		transform.position = Input.mousePosition;
	}
}
