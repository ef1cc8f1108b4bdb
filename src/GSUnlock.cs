/*
 * An empty serializable class with no data of its own.
 */
using System;

[Serializable]
public class GSUnlock
{
}
