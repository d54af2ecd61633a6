using UnityEngine;

// line of the top panel
public class TopName : MonoBehaviour
{
}
