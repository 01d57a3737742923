/*
 * Target subtype that adds no behavior of its own.
 */
using UnityEngine;

public class Fortress : Target
{
}
