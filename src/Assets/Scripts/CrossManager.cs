/*
 * Holds a crossOn flag and a crossImage reference for other scripts; it has no behaviour of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;

public class CrossManager : MonoBehaviour
{
    public bool crossOn;
    public Image crossImage;
}
