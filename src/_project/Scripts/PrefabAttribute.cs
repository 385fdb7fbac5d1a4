/*
 * Attribute carrying an instance count, zero when created without an argument.
 */
using System;
using UnityEngine;

public class PrefabAttribute : Attribute
{
    public int NumberOfInstances;

    public PrefabAttribute() : this(0)
    {
    }

    public PrefabAttribute(int numberOfInstances)
    {
        NumberOfInstances = numberOfInstances;
    }
}
