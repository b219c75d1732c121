using System;
using UnityEngine;

[Serializable]
public class SplineNode
{
	public Vector3 Point;
	public Quaternion Rot; // rotation at this node
    public float Time; // time (parameter) at this node
    public Vector2 EaseIO; // control for smooth acceleration and deceleration

	public SplineNode(Vector3 p, Quaternion q, float t, Vector2 io)
	{
		Point = p;
		Rot = q;
		Time = t;
		EaseIO = io;
	}
	
	/// <summary>
	/// Copy constructor; every field is a value type, so the copy is independent.
	/// </summary>
	public SplineNode(SplineNode o)
	{
		Point = o.Point;
		Rot = o.Rot;
		Time = o.Time;
		EaseIO = o.EaseIO;
	}
}
