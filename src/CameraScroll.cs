/*
 * Moves this object along its local left axis every frame at a speed set from a UI slider.
 */
using UnityEngine;
using UnityEngine.UI; 

public class CameraScroll : MonoBehaviour
{
    public float moveSpeed = 0.5f;
    public Slider speedSlider;
    void Start()
    {
        speedSlider.onValueChanged.AddListener((v) =>
        {
            ChangeSpeed();
        });
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate( Vector3.left * Time.deltaTime*moveSpeed);
        // Once x passes 110, moves the object back to x = 0 and keeps its y and z.
        if(transform.position.x > 110)
            transform.position = new Vector3(0, transform.position.y, transform.position.z);

    }
    void ChangeSpeed()
    {
        moveSpeed = speedSlider.value;
    }
}
