// Stands in for the fire-propagation plug-in (FireManager, FireGrid, FireGrassRemover): no fire spreads.
using UnityEngine;

public class FireManager : MonoBehaviour
{
}

public class FireGrid : MonoBehaviour
{
    public void IgniterUpdate(GameObject firePrefab, Vector3 position, int width, int height)
    {
    }
}

public class FireGrassRemover : MonoBehaviour
{
}
