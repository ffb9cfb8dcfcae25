/*
 * Touch phases: OnBegan is 0, OnMoved is 1 and OnEnded is 2.
 */
using UnityEngine;

public enum TouchType
{
    OnBegan = 0,
    OnMoved,
    OnEnded
}
