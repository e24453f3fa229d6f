/*
 * Stores one of four body-part values on a GameObject.
 */
using UnityEngine;

public class Hitbox : MonoBehaviour
{
    public enum Part
    {
        Torso, Head, Leg, Arm
    }
    public Part part;
}
