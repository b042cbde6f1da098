/*
 * Empty component with no fields or methods.
 */
using UnityEngine;

public class LineTime : MonoBehaviour
{
}
