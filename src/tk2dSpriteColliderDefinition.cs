/*
 * Serializable shape of a box or circle collider, with position and angle stored directly and its
 * size kept in generic arrays.
 */
using System;
using UnityEngine;

[System.Serializable]
public class tk2dSpriteColliderDefinition {
	public enum Type {
		Box,
		Circle,
	}
	public Type type;
	public string name = string.Empty;
	public Vector3 origin;
	public Vector3[] vectors = new Vector3[0];
	public float[] floats = new float[0];

	/// <summary>
	/// Radius reads floats[0] only for circles and Size reads vectors[0] only for boxes; both
	/// arrays start empty.
	/// </summary>
	public float Radius { get { return type == Type.Circle ? floats[0] : 0; } }
	public Vector3 Size { get { return type == Type.Box ? vectors[0] : Vector3.zero; } }
	public float angle;

	public tk2dSpriteColliderDefinition(Type type, Vector3 origin, float angle) {
		this.type = type;
		this.origin = origin;
		this.angle = angle;
	}
}
