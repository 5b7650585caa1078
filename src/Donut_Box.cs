/*
 * Rotates the hinge relative to its current angle, so Open and Close must alternate to stay in
 * step with the closed flag.
 */
using UnityEngine;

public class Donut_Box : MonoBehaviour
{
    public bool closed = true;
    public Transform hinge;
    public void Close()
    {
        closed = true;
        hinge.Rotate(90,0,0);
    }
    public void Open()
    {
        closed = false;
        hinge.Rotate(-90,0,0);
    }
}
