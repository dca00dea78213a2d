/*
 * Holds the look shared by its Letters_LineScript children: their line widths and colour, and how far
 * their points wander.
 */
using UnityEngine;

public class Letter_Line_Parent : MonoBehaviour
{
    public float startWidth = 0.1f;
    public float endWidth = 0.1f;
    public float randomAmount = 0.1f;
    public Color col = Color.white;
}
