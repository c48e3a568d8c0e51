/*
 * Axis-aligned box stored as a min and max per axis, filled from a centre and size or from a
 * Bounds, with an inclusive overlap test.
 */
using UnityEngine;

public class Limits
{
	public float m_MinX;
	public float m_MaxX;
	public float m_MinY;
	public float m_MaxY;
	public float m_MinZ;
	public float m_MaxZ;
	/// <summary>
	/// Only Set fills the centre and size; both constructors leave them zero.
	/// </summary>
	public Vector3 m_Ctr;
	public Vector3 m_Size;

	public Limits()
	{
		this.m_MinX = 0f;
		this.m_MaxX = 0f;
		this.m_MinY = 0f;
		this.m_MaxY = 0f;
		this.m_MinZ = 0f;
		this.m_MaxZ = 0f;
	}

	public Limits(float minX, float maxX, float minY, float maxY, float minZ, float maxZ)
	{
		this.m_MinX = minX;
		this.m_MaxX = maxX;
		this.m_MinY = minY;
		this.m_MaxY = maxY;
		this.m_MinZ = minZ;
		this.m_MaxZ = maxZ;
	}

	public void Set(Bounds b)
	{
		this.Set(b.center, b.size);
	}

	/// <summary>
	/// Orders each axis so min &lt;= max even when a size component is negative: a centre of 0 with
	/// size -2 gives min -1 and max 1.
	/// </summary>
	public void Set(Vector3 ctr, Vector3 size)
	{
		this.m_Ctr = ctr;
		this.m_Size = size;
		float low = ctr.x - size.x * 0.5f;
		float high = ctr.x + size.x * 0.5f;
		if (low < high)
		{
			this.m_MinX = low;
			this.m_MaxX = high;
		}
		else
		{
			this.m_MinX = high;
			this.m_MaxX = low;
		}
		low = ctr.y - size.y * 0.5f;
		high = ctr.y + size.y * 0.5f;
		if (low < high)
		{
			this.m_MinY = low;
			this.m_MaxY = high;
		}
		else
		{
			this.m_MinY = high;
			this.m_MaxY = low;
		}
		low = ctr.z - size.z * 0.5f;
		high = ctr.z + size.z * 0.5f;
		if (low < high)
		{
			this.m_MinZ = low;
			this.m_MaxZ = high;
		}
		else
		{
			this.m_MinZ = high;
			this.m_MaxZ = low;
		}
	}

	public bool Intersect(Limits other)
	{
		// Inclusive on every axis, so boxes that only touch at a face count as intersecting.
		return this.m_MinX <= other.m_MaxX && this.m_MaxX >= other.m_MinX && this.m_MinZ <= other.m_MaxZ && this.m_MaxZ >= other.m_MinZ && this.m_MinY <= other.m_MaxY && this.m_MaxY >= other.m_MinY;
	}
}
