/*
 * A Car subtype that adds no behaviour of its own.
 */
using UnityEngine;

public class RegularCar : Car
{
}
