/*
 * Abstract task whose completion comes from its progress value reaching 1.
 */
using UnityEngine;

public abstract class GameTask
{
    public bool complete { get { return progress >= 1; } }
    public abstract float progress { get; }
}
