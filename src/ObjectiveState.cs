/*
 * Objective states without explicit values: InProgress is 0, Complete is 1 and Hidden is 2.
 */
using UnityEngine;

public enum ObjectiveState
{
    InProgress,
    Complete,
    Hidden
}
