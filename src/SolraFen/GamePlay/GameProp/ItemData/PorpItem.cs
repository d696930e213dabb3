/*
 * Declares PropItem as a UsedEffect subclass with no members of its own.
 */
using UnityEngine;

public class PropItem : UsedEffect
{
}
