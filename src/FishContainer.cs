using UnityEngine;

/// <summary>
/// Sits on the object tagged main_fish and on each AI copy of it; fish is the child that carries
/// the FishController.
/// </summary>
public class FishContainer : MonoBehaviour
{
    public GameObject fish;
}
