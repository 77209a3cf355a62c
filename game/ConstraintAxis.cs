/*
 * Lists the three spatial axes X, Y and Z, marked serializable.
 */
using System;

[Serializable]
public enum ConstraintAxis
{
    X,
    Y,
    Z
}
