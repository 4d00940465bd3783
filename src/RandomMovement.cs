using UnityEngine;

/// <summary>
/// Moves at constant speed in a random direction, picking a new one on wall contact.
/// </summary>
public class RandomMovement : MonoBehaviour
{
    public float speed; // assign in editor
    private Vector3 directionVector;

    void Start()
    {
        SetRandomDirection();
    }

    void Update()
    {
        // Set every frame, so any other force on the body has no effect.
        GetComponent<Rigidbody>().velocity = directionVector;
    }

    private void SetRandomDirection()
    {
        // randomly generate two points between -1 and 1(inorder to get full 360 degree all random directions)
        // divide by magnitude to make sure the vectorLength is 1.0f, then multiply speed
        float randomX = 2 * Random.value - 1;
        float randomY = 2 * Random.value - 1;
        Vector2 tempVector = new Vector2(randomX, randomY);
        // Keeps speed fixed whatever the direction; a rare (0, 0) stays zero and the object stops.
        tempVector.Normalize();
        directionVector = new Vector3(tempVector.x * speed, tempVector.y * speed, 0);
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.gameObject.name.Contains("MapBounds"))
        {
            SetRandomDirection();
        }
    }

    void OnCollisionStay(Collision col)
    {
        // Re-rolled each frame while touching the wall, until a direction carries it away.
        if (col.gameObject.name.Contains("MapBounds"))
        {
            SetRandomDirection();
        }
    }
}
