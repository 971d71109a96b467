/*
 * Requires implementers to expose a read-only property name string.
 */
using UnityEngine;

public interface IGenericProperty
{
	string propertyName { get; }
}
